// Part of the stand-in of the host's API: creates transient helper objects (colours, collections).
namespace Inventor
{
    public interface TransientObjects
    {
        Color CreateColor(byte Red, byte Green, byte Blue, double Opacity = 1.0);
        FaceCollection CreateFaceCollection();
        ObjectCollection CreateObjectCollection(object Collection);
    }
}
