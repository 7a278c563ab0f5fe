// Part of the stand-in of the host's API: the component definition of a part document.
namespace Inventor
{
    public interface PartComponentDefinition : ComponentDefinition
    {
        Features Features { get; }
        WorkPoints WorkPoints { get; }
        Parameters Parameters { get; }
        ReferenceComponents ReferenceComponents { get; }
        bool IsiPartFactory { get; }
        bool IsiPartMember { get; }
        GeometryIntent CreateGeometryIntent(object Geometry, object Intent = null);
    }
}
