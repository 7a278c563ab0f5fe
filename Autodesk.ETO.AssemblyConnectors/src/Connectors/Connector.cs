using System.Linq;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Inventor;
using Newtonsoft.Json;
using Autodesk.ETO.AssemblyConnectors.JointCreation;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Designates a snapping point for joining one component to another.
    /// </summary>
    public abstract class ConnectorBase
    {
        /// <summary>
        /// Gets the name of the connector.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the joint type of the half-joint.
        /// </summary>
        public AssemblyJointTypeEnum JointType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the connected component is locked to its current position in smart motion.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether smart motion can move the connected component,
        /// thereby changing its constraint relationship with neighboring components.
        /// </summary>
        public bool Protected { get; set; }

        /// <summary>
        /// Gets a value which determines whether the alignment direction taken at creation of
        /// the half-joint should be flipped when the connector is joined to another component.
        /// </summary>
        public bool FlipAlignmentDirection { get; set; }

        /// <summary>
        /// Gets a value which determines whether the origin direction taken at creation of
        /// the half-joint should be flipped when the connector is joined to another component.
        /// </summary>
        public bool FlipOriginDirection { get; set; }

        /// <summary>
        /// The offset parameter that, if this is a captured joint, defines the gap between the two joined parts.
        /// </summary>
        public ModelNumericParameterData GapParameter { get; set; }

        /// <summary>
        /// Angular position data in this half-joint data.
        /// </summary>
        public ModelNumericParameterData AngularPosition { get; set; }

        /// <summary>
        /// Angular position start limit in this half-joint data.
        /// </summary>
        public ModelNumericParameterData AngularPositionStartLimit { get; set; }

        /// <summary>
        /// Angular position end limit in this half-joint data.
        /// </summary>
        public ModelNumericParameterData AngularPositionEndLimit { get; set; }

        /// <summary>
        /// Linear position data in this half-joint data.
        /// </summary>
        public ModelNumericParameterData LinearPosition { get; set; }

        /// <summary>
        /// Linear position start limit in this half-joint data.
        /// </summary>
        public ModelNumericParameterData LinearPositionStartLimit { get; set; }

        /// <summary>
        /// Linear position end limit in this half-joint data.
        /// </summary>
        public ModelNumericParameterData LinearPositionEndLimit { get; set; }
    }

    /// <summary>
    /// Designates a snapping point for joining one component to another.
    /// </summary>
    public class Connector : ConnectorBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether this connector belongs to component occurrence 1
        /// of a <see cref="CapturedJoint"/>.
        /// </summary>
        public bool IsOccurrenceOne { get; set; }

        /// <summary>
        /// The <see cref="HalfJoint"/> that this connector is modeled on.
        /// </summary>
        public HalfJoint HalfJoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not joint proposals may be made between connectors
        /// with different names.
        /// </summary>
        public bool MatchAnyName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether multiple connections can be made to a single instance of this connector.
        /// </summary>
        public bool AllowsMultipleConnections { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a drop connector.
        /// </summary>
        public bool IsDropConnector { get; set; }

        /// <summary>
        /// Gets the polarity applied to this connector based on the polarity configuration and the
        /// order of the components in a <see cref="Inventor.AssemblyJoint"/>.
        /// </summary>
        [JsonIgnore]
        public Polarity Polarity
        {
            // Explicit polarity always wins; without it, the joint's component order decides.
            get
            {
                // Unspecified is the enum default, so a deserialized connector with no explicit
                // value falls back to order-based polarity.
                if ( ExplicitPolarity != Polarity.Unspecified )
                    return ExplicitPolarity;
                else if ( IsOccurrenceOne )
                    return Polarity.Plug;
                else
                    return Polarity.Socket;
            }
        }

        /// <summary>
        /// Gets a polarity that is an explicit value, not based on the order components are assembled together.
        /// </summary>
        public Polarity ExplicitPolarity { get; set; }

        /// <summary>
        /// Answers whether the alignment direction of this connector, defined at the time of RFA creation,
        /// should be flipped. This only takes effect if the <see cref="IsOccurrenceOne"/> and
        /// <see cref="ConnectorBase.FlipAlignmentDirection"/> properties are both true.
        /// </summary>
        [JsonIgnore]
        public bool FlipAlignmentDirectionInConnector
        {
            // Flips only take effect on the occurrence-one side, so two joined connectors never
            // both flip the same axis.
            get { return FlipAlignmentDirection && IsOccurrenceOne; }
        }

        /// <summary>
        /// Answers whether the origin direction of this connector, defined at the time of RFA creation,
        /// should be flipped. This only takes effect if the <see cref="IsOccurrenceOne"/> and
        /// <see cref="ConnectorBase.FlipOriginDirection"/> properties are both true.
        /// </summary>
        [JsonIgnore]
        public bool FlipOriginDirectionInConnector
        {
            // Same rule as the alignment flip: stored flag and occurrence one must both hold.
            get { return FlipOriginDirection && IsOccurrenceOne; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Connector"/> type.
        /// </summary>
        public Connector()
        {
            // Name-free matching is the default; serializers that call this constructor start from
            // true unless the data sets it.
            MatchAnyName = true;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Connector"/> type using data from the specified captured
        /// joint and half-joint array index.
        /// </summary>
        /// <param name="capturedJoint">The captured joint containing information to apply
        /// to this connector.</param>
        /// <param name="index">The array index of the new connector to create.</param>
        public Connector( CapturedJoint capturedJoint, int index )
        {
            // Every half-joint index copies the same joint-level settings; only IsOccurrenceOne
            // and HalfJoint differ per index.
            Name = capturedJoint.Name;
            JointType = capturedJoint.JointType;
            Locked = capturedJoint.Locked;
            Protected = capturedJoint.Protected;
            FlipAlignmentDirection = capturedJoint.FlipAlignmentDirection;
            FlipOriginDirection = capturedJoint.FlipOriginDirection;
            GapParameter = capturedJoint.GapParameter;
            LinearPosition = capturedJoint.LinearPosition;
            LinearPositionStartLimit = capturedJoint.LinearPositionStartLimit;
            LinearPositionEndLimit = capturedJoint.LinearPositionEndLimit;
            AngularPosition = capturedJoint.AngularPosition;
            AngularPositionStartLimit = capturedJoint.AngularPositionStartLimit;
            AngularPositionEndLimit = capturedJoint.AngularPositionEndLimit;
            // Index 0 is the joint's first occurrence, which by default makes this connector a
            // Plug.
            IsOccurrenceOne = ( index == 0 );
            // Index must be 0 or 1 for a two-element array; any other value throws here.
            HalfJoint = capturedJoint.HalfJoints[ index ];
        }

        /// <summary>
        /// Copies connection options from another <see cref="Connector"/> to this one.
        /// </summary>
        /// <param name="other">The connector to copy from.</param>
        public void CopyOptionsFromOther( Connector other )
        {
            // Only matching and polarity options are copied; geometry, name and joint parameters
            // stay as they are.
            MatchAnyName = other.MatchAnyName;
            AllowsMultipleConnections = other.AllowsMultipleConnections;
            ExplicitPolarity = other.ExplicitPolarity;
            IsDropConnector = other.IsDropConnector;
        }

        /// <summary>
        /// Given an assembly document, this method answers the origin point and alignment vector of the connector.
        /// </summary>
        /// <param name="topLevelDocument">The assembly document in which the origin point and alignment vector should be interpreted.</param>
        /// <param name="componentOccurrence">The component occurrence of which this connector is a part.</param>
        /// <returns>The origin point and alignment vector of the connector.</returns>
        public ConnectionPoint GetConnectionPoint( AssemblyDocument topLevelDocument, ComponentOccurrence componentOccurrence )
        {
            // A new calculator is built on every call, so nothing is cached between calls.
            return new ConnectionPointCalculator(this, topLevelDocument, componentOccurrence)
                .GetConnectionPoint();
        }

        /// <summary>
        /// Given an assembly or part document, this method answers the origin point and alignment vector of the connector.
        /// </summary>
        /// <param name="document">The document in which the origin point and alignment vector should be interpreted.</param>
        /// <returns>The origin point and alignment vector of the connector.</returns>
        public ConnectionPoint GetConnectionPoint( Document document )
        {
            // A part document is also accepted; the calculator picks the joint factory by document
            // type.
            return new ConnectionPointCalculator( this, document )
                .GetConnectionPoint();
        }

        /// <summary>
        /// Determines whether two connector polarities are compatible.
        /// </summary>
        /// <param name="a">The first connector.</param>
        /// <param name="b">The second connector.</param>
        /// <returns>True if the connectors are compatible, otherwise false.</returns>
        public static bool ConnectorPolaritiesAreCompatible( Connector a, Connector b )
        {
            // make sure neither of the connectors are neutral
            if ( a.Polarity != Polarity.Neutral && b.Polarity != Polarity.Neutral )
            {
                // the polarities must then ensure that one of the connectors is a 
                // plug and one is a socket
                return !( ( a.Polarity == Polarity.Plug && b.Polarity != Polarity.Socket ) ||
                    ( a.Polarity == Polarity.Socket && b.Polarity != Polarity.Plug ) );
            }
            // Neutral fits anything, including another Neutral. In the branch above, two Plugs or
            // two Sockets fail, and Plug with Socket passes.
            return true;
        }
    }
}
