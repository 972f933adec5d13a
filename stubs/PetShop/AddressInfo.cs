// Stand-in for the address type of another program that no registry serves: only what this
// project calls of it (nothing), serializable because the profile stores it.
using System;

namespace PetShop.Model
{
    [Serializable]
    public class AddressInfo
    {
    }
}
