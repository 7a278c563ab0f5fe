using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents one half of a joint.
    /// </summary>
    public class HalfJoint
    {
        /// <summary>
        /// Gets the origin definition.
        /// </summary>
        public OriginDefinition OriginDefinition { get; set; }

        /// <summary>
        /// Gets the offset definition.
        /// </summary>
        public OriginOffsetDefinition OriginOffsetDefinition { get; set; }

        /// <summary>
        /// Gets the alignment entity.
        /// </summary>
        public PersistentIdentifier AlignmentEntity { get; set; }
    }
}
