// Part of the stand-in of the host's API: a transient point.
namespace Inventor
{
    public interface Point
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
        void GetPointData(ref double[] Coords);
        Point Copy();
        double DistanceTo(Point Point);
        Vector VectorTo(Point Point);
        void TranslateBy(Vector Vector);
        void TransformBy(Matrix Matrix);
    }
}
