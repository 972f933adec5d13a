using System.Web;
using JALNEDOR.BS;

namespace DrabeTra
{
    /// <summary>
    /// Static page helpers: alert scripts, number checks on request values, splitting lists.
    /// </summary>
    public static class DrabeTra_fc
    {
        /// <summary>
        /// Alerts the message and goes back.
        /// </summary>
        public static void Show_Msg(string message)
        {
            ScriptHelper.MsgBox_Back(message);
        }

        /// <summary>
        /// Alerts the message and goes to url.
        /// </summary>
        public static void Show_Msg(string message, string url)
        {
            ScriptHelper.MsgBox_Redirect(message, url);
        }

        /// <summary>
        /// A value that is given but is not a whole number stops the page with a message; null
        /// passes.
        /// </summary>
        public static void Check_num(string value)
        {
            int n;
            if (value != null && !int.TryParse(value, out n))
            {
                Show_Msg("参数错误，必须为数字！");
                HttpContext.Current.Response.End();
            }
        }

        public static void RteNum(string value)
        {
            Check_num(value);
        }

        /// <summary>
        /// The parts of text between separators; null when text holds no separator.
        /// </summary>
        public static string[] ret_Arry(string text, char separator)
        {
            if (text == null || text.IndexOf(separator) < 0) return null;
            return text.Split(separator);
        }
    }
}
