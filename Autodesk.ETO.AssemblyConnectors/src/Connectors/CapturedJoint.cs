using Inventor;
using System;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents an assembly joint, specifically for use in the Assembly Connectors technology.
    /// </summary>
    public class CapturedJoint : ConnectorBase
    {
        /// <summary>
        /// Gets the array of <see cref="HalfJoint"/> structures, which are the true constraints that comprise
        /// this joint.
        /// </summary>
        public HalfJoint[] HalfJoints { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="CapturedJoint"/> type with two empty half-joints.
        /// </summary>
        public CapturedJoint()
        {
            // Two entries always exist, so index 0 and 1 are valid for the
            // Connector(CapturedJoint, int) constructor.
            HalfJoints = new HalfJoint[] { new HalfJoint(), new HalfJoint() };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CapturedJoint"/> type using the essential data
        /// of the specified connectors.
        /// </summary>
        /// <param name="connectors">The two connectors that will be joined by this captured joint.</param>
        /// <param name="indexOne">The index of the connector that belongs to the first occurrence in the joint. The two
        /// connectors can have occurrence one/two designations reversed as specified in the connector
        /// properties, but this method uses the value of indexOne to determine which connector should
        /// have its occurrence one designation imposed.</param>
        public CapturedJoint( Connector[] connectors, int indexOne )
        {
            // Exactly two are needed, because indexTwo is computed as 1 - indexOne.
            if ( connectors.Length != 2 )
                throw new ArgumentException( "must supply two connectors to be joined" );

            // indexOne must be 0 or 1, or the array reads below throw.
            int indexTwo = 1 - indexOne;
            Connector occurrenceOneConnector = connectors[ indexOne ];
            Connector occurrenceTwoConnector = connectors[ indexTwo ];

            // Copy properties out of the connectors
            Name = occurrenceOneConnector.Name;
            JointType = occurrenceOneConnector.JointType;
            Locked = occurrenceOneConnector.Locked;
            Protected = occurrenceOneConnector.Protected;

            // determine alignment and origin direction flips. these only
            // come from the connector that has its occurrence one designation reversed
            int occurrenceIndex = indexTwo; // indexTwo is always the opposite, so start there
            // If the occurrence-two connector still says occurrence one, the roles were swapped,
            // so the flips come from the other side.
            if ( connectors[ occurrenceIndex ].IsOccurrenceOne )
                // we're looking for the index of the reversed connector, so use the opposite of what's there
                occurrenceIndex = 1 - occurrenceIndex;
            // Flip flags come from one connector only and are never combined with the other's.
            Connector reversedConnector = connectors[ occurrenceIndex ];
            FlipAlignmentDirection = reversedConnector.FlipAlignmentDirection;
            FlipOriginDirection = reversedConnector.FlipOriginDirection;

            // everything else is taken from the other connector
            int parameterIndex = 1 - occurrenceIndex;
            Connector connectorWithParameters = connectors[ parameterIndex ];
            // A zero gap like "0 mm" is dropped and GapParameter stays null, so no needless offset
            // is stored.
            if ( connectorWithParameters.GapParameter != null && !connectorWithParameters.GapParameter.ExpressionIsZero )
                GapParameter = connectorWithParameters.GapParameter;
            LinearPosition = connectorWithParameters.LinearPosition;
            LinearPositionStartLimit = connectorWithParameters.LinearPositionStartLimit;
            LinearPositionEndLimit = connectorWithParameters.LinearPositionEndLimit;
            AngularPosition = connectorWithParameters.AngularPosition;
            AngularPositionStartLimit = connectorWithParameters.AngularPositionStartLimit;
            AngularPositionEndLimit = connectorWithParameters.AngularPositionEndLimit;

            // Half-joints stay in occurrence order no matter which connector supplied the flips or
            // parameters.
            HalfJoints = new HalfJoint[ 2 ];
            HalfJoints[ 0 ] = occurrenceOneConnector.HalfJoint;
            HalfJoints[ 1 ] = occurrenceTwoConnector.HalfJoint;
        }

        /// <summary>
        /// Index 1 is returned only when connector 0 is not occurrence one and connector 1 is;
        /// otherwise 0. Needs at least two entries.
        /// </summary>
        public static int GetIndexOne( Connector[] connectors )
        {
            int indexOne = 0;
            if ( !connectors[ 0 ].IsOccurrenceOne && connectors[ 1 ].IsOccurrenceOne )
                indexOne = 1;
            return indexOne;
        }
    }
}
