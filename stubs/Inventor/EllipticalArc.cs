// Part of the stand-in of the host's API: an elliptical arc.
namespace Inventor
{
    public interface EllipticalArc
    {
        Point Center { get; }
        UnitVector MajorAxis { get; }
        UnitVector MinorAxis { get; }
    }
}
