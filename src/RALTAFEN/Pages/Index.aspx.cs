/*
 * Renders the home page template on the first request. The template goes through the fc and then
 * the csh tag passes, gets the skin name filled in, and is written to the response.
 */
using System;
using DrabeTra;
/// <summary>
/// 首页
/// </summary>
namespace RALTAFEN.Pages
{
    public class _index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ArticleCMS fc = new ArticleCMS();
            DrabeTra_CMS csh = new DrabeTra_CMS();
            if (!IsPostBack)
            {
                // 执行页面显示流程
                string htmls = fc.GetArticleMobRed("index", csh.TemplateID(), fc.Dir_ID());
                htmls = fc.GetUserTag(htmls);
                htmls = fc.ReplaceHtmlTag(htmls);
                htmls = fc.GetStaticTag(htmls);
                htmls = csh.GetUserTag(htmls);
                htmls = csh.ReplaceHtmlTag(htmls);
                htmls = csh.GetStaticTag(htmls);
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
