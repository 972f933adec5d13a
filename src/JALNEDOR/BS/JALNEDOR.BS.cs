/*
 * Static helpers that send small JavaScript snippets to the browser. The MsgBox methods write a
 * script block straight into the current response. The BindControl methods attach a confirm prompt
 * to a button's click. The Register methods add a script to a page once per key. Every message or
 * URL put into script text first goes through JsStringEncode.
 */
using System;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.UI;

namespace JALNEDOR.BS
{
    public class ScriptHelper
    {
        #region MsgBox
        /// <summary>
        /// The script is written wherever the response stream is at that moment. If this is called
        /// during Load, the alert comes before the page's own markup.
        /// </summary>
        public static void MsgBox(string message)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<script type='text/javascript'>");
            builder.AppendFormat("alert('{0}'); ", JsStringEncode(message));
            builder.Append("</script>");
            System.Web.HttpContext.Current.Response.Write(builder.ToString());
        }
        /// <summary>
        /// 绑定到控件
        /// </summary>
        public static void MsgBox_BindControl(Button btn, string message)
        {
            StringBuilder builder = new StringBuilder();
            // When the user presses Cancel, confirm returns false, and returning false from
            // onclick stops the button's postback.
            builder.AppendFormat("javascript:return confirm('{0}')", JsStringEncode(message));
            btn.Attributes.Add("onclick", builder.ToString());
        }

        public static void MsgBox_BindControl(LinkButton btn, string message)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("javascript:return confirm('{0}')", JsStringEncode(message));
            btn.Attributes.Add("onclick", builder.ToString());
        }

        public static void MsgBox_Close(string message)
        {

            StringBuilder builder = new StringBuilder();
            builder.Append("<script type='text/javascript'>");
            builder.AppendFormat("alert('{0}');  ", JsStringEncode(message));
            // The opener is cleared before window.close(), so the close follows straight after the
            // alert.
            builder.Append("window.opener=null;window.close();");

            builder.Append("</script>");
            System.Web.HttpContext.Current.Response.Write(builder.ToString());
        }

        /// <summary>
        /// 弹出消息框并返回上一级页面
        /// </summary>
        public static void MsgBox_Back(string message)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<script type='text/javascript'>");
            builder.AppendFormat("alert('{0}');  ", JsStringEncode(message));
            builder.Append("history.back();");
            builder.Append("</script>");
            System.Web.HttpContext.Current.Response.Write(builder.ToString());
        }

        /// <summary>
        /// 弹出消息框并转向到新页面
        /// </summary>
        public static void MsgBox_Redirect(string message, string url)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<script type='text/javascript'>");
            builder.AppendFormat("alert('{0}');  ", JsStringEncode(message));
            // The URL is escaped as a JavaScript string literal, not URL-encoded, so it reaches
            // location.href unchanged apart from the quoting.
            builder.AppendFormat("location.href='{0}';", JsStringEncode(url));
            builder.Append("</script>");
            System.Web.HttpContext.Current.Response.Write(builder.ToString());
        }
        #endregion

        private static string JsStringEncode(string value)
        {
            // Null or empty input comes back unchanged. A null then formats as an empty string in
            // the AppendFormat calls.
            if (string.IsNullOrEmpty(value)) return value;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    case '&': sb.Append("\\u0026"); break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029') sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        public static void RegisterStartupScript(Page page, string key, string scriptText)
        {
            ClientScriptManager cs = page.ClientScript;
            Type t = page.GetType();
            // The key is checked against the page's concrete type. If the same key is registered
            // again, the call is ignored and the first script text stays.
            if (!cs.IsStartupScriptRegistered(t, key))
            {
                cs.RegisterStartupScript(t, key, scriptText);
            }
        }

        public static void RegisterStartupScript(Page page, string key, string scriptText, bool isScriptTag)
        {
            ClientScriptManager cs = page.ClientScript;
            Type t = page.GetType();
            if (!cs.IsStartupScriptRegistered(t, key))
            {
                // With isScriptTag true, ASP.NET wraps the text in script tags itself. Startup
                // scripts render near the end of the form.
                cs.RegisterStartupScript(t, key, scriptText, isScriptTag);
            }
        }

        public static void RegisterClientScriptBlock(Page page, string key, string scriptText)
        {
            ClientScriptManager cs = page.ClientScript;
            Type t = page.GetType();
            if (!cs.IsClientScriptBlockRegistered(t, key))
            {
                // Client script blocks render near the start of the form, before the page's
                // controls.
                cs.RegisterClientScriptBlock(t, key, scriptText);
            }
        }
        public static void RegisterClientScriptBlock(Page page, string key, string scriptText, bool isScriptTag)
        {
            ClientScriptManager cs = page.ClientScript;
            Type t = page.GetType();
            if (!cs.IsClientScriptBlockRegistered(t, key))
            {
                cs.RegisterClientScriptBlock(t, key, scriptText, isScriptTag);
            }
        }



    }
}
