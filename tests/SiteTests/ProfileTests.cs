/*
 * Runs inside the ASP.NET domain through TestSite.Hosted, where ProfileCommon is set up for a user
 * name. Each of the three properties is saved and then read through a new ProfileCommon for the
 * same name. Assert.Same requires the provider to hand back the very same objects, and a different
 * user name must not get them.
 */
using PetShop.BLL;
using PetShop.Model;
using Xunit;

namespace SiteTests
{
    public class ProfileTests
    {
        [Fact]
        public void PropertiesRoundTripThroughTheProvider()
        {
            TestSite.Hosted(() =>
            {
                ProfileCommon profile = new ProfileCommon();
                profile.Initialize("buyer", true);
                Cart cart = new Cart();
                Cart wishes = new Cart();
                AddressInfo address = new AddressInfo();
                profile.ShoppingCart = cart;
                profile.WishList = wishes;
                profile.AccountInfo = address;
                profile.Save();
                ProfileCommon again = new ProfileCommon();
                again.Initialize("buyer", true);
                // Same, not Equal: the stored instance itself must come back.
                Assert.Same(cart, again.ShoppingCart);
                Assert.Same(wishes, again.WishList);
                Assert.Same(address, again.AccountInfo);
                ProfileCommon other = new ProfileCommon();
                other.Initialize("someone else", true);
                Assert.NotSame(cart, other.ShoppingCart);
            });
        }
    }
}
