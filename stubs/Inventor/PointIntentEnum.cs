// Part of the stand-in of the host's API: which point of an entity a geometry intent means.
namespace Inventor
{
    public enum PointIntentEnum
    {
        kStartPointIntent,
        kEndPointIntent,
        kMidPointIntent,
        kCenterPointIntent,
        kFaceGeometry3d_PlaneInfinite_CenterPointIntent,
        kFaceGeometry3d_CylinderAxisIntersect_CenterPointIntent,
        kFaceGeometry3d_CylinderPlaneIntersect_CenterPointIntent,
        kFaceGeometry3d_CylinderPlaneRollerCenter_CenterPointIntent,
    }
}
