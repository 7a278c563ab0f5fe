// Part of the stand-in of the host's API: a point in a view.
namespace Inventor
{
    public interface Point2d
    {
    }
}
