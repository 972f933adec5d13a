/*
 * Adds a member through SolsaLio_ExcUser, edits it, and checks stored columns with User_column,
 * which looks up one column by a key column's value. The user name holds an apostrophe, so the
 * quoting of values in both the writes and the lookups is tested.
 */
using System;
using DrabeTra;
using Xunit;

namespace SiteTests
{
    public class UserTests
    {
        [Fact]
        public void AddEditAndLookUpAMember()
        {
            // Unique appends a time-based suffix so the name is not one an earlier run left in the
            // shared table.
            string name = TestSite.Unique("O'Neil");
            SolsaLio_ExcUser user = new SolsaLio_ExcUser();
            // Each string property of SolsaLio_User gets "v", so Add_User has a value for every
            // string field, not only the ones asserted.
            foreach (System.Reflection.PropertyInfo p in typeof(SolsaLio_User).GetProperties())
            {
                if (p.PropertyType == typeof(string)) p.SetValue(user, "v");
            }
            user.YXUser = name;
            user.YXUserEmail = "oneil@example.com";
            user.YXUserRank = 2;
            user.Add_User();
            // The arguments are the table, the key value, the column to return and the key column.
            int id = Convert.ToInt32(SolsaLio_ExcUser.User_column("YX_UserInfo", name, "YX_UserID", "YX_User"));
            Assert.Equal("oneil@example.com", SolsaLio_ExcUser.User_column("YX_UserInfo", id, "YX_UserEmail", "YX_UserID"));
            // The dbo.-qualified table name works too, and the rank comes back as a number, not
            // text.
            Assert.Equal(2, SolsaLio_ExcUser.User_column("dbo.YX_UserInfo", id, "YX_UserRank", "YX_UserID"));

            user.YXUserEmail = "new@example.com";
            user.YXUserCode = "100080";
            user.edit(id);
            Assert.Equal("new@example.com", SolsaLio_ExcUser.User_column("YX_UserInfo", name, "YX_UserEmail", "YX_User"));
            Assert.Equal("100080", SolsaLio_ExcUser.User_column("YX_UserInfo", id, "YX_UserCode", "YX_UserID"));
            // An unknown key gives "".
            Assert.Equal("", SolsaLio_ExcUser.User_column("YX_UserInfo", "nobody", "YX_UserEmail", "YX_User"));
        }
    }
}
