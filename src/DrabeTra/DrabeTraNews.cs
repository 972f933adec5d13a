/*
 * Connects to a Jet database file under the web application's root, and loads and saves one news
 * record in table YX_News. DrabeTraNews holds the record's columns in private fields behind
 * properties. retNews fills those fields from the row with a given YX_ID, and updatenews writes
 * them all back to that row. Both methods open the YX_sql instance in Exsql first and close it in
 * a finally block.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace DrabeTra
{
    /// <summary>
    /// Holds one OLE DB connection to a Jet database file; the constructor only builds it, so
    /// callers must call Open before use and Close afterwards.
    /// </summary>
    public class YX_TemplateSql
    {
        public OleDbConnection con;
        OleDbCommand L_Comm;
        protected int iState;
        public YX_TemplateSql(string datapath)
        {
            // The physical root comes from HttpContext.Current, so this needs a live request
            // context; datapath is joined by plain string concatenation.
            string str_path = System.Web.HttpContext.Current.Server.MapPath("~");
            str_path += datapath;
            string conStr = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + str_path;
            con = new OleDbConnection(conStr);
        }
        public void Open()
        {
            // Opening only from Closed makes a repeated call harmless while already open.
            if (this.con.State == ConnectionState.Closed) con.Open();
        }
        public void Close()
        {
            if (this.con.State == ConnectionState.Open) con.Close();
        }

    }

    public class DrabeTraNews
    {
        private int _YXnewsclass;
        private int _YXStat1;
        private int _YXStat2;
        private int _YXStat3;
        private int _YXShowPic;
        private int _YXNewsSH;
        private int _YXViewNum;
        private string _YXnestitle;
        private string _YXPicUrl;
        private string _YXContent1;
        private string _YXzuoze;
        private DateTime _YXAddtime;

        
        /// <summary>
        /// Shared by both data methods on this instance; each method opens it at the start and
        /// closes it at the end.
        /// </summary>
        YX_sql Exsql = new YX_sql();
        string sql = "";

        public DrabeTraNews()
        {

        }

        public DateTime YXAddtime
        {
            set { _YXAddtime = value; }
            get { return _YXAddtime; }
        }

        public string  YXContent1
        {
            set { _YXContent1 = value; }
            get { return _YXContent1; }
        }

        public string  YXPicUrl
        {
            set { _YXPicUrl = value; }
            get { return _YXPicUrl; }
        }

        public string  YXnestitle
        {
            set { _YXnestitle = value; }
            get { return _YXnestitle; }
        }

        public int YXViewNum
        {
            set { _YXViewNum = value; }
            get { return _YXViewNum; }
        }

        public int YXnewsclass
        {
            set { _YXnewsclass = value; }
            get { return _YXnewsclass; }
        }

        public int YXStat1
        {
            set { _YXStat1 = value; }
            get { return _YXStat1; }
        }

        public int YXStat2
        {
            set { _YXStat2 = value; }
            get { return _YXStat2; }
        }

        public int YXStat3
        {
            set { _YXStat3 = value; }
            get { return _YXStat3; }
        }

        public int YXShowPic
        {
            set { _YXShowPic = value; }
            get { return _YXShowPic; }
        }

        public int YXNewsSH
        {
            set { _YXNewsSH = value; }
            get { return _YXNewsSH; }
        }

        /// <summary>
        /// Overwrites every column of the matching row with this object's fields, so all properties
        /// should be loaded or set first; an unset int field goes in as 0.
        /// </summary>
        public void updatenews(int YX_ID)
        {
            Exsql.Open();
            sql = "update YX_News set YX_newsclass=@YX_newsclass,YX_Stat1=@YXStat1,YX_Stat2=@YXStat2,"
                + "YX_Stat3=@YXStat3,YX_ShowPic=@YXShowPic,YX_NewsSH=@YXNewsSH,"
                + "YX_newstitle=@YXnestitle,YX_PicUrl=@YXPicUrl,"
                + "YX_Content=@YXContent,YX_Addtime=@YXAddtime where YX_ID=@YX_ID";
            SqlCommand cmd = new SqlCommand(sql, Exsql.con);
            // Values are assigned by index, so each index must match the order of the Add calls;
            // inserting or moving one shifts every later index.
            cmd.Parameters.Add(new SqlParameter("YX_newsclass", SqlDbType.Int));
            cmd.Parameters[0].Value = _YXnewsclass;
            cmd.Parameters.Add(new SqlParameter("@YXStat1", SqlDbType.Int));
            cmd.Parameters[1].Value = _YXStat1;
            cmd.Parameters.Add(new SqlParameter("@YXStat2", SqlDbType.Int));
            cmd.Parameters[2].Value = _YXStat2;
            cmd.Parameters.Add(new SqlParameter("@YXStat3", SqlDbType.Int));
            cmd.Parameters[3].Value = _YXStat3;
            cmd.Parameters.Add(new SqlParameter("@YXShowPic", SqlDbType.Int));
            cmd.Parameters[4].Value = _YXShowPic;
            cmd.Parameters.Add(new SqlParameter("@YXNewsSH", SqlDbType.Int));
            cmd.Parameters[5].Value = _YXNewsSH;
            cmd.Parameters.Add(new SqlParameter("@YXnestitle", SqlDbType.VarChar,50));
            cmd.Parameters[6].Value = _YXnestitle;
            cmd.Parameters.Add(new SqlParameter("@YXPicUrl", SqlDbType.VarChar,50));
            cmd.Parameters[7].Value = _YXPicUrl;
            cmd.Parameters.Add(new SqlParameter("@YXContent", SqlDbType.Text));
            cmd.Parameters[8].Value = _YXContent1;
            cmd.Parameters.Add(new SqlParameter("@YXAddtime", SqlDbType.DateTime));
            cmd.Parameters[9].Value = _YXAddtime;
            cmd.Parameters.Add(new SqlParameter("@YX_ID", SqlDbType.Int));
            cmd.Parameters[10].Value = YX_ID;
            // The finally closes the connection whether or not the update succeeds, and any
            // exception still reaches the caller.
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                Exsql.Close();
            }
        }

        /// <summary>
        /// If no row matches YX_ID, the fields keep whatever values they already had.
        /// </summary>
        public void retNews(int YX_ID)
        {
            sql = "Select * from YX_News where YX_ID=" + YX_ID;
            Exsql.Open();
            SqlDataReader mydata = Exsql.Re_dr(sql);
            try
            {
                if (mydata.Read())
                {
                    // Ordinal reads depend on the column order that Select * returns;
                    // Convert.ToInt16 throws OverflowException outside -32768..32767 before the
                    // value widens to int.
                    _YXnewsclass = Convert.ToInt16(mydata[1]);
                    _YXnestitle = mydata[2].ToString();
                    _YXNewsSH = Convert.ToInt16(mydata[9]);
                    _YXPicUrl = mydata[7].ToString();
                    _YXShowPic = Convert.ToInt16(mydata[6]);
                    _YXStat1 = Convert.ToInt16(mydata[3]);
                    _YXStat2 = Convert.ToInt16(mydata[4]);
                    _YXStat3 = Convert.ToInt16(mydata[5]);
                    _YXContent1 = mydata[8].ToString();
                    // The author column is read by name and kept only in a field with no property.
                    _YXzuoze = mydata["yx_zuoze"].ToString();
                    _YXAddtime = Convert.ToDateTime(mydata["YX_Addtime"]);
                    
                }
                mydata.Close();
            }
            catch (Exception e)
            {
                // Rethrown with the same message and the original as InnerException; the finally
                // block still closes the reader and the connection.
                throw new Exception(e.Message, e);
            }
            finally
            {
                mydata.Close();
                Exsql.Close();
            }
        }
    }
}
