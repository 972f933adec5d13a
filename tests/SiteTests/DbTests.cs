/*
 * Checks SolsaLio_DB's statement execution, deletes, site settings, class-tree lookups and member
 * checks against the test database through TestSite helpers. Each test inserts its own rows,
 * mostly under a TestSite.Unique prefix, so that like-patterns and counts only see those rows.
 * Several assertions rely on rows inserted by one statement, or by back-to-back calls, getting
 * consecutive ids.
 */
using System;
using System.Data.SqlClient;
using DrabeTra;
using Xunit;

namespace SiteTests
{
    /// <summary>
    /// SolsaLio_DB's data operations, site information and member checks.
    /// </summary>
    public class DbTests
    {
        /// <summary>
        /// The table and where clause are pasted into the SQL as given, so callers pass ready SQL
        /// fragments.
        /// </summary>
        private static int Count(string table, string where)
        {
            return Convert.ToInt32(TestSite.Scalar("select count(*) from " + table + " where " + where));
        }

        [Fact]
        public void ExecSqlDsAndTheThreeDeletes()
        {
            string m = TestSite.Unique("m");
            SolsaLio_DB db = new SolsaLio_DB();
            db.YX_ExecSql("insert into YX_Manage (YX_User, YX_Pwd) values ('" + m + "1', 'p'), ('" + m + "2', 'p'), ('" + m + "3', 'p'), ('" + m + "4', 'p')");
            Assert.Equal(4, db.Db_ds("select * from YX_Manage where YX_User like '" + m + "%'", "m").Tables["m"].Rows.Count);
            int m1 = Convert.ToInt32(TestSite.Scalar("select YX_ID from YX_Manage where YX_User='" + m + "1'"));
            // With an int, only that one id is deleted.
            db.YX_Del("YX_Manage", m1);
            Assert.Equal(0, Count("YX_Manage", "YX_ID=" + m1));
            // A comma-separated id string deletes each listed id. With m1 = 10 this removes 11 and
            // 12, the m2 and m3 rows, so only the m4 row still matches the prefix.
            db.YX_Del("YX_Manage", (m1 + 1) + "," + (m1 + 2));
            Assert.Equal(1, Count("YX_Manage", "YX_User like '" + m + "%'"));
            TestSite.Exec("insert into yx_paipai (yx_proid, yx_reusercj) values (1, 1), (2, 2)");
            // Given just a table name, YX_Del empties the whole table, which the 1=1 count
            // confirms.
            db.YX_Del("yx_paipai");
            Assert.Equal(0, Count("yx_paipai", "1=1"));
        }

        [Fact]
        public void DeletingAdministratorOneIsRefused()
        {
            // Id 1 is refused: the call yields the alert script instead of deleting, and the row
            // stays.
            string response = TestSite.Request(() => new SolsaLio_DB().YX_Del("YX_Manage", 1));
            Assert.Equal("<script>alert('不允许删除系统管理员！');history.back()</script>", response);
            Assert.Equal(1, Count("YX_Manage", "YX_ID=1"));
        }

        [Fact]
        public void AFailingStatementIsWrittenToTheResponseOrThrown()
        {
            string response = TestSite.Request(() => new SolsaLio_DB().YX_ExecSql("update NoSuchTable set a=1"));
            Assert.Contains("NoSuchTable", response);
            // The same failing statement is expected to surface in the response text from
            // SolsaLio_DB, but as a thrown SqlException from YX_sql.
            Assert.Throws<SqlException>(() => new YX_sql().YX_ExecSql("update NoSuchTable set a=1"));
        }

        [Fact]
        public void SystemInformation()
        {
            SolsaLio_DB db = new SolsaLio_DB();
            // Comparing the four values as one array makes a single failure show all of them.
            Assert.Equal(new[] { "文章网", "http://127.0.0.1:8080/", "文章,资讯", "备案000001号" },
                new[] { db.System_Title(), db.System_Http(), db.System_Keysword(), db.System_Exc() });
        }

        [Fact]
        public void ParentPathGivesTheSubclassesOfAClass()
        {
            TestSite.Exec("insert into YX_ProductClass (YX_ClassName, YX_ParentPath, YX_Child) values (N'家电', '0', 1)");
            int parent = TestSite.LastId("YX_ProductClass");
            TestSite.Exec("insert into YX_ProductClass (YX_ClassName, YX_ParentID, YX_ParentPath) values (N'电视', " + parent + ", '0," + parent + "')");
            Assert.Equal((parent + 1).ToString(), SolsaLio_DB.YX_ParentPath(parent, "YX_ProductClass"));
            Assert.Equal((parent + 1).ToString(), SolsaLio_DB.YX_ParentPath(parent + 1, "YX_ProductClass"));
            // A subclass of the class whose id is the parent's followed by 0 is not the parent's.
            TestSite.Exec("insert into YX_ProductClass (YX_ClassName, YX_ParentID, YX_ParentPath) values (N'冰箱', " + parent * 10 + ", '0," + parent * 10 + "')");
            // Worked case: with parent 5, the new class hangs under 50 with path 0,50. The result
            // must stay 6, so a path containing 50 must not count as containing 5.
            Assert.Equal((parent + 1).ToString(), SolsaLio_DB.YX_ParentPath(parent, "YX_ProductClass"));

            DrabeTraNews_List news = new DrabeTraNews_List();
            news.Add_NewsClass(0, "新闻", "", "", 1);
            int root = TestSite.LastId("YX_NewsClass");
            news.Add_NewsClass(root, "国内", "", "", 1);
            news.Add_NewsClass(root + 1, "北京", "", "", 1);
            // The news classes chain root, root+1 under root and root+2 under root+1, so asking
            // for root+1 gives only root+2.
            Assert.Equal((root + 2).ToString(), SolsaLio_DB.YX_ParentPath(root + 1, "YX_NewsClass"));
        }

        [Fact]
        public void MemberChecks()
        {
            string shop = TestSite.Unique("shop");
            // Shop 1 started one day ago with 30 days allowed, so it is still within its period.
            // Shop 2 started 31 days ago, so its 30 days have run out.
            TestSite.Exec("insert into YX_UserInfo (YX_User, yx_ShopTime, yX_SHOPOKDay) values ('" + shop + "1', '" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "', 30)");
            TestSite.Exec("insert into YX_UserInfo (YX_User, yx_ShopTime, yX_SHOPOKDay) values ('" + shop + "2', '" + DateTime.Now.AddDays(-31).ToString("yyyy-MM-dd HH:mm:ss") + "', 30)");
            Assert.True(SolsaLio_DB.RetBoolUser(shop + "1"));
            Assert.False(SolsaLio_DB.RetBoolUser("nobody"));
            Assert.True(SolsaLio_DB.RetBoolUserShop(shop + "1"));
            Assert.False(SolsaLio_DB.RetBoolUserShop(shop + "2"));
            Assert.Equal("2", SolsaLio_DB.Retint("select count(*) from YX_UserInfo where YX_User like '" + shop + "%'"));
            // When the query fails, Retint gives this fixed rank name instead of throwing.
            Assert.Equal("注册会员", SolsaLio_DB.Retint("select YX_RankName from NoSuchTable"));
        }
    }
}
