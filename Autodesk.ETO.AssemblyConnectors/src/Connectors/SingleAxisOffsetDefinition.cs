using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents the definition for the origin offset along a single axis of an alignment entity.
    /// </summary>
    public class SingleAxisOffsetDefinition
    {
        /// <summary>
        /// Gets the offset parameter data.
        /// </summary>
        public ModelNumericParameterData OffsetParameterData { get; set; }

        /// <summary>
        /// Gets the geometry referenced by the persistent identifier.
        /// </summary>
        public PersistentIdentifier ReferencedGeometry { get; set; }
    }
}
