// Stand-in for the shopping cart type of another program that no registry serves: only what this
// project calls of it (nothing), serializable because the profile stores it.
using System;

namespace PetShop.BLL
{
    [Serializable]
    public class Cart
    {
    }
}
