namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Comparison tolerance and methods for points, vectors and connection points.
    /// </summary>
    public class PointComparison
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PointComparison()
        {
        }

        /// <summary>
        /// Tolerance used to compare point coordinates.
        /// </summary>
        public static readonly double Tolerance = 1e-6;
    }
}
