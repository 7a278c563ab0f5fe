using System;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Standard math (vector and linear algebra) routines for 3D points and vectors, and 3x3 matrices,
    /// using 3-element double arrays to hold points and vectors and 9-element double arrays to hold
    /// matrices. They can be used with any 3D data sources, including Inventor and Solidworks, and
    /// are useful to avoid creating points/vectors in the API data sources when desired.
    /// </summary>
    /// <remarks>
    /// The 9-element matrices are stored in row-major order: 
    ///  { m[0], m[1], m[2],
    ///    m[3], m[4], m[5],
    ///    m[6], m[7], m[8] }
    /// </remarks>
    public class DoubleArray3DMath
    {
        /// <summary>
        /// Copies a 3D vector.
        /// </summary>
        /// <param name="a">Original 3D vector.</param>
        /// <returns>New 3D vector array.</returns>
        public static double[] Copy(double[] a)
        {
            // Only the first three elements are copied, so longer arrays are truncated, and arrays
            // shorter than three throw.
            return new double[] { a[0], a[1], a[2] };
        }

        #region Point and Vector operations

        /// <summary>
        /// Computes the vector dot product between two given vectors.
        /// </summary>
        /// <param name="a">The first vector.</param>
        /// <param name="b">The second vector.</param>
        /// <returns>The result of the dot product.</returns>
        public static double DotProduct(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        /// <summary>
        /// Computes the vector cross product between two given vectors.
        /// </summary>
        /// <param name="a">The first vector.</param>
        /// <param name="b">The second vector.</param>
        /// <returns>The result of the cross product.</returns>
        public static double[] CrossProduct(double[] a, double[] b)
        {
            // For a=(1,0,0) and b=(0,1,0) this gives (0,0,1); swapping the operands reverses the
            // sign.
            return new double[] { a[1] * b[2] - b[1] * a[2], 
                a[2] * b[0] - b[2] * a[0], 
                a[0] * b[1] - b[0] * a[1] };
        }

        /// <summary>
        /// Subtracts two vectors.
        /// </summary>
        /// <param name="a">Vector to subtract from.</param>
        /// <param name="b">Vector to subtract by.</param>
        /// <returns>Result of the subtraction.</returns>
        public static double[] Subtract(double[] a, double[] b)
        {
            return new double[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        }

        /// <summary>
        /// Computes the squared Euclidian distance between two points.
        /// </summary>
        /// <param name="a">The first point.</param>
        /// <param name="b">The second point.</param>
        /// <returns>The result of the distance squared function.</returns>
        public static double DistanceSquared(double[] a, double[] b)
        {
            double dx = a[0] - b[0];
            double dy = a[1] - b[1];
            double dz = a[2] - b[2];

            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Computes the Euclidian distance between two points.
        /// </summary>
        /// <param name="a">The first point.</param>
        /// <param name="b">The second point.</param>
        /// <returns>The result of the distance function.</returns>
        public static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt(DistanceSquared(a, b));
        }

        /// <summary>
        /// Computes the length of a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The vector length.</returns>
        public static double Length(double[] v)
        {
            return Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }

        /// <summary>
        /// Add a vector to a point to create a new point.
        /// </summary>
        /// <param name="point">Original point.</param>
        /// <param name="scale">Scale of vector to add.</param>
        /// <param name="vector">Vector to scale and add to point.</param>
        /// <returns>New point.</returns>
        public static double[] AddVectorToPoint(double[] point, double scale, double[] vector)
        {
            return new double[] {  
                point[0] + scale * vector[0],
                point[1] + scale * vector[1],
                point[2] + scale * vector[2] };
        }

        /// <summary>
        /// Computes the midpoint of two points.
        /// </summary>
        /// <param name="a">The first point.</param>
        /// <param name="b">The second point.</param>
        /// <returns>The midpoint.</returns>
        public static double[] MidPoint(double[] a, double[] b)
        {
            double[] mp = new double[3];

            for (int i = 0; i < 3; ++i)
            {
                mp[i] = (a[i] + b[i]) / 2.0;
            }

            return mp;
        }

        /// <summary>
        /// Reverses the direction of given vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The reverse vector</returns>
        public static double[] ReverseDirection(double[] vector)
        {
            return new double[] { -vector[0], -vector[1], -vector[2] };
        }

        /// <summary>
        /// Scales given vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scale">The scale factor.</param>
        /// <returns>The scaled vector.</returns>
        public static double[] Scale(double[] vector, double scale)
        {
            return new double[] { vector[0] * scale, vector[1] * scale, vector[2] * scale };
        }

        /// <summary>
        /// Normalizes given vector (makes it a unit vector).
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The unit vector.</returns>
        public static double[] Normalize(double[] vector)
        {
            double length = Length(vector);
            // The threshold rejects vectors whose length is zero or practically zero instead of
            // dividing by them.
            if (length > 1.0e-30)
            {
                return new double[] { vector[0] / length, vector[1] / length, vector[2] / length };
            }

            throw new ArgumentException("Zero-length vector in Normalize");
        }

        /// <summary>
        /// Creates an axis unit vector (e.g. 0: (1,0,0)).
        /// </summary>
        /// <param name="axis">An axis number in the range 0-2 (for XYZ).</param>
        /// <returns>The axis unit vector.</returns>
        public static double[] CreateAxisUnitVector(int axis)
        {
            double[] result = new double[3];
            // Axis values outside 0-2 throw IndexOutOfRangeException.
            result[axis] = 1.0;
            return result;
        }

        /// <summary>
        /// Returns true if the two given vectors are equal, within the
        /// given tolerance.
        /// </summary>
        /// <param name="a">First vector.</param>
        /// <param name="b">Second vector.</param>
        /// <param name="tolerance">Allowable difference.</param>
        /// <returns>The result.</returns>
        public static bool EqualWithinTolerance(double[] a, double[] b, double tolerance)
        {
            if (a == null && b == null)
            {
                return true;
            }
            // The null checks go first, so two missing vectors count as equal and one missing
            // vector counts as unequal.
            if (a == null && b != null)
            {
                return false;
            }
            if (a != null && b == null)
            {
                return false;
            }

            for (int i = 0; i < 3; ++i)
            {
                // Each component is checked on its own, so this is a per-axis box test, not a
                // Euclidean distance test.
                if (Math.Abs(a[i] - b[i]) > tolerance)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns an arbitrary orthogonal (i.e., 90 degrees from) vector to the given vector.
        /// </summary>
        /// <param name="v">Input vector.</param>
        /// <returns>Arbitrary orthogonal vector.</returns>
        public static double[] GetArbitraryOrthogonal(double[] v)
        {
            // Pick the axis corresponding to the largest 
            // component of the normal vector.
            double maxAbsCoord = -1.0;
            // On ties the lowest index wins, because the comparison is strict.
            int axis = 0;
            for (int i = 0; i < 3; ++i)
            {
                double abs = Math.Abs(v[i]);
                if (abs > maxAbsCoord)
                {
                    maxAbsCoord = abs;
                    axis = i;
                }
            }

            double[] candidateXAxis = new double[3];
            // The candidate is the next axis after the dominant one, so it is never the axis most
            // parallel to v; for v=(0,0,1) the candidate is (1,0,0).
            candidateXAxis[(axis + 1) % 3] = 1.0;

            return MakeOrthogonal(v, candidateXAxis);
        }

        /// <summary>
        /// Given two vectors, computes the component of the second that is
        /// orthogonal to the first, as ((z x x) / |z x x|) x z.
        /// </summary>
        /// <param name="zAxis">Non-orthonormalized +z axis.</param>
        /// <param name="candidateXAxis">Non-orthonormalized +x axis.</param>
        /// <returns>Orthogonal vector.</returns>
        public static double[] MakeOrthogonal(double[] zAxis, double[] candidateXAxis)
        {
            // Normalize throws if zAxis and the candidate are parallel or either one has zero
            // length.
            double[] orthogonalX = CrossProduct(zAxis, candidateXAxis);
            // (z × x) × z lies in the plane of z and the candidate and is perpendicular to z; its
            // length equals |z|, so it is a unit vector only when z is a unit vector.
            return CrossProduct(Normalize(orthogonalX), zAxis);
        }
        #endregion // Point and Vector operations
    }
}
