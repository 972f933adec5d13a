/*
 * Fetches pages from the running site over HTTP with TestSite.Get and checks the returned HTML,
 * first inserting the database rows a page needs. Several tests check that no "{$" is left,
 * meaning every template tag was replaced.
 */
using System;
using Xunit;

namespace SiteTests
{
    /// <summary>
    /// The pages, through the running site.
    /// </summary>
    public class PageTests
    {
        [Fact]
        public void IndexShowsTheTemplateWithTagsReplaced()
        {
            string html = TestSite.Get("Index.aspx");
            Assert.Contains("<title>文章网</title>", html);
            Assert.Contains("href=\"Skin/Default/style.css\"", html);
            // Index is expected to link an article with id 1 and title 欢迎光临 that is already in the
            // database.
            Assert.Contains("<a href=\"ArticleContent.aspx?Id=1\">欢迎光临</a>", html);
            Assert.DoesNotContain("{$", html);
        }

        [Fact]
        public void ArticleListShowsTheClassAndItsArticles()
        {
            TestSite.Exec("insert into YX_Article_CMSClass (YX_ClassName) values (N'体育')");
            int classId = TestSite.LastId("YX_Article_CMSClass");
            TestSite.Exec("insert into YX_CMSArticle (YX_ChannelID, YX_NewsClass, YX_NewsTitle, YX_Content) values (1, " + classId + ", N'球赛', N'x')");
            int id = TestSite.LastId("YX_CMSArticle");
            string html = TestSite.Get("ArticleList.aspx?ClassId=" + classId);
            Assert.Contains("<h2>【体育】</h2>", html);
            Assert.Contains("<a href=\"ArticleContent.aspx?Id=" + id + "\">球赛</a>", html);
            // 欢迎光临 must not appear, so only articles of the requested class are listed.
            Assert.DoesNotContain("欢迎光临", html);
            // A ClassId that is not a number gets only an alert script that goes back, with no
            // page around it.
            Assert.Equal("<script type='text/javascript'>alert('参数错误，必须为数字！');  history.back();</script>",
                TestSite.Get("ArticleList.aspx?ClassId=abc"));
        }

        [Fact]
        public void ArticleContentShowsTheArticleAndCountsTheView()
        {
            TestSite.Exec("insert into YX_CMSArticle (YX_ChannelID, YX_NewsClass, YX_NewsTitle, YX_Content, YX_ViewNum) values (1, 1, N'标题甲', N'<p>正文甲</p>', 5)");
            int id = TestSite.LastId("YX_CMSArticle");
            string html = TestSite.Get("ArticleContent.aspx?Id=" + id);
            Assert.Contains("<h2>标题甲</h2>", html);
            Assert.Contains("<div><p>正文甲</p></div>", html);
            // The count shown is the one read before it is raised: the stored 5 is shown as 5, the
            // second view shows 6, and after two views 7 is stored.
            Assert.Contains(" 阅读 5</p>", html);
            Assert.Contains(" 阅读 6</p>", TestSite.Get("ArticleContent.aspx?Id=" + id));
            Assert.Equal(7, Convert.ToInt32(TestSite.Scalar("select YX_ViewNum from YX_CMSArticle where YX_ID=" + id)));
            // A row is given an explicit id 40000 above the new one, so a large id must also be
            // found.
            TestSite.Exec("insert into YX_CMSArticle (YX_ID, YX_ChannelID, YX_NewsClass, YX_NewsTitle, YX_Content) values (" + (id + 40000) + ", 1, 1, N'标题乙', N'x')");
            Assert.Contains("<h2>标题乙</h2>", TestSite.Get("ArticleContent.aspx?Id=" + (id + 40000)));
        }

        [Fact]
        public void SearchListsTheMatchingArticles()
        {
            TestSite.Exec("insert into YX_CMSArticle (YX_ChannelID, YX_NewsClass, YX_NewsTitle, YX_Content) values (1, 1, N'天气预报', N'晴')");
            string html = TestSite.Get("Search.aspx?Key=" + Uri.EscapeDataString("天气"));
            Assert.Contains("<h2>搜索结果</h2>", html);
            Assert.Contains(">天气预报</a>", html);
            // The search page lists matches only, so an article whose title lacks the key is
            // absent.
            Assert.DoesNotContain("欢迎光临", html);
        }

        [Fact]
        public void ArticleSMShowsItsTemplate()
        {
            string html = TestSite.Get("ArticleSM.aspx");
            Assert.Contains("<h2>说明</h2><p>文章网 http://127.0.0.1:8080/</p>", html);
            Assert.DoesNotContain("{$", html);
        }

        [Fact]
        public void ArticleTJShowsItsTemplate()
        {
            string html = TestSite.Get("ArticleTJ.aspx");
            Assert.Contains("<h2>推荐文章</h2>", html);
            Assert.Contains("备案000001号", html);
            Assert.DoesNotContain("{$", html);
        }

        [Fact]
        public void PinlunShowsItsMarkup()
        {
            Assert.Contains("<h2>发表评论</h2>", TestSite.Get("Pinlun.aspx"));
        }
    }
}
