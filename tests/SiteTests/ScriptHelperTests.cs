/*
 * Runs ScriptHelper's calls inside a request and checks the written response. Messages must be
 * escaped for a JavaScript string, and a second script registered under a key already used is
 * dropped.
 */
using System.Web.UI.WebControls;
using JALNEDOR.BS;
using Xunit;

namespace SiteTests
{
    public class ScriptHelperTests
    {
        [Fact]
        public void MessagesAreEscapedAndScriptsRegisteredOncePerKey()
        {
            string response = TestSite.Request(() =>
            {
                // The message holds a single quote, double quotes, a newline and a closing script
                // tag, so each escaping rule is covered.
                ScriptHelper.MsgBox("它's \"引号\"\n</script>");
                ScriptHelper.RegisterStartupScript(CallPage.Current, "k", "<script>first()</script>");
                // Same key "k" as above, so this script must not appear.
                ScriptHelper.RegisterStartupScript(CallPage.Current, "k", "<script>second()</script>");
                ScriptHelper.RegisterClientScriptBlock(CallPage.Current, "b", "blockOne()", true);
                ScriptHelper.RegisterClientScriptBlock(CallPage.Current, "b", "blockTwo()", true);
            });
            Assert.StartsWith("<script type='text/javascript'>alert('它\\'s \\\"引号\\\"\\n\\u003c/script\\u003e'); </script>", response);
            Assert.Contains("<script>first()</script>", response);
            Assert.DoesNotContain("second()", response);
            Assert.Contains("blockOne()", response);
            Assert.DoesNotContain("blockTwo()", response);
        }

        [Fact]
        public void BindControlAsksBeforeTheClick()
        {
            Button button = new Button();
            // The confirm result is returned from onclick, so choosing cancel stops the click; the
            // single quotes in the text are escaped.
            ScriptHelper.MsgBox_BindControl(button, "确定删除'全部'?");
            Assert.Equal("javascript:return confirm('确定删除\\'全部\\'?')", button.Attributes["onclick"]);
        }
    }
}
