using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using System;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Used to evaluate points on an edge.
    /// Edge geometry should be retrieved in the proxy context
    /// for proper results to be returned.
    /// </summary>
    internal class EdgeEvaluator
    {
        private readonly Edge edge;
        private readonly CurveEvaluator evaluator;
        private readonly double minParam;
        private readonly double maxParam;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="edge">Edge to be evaluated.</param>
        /// <remarks>Edge geometry should be retrieved in the proxy context
        /// for points to be correctly returned.</remarks>
        internal EdgeEvaluator(Edge edge)
        {
            this.edge = edge;
            evaluator = edge.Evaluator;
            // The parameter range is read once at construction and reused by every evaluation
            // below.
            evaluator.GetParamExtents(out minParam, out maxParam);
        }

        internal static bool IsLine(Edge edge)
        {
            if (edge.GeometryType == CurveTypeEnum.kLineCurve ||
                edge.GeometryType == CurveTypeEnum.kLineSegmentCurve)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the midpoint on this curve.
        /// </summary>
        /// <returns>The midpoint.</returns>
        internal double[] GetMidpoint()
        {
            // The midpoint is taken by arc length, not by parameter, so it is the true halfway
            // point along curves with non-uniform parameterization.
            return GetPointAtArclengthRatio(0.5);
        }

        /// <summary>
        /// Gets the point at ratio * length starting from the start point.
        /// </summary>
        /// <param name="ratio">Ratio to get the point.</param>
        /// <returns>The point.</returns>
        internal double[] GetPointAtArclengthRatio(double ratio)
        {
            // Get the parameter at the requested length.
            double edgeLength;
            // The total length is computed on every call and then scaled by the ratio; for
            // example, ratio 0.25 on a 10-unit edge asks for the parameter at length 2.5.
            evaluator.GetLengthAtParam(minParam, maxParam, out edgeLength);
            double param;
            // The length is measured from minParam, so ratio 0 is the start of the parameter
            // range.
            evaluator.GetParamAtLength(minParam, edgeLength * ratio, out param);

            // Get the point.
            double[] result = new double[3];
            double[] paramArray = new double[] { param };
            evaluator.GetPointAtParam(ref paramArray, ref result);

            return result;
        }

        /// <summary>
        /// Gets the center point if the edge is circular.
        /// </summary>
        /// <returns>Center point or null if it is not circular.</returns>
        internal double[] GetCenterPoint()
        {
            if (edge.GeometryType == CurveTypeEnum.kCircleCurve)
            {
                return TransientGeometryUtilities.GetCoordinates((edge.Geometry as Circle).Center);
            }

            if (edge.GeometryType == CurveTypeEnum.kCircularArcCurve)
            {
                return TransientGeometryUtilities.GetCoordinates((edge.Geometry as Arc3d).Center);
            }

            if (edge.GeometryType == CurveTypeEnum.kEllipseFullCurve)
            {
                return TransientGeometryUtilities.GetCoordinates((edge.Geometry as EllipseFull).Center);
            }

            if (edge.GeometryType == CurveTypeEnum.kEllipticalArcCurve)
            {
                return TransientGeometryUtilities.GetCoordinates((edge.Geometry as EllipticalArc).Center);
            }

            return null;
        }

        /// <summary>
        /// Gets the direction (unit) vector.
        /// </summary>
        /// <returns>The direction vector.</returns>
        internal double[] GetDirection()
        {
            UnitVector direction = null;
            if (edge.GeometryType == CurveTypeEnum.kLineCurve)
            {
                direction = (edge.Geometry as Line).Direction;
            }
            else if (edge.GeometryType == CurveTypeEnum.kLineSegmentCurve)
            {
                direction = (edge.Geometry as LineSegment).Direction;
            }
            else if (edge.GeometryType == CurveTypeEnum.kCircleCurve)
            {
                direction = (edge.Geometry as Circle).Normal;
            }
            else if (edge.GeometryType == CurveTypeEnum.kCircularArcCurve)
            {
                direction = (edge.Geometry as Arc3d).Normal;
            }
            else if (edge.GeometryType == CurveTypeEnum.kEllipseFullCurve)
            {
                direction = (edge.Geometry as EllipseFull).Normal;
            }
            else if (edge.GeometryType == CurveTypeEnum.kEllipticalArcCurve)
            {
                EllipticalArc ellipticalArc = (edge.Geometry as EllipticalArc);
                // An elliptical arc has its normal taken as major × minor instead of a stored
                // Normal.
                direction = ellipticalArc.MajorAxis.CrossProduct(ellipticalArc.MinorAxis);
            }

            double[] result = null;
            if (direction != null)
            {
                result = TransientGeometryUtilities.GetCoordinates(direction);
                // The direction is flipped for reversed edges so it follows the edge's orientation
                // rather than the underlying curve's.
                if (edge.IsParamReversed)
                {
                    // If the curve type is not handled above, direction stays null and the method
                    // returns null.
                    result = DoubleArray3DMath.ReverseDirection(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the tangent vector at a given point.
        /// This point must be on the curve.
        /// </summary>
        /// <param name="pointCoords">The given point, used to get the tangent.</param>
        /// <returns>The tangent.</returns>
        internal double[] GetTangent(double[] pointCoords)
        {
            double[] guessParams = new double[1];
            double[] maxDeviations = new double[0];
            double[] param = new double[0];
            SolutionNatureEnum[] solutionNatures = new SolutionNatureEnum[0];
            // The evaluator sizes the output arrays; the initial sizes are only placeholders.
            evaluator.GetParamAtPoint(ref pointCoords, ref guessParams, ref maxDeviations, ref param, ref solutionNatures);

            double[] tangent = new double[0];
            evaluator.GetTangent(ref param, ref tangent);

            // Normalize throws when the tangent has zero length.
            tangent = DoubleArray3DMath.Normalize(tangent);

            if (edge.IsParamReversed)
            {
                tangent = DoubleArray3DMath.ReverseDirection(tangent);
            }

            return tangent;
        }

        /// <summary>
        /// Evaluates many points on a edge.
        /// </summary>
        /// <param name="count">Number of points to evaluate, including the start and stop points.
        /// Must be at least 2.</param>
        /// <returns>The points coordinates, in an array whose size is 3 times count.</returns>
        internal double[] EvaluateManyPoints(int count)
        {
            if (count < 2)
            {
                throw new ArgumentException(string.Format("count = {0}", count));
            }

            double[] coords = new double[count * 3];

            double current = minParam;
            // For count=3 over the range [0,2], delta is 1 and the parameters are 0, 1 and 2.
            double delta = (maxParam - minParam) / (count - 1);

            double[] param = new double[count];
            for (int i = 0; i < count; ++i)
            {
                param[i] = current;
                current += delta;
            }
            // The accumulated additions can drift by rounding, so the last parameter is set to the
            // exact end value.
            param[count - 1] = maxParam; // make sure it is exactly the last point

            evaluator.GetPointAtParam(ref param, ref coords);

            return coords;
        }
    }
}
