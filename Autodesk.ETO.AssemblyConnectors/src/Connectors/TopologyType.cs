/*
 * Kinds of topology an entity can be: face, edge, vertex or none.
 */
namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    public enum TopologyType
    {
        None,
        Face,
        Edge,
        Vertex
    }
}
