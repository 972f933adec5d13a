using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DrabeTra;
using Xunit;

// The tests share one database; they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SiteTests
{
    /// <summary>
    /// What the tests share: the running site, SQL on the database stand-in, and an ASP.NET domain
    /// whose site root is this test folder (its web.config, bin/), where calls run as requests.
    /// </summary>
    static class TestSite
    {
        public static string Get(string page)
        {
            string url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url + page);
            }
        }

        /// <summary>
        /// A name no earlier run has used in this database.
        /// </summary>
        public static string Unique(string name)
        {
            return name + DateTime.Now.Ticks % 100000000;
        }

        public static object Scalar(string sql)
        {
            YX_sql db = new YX_sql();
            try { return db.YX_GetObj(sql); }
            finally { db.Close(); }
        }

        public static void Exec(string sql)
        {
            YX_sql db = new YX_sql();
            try { db.YX_ExecSql(sql); }
            finally { db.Close(); }
        }

        /// <summary>
        /// The newest YX_ID of table, 0 when it has no rows.
        /// </summary>
        public static int LastId(string table)
        {
            object id = Scalar("select max(YX_ID) from " + table);
            return id is DBNull ? 0 : Convert.ToInt32(id);
        }

        public static readonly string Root = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
        private static HostedRunner host;

        private static HostedRunner Host()
        {
            if (host == null) host = (HostedRunner)ApplicationHost.CreateApplicationHost(typeof(HostedRunner), "/", Root);
            return host;
        }

        /// <summary>
        /// Runs the test's code in the ASP.NET domain (its failures come back as Exception).
        /// </summary>
        public static void Hosted(Action test)
        {
            Host().Run(test);
        }

        /// <summary>
        /// Runs call while CallPage handles a request (a POST of body when given); returns the
        /// response.
        /// </summary>
        public static string Request(Action call, byte[] body = null, string contentType = null)
        {
            return Host().Request(call, body, contentType);
        }
    }

    public class HostedRunner : MarshalByRefObject
    {
        public void Run(Action test)
        {
            try { test(); }
            catch (Exception e) { throw new Exception(e.ToString()); }
        }

        public string Request(Action call, byte[] body, string contentType)
        {
            StringWriter output = new StringWriter();
            CallRequest request = new CallRequest(output, body, contentType);
            CallPage.Call = call;
            HttpRuntime.ProcessRequest(request);
            Assert.True(request.Done.WaitOne(30000));
            return output.ToString();
        }
    }

    /// <summary>
    /// The page that the requests reach (Call.axd in web.config): a form with one FileUpload.
    /// </summary>
    public class CallPage : Page
    {
        public static Action Call;
        public static CallPage Current;
        public FileUpload File1 = new FileUpload { ID = "File1" };

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            form.Controls.Add(File1);
            Controls.Add(form);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            Current = this;
            Call();
        }
    }

    class CallRequest : SimpleWorkerRequest
    {
        private readonly byte[] body;
        private readonly string contentType;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public CallRequest(TextWriter output, byte[] body, string contentType) : base("Call.axd", "", output)
        {
            this.body = body;
            this.contentType = contentType;
        }

        public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void EndOfRequest() { Done.Set(); }

        public override string GetKnownRequestHeader(int index)
        {
            if (body != null && index == HeaderContentType) return contentType;
            if (body != null && index == HeaderContentLength) return body.Length.ToString();
            return base.GetKnownRequestHeader(index);
        }
    }
}
