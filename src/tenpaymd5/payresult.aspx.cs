/*
 * Declares an abstract page type with no members of its own; it adds nothing to Page.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;

namespace tenpaymd5
{
    public abstract class payresult : System.Web.UI.Page
    {
        
    }
}
