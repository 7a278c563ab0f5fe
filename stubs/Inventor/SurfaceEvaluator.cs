// Part of the stand-in of the host's API: answers point and normal queries on a face's surface.
namespace Inventor
{
    public interface SurfaceEvaluator
    {
        void GetNormalAtPoint(ref double[] Points, ref double[] Normals);
    }
}
