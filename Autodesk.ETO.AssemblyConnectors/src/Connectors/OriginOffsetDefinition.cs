using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents the definition for the origin offsets for a joint.
    /// </summary>
    public class OriginOffsetDefinition
    {
        /// <summary>
        /// Gets an array of the origin offset definitions, one for each of the two axes of an alignment entity
        /// perpendicular to an origin entity.
        /// </summary>
        public SingleAxisOffsetDefinition[] Offsets { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OriginOffsetDefinition"/> class.
        /// </summary>
        public OriginOffsetDefinition()
        {
            // Always two slots, one per axis perpendicular to Z. The slots start null.
            Offsets = new SingleAxisOffsetDefinition[ 2 ];
        }
    }
}
