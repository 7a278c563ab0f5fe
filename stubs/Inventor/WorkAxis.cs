// Part of the stand-in of the host's API: a work axis.
namespace Inventor
{
    public interface WorkAxis
    {
        Line Line { get; }
        bool AutoResize { get; set; }
        string Name { get; set; }
        void SetSize(Point StartPoint, Point EndPoint);
    }
}
