// Part of the stand-in of the host's API: a point or geometry meant on an entity (used to define joints).
namespace Inventor
{
    public interface GeometryIntent
    {
        object Geometry { get; }
        Point Point { get; }
        IntentTypeEnum IntentType { get; }
        object Intent { get; }
    }
}
