/*
 * Reads the ClassId request value and looks up that class's name, or the first class name when no
 * class is chosen. Then, on the first request, it renders the ArticleList template with the name
 * and skin filled in and writes the HTML to the response.
 */
using System;
using System.Data.SqlClient;
using DrabeTra;

namespace RALTAFEN.Pages
{
    public class _ArticleList : System.Web.UI.Page
    {
        public string classname = "";
        public string YX_ID = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            YX_ID = System.Web.HttpContext.Current.Request["ClassId"];
            DrabeTra_fc.Check_num(YX_ID);
            YX_sql sql = new YX_sql();
            string strSql = "";
            // A missing ClassId or "0" queries every class, and only the first row's name is used.
            if (YX_ID != null && YX_ID != "0")
            {
                strSql = "select YX_ClassName from YX_Article_CMSClass where YX_ID=" + Convert.ToInt32(YX_ID);
            }
            else
            {
                strSql = "select YX_ClassName from YX_Article_CMSClass";
            }
            SqlDataReader drs = sql.Re_dr(strSql);
            if (drs.Read())
            {
                // For example, a class named News gives "【News】".
                classname = "【" + drs[0].ToString() + "】";
            }
            drs.Close();
            sql.Close();
            // The class lookup above also runs on postbacks, but output is written only on the
            // first request.
            if (!IsPostBack)
            {
                ArticleCMS fc = new ArticleCMS();
                DrabeTra_CMS csh = new DrabeTra_CMS();
                string htmls = fc.GetArticleMob("ArticleList", fc.Dir_ID(), csh.TemplateID());
                htmls = fc.GetUserTag(htmls);
                htmls = fc.ReplaceHtmlTag(htmls);
                htmls = fc.GetStaticTag(htmls);
                htmls = csh.GetUserTag(htmls);
                htmls = csh.ReplaceHtmlTag(htmls);
                htmls = csh.GetStaticTag(htmls);
                htmls = htmls.Replace("{$News_UrlName$}", classname);
                htmls = htmls.Replace("{$Hope_Skin$}", csh.SitSkinName());
                System.Web.HttpContext.Current.Response.Write(htmls);
            }
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
    }
}
