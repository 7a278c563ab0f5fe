using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// TransientGeometry utilities.
    /// </summary>
    public class TransientGeometryUtilities
    {
        /// <summary>
        /// Gets the coordinates of a point.
        /// </summary>
        /// <param name="point">Point.</param>
        /// <returns>Coordinates.</returns>
        public static double[] GetCoordinates(Point point)
        {
            double[] coords = new double[3];
            // GetPointData fills the provided three-element array.
            point.GetPointData(ref coords);
            return coords;
        }

        /// <summary>
        /// Gets the coordinates of a unitVector.
        /// </summary>
        /// <param name="unitVector">UnitVector.</param>
        /// <returns>Coordinates.</returns>
        public static double[] GetCoordinates(UnitVector unitVector)
        {
            double[] coords = new double[3];
            unitVector.GetUnitVectorData(ref coords);

            return coords;
        }

        /// <summary>
        /// Gets the coordinates of a vector.
        /// </summary>
        /// <param name="vector">Vector.</param>
        /// <returns>Coordinates.</returns>
        public static double[] GetCoordinates(Vector vector)
        {
            double[] coords = new double[3];
            vector.GetVectorData(ref coords);

            return coords;
        }

        /// <summary>
        /// Creates a point with the specified coordinates, using the Inventor server global.
        /// </summary>
        /// <param name="pointCoords">XYZ coordinates for the point.</param>
        /// <returns>The new point.</returns>
        public static Point CreatePoint(double[] pointCoords)
        {
            return InventorServerGlobal.InventorServer.
                TransientGeometry.CreatePoint(pointCoords[0], pointCoords[1], pointCoords[2]);
        }

        /// <summary>
        /// Creates a unit vector with the specified coordinates, using the Inventor server global.
        /// </summary>
        /// <param name="vectorCoords">XYZ unit vector.</param>
        /// <returns>The new unit vector.</returns>
        public static UnitVector CreateUnitVector(double[] vectorCoords)
        {
            // The coordinates are passed through unchanged; whether they are normalized is left to
            // CreateUnitVector.
            return InventorServerGlobal.InventorServer.
                TransientGeometry.CreateUnitVector(vectorCoords[0], vectorCoords[1], vectorCoords[2]);
        }

        /// <summary>
        /// Creates an axis unit vector (e.g. 0: (1,0,0)), using the Inventor server global.
        /// </summary>
        /// <param name="axis">An axis number in the range 0-2 (for XYZ).</param>
        /// <returns>The axis unit vector.</returns>
        public static UnitVector CreateAxisUnitVector(int axis)
        {
            double[] result = new double[3];
            // Axis values outside 0-2 throw IndexOutOfRangeException.
            result[axis] = 1.0;
            return CreateUnitVector(result);
        }

        /// <summary>
        /// Creates a vector with the specified coordinates, using the Inventor server global.
        /// </summary>
        /// <param name="vectorCoords">XYZ vector.</param>
        /// <returns>The new vector.</returns>
        public static Vector CreateVector(double[] vectorCoords)
        {
            return InventorServerGlobal.InventorServer.
                TransientGeometry.CreateVector(vectorCoords[0], vectorCoords[1], vectorCoords[2]);
        }
    }
}
