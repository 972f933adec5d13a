/*
 * Renders the ArticleTj template on the first request. The template goes through the fc and then
 * the csh tag passes, the skin name is filled in, and the HTML is written to the response.
 */
using System;
using DrabeTra;

namespace RALTAFEN.Pages
{
    public class _ArticleTJ : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ArticleCMS fc = new ArticleCMS();
                DrabeTra_CMS csh = new DrabeTra_CMS();
                // The template name passed here is "ArticleTj", with a lower-case j.
                string htmls = fc.GetArticleMob("ArticleTj", fc.Dir_ID(), csh.TemplateID());
                htmls = fc.GetUserTag(htmls);
                htmls = fc.ReplaceHtmlTag(htmls);
                htmls = fc.GetStaticTag(htmls);
                htmls = csh.GetUserTag(htmls);
                htmls = csh.ReplaceHtmlTag(htmls);
                htmls = csh.GetStaticTag(htmls);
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
