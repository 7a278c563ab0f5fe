// Part of the stand-in of the host's API: the kind of a geometry intent.
namespace Inventor
{
    public enum IntentTypeEnum
    {
        kGeometryIntent,
        kPointIntent,
        kPointOnGeometryIntent,
    }
}
