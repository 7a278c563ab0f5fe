using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Used to find a geometry entity in a component at a specific position with a snap type.
    /// Uses the original reference edge saved in IConnector.
    /// The component and its geometry are from the original (unconstrained/unprocessed) assembly.
    /// </summary>
    public class EdgePointMatcher
    {
        /// <summary>
        /// Finds a point on an edge.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="point">The search point. Int the same context as the method caller.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>The edge, snap type combination that was found, or null if none.</returns>
        /// <remarks>
        /// Edges are also vertices.
        /// For public use only.</remarks>
        public static EdgeWithSnap FindPoint(Edge edge, Point point, double tolerance)
        {
            PointSnap constraintPoint = FindSnapPoint(edge, point, tolerance);
            if (!constraintPoint.IsValid) { return null; }

            return new EdgeWithSnap() { Edge = edge, PointSnap = constraintPoint };
        }

        private static PointSnap FindSnapPoint(Edge edge, Point point, double tolerance)
        {
            // The tests run in order start, end, midpoint, center, so when a point lies within
            // tolerance of several, the earlier snap wins.
            if (point.DistanceTo(edge.StartVertex.Point) <= tolerance)
            {
                return new PointSnap(PointIntentEnum.kStartPointIntent);
            }

            if (point.DistanceTo(edge.StopVertex.Point) <= tolerance)
            {
                return new PointSnap(PointIntentEnum.kEndPointIntent);
            }

            double[] pointCoords = TransientGeometryUtilities.GetCoordinates(point);
            EdgeEvaluator evaluator = new EdgeEvaluator(edge);

            // Inventor geometry always returns a point, but undefined for
            // non-linear curves. It does, however, appear to always return something.
            double[] midPoint = evaluator.GetMidpoint();
            // Snapping to the midpoint is tried for every curve type, not only for lines.
            if (DoubleArray3DMath.Distance(pointCoords, midPoint) <= tolerance)
            {
                return new PointSnap(PointIntentEnum.kMidPointIntent);
            }

            double[] centerPoint = evaluator.GetCenterPoint();
            // Only circular and elliptical edges have a center; for other edges no center snap is
            // made.
            if (centerPoint != null && DoubleArray3DMath.Distance(pointCoords, centerPoint) <= tolerance)
            {
                return new PointSnap(PointIntentEnum.kCenterPointIntent);
            }

            // The default PointSnap is treated as invalid, and FindPoint turns it into null.
            return new PointSnap();
        }
    }
}
