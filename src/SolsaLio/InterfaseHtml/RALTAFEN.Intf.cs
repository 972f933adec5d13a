/// <summary>
/// 为Html页面块处理输出提供的接口
/// </summary>

namespace SolsaLio.InterfaseHtml
{
    /// <summary>
    /// Each member takes template text and returns it with one family of tags replaced; the pages
    /// chain them.
    /// </summary>
    public interface IHtmlTag
    {
        /// <summary>
        /// 返回替换首页标签后的字符
        /// </summary>
        /// <param name="temp">首页模板字符</param>
        string ReplaceHtmlTag(string temp);
        /// <summary>
        /// 返回替换自定义静态标签后的字符
        /// </summary>
        /// <param name="htmls">包含静态标签的字符</param>
        string GetStaticTag(string htmls);
        /// <summary>
        /// 返回替换自定义标签后的字符
        /// </summary>
        /// <param name="Content1">包含自定义标签的模板字符</param>
        string GetUserTag(string Content1);
        /// <summary>
        /// 返回替换Mob窗口标签的字符
        /// </summary>
        /// <param name="sql">需要替换的Mob窗口名</param>
        string GetMob(string sql);
        /// <summary>
        /// 向目标路径写入静态页
        /// </summary>
        /// <param name="shtml">HTML字符串</param>
        /// <param name="path">写入静想也保存路径</param>
        void SetHtml(System.Text.StringBuilder shtml, string path);
    }
}
