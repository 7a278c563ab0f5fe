// Part of the stand-in of the host's API: the type of an attribute's value.
namespace Inventor
{
    public enum ValueTypeEnum
    {
        kIntegerType,
        kDoubleType,
        kStringType,
        kByteArrayType,
    }
}
