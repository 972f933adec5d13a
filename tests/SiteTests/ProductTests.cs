/*
 * Tests SolsaLio_Product's storage: ordinary products in YX_Product, auction products in
 * yx_buyproduct with bids in yx_paipai, and SolsaLio_DB.Deleteproduct. Deleteproduct answers with
 * a script written into the response, so it runs inside TestSite.Request and the test compares the
 * response text. The tests expect consecutive ids and a shared database, and they restore any
 * table they alter.
 */
using System;
using DrabeTra;
using Xunit;

namespace SiteTests
{
    public class ProductTests
    {
        [Fact]
        public void AddSelectEditDeleteAndCountProducts()
        {
            // The shop class is set above every current product id, so its count is expected to
            // start from zero and count only the two rows added here.
            int shopClass = TestSite.LastId("YX_Product") + 1000;
            SolsaLio_Product product = new SolsaLio_Product
            {
                YXProductName = "电视机", YBMa = "TV-01", YXClass = 4, YXProSHopclass = shopClass,
                YXProPrice = 1999.5, YXUserid = 7, YXKcNum = 3, YXProCon = new string('长', 20000)
            };
            product.Add_Praduct();
            int first = TestSite.LastId("YX_Product");
            product.YXProductName = "冰箱";
            product.Add_Praduct();
            // GetProductNum returns the count as a string.
            Assert.Equal("2", SolsaLio_Product.GetProductNum(shopClass));

            SolsaLio_Product loaded = new SolsaLio_Product();
            loaded.SelectPro(first);
            Assert.Equal(new object[] { "电视机", "TV-01", 4, shopClass, 1999.5, 7, 3 },
                new object[] { loaded.YXProductName, loaded.YBMa, loaded.YXClass, loaded.YXProSHopclass, loaded.YXProPrice, loaded.YXUserid, loaded.YXKcNum });
            Assert.Equal(20000, loaded.YXProCon.Length);

            loaded.YXProductName = "彩电";
            loaded.YXProPrice = 1500;
            loaded.Edit_Pro(first);
            SolsaLio_Product edited = new SolsaLio_Product();
            edited.SelectPro(first);
            Assert.Equal("彩电", edited.YXProductName);
            Assert.Equal(1500, edited.YXProPrice);
            Assert.Equal("2", SolsaLio_Product.GetProductNum(shopClass));

            // YX_Del takes a table name and a comma-separated id list. The second product is
            // expected at first + 1.
            edited.YX_Del("YX_Product", first + "," + (first + 1));
            Assert.Equal("0", SolsaLio_Product.GetProductNum(shopClass));
        }

        [Fact]
        public void AddSelectAndEditAuctionProducts()
        {
            SolsaLio_Product product = new SolsaLio_Product { YXProductName = "古董", YXSpic = "pic/old.jpg", YXProPrice = 100, YXUserid = 9, YXsj = 1 };
            product.Add_BuyProduct();
            int id = TestSite.LastId("yx_buyproduct");
            SolsaLio_Product loaded = new SolsaLio_Product();
            loaded.SelectBuyPro(id);
            Assert.Equal(new object[] { "古董", "pic/old.jpg", 100.0, 9, 1 }, new object[] { loaded.YXProductName, loaded.YXSpic, loaded.YXProPrice, loaded.YXUserid, loaded.YXsj });

            // An empty picture on Edit_BuyPro keeps the stored one, while a non-empty one replaces
            // it, as the checks below show.
            loaded.YXSpic = "";
            loaded.YXProductName = "字画";
            loaded.Edit_BuyPro(id);
            SolsaLio_Product kept = new SolsaLio_Product();
            kept.SelectBuyPro(id);
            Assert.Equal("字画", kept.YXProductName);
            Assert.Equal("pic/old.jpg", kept.YXSpic);

            kept.YXSpic = "pic/new.jpg";
            kept.Edit_BuyPro(id);
            Assert.Equal("pic/new.jpg", TestSite.Scalar("select YX_Spic from yx_buyproduct where YX_ID=" + id));
        }

        [Fact]
        public void UpdatepaipaiSettlesEndedAuctionsAtTheirHighestBid()
        {
            // The times are formatted as text so they can go straight into the insert below.
            string past = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
            string future = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            new SolsaLio_Product { YXProductName = "已结束", YXProPrice = 10 }.Add_BuyProduct();
            int ended = TestSite.LastId("yx_buyproduct");
            new SolsaLio_Product { YXProductName = "进行中", YXProPrice = 10 }.Add_BuyProduct();
            int running = ended + 1;
            TestSite.Exec("insert into yx_paipai (yx_proid, yx_userid, yx_reusercj, yx_enddate) values (" + ended + ", 1, 50, '" + past + "'), ("
                + ended + ", 2, 80.5, '" + past + "'), (" + running + ", 3, 30, '" + future + "')");
            // updatepaipai should settle only the ended auction: its price becomes the highest
            // bid, 80.5. That bid's YX_OK becomes 2 and the lower bid's becomes 1, while the
            // future auction keeps YX_OK 0 and its price of 10.
            new SolsaLio_Product().updatepaipai();
            Assert.Equal(80.5, TestSite.Scalar("select YX_ProPrice from yx_buyproduct where YX_ID=" + ended));
            Assert.Equal(2, TestSite.Scalar("select YX_OK from yx_paipai where yx_userid=2 and yx_proid=" + ended));
            Assert.Equal(1, TestSite.Scalar("select YX_OK from yx_paipai where yx_userid=1 and yx_proid=" + ended));
            Assert.Equal(0, TestSite.Scalar("select YX_OK from yx_paipai where yx_proid=" + running));
            Assert.Equal(10.0, TestSite.Scalar("select YX_ProPrice from yx_buyproduct where YX_ID=" + running));
        }

        [Fact]
        public void GetprosjCountsTheSecondsLeft()
        {
            SolsaLio_Product product = new SolsaLio_Product();
            // With a start one day ago and a second argument of 2, about 2 × 86400 − 86400 = 86400
            // seconds are expected to remain. With a start three days ago, about −86400 are
            // expected. The ranges allow a few seconds of slack.
            Assert.InRange(product.Getprosj(DateTime.Now.AddDays(-1).ToString(), 2), 86390, 86400);
            Assert.InRange(product.Getprosj(DateTime.Now.AddDays(-3).ToString(), 2), -86410, -86399);
        }

        [Fact]
        public void DeleteproductDeletesOnlyTheSellersOwnProduct()
        {
            new SolsaLio_Product { YXProductName = "自己的", YXUserid = 5 }.Add_Praduct();
            int id = TestSite.LastId("YX_Product");
            // User 6 does not own the product, so the row must still exist afterwards.
            string response = TestSite.Request(() => new SolsaLio_DB().Deleteproduct(TestSite.LastId("YX_Product").ToString(), 6));
            Assert.Equal(1, TestSite.Scalar("select count(*) from YX_Product where YX_ID=" + id));
            response = TestSite.Request(() => new SolsaLio_DB().Deleteproduct(TestSite.LastId("YX_Product").ToString(), 5));
            Assert.Equal("<script type='text/javascript'>alert('删除商品成功');  location.href='selling_commodity.aspx';</script>", response);
            Assert.Equal(0, TestSite.Scalar("select count(*) from YX_Product where YX_ID=" + id));
            new SolsaLio_Product { YXProductName = "也是自己的", YXUserid = 5 }.Add_Praduct();
            // The third argument sets the redirect page, which defaults to selling_commodity.aspx
            // as the earlier response shows.
            response = TestSite.Request(() => new SolsaLio_DB().Deleteproduct(TestSite.LastId("YX_Product").ToString(), 5, "shop.aspx"));
            Assert.Equal("<script type='text/javascript'>alert('删除商品成功');  location.href='shop.aspx';</script>", response);
        }

        [Fact]
        public void AFailingDeleteproductSaysSo()
        {
            // Renaming the table makes Deleteproduct's query fail. The finally block renames it
            // back so that later tests sharing the database still find it.
            TestSite.Exec("alter table YX_Product rename to YX_Product_Away");
            try
            {
                string response = TestSite.Request(() => new SolsaLio_DB().Deleteproduct("1", 5));
                Assert.Equal("<script type='text/javascript'>alert('删除商品错误');  history.back();</script>", response);
            }
            finally
            {
                TestSite.Exec("alter table YX_Product_Away rename to YX_Product");
            }
        }
    }
}
