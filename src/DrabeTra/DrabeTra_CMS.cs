using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using SolsaLio.InterfaseHtml;

namespace DrabeTra
{
    /// <summary>
    /// The site's template engine. Templates ("Mob") are stored in YX_Template per template set
    /// and channel; tags are written {$Name$}.
    /// </summary>
    public class DrabeTra_CMS : IHtmlTag
    {
        /// <summary>
        /// The site's template set.
        /// </summary>
        public int TemplateID()
        {
            return Convert.ToInt32(Scalar("select YX_TemplateID from YX_WebInfo"));
        }

        /// <summary>
        /// The skin folder that replaces {$Hope_Skin$}.
        /// </summary>
        public string SitSkinName()
        {
            return Convert.ToString(Scalar("select YX_SkinName from YX_WebInfo"));
        }

        /// <summary>
        /// Replaces the page tags: site name, address, keywords and record number.
        /// </summary>
        public virtual string ReplaceHtmlTag(string temp)
        {
            SolsaLio_DB db = new SolsaLio_DB();
            temp = temp.Replace("{$Site_Name$}", db.System_Title());
            temp = temp.Replace("{$Site_Url$}", db.System_Http());
            temp = temp.Replace("{$Site_Keys$}", db.System_Keysword());
            return temp.Replace("{$Site_Ex$}", db.System_Exc());
        }

        /// <summary>
        /// Replaces the static tags of YX_Label (YX_Type 1).
        /// </summary>
        public string GetStaticTag(string htmls)
        {
            return ReplaceLabels(htmls, 1);
        }

        /// <summary>
        /// Replaces the user tags of YX_Label (YX_Type 0).
        /// </summary>
        public string GetUserTag(string Content1)
        {
            return ReplaceLabels(Content1, 0);
        }

        /// <summary>
        /// The named template of the current template set.
        /// </summary>
        public string GetMob(string sql)
        {
            return Convert.ToString(Scalar("select YX_Content from YX_Template where YX_Name=@name and YX_TemplateID=@tid",
                new SqlParameter("@name", sql), new SqlParameter("@tid", TemplateID())));
        }

        public void SetHtml(StringBuilder shtml, string path)
        {
            File.WriteAllText(path, shtml.ToString(), Encoding.UTF8);
        }

        private string ReplaceLabels(string htmls, int type)
        {
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("select YX_Name,YX_Content from YX_Label where YX_Type=@type", db.con);
            cmd.Parameters.AddWithValue("@type", type);
            using (SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
            {
                while (dr.Read())
                {
                    htmls = htmls.Replace("{$" + dr[0] + "$}", dr[1].ToString());
                }
            }
            return htmls;
        }

        protected static object Scalar(string sql, params SqlParameter[] param)
        {
            YX_sql db = new YX_sql();
            try
            {
                SqlCommand cmd = new SqlCommand(sql, db.con);
                cmd.Parameters.AddRange(param);
                return cmd.ExecuteScalar();
            }
            finally
            {
                db.Close();
            }
        }
    }

    /// <summary>
    /// The article channel: its templates, and the article list tag {$Article_List$}.
    /// </summary>
    public class ArticleCMS : DrabeTra_CMS
    {
        /// <summary>
        /// The channel's id, as YX_CMSArticle.YX_ChannelID holds it.
        /// </summary>
        public int Dir_ID()
        {
            return Convert.ToInt32(Scalar("select YX_ID from YX_Channel where YX_Dir=@dir", new SqlParameter("@dir", "Article")));
        }

        public string GetArticleMob(string name, int dirId, int templateId)
        {
            return Convert.ToString(Scalar("select YX_Content from YX_Template where YX_Name=@name and YX_ChannelID=@dir and YX_TemplateID=@tid",
                new SqlParameter("@name", name), new SqlParameter("@dir", dirId), new SqlParameter("@tid", templateId)));
        }

        public string GetArticleMobRed(string name, int templateId, int dirId)
        {
            return GetArticleMob(name, dirId, templateId);
        }

        /// <summary>
        /// Adds the article list: the articles matching the request's Key when searched, else
        /// those of its ClassId, else all of the channel; each title links to its content page.
        /// </summary>
        public override string ReplaceHtmlTag(string temp)
        {
            temp = base.ReplaceHtmlTag(temp);
            if (temp.IndexOf("{$Article_List$}") < 0) return temp;
            HttpRequest request = HttpContext.Current.Request;
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("", db.con);
            string sql = "select YX_ID,YX_NewsTitle from YX_CMSArticle where YX_ChannelID=@dir";
            cmd.Parameters.AddWithValue("@dir", Dir_ID());
            int classId;
            if (!string.IsNullOrEmpty(request["Key"]))
            {
                sql += " and (YX_NewsTitle like @key or YX_Content like @key)";
                cmd.Parameters.AddWithValue("@key", "%" + request["Key"] + "%");
            }
            else if (int.TryParse(request["ClassId"], out classId) && classId != 0)
            {
                sql += " and YX_NewsClass=@class";
                cmd.Parameters.AddWithValue("@class", classId);
            }
            cmd.CommandText = sql + " order by YX_ID desc";
            StringBuilder list = new StringBuilder();
            using (SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
            {
                while (dr.Read())
                {
                    list.AppendFormat("<li><a href=\"ArticleContent.aspx?Id={0}\">{1}</a></li>", dr[0], HttpUtility.HtmlEncode(dr[1].ToString()));
                }
            }
            return temp.Replace("{$Article_List$}", list.ToString());
        }
    }
}
