/*
 * Renders the Search template and writes the HTML to the response. Unlike the other pages, it has
 * no IsPostBack check, so this runs on every request, including postbacks.
 */
using System;
using DrabeTra;
using System.Web;

namespace RALTAFEN.Pages
{
    public class _Search : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ArticleCMS fc = new ArticleCMS();
            DrabeTra_CMS csh = new DrabeTra_CMS();
            // The template goes through the fc tag passes, then the csh passes, then gets the skin
            // name filled in.
            string htmls = fc.GetArticleMob("Search", fc.Dir_ID(), csh.TemplateID());
            htmls = fc.GetUserTag(htmls);
            htmls = fc.ReplaceHtmlTag(htmls);
            htmls = fc.GetStaticTag(htmls);
            htmls = csh.GetUserTag(htmls);
            htmls = csh.ReplaceHtmlTag(htmls);
            htmls = csh.GetStaticTag(htmls);
            htmls = htmls.Replace("{$Hope_Skin$}", csh.SitSkinName());
            Response.Write(htmls);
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
