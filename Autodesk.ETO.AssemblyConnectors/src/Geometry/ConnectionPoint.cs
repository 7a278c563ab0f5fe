namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Represents a connection point.
    /// </summary>
    public class ConnectionPoint
    {
        /// <summary>
        /// Origin of the connection point.
        /// </summary>
        public double[] Origin { get; set; }

        /// <summary>
        /// The Z axis.
        /// </summary>
        public double[] ZAxis { get; set; }

        /// <summary>
        /// The X axis.
        /// </summary>
        public double[] XAxis { get; set; }

        /// <summary>
        /// Gets the Y axis.
        /// It cannot be used to set the Y axis.
        /// </summary>
        /// <returns>The Y axis.</returns>
        public double[] GetYAxis()
        {
            // If either axis is missing, the Y axis cannot be derived, so null is returned.
            if (ZAxis == null || XAxis == null)
            {
                return null;
            }

            // The Y axis is Z × X, which gives a right-handed frame; for Z=(0,0,1) and X=(1,0,0)
            // it gives (0,1,0).
            return DoubleArray3DMath.CrossProduct(ZAxis, XAxis);
        }

        /// <summary>
        /// Checks contents for equality within a tolerance.
        /// </summary>
        /// <param name="other">Other ConnectionPoint object.</param>
        /// <param name="tolerance">Tolerance for axis and origin comparison.</param>
        /// <returns>Comparisson result.</returns>
        public bool IsEqualTo(ConnectionPoint other, double tolerance)
        {
            // Each pair of fields is compared component by component, and a null field matches
            // only another null field.
            return DoubleArray3DMath.EqualWithinTolerance(
                Origin, other.Origin, tolerance) &&
                DoubleArray3DMath.EqualWithinTolerance(
                ZAxis, other.ZAxis, tolerance) &&
                DoubleArray3DMath.EqualWithinTolerance(
                XAxis, other.XAxis, tolerance);
        }

        /// <summary>
        /// Gets a value indicating whether this connection point is empty.
        /// </summary>
        public bool IsEmpty { get { return Origin == null && XAxis == null && ZAxis == null; } }
    }
}
