/*
 * Typed accessors over the ASP.NET profile store. Each property reads or writes one named profile
 * value (a shopping cart, a wish list, an address) and casts it to its model type.
 */
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Principal;
using PetShop.BLL;
using PetShop.Model;

// Summary description for ProfileCommon
public class ProfileCommon : System.Web.Profile.ProfileBase
{
    public virtual PetShop.BLL.Cart ShoppingCart
    {
        get
        {
            // The cast throws if the stored value is of another type. A null value passes through
            // as null.
            return ((PetShop.BLL.Cart)(this.GetPropertyValue("ShoppingCart")));
        }
        set
        {
            this.SetPropertyValue("ShoppingCart", value);
        }
    }
    
    public virtual PetShop.BLL.Cart WishList
    {
        get
        {
            return ((PetShop.BLL.Cart)(this.GetPropertyValue("WishList")));
        }
        set
        {
            this.SetPropertyValue("WishList", value);
        }
    }

    public virtual PetShop.Model.AddressInfo AccountInfo
    {
        get
        {
            return ((PetShop.Model.AddressInfo)(this.GetPropertyValue("AccountInfo")));
        }
        set
        {
            this.SetPropertyValue("AccountInfo", value);
        }
    }

    public virtual ProfileCommon GetProfile(string username)
    {
        // Creates the profile for the given user name, whatever user this instance belongs to.
        return ((ProfileCommon)(ProfileBase.Create(username)));
    }
        
}
