/*
 * Checks that GetMob returns a named template's text, or "" when none exists, and that SetHtml
 * writes a StringBuilder's text to a file path.
 */
using System.IO;
using System.Text;
using DrabeTra;
using Xunit;

namespace SiteTests
{
    public class TemplateTests
    {
        [Fact]
        public void GetMobReadsATemplateAndSetHtmlWritesAPage()
        {
            DrabeTra_CMS cms = new DrabeTra_CMS();
            Assert.StartsWith("<html><head><title>{$Site_Name$}</title>", cms.GetMob("index"));
            Assert.Equal("", cms.GetMob("NoSuchTemplate"));
            // A temporary file is used as the target, so SetHtml writes over an existing file, and
            // it is deleted afterwards.
            string path = Path.GetTempFileName();
            cms.SetHtml(new StringBuilder("<p>静态页</p>"), path);
            Assert.Equal("<p>静态页</p>", File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
