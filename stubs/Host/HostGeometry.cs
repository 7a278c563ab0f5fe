// Part of the stand-in of the host program: transient geometry: points, vectors, unit vectors, lines and 4x4
// matrices with the real vector and matrix maths, and the maker of them. Lengths are in the host's database unit (cm).
using System;
using Inventor;

namespace Host
{
    /// <summary>
    /// Three coordinates and the vector maths the stand-in's geometry is built on.
    /// </summary>
    public struct V3
    {
        public readonly double X, Y, Z;

        public V3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static V3 From(double[] c) => new V3(c[0], c[1], c[2]);

        public static V3 From(double[] c, int at) => new V3(c[at], c[at + 1], c[at + 2]);

        public double[] ToArray() => new[] { X, Y, Z };

        public static V3 operator +(V3 a, V3 b) => new V3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static V3 operator -(V3 a, V3 b) => new V3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static V3 operator -(V3 a) => new V3(-a.X, -a.Y, -a.Z);

        public static V3 operator *(double s, V3 a) => new V3(s * a.X, s * a.Y, s * a.Z);

        public double Dot(V3 b) => X * b.X + Y * b.Y + Z * b.Z;

        public V3 Cross(V3 b) => new V3(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);

        public double Length => Math.Sqrt(Dot(this));

        public double DistanceTo(V3 b) => (b - this).Length;

        public V3 Normalized()
        {
            double length = Length;
            if (length < 1e-12)
            {
                throw new ArgumentException("A zero vector has no direction.");
            }
            return (1.0 / length) * this;
        }

        /// <summary>
        /// A unit vector perpendicular to this direction: the world axis least aligned with it, made
        /// orthogonal.
        /// </summary>
        public V3 AnyPerpendicular()
        {
            V3 n = Normalized();
            V3 axis = Math.Abs(n.X) <= Math.Abs(n.Y) && Math.Abs(n.X) <= Math.Abs(n.Z) ? new V3(1, 0, 0)
                : Math.Abs(n.Y) <= Math.Abs(n.Z) ? new V3(0, 1, 0) : new V3(0, 0, 1);
            return (axis - axis.Dot(n) * n).Normalized();
        }

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", X, Y, Z);
    }

    public class HostPoint : Point
    {
        public HostPoint(V3 at)
        {
            At = at;
        }

        public V3 At { get; private set; }

        public double X => At.X;

        public double Y => At.Y;

        public double Z => At.Z;

        public void GetPointData(ref double[] Coords) => Coords = At.ToArray();

        public Point Copy() => new HostPoint(At);

        public double DistanceTo(Point Point) => At.DistanceTo(Of(Point));

        public Vector VectorTo(Point Point) => new HostVector(Of(Point) - At);

        public void TranslateBy(Vector Vector) => At = At + HostVector.Of(Vector);

        public void TransformBy(Matrix Matrix) => At = ((HostMatrix)Matrix).TransformPoint(At);

        public static V3 Of(Point point) => new V3(point.X, point.Y, point.Z);

        public override string ToString() => At.ToString();
    }

    public class HostVector : Vector
    {
        public HostVector(V3 v)
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public V3 V => new V3(X, Y, Z);

        public double Length => V.Length;

        public void GetVectorData(ref double[] Coords) => Coords = V.ToArray();

        public Vector CrossProduct(Vector Vector) => new HostVector(V.Cross(Of(Vector)));

        public static V3 Of(Vector vector) => new V3(vector.X, vector.Y, vector.Z);
    }

    public class HostUnitVector : UnitVector
    {
        /// <summary>
        /// The direction is normalized; a zero vector throws, as the host does.
        /// </summary>
        public HostUnitVector(V3 direction)
        {
            V = direction.Normalized();
        }

        public V3 V { get; }

        public double X => V.X;

        public double Y => V.Y;

        public double Z => V.Z;

        public void GetUnitVectorData(ref double[] Coords) => Coords = V.ToArray();

        public UnitVector CrossProduct(UnitVector UnitVector) => new HostUnitVector(V.Cross(Of(UnitVector)));

        public Vector AsVector() => new HostVector(V);

        public static V3 Of(UnitVector vector) => new V3(vector.X, vector.Y, vector.Z);
    }

    /// <summary>
    /// An infinite line through a root point.
    /// </summary>
    public class HostLine : Line
    {
        public HostLine(V3 root, V3 direction)
        {
            Root = root;
            Dir = direction.Normalized();
        }

        public V3 Root { get; }

        public V3 Dir { get; }

        public Point RootPoint => new HostPoint(Root);

        public UnitVector Direction => new HostUnitVector(Dir);
    }

    /// <summary>
    /// A rigid transformation as a 4x4 matrix, row-major; the last row is 0 0 0 1.
    /// </summary>
    public class HostMatrix : Matrix
    {
        private readonly double[,] m = new double[4, 4];

        public HostMatrix()
        {
            for (int i = 0; i < 4; i++)
            {
                m[i, i] = 1;
            }
        }

        /// <summary>
        /// The matrix from 16 values (row-major) or 12 (the first three rows).
        /// </summary>
        public HostMatrix(double[] values) : this()
        {
            if (values.Length != 12 && values.Length != 16)
            {
                throw new ArgumentException("A matrix takes 12 or 16 values.");
            }
            for (int i = 0; i < values.Length; i++)
            {
                m[i / 4, i % 4] = values[i];
            }
        }

        public static HostMatrix Translation(V3 by) => new HostMatrix(new[] { 1, 0, 0, by.X, 0, 1, 0, by.Y, 0, 0, 1, by.Z });

        public double this[int row, int column] => m[row, column];

        public double[] ToArray()
        {
            var values = new double[16];
            for (int i = 0; i < 16; i++)
            {
                values[i] = m[i / 4, i % 4];
            }
            return values;
        }

        /// <summary>
        /// In place: the rotation is transposed and the translation taken back through it.
        /// </summary>
        public void Invert()
        {
            var before = new HostMatrix(ToArray());
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[i, j] = before[j, i];
                }
            }
            V3 back = TransformVector(new V3(before[0, 3], before[1, 3], before[2, 3]));
            m[0, 3] = -back.X;
            m[1, 3] = -back.Y;
            m[2, 3] = -back.Z;
        }

        public V3 TransformPoint(V3 p) => new V3(
            m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3],
            m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3],
            m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3]);

        public V3 TransformVector(V3 v) => new V3(
            m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
            m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
            m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);
    }

    /// <summary>
    /// The host's maker of transient geometry.
    /// </summary>
    public class HostTransientGeometry : TransientGeometry
    {
        public Point CreatePoint(double XCoord, double YCoord, double ZCoord) => new HostPoint(new V3(XCoord, YCoord, ZCoord));

        public Vector CreateVector(double XCoord, double YCoord, double ZCoord) => new HostVector(new V3(XCoord, YCoord, ZCoord));

        public UnitVector CreateUnitVector(double XCoord, double YCoord, double ZCoord) => new HostUnitVector(new V3(XCoord, YCoord, ZCoord));

        public Line CreateLine(Point RootPoint, Vector Direction) => new HostLine(HostPoint.Of(RootPoint), HostVector.Of(Direction));
    }
}
