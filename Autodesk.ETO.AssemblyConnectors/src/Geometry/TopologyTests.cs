using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Provide methods for determining relationships between geometric entities.
    /// </summary>
    public class TopologyTests
    {
        /// <summary>
        /// Determines whether the given entity (Vertex or Edge) belongs to 
        /// the specified face. The proxy context of the entity is preserved.
        /// </summary>
        /// <param name="o">Entity to test.</param>
        /// <param name="f">Face.</param>
        /// <returns>True if the given entity belongs to the specified face, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Legacy code. Passing an unsupported type will return null with an error code.")]
        public static bool BelongsToFace(object o, Face f)
        {
            if (f == null)
            {
                return false;
            }

            // Vertex is tested before Edge; any other type, including null, returns false.
            Vertex v = o as Vertex;
            if (v != null)
            {
                return BelongsToFace(v, f);
            }

            Edge e = o as Edge;
            if (e != null)
            {
                return BelongsToFace(e, f);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given Vertex belongs to 
        /// the specified Face. The proxy context of the vertex is preserved.
        /// </summary>
        /// <param name="v">Vertex to test.</param>
        /// <param name="f">Face.</param>
        /// <returns>True if the given vertex belongs to the specified face, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "None valid types passed through will return null with an error code.")]
        public static bool BelongsToFace(Vertex v, Face f)
        {
            return ContainsFace(v.Faces, f);
        }

        /// <summary>
        /// Determines whether the given Edge belongs to 
        /// the specified Face. The proxy context of the edge is preserved.
        /// </summary>
        /// <param name="e">Edge to test.</param>
        /// <param name="f">Face.</param>
        /// <returns>True if the given Edge belongs to the specified Face, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "None valid types passed through will return null with an error code.")]
        public static bool BelongsToFace(Edge e, Face f)
        {
            return ContainsFace(e.Faces, f);
        }

        /// <summary>
        /// Determines whether the collection contains the given entity.
        /// </summary>
        /// <param name="faces">Faces to test.</param>
        /// <param name="f">Face to search.</param>
        /// <returns>True if the collection contains the entity, false otherwise.</returns>
        public static bool ContainsFace(Faces faces, Face f)
        {
            foreach (Face face in faces)
            {
                // The comparison uses reference equality on the COM objects, so a proxy and its
                // native face may not compare equal.
                if (face == f)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
