// Part of the stand-in of the host's API: a transient unit vector.
namespace Inventor
{
    public interface UnitVector
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
        void GetUnitVectorData(ref double[] Coords);
        UnitVector CrossProduct(UnitVector UnitVector);
        Vector AsVector();
    }
}
