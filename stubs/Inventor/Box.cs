// Part of the stand-in of the host's API: a transient axis-aligned box.
namespace Inventor
{
    public interface Box
    {
        Point MinPoint { get; }
        Point MaxPoint { get; }
        void GetBoxData(ref double[] MinPoint, ref double[] MaxPoint);
    }
}
