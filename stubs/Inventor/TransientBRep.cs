// Part of the stand-in of the host's API: creates and combines transient bodies.
namespace Inventor
{
    public interface TransientBRep
    {
        SurfaceBody CreateSolidCylinderCone(Point BottomCenter, Point TopCenter, double MajorRadius, double MinorRadius, double TopMajorRadius);
        SurfaceBody CreateSolidSphere(Point Center, double Radius);
        void DoBoolean(SurfaceBody BlankBody, SurfaceBody ToolBody, BooleanTypeEnum BooleanType);
    }
}
