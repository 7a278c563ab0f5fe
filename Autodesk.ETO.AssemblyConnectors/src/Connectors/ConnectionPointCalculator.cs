using System;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Inventor;
using Autodesk.ETO.AssemblyConnectors.JointCreation;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// A class for calculating <see cref="ConnectionPoint">ConnectionPoints</see> from a <see cref="Connector"/> value.
    /// </summary>
    internal class ConnectionPointCalculator
    {
        /// <summary>
        /// The top-level constructor leaves connectorDocument null; the document constructor leaves
        /// componentOccurrence null.
        /// </summary>
        readonly Connector connector;
        readonly ComponentOccurrence componentOccurrence;
        readonly AssemblyJointFactory jointFactory;
        readonly Document connectorDocument;

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionPointCalculator"/> type.
        /// </summary>
        /// <param name="connector">The connection definition from which this connection point
        /// should be calculated.</param>
        /// <param name="topLevelDocument">The top-level assembly document.</param>
        /// <param name="componentOccurrence">The component to which the provided connection
        /// point should be applied.</param>
        internal ConnectionPointCalculator( Connector connector, AssemblyDocument topLevelDocument,
            ComponentOccurrence componentOccurrence )
        {
            this.connector = connector;
            this.componentOccurrence = componentOccurrence;
            // Results are read in the top-level assembly's context.
            this.jointFactory = new AssemblyJointFactory( topLevelDocument );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionPointCalculator"/> type without a top-level
        /// or component occurrence field.
        /// </summary>
        /// <param name="connector">The connection definition from which this connection point
        /// should be calculated.</param>
        /// <param name="document">The active Inventor document.</param>
        internal ConnectionPointCalculator( Connector connector, Document document )
        {
            this.connector = connector;
            this.connectorDocument = document;
            // A part document gets a part-based factory. A document that is neither passes null to
            // the factory.
            var asm = document as AssemblyDocument;
            if ( asm != null )
            {
                jointFactory = new AssemblyJointFactory( asm );
            }
            else
            {
                var part = document as PartDocument;
                jointFactory = new AssemblyJointFactory( part );
            }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Gets the <see cref="ConnectionPoint"/> value for the connector in the context of
        /// the assembly that this object was initialized with.
        /// </summary>
        /// <returns>A <see cref="ConnectionPoint"/> describing the position and direction of the
        /// connector in the coordinate system of the provided component occurrence.</returns>
        internal ConnectionPoint GetConnectionPoint()
        {
            ConnectionPoint connectionPoint = new ConnectionPoint();
            // Exactly one of the two is set, depending on which constructor ran.
            var compOccOrDoc = new ComponentOccurrenceOrDocument { ComponentOccurrence = this.componentOccurrence, Document = this.connectorDocument };
            HalfJoint halfJoint = connector.HalfJoint;
            GeometryIntent originIntent = jointFactory.CreateOriginIntent( compOccOrDoc, halfJoint );
            object alignmentEntity = jointFactory.GetAlignmentEntity( compOccOrDoc, halfJoint );
            object[] originOffsets = jointFactory.GetOriginOffsets( compOccOrDoc, halfJoint );

            // With no origin intent, everything stays default except the two-face midplane step
            // below.
            if ( originIntent != null )
            {
                try
                {
                    // The point is copied so the transform below does not change the intent's own
                    // geometry.
                    Point pointInAssembly = IntentPoint.GetPoint( originIntent ).Copy();
                    var intentGeometry = originIntent.Geometry;
                    // move the point into the origin occurrence's coordinate system
                    if ( intentGeometry is FaceProxy || intentGeometry is EdgeProxy )
                    {
                        // Read dynamically because face and edge proxies share
                        // ContainingOccurrence without a common typed interface.
                        ComponentOccurrence containingOccurrence = ((dynamic)intentGeometry).ContainingOccurrence;
                        var transformation = containingOccurrence.Transformation;
                        // The transformation takes the occurrence into the assembly, so its inverse
                        // brings the assembly point back.
                        transformation.Invert();
                        pointInAssembly.TransformBy( transformation );
                    }
                    connectionPoint.Origin = TransientGeometryUtilities.GetCoordinates( pointInAssembly );

                    // The Z axis is worked out from the point before offsets move it, so analytic
                    // axis checks use the real origin.
                    double[] zAxisForEntity = GetZDirection( originIntent, pointInAssembly, connector.FlipOriginDirectionInConnector );
                    connectionPoint.ZAxis = zAxisForEntity;

                    if ( alignmentEntity != null )
                    {
                        double[] xAxisForEntity = GetXDirection( alignmentEntity, connector.FlipAlignmentDirectionInConnector );
                        // X is made orthogonal to Z so the two always form a valid frame even when
                        // the alignment entity is slanted.
                        if ( xAxisForEntity != null && zAxisForEntity != null )
                            xAxisForEntity = DoubleArray3DMath.MakeOrthogonal( zAxisForEntity, xAxisForEntity );
                        connectionPoint.XAxis = xAxisForEntity;
                        // Offsets are measured along X and its derived Y axis, so both X and
                        // offsets must exist.
                        if ( xAxisForEntity != null && originOffsets != null )
                        {
                            // Flips are applied again on copies of the axes, so the offset axes
                            // use the reverse of the stored sign when a flip applies.
                            ConnectionPoint connectionAxes = GetConnectionAxesForOffset( connectionPoint, connector );
                            connectionPoint.Origin = ApplyOffsets( connectionAxes, originOffsets );
                        }
                    }
                }
                catch ( Exception e )
                {
                    // Any geometry failure is wrapped with the connector name, and the original
                    // stays as the inner exception.
                    throw new InvalidOperationException( String.Format(
                        Properties.Resources.ErrorCalculatingConnectionPoint, connector.Name ), e );
                }
            }
            // Runs even when the origin intent was null, and replaces the point with one on the
            // midplane between the two faces.
            if ( connector.HalfJoint.OriginDefinition.DefinitionType == AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType )
            {
                FaceCollection faces = jointFactory.GetTwoFacesForOrigin( compOccOrDoc, halfJoint );
                connectionPoint = MidplaneBetweenTwoFaces.CalculatePointOnMidplane( connectionPoint, faces );
            }
            return connectionPoint;
        }

        /// <summary>
        /// Returns the Z axis of the geometry in the component occurrence represented by this <see cref="ConnectionPoint"/> instance.
        /// </summary>
        /// <param name="intent">The geometry intent describing the geometry element to analyze.</param>
        /// <param name="pointInAssembly">The point in the assembly coordinate system that the half-joint is constrained at. This
        /// point might not lie on the specified supporting geometry.</param>
        /// <param name="flipDirection">Specifies whether the Z-axis direction is to be flipped. This is an input
        /// and not a property of the half-joint.</param>
        /// <returns>A vector, in the coordinate system of the component occurrence, pointing in the direction that the ZAxis must
        /// be in order to perfectly align with the specified geometry element. An example usage is specifying the axis that a
        /// cylindrical joint needs in order to fit on a particular cylinder.</returns>
        private double[] GetZDirection( GeometryIntent intent, Point pointInAssembly, bool flipDirection )
        {
            // May be null, for example for a sphere or an unsupported entity; the flip is then
            // skipped.
            double[] z = GetGeometryZDirection( intent, pointInAssembly );
            if ( flipDirection && z != null )
            {
                return DoubleArray3DMath.ReverseDirection( z );
            }
            return z;
        }

        /// <summary>
        /// Gets the direction of an axis arrow or line in the coordinate system of the component occurrence.
        /// </summary>
        /// <param name="intent">The entity to get the arrow from.</param>
        /// <param name="pointInAssembly">The point in the coordinate system of the assembly where the direction is needed.
        /// If this is not provided, the direction is still calculated.</param>
        /// <returns>The direction vector, or null if none can be determined.</returns>
        private double[] GetGeometryZDirection( GeometryIntent intent, Point pointInAssembly )
        {
            // proxies are always used to get the right position, so use whatever proxy to get the corresponding geometry
            // from the top assembly
            object proxy = intent.Geometry;
            return GetGeometryDirection( proxy, pointInAssembly );
        }

        /// <summary>
        /// Gets the direction of an axis arrow or line in the coordinate system of the component occurrence.
        /// </summary>
        /// <param name="proxy">The proxy entity to get the direction from.</param>
        /// <param name="pointOnEntity">The point in the coordinate system of the assembly where the direction is needed.
        /// If this is not provided, the direction is still calculated.</param>
        /// <returns>The direction vector, or null if the entity is neither a face nor an edge, or is a sphere.</returns>
        private double[] GetGeometryDirection( object proxy, Point pointOnEntity )
        {
            // Stays null when no point was given; faces then fall back to PointOnFace, but edges
            // pass null to GetTangent.
            double[] pointOnEntityCoordinates = pointOnEntity != null ? TransientGeometryUtilities.GetCoordinates( pointOnEntity ) : null;
            var face = proxy as Face;
            if ( face != null )
            {
                dynamic geometry = face.Geometry;
                // if the geometry is a sphere, then the direction is undefined, since all
                // points are equally valid.
                if ( geometry is Sphere )
                {
                    return null;
                }
                // For cylinders, cones and tori, the shape's axis is used only if the point lies
                // on that axis; otherwise the surface normal is used.
                double[] direction = GetAnalyticSurfaceAxis( geometry, pointOnEntity );
                if ( direction != null )
                {
                    // A reversed parameterization means the stored axis points against the face's
                    // real side.
                    if ( face.IsParamReversed ) direction = DoubleArray3DMath.ReverseDirection( direction );
                    return direction;
                }

                SurfaceEvaluator eval = geometry.Evaluator;
                // An empty array is passed by ref, and the evaluator fills it.
                double[] faceNormal = new double[0]; // guaranteed to get result assigned below

                // you have to specifically give the point on which you will have it evaluated. It
                // won't find the point on its own.
                if ( pointOnEntityCoordinates == null )
                    pointOnEntityCoordinates = TransientGeometryUtilities.GetCoordinates( face.PointOnFace );

                // The normal is taken at the given point; an off-surface point relies on how the
                // evaluator handles it.
                eval.GetNormalAtPoint( ref pointOnEntityCoordinates, ref faceNormal );
                if ( face.IsParamReversed ) faceNormal = DoubleArray3DMath.ReverseDirection( faceNormal );
                return faceNormal;
            }
            else
            {
                var edge = proxy as Edge;
                if ( edge != null )
                {
                    // A straight edge gives a fixed direction; a curved edge gets null here and
                    // falls back to the tangent.
                    EdgeEvaluator eval = new EdgeEvaluator( edge );
                    double[] edgeDirection = eval.GetDirection();
                    if ( edgeDirection != null ) return edgeDirection;
                    // we can't detect a direction for an edge that lies along a curved path.
                    // The only thing we can do in that case is to determine what the tangent
                    // of the edge is at the point.
                    return eval.GetTangent( pointOnEntityCoordinates );
                }
            }
            // Entities that are neither Face nor Edge, such as work geometry, give no direction.
            return null;
        }

        /// <summary>
        /// Given an arbitrary geometry object and point of a cylinder, cone, or torus, this method answers the
        /// direction of the axis of the shape, if the provided point lies on that axis.
        /// </summary>
        /// <param name="geometry">The geometry object. This applies to surfaces of type <see cref="Cylinder"/>,
        /// <see cref="Cone"/>, and <see cref="Torus"/>.</param>
        /// <param name="pointInAssembly">The point to check against the axis.</param>
        /// <returns>The axis direction of the shape. If the geometry is not one of the above mentioned types
        /// or if the point does not lie on the axis, this method answers null.</returns>
        private double[] GetAnalyticSurfaceAxis(object geometry, Point pointInAssembly)
        {
            Point basePoint = null;
            UnitVector axisDirection = null;
            var cylinder = geometry as Cylinder;
            if ( cylinder != null )
            {
                basePoint = cylinder.BasePoint;
                axisDirection = cylinder.AxisVector;
            }
            else
            {
                var cone = geometry as Cone;
                if ( cone != null )
                {
                    basePoint = cone.BasePoint;
                    axisDirection = cone.AxisVector;
                }
                else
                {
                    var torus = geometry as Torus;
                    if ( torus != null )
                    {
                        basePoint = torus.CenterPoint;
                        axisDirection = torus.AxisVector;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            if ( basePoint != null && axisDirection != null )
            {
                // Zero means "on axis", so a null point always takes the axis.
                double lengthOfCross = 0D;
                if ( pointInAssembly != null )
                {
                    // |(base - p) × axis| is the distance from p to the axis line, since the axis
                    // is a unit vector. Example: p 2 units off the axis gives 2, so the axis is
                    // rejected.
                    lengthOfCross = pointInAssembly.VectorTo( basePoint ).CrossProduct( axisDirection.AsVector() ).Length;
                }
                if ( lengthOfCross <= PointComparison.Tolerance )
                {
                    return TransientGeometryUtilities.GetCoordinates( axisDirection );
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the X axis direction of the specified alignment entity.
        /// </summary>
        /// <param name="alignmentEntity">The alignment entity of the half-joint.</param>
        /// <param name="flipDirection">True to flip the vector after calculating its direction, otherwise false.</param>
        /// <returns>The direction for the alignment entity.</returns>
        private double[] GetXDirection( object alignmentEntity, bool flipDirection )
        {
            double[] xdir = GetGeometryDirection( alignmentEntity, null );
            // The non-short-circuit & is harmless here because both sides are plain booleans.
            if ( xdir != null & flipDirection )
            {
                return DoubleArray3DMath.ReverseDirection( xdir );
            }
            return xdir;
        }

        /// <summary>
        /// Adjusts the value of an origin point on each axis according to the provided origin offset definition.
        /// </summary>
        /// <param name="connectionPoint">The calculated connection alignment vector and origin point for
        /// a handled connector.</param>
        /// <param name="originOffsets">The array of two values: one for each axis perpendicular to the connector
        /// zAxis. Values in this array will be either Edge or WorkAxis objects used to calculate the offset distance
        /// along the axis, or a string containing a length expression.</param>
        private double[] ApplyOffsets( ConnectionPoint connectionPoint, object[] originOffsets )
        {
            // Y comes from Z and X; without it no offset is applied and the unchanged origin is
            // returned.
            double[] yAxis = connectionPoint.GetYAxis();
            if ( yAxis != null )
            {
                // align the origin along the perpendicular directions provided
                double[][] axes = new double[ 2 ][] { connectionPoint.XAxis, yAxis };

                // Works on a copy so the passed origin array is not changed.
                double[] newOrigin = DoubleArray3DMath.Copy( connectionPoint.Origin );
                // Index 0 offsets along X, index 1 along Y; each step starts from the result of
                // the one before.
                for ( int i = 0; i < 2; i++ )
                {
                    string offsetParamName = originOffsets[ i ] as string;
                    if ( offsetParamName != null )
                    {
                        // A string offset is evaluated through the global server units, not the
                        // document's, in database length units.
                        double offsetParamValue = (double)((InventorServerObject)InventorServerGlobal.InventorServer).UnitsOfMeasure.GetValueFromExpression( offsetParamName, UnitsTypeEnum.kDatabaseLengthUnits );
                        newOrigin = DoubleArray3DMath.AddVectorToPoint( newOrigin, offsetParamValue, axes[ i ] );
                    }
                    else
                    {
                        // Entity offsets move the origin by the signed projection of the entity
                        // point onto the axis.
                        double? distanceToNewPoint = GetOffsetPosition( newOrigin, axes[ i ], originOffsets[ i ] );
                        if ( distanceToNewPoint.HasValue )
                        {
                            newOrigin = DoubleArray3DMath.AddVectorToPoint( newOrigin,
                                distanceToNewPoint.Value, axes[ i ] );
                        }
                    }
                }
                return newOrigin;
            }
            return connectionPoint.Origin;
        }

        /// <summary>
        /// Returns the signed distance along axisVector from origin to the entity's reference
        /// point, or null for other entity types.
        /// </summary>
        private double? GetOffsetPosition( double[] origin, double[] axisVector, object offsetEntity )
        {
            // The only things that an origin offset entity could be are an Edge
            // and a WorkAxis, so check for those two things.
            // A point on the entity is projected onto the axis to get the
            // distance of the offset from the origin.
            double[] endpointForDetectingOffset = null;
            var edge = offsetEntity as Edge;
            if ( edge != null )
            {
                endpointForDetectingOffset = TransientGeometryUtilities.GetCoordinates( edge.StartVertex.Point );
            }
            else
            {
                var workAxis = offsetEntity as WorkAxis;
                if ( workAxis != null )
                {
                    endpointForDetectingOffset = TransientGeometryUtilities.GetCoordinates( workAxis.Line.RootPoint );
                }
            }
            if ( endpointForDetectingOffset != null )
            {
                // Example: origin (0,0,0), axis (1,0,0), edge start (3,4,0) gives 3, so the origin
                // moves 3 along X.
                return DoubleArray3DMath.DotProduct( DoubleArray3DMath.Subtract( endpointForDetectingOffset, origin ), axisVector );
            }
            return null;
        }

        /// <summary>
        /// Example: a connector with both flip flags gives axes opposite to the stored ones.
        /// </summary>
        private static ConnectionPoint GetConnectionAxesForOffset( ConnectionPoint connectionPoint, Connector connector )
        {
            return new ConnectionPoint()
            {
                Origin = connectionPoint.Origin,
                ZAxis = AxisOrReverse( connectionPoint.ZAxis, connector.FlipOriginDirectionInConnector ),
                XAxis = AxisOrReverse( connectionPoint.XAxis, connector.FlipAlignmentDirectionInConnector )
            };
        }

        /// <summary>
        /// Null axes pass through unchanged.
        /// </summary>
        private static double[] AxisOrReverse( double[] axis, bool doReverse )
        {
            if ( axis != null && doReverse )
                return DoubleArray3DMath.ReverseDirection( axis );
            else
                return axis;
        }
        #endregion
    }
}
