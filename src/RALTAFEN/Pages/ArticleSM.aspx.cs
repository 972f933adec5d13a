/*
 * Renders the ArticleSM template on the first request. The template goes through the fc tag
 * passes, then the csh passes, then gets the skin name filled in, and the result is written to the
 * response. Postbacks write nothing from here.
 */
using System;
using System.Data.SqlClient;
using DrabeTra;

namespace RALTAFEN.Pages
{
    public class _ArticleSM : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ArticleCMS fc = new ArticleCMS();
                DrabeTra_CMS csh = new DrabeTra_CMS();
                // 执行页面显示流程
                // Template ID comes from csh while the directory ID comes from fc, as on the other
                // list pages.
                string htmls = fc.GetArticleMob("ArticleSM", fc.Dir_ID(), csh.TemplateID());
                htmls = fc.GetUserTag(htmls);
                htmls = fc.ReplaceHtmlTag(htmls);
                htmls = fc.GetStaticTag(htmls);
                htmls = csh.GetUserTag(htmls);
                htmls = csh.ReplaceHtmlTag(htmls);
                htmls = csh.GetStaticTag(htmls);
                // The skin token is replaced last, after both tag passes, so it is also replaced
                // where those passes produced it.
                htmls = htmls.Replace("{$Hope_Skin$}", csh.SitSkinName());
                Response.Write(htmls);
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
