// Part of the stand-in of the host's API: creates transient points, vectors and curves.
namespace Inventor
{
    public interface TransientGeometry
    {
        Point CreatePoint(double XCoord, double YCoord, double ZCoord);
        Vector CreateVector(double XCoord, double YCoord, double ZCoord);
        UnitVector CreateUnitVector(double XCoord, double YCoord, double ZCoord);
        Line CreateLine(Point RootPoint, Vector Direction);
    }
}
