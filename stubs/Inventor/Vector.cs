// Part of the stand-in of the host's API: a transient vector.
namespace Inventor
{
    public interface Vector
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double Length { get; }
        void GetVectorData(ref double[] Coords);
        Vector CrossProduct(Vector Vector);
    }
}
