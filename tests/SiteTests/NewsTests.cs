/*
 * Tests news records and the news class tree against the shared database. The update test inserts
 * a bare row, writes every field through updatenews and reads them back through a fresh object's
 * retNews. The class tests add classes with Add_NewsClass and then read the raw YX_NewsClass rows
 * through NewsClass to check the tree columns. They count on new ids being consecutive, so the
 * child rows are expected at root + 1, root + 2 and so on, and on tests running one at a time.
 */
using System;
using System.Data;
using DrabeTra;
using Xunit;

namespace SiteTests
{
    public class NewsTests
    {
        [Fact]
        public void UpdatenewsStoresWhatRetNewsLoads()
        {
            // Only title and author are set here, so every field asserted below must come from
            // updatenews.
            TestSite.Exec("insert into YX_News (YX_newstitle, yx_zuoze) values (N'旧标题', N'作者')");
            int id = TestSite.LastId("YX_News");
            DrabeTraNews news = new DrabeTraNews
            {
                YXnewsclass = 3, YXStat1 = 1, YXStat2 = 0, YXStat3 = 1, YXShowPic = 1, YXNewsSH = 1,
                YXnestitle = "新标题", YXPicUrl = "pic/a.jpg", YXContent1 = "<p>内容</p>",
                YXAddtime = new DateTime(2026, 1, 2, 3, 4, 5)
            };
            // Each property set above is asserted after the reload, so a field that is dropped on
            // either the write side or the read side fails the test.
            news.updatenews(id);
            DrabeTraNews loaded = new DrabeTraNews();
            loaded.retNews(id);
            Assert.Equal(3, loaded.YXnewsclass);
            Assert.Equal(new[] { 1, 0, 1, 1, 1 }, new[] { loaded.YXStat1, loaded.YXStat2, loaded.YXStat3, loaded.YXShowPic, loaded.YXNewsSH });
            Assert.Equal("新标题", loaded.YXnestitle);
            Assert.Equal("pic/a.jpg", loaded.YXPicUrl);
            Assert.Equal("<p>内容</p>", loaded.YXContent1);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), loaded.YXAddtime);
        }

        private static DataRow NewsClass(int id)
        {
            // Rows[0] throws when no class has this id, which also fails a test that expects a row
            // at a computed id.
            return new SolsaLio_DB().Db_ds("select * from YX_NewsClass where YX_ID=" + id, "c").Tables["c"].Rows[0];
        }

        [Fact]
        public void AddNewsClassLinksRootsAndChildren()
        {
            DrabeTraNews_List list = new DrabeTraNews_List();
            list.Add_NewsClass(0, "根一", "关键", "说明", 1);
            int root = TestSite.LastId("YX_NewsClass");
            // Other rows in the shared table already hold order values, so orders are checked
            // relative to the root's own order.
            int order = Convert.ToInt32(NewsClass(root)["YX_OrderID"]);
            list.Add_NewsClass(root, "子一", "关键一", "说明一", 1);
            list.Add_NewsClass(root, "子二", "关键二", "说明二", 1);
            list.Add_NewsClass(0, "根二", "", "", 1);

            DataRow r = NewsClass(root);
            Assert.Equal("根一", r["YX_ClassName"]);
            // Root row: ParentPath "0", depth 0, RootID is its own id, Child counts the 2
            // children, and NextID skips the children to point at the next root, 根二 at root + 3.
            Assert.Equal(new object[] { "0", 0, root, 2, root + 3 }, new[] { r["YX_ParentPath"], r["YX_DePath"], r["YX_RootID"], r["YX_Child"], r["YX_NextID"] });
            DataRow c1 = NewsClass(root + 1);
            // First child: path "0," + root, depth 1, order one after the root, PrevID 0 as the
            // first sibling, and NextID pointing at the second child at root + 2.
            Assert.Equal(new object[] { "0," + root, 1, root, order + 1, 0, root + 2 }, new[] { c1["YX_ParentPath"], c1["YX_DePath"], c1["YX_RootID"], c1["YX_OrderID"], c1["YX_PrevID"], c1["YX_NextID"] });
            Assert.Equal(new object[] { "关键一", "说明一" }, new[] { c1["YX_KeysWord"], c1["YX_ClassTxt"] });
            DataRow c2 = NewsClass(root + 2);
            Assert.Equal(new object[] { "关键二", "说明二" }, new[] { c2["YX_KeysWord"], c2["YX_ClassTxt"] });
            // Second child comes two places after the root, PrevID links back to the first child,
            // and NextID 0 marks the last sibling.
            Assert.Equal(new object[] { "0," + root, 1, order + 2, root + 1, 0 }, new[] { c2["YX_ParentPath"], c2["YX_DePath"], c2["YX_OrderID"], c2["YX_PrevID"], c2["YX_NextID"] });
            DataRow r2 = NewsClass(root + 3);
            // Second root: RootID is its own id, its order comes after the first root's three-row
            // subtree, PrevID links it to the first root and NextID 0 marks the last root.
            Assert.Equal(new object[] { root + 3, order + 3, root, 0 }, new[] { r2["YX_RootID"], r2["YX_OrderID"], r2["YX_PrevID"], r2["YX_NextID"] });
        }

        [Fact]
        public void AChildGoesAfterItsParentsSubtreeOnly()
        {
            DrabeTraNews_List list = new DrabeTraNews_List();
            list.Add_NewsClass(0, "根", "", "", 1);
            int root = TestSite.LastId("YX_NewsClass");
            int order = Convert.ToInt32(NewsClass(root)["YX_OrderID"]);
            list.Add_NewsClass(root, "甲", "", "", 1);
            list.Add_NewsClass(root + 1, "甲一", "", "", 1);
            // A sibling whose id starts with the digits of 甲's, and its child.
            int other = (root + 1) * 10;
            // For example, with root 50: 甲 is 51 and 甲一 is 52, and here rows 510 (path "0,50") and
            // 511 (path "0,50,510") are placed at orders +3 and +4. Text that begins "0,50,51"
            // therefore matches rows outside 甲's subtree.
            TestSite.Exec("insert into YX_NewsClass (YX_ID, YX_ParentID, YX_ParentPath, YX_DePath, YX_RootID, YX_Child, YX_OrderID) values ("
                + other + ", " + root + ", '0," + root + "', 1, " + root + ", 1, " + (order + 3) + "), ("
                + (other + 1) + ", " + other + ", '0," + root + "," + other + "', 2, " + root + ", 0, " + (order + 4) + ")");
            list.Add_NewsClass(root + 1, "甲二", "", "", 1);
            // Row 511 holds the highest id, so the class added next gets other + 2.
            DataRow added = NewsClass(other + 2);
            // Order + 3 puts 甲二 right after 甲一, the end of 甲's own subtree, so the rows whose path
            // only starts with the same digits are not counted. PrevID is expected to be root + 2,
            // the id of 甲一.
            Assert.Equal(new object[] { order + 3, root + 2 }, new[] { added["YX_OrderID"], added["YX_PrevID"] });
        }
    }
}
