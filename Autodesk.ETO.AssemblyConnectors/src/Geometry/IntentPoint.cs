/*
 * Reads the point of an Inventor GeometryIntent and rethrows any failure as an
 * InvalidOperationException, keeping the original as the inner exception.
 */
using Inventor;
using System;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Point helpers.
    /// </summary>
    internal static class IntentPoint
    {
        /// <summary>
        /// FacePointMatcher catches this exception and treats that intent as giving no point.
        /// </summary>
        internal static Point GetPoint(GeometryIntent intent)
        {
            try
            {
                return intent.Point;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error getting a point from a GeometryIntent.", ex);
            }
        }
    }
}
