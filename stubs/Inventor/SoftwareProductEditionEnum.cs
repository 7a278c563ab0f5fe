// Part of the stand-in of the host's API: the edition of the running host.
namespace Inventor
{
    public enum SoftwareProductEditionEnum
    {
        kInventorProduct,
        kInventorLTProduct,
    }
}
