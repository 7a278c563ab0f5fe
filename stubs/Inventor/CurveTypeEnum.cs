// Part of the stand-in of the host's API: the kind of an edge's curve.
namespace Inventor
{
    public enum CurveTypeEnum
    {
        kUnknownCurve,
        kLineCurve,
        kLineSegmentCurve,
        kCircleCurve,
        kCircularArcCurve,
        kEllipseFullCurve,
        kEllipticalArcCurve,
        kBSplineCurve,
    }
}
