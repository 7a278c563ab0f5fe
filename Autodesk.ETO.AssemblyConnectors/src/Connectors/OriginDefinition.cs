using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents the creation parameters for a <see cref="Inventor.AssemblyJoint"/> origin.
    /// </summary>
    public class OriginDefinition
    {
        /// <summary>
        /// Gets the type of origin definition.
        /// </summary>
        public AssemblyJointOriginDefinitionType DefinitionType { get; set; }
        
        /// <summary>
        /// Gets the type of intent used to create the origin.
        /// </summary>
        public IntentTypeEnum GeometryIntentType { get; set; }

        /// <summary>
        /// Gets the topology main type associated to the factory data.
        /// </summary>
        public TopologyType MainTopologyType { get; set; }

        /// <summary>
        /// Gets the snap point definition.
        /// </summary>
        public PointSnap PointSnap { get; set; }

        /// <summary>
        /// Gets the main topology.
        /// </summary>
        public PersistentIdentifier MainTopology { get; set; }

        /// <summary>
        /// Gets the sub-topology.
        /// </summary>
        public PersistentIdentifier SubTopology { get; set; }

        /// <summary>
        /// Gets the previously-referenced faces.
        /// </summary>
        /// <value>The reference faces.</value>
        public PersistentIdentifier[] ReferencedFaces { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OriginDefinition"/> class.
        /// </summary>
        public OriginDefinition()
        {
            // Infer is the default until a caller sets a specific type.
            DefinitionType = AssemblyJointOriginDefinitionType.InferOriginDefinitionType;
        }
    }
}
