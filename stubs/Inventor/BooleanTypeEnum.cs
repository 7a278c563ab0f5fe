// Part of the stand-in of the host's API: the boolean operation done on transient bodies.
namespace Inventor
{
    public enum BooleanTypeEnum
    {
        kBooleanTypeUnion,
        kBooleanTypeDifference,
        kBooleanTypeIntersect,
    }
}
