/*
 * On the first request, loads one article and counts the view, then renders the ArticleContent
 * template and writes the HTML to the response. The article is chosen by the Id parameter, or by
 * the ClassId parameter as the first article of that class, always within the current channel. The
 * title, time, view count and content replace their placeholders between the two tag-replacement
 * passes. The shared exsql connection is opened here, reopened and closed in viewnews, and closed
 * again on unload.
 */
using System;
using System.Data.SqlClient;
using DrabeTra;
using System.Web;

namespace RALTAFEN.Pages
{
    public class _ArticleContent : System.Web.UI.Page
    {

        /// <summary>
        /// Shared by Page_Load, viewnews and OnUnload.
        /// </summary>
        YX_sql exsql = new YX_sql();
        public string title = "";
        public string content = "";
        public string YX_Addtime = "";
        public int ViewNum;

        /// <summary>
        /// These are read from the request when the page object is constructed, before any
        /// lifecycle event.
        /// </summary>
        string classid = System.Web.HttpContext.Current.Request["ClassId"];
        string id = System.Web.HttpContext.Current.Request["Id"];

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ArticleCMS fc = new ArticleCMS();
                DrabeTra_CMS csh = new DrabeTra_CMS();
                string strSql = "";
                exsql.Open();
                if (id != null)
                {
                    // Convert.ToInt32 throws for non-numeric text.
                    strSql = "Select YX_ID,YX_NewsTitle,YX_Content,YX_Addtime,YX_ViewNum from YX_CMSArticle where  YX_ChannelID=" + fc.Dir_ID() + " and YX_ID=" + Convert.ToInt32(id);
                }
                // When both parameters are present, this query replaces the Id query, so ClassId
                // wins.
                if (classid != null)
                {
                    strSql = "Select YX_ID,YX_NewsTitle,YX_Content,YX_Addtime,YX_ViewNum from YX_CMSArticle where  YX_ChannelID=" + fc.Dir_ID() + " and YX_NewsClass=" + Convert.ToInt32(classid);
                }
                int shownId = 0;
                // If neither parameter is present there is no query and the fields stay empty.
                if (strSql != "")
                {
                    SqlDataReader exdr = exsql.Re_dr(strSql);
                    // Only the first row is read. For a ClassId query with no ORDER BY, that is
                    // whichever row the database returns first.
                    if (exdr.Read())
                    {
                        shownId = Convert.ToInt32(exdr["YX_ID"]);
                        title = exdr["YX_NewsTitle"].ToString();
                        content = exdr["YX_Content"].ToString();
                        YX_Addtime = exdr["YX_Addtime"].ToString();
                        // ViewNum is the count before this visit's increment.
                        ViewNum = Convert.ToInt32(exdr["YX_ViewNum"]);
                    }
                    exdr.Close();
                }
                // The article shown is the one counted; with none shown, no row has YX_ID 0.
                viewnews(shownId);
                string htmls = fc.GetArticleMob("ArticleContent", fc.Dir_ID(), fc.TemplateID());
                htmls = fc.GetUserTag(htmls);
                htmls = fc.ReplaceHtmlTag(htmls);
                htmls = fc.GetStaticTag(htmls);
                // The article fields are inserted after the fc passes and before the csh passes,
                // so the csh passes also run over the article's own text.
                htmls = htmls.Replace("{$News_title$}", title);
                htmls = htmls.Replace("{$News_Addtime$}", YX_Addtime);
                htmls = htmls.Replace("{$News_ReadNums$}", ViewNum.ToString());
                htmls = htmls.Replace("{$News_Content$}", content);
                htmls = csh.GetUserTag(htmls);
                htmls = csh.ReplaceHtmlTag(htmls);
                htmls = csh.GetStaticTag(htmls);
                htmls = htmls.Replace("{$Hope_Skin$}", fc.SitSkinName());
                Response.Write(htmls);
            }
        }

        /// <summary>
        /// Adds one to the stored view count of the given article. A failing update is swallowed,
        /// so the page still renders.
        /// </summary>
        private void viewnews(int id)
        {
            exsql.Open();
            string strSql = "Update YX_CMSArticle set YX_ViewNum=YX_ViewNum+1 where YX_ID=" + id;
            try
            {
                exsql.YX_ExecSql(strSql);
            }
            catch { }
            exsql.Close();
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            // Load is wired by hand here rather than by name.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Closes the connection that a failed Page_Load left open.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            exsql.Close();
            base.OnUnload(e);
        }
    }
}
