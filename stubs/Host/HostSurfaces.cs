// Part of the stand-in of the host program: the analytic surfaces a face lies on (plane, cylinder, cone, sphere,
// torus), read from a model file, with their evaluators answering normals from the surface's equation.
using System;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public abstract class HostSurface
    {
        public SurfaceEvaluator Evaluator => new HostSurfaceEvaluator(this);

        /// <summary>
        /// The surface's own normal at a point on it (or the nearest point), before any face reversal.
        /// </summary>
        public abstract V3 NormalAt(V3 point);

        /// <summary>
        /// A point on the surface, for a face that names none.
        /// </summary>
        public abstract V3 SomePoint { get; }

        /// <summary>
        /// The same surface moved by a rigid transformation (an occurrence's placement).
        /// </summary>
        public abstract HostSurface TransformedBy(HostMatrix matrix);

        public abstract JObject ToJson();

        public static HostSurface FromJson(JObject json)
        {
            string type = (string)json["type"];
            switch (type)
            {
                case "plane":
                    return new HostPlane(ModelJson.Vec(json["point"]), ModelJson.Vec(json["normal"]));
                case "cylinder":
                    return new HostCylinder(ModelJson.Vec(json["base"]), ModelJson.Vec(json["axis"]), (double)json["radius"]);
                case "cone":
                    return new HostCone(ModelJson.Vec(json["base"]), ModelJson.Vec(json["axis"]), (double)json["radius"], (double)json["halfAngle"]);
                case "sphere":
                    return new HostSphere(ModelJson.Vec(json["center"]), (double)json["radius"]);
                case "torus":
                    return new HostTorus(ModelJson.Vec(json["center"]), ModelJson.Vec(json["axis"]), (double)json["majorRadius"], (double)json["minorRadius"]);
                default:
                    throw new FormatException(string.Format("Unknown surface type '{0}'.", type));
            }
        }
    }

    public class HostSurfaceEvaluator : SurfaceEvaluator
    {
        private readonly HostSurface surface;

        public HostSurfaceEvaluator(HostSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// One normal for each point (three coordinates each).
        /// </summary>
        public void GetNormalAtPoint(ref double[] Points, ref double[] Normals)
        {
            var normals = new double[Points.Length];
            for (int i = 0; i + 2 < Points.Length; i += 3)
            {
                V3 n = surface.NormalAt(V3.From(Points, i));
                normals[i] = n.X;
                normals[i + 1] = n.Y;
                normals[i + 2] = n.Z;
            }
            Normals = normals;
        }
    }

    public class HostPlane : HostSurface, Plane
    {
        public HostPlane(V3 root, V3 normal)
        {
            Root = root;
            N = normal.Normalized();
        }

        public V3 Root { get; }

        public V3 N { get; }

        public Point RootPoint => new HostPoint(Root);

        public UnitVector Normal => new HostUnitVector(N);

        public override V3 NormalAt(V3 point) => N;

        public override V3 SomePoint => Root;

        /// <summary>
        /// Where the line meets the plane; null when they are parallel.
        /// </summary>
        public Point IntersectWithLine(Line Line, double Tolerance = 0)
        {
            V3 root = HostPoint.Of(Line.RootPoint);
            V3 direction = HostUnitVector.Of(Line.Direction);
            double along = direction.Dot(N);
            if (Math.Abs(along) < 1e-12)
            {
                return null;
            }
            double t = (Root - root).Dot(N) / along;
            return new HostPoint(root + t * direction);
        }

        public override HostSurface TransformedBy(HostMatrix matrix) => new HostPlane(matrix.TransformPoint(Root), matrix.TransformVector(N));

        public override JObject ToJson() => new JObject { ["type"] = "plane", ["point"] = ModelJson.Vec(Root), ["normal"] = ModelJson.Vec(N) };
    }

    public class HostCylinder : HostSurface, Cylinder
    {
        public HostCylinder(V3 basePoint, V3 axis, double radius)
        {
            Base = basePoint;
            Axis = axis.Normalized();
            Radius = radius;
        }

        public V3 Base { get; }

        public V3 Axis { get; }

        public double Radius { get; }

        public Point BasePoint => new HostPoint(Base);

        public UnitVector AxisVector => new HostUnitVector(Axis);

        /// <summary>
        /// Away from the axis.
        /// </summary>
        public override V3 NormalAt(V3 point) => Radial(Base, Axis, point);

        public override V3 SomePoint => Base + Radius * Axis.AnyPerpendicular();

        public override HostSurface TransformedBy(HostMatrix matrix) => new HostCylinder(matrix.TransformPoint(Base), matrix.TransformVector(Axis), Radius);

        public override JObject ToJson() => new JObject { ["type"] = "cylinder", ["base"] = ModelJson.Vec(Base), ["axis"] = ModelJson.Vec(Axis), ["radius"] = Radius };

        /// <summary>
        /// The unit direction from the axis line to the point, square to the axis.
        /// </summary>
        internal static V3 Radial(V3 basePoint, V3 axis, V3 point)
        {
            V3 q = point - basePoint;
            return (q - q.Dot(axis) * axis).Normalized();
        }
    }

    /// <summary>
    /// A cone whose radius is Radius at the base point and grows by tan(HalfAngle) per unit along the axis.
    /// </summary>
    public class HostCone : HostSurface, Cone
    {
        public HostCone(V3 basePoint, V3 axis, double radius, double halfAngle)
        {
            Base = basePoint;
            Axis = axis.Normalized();
            Radius = radius;
            HalfAngle = halfAngle;
        }

        public V3 Base { get; }

        public V3 Axis { get; }

        public double Radius { get; }

        public double HalfAngle { get; }

        public Point BasePoint => new HostPoint(Base);

        public UnitVector AxisVector => new HostUnitVector(Axis);

        public override V3 NormalAt(V3 point) => Math.Cos(HalfAngle) * HostCylinder.Radial(Base, Axis, point) - Math.Sin(HalfAngle) * Axis;

        public override V3 SomePoint => Base + Radius * Axis.AnyPerpendicular();

        public override HostSurface TransformedBy(HostMatrix matrix) => new HostCone(matrix.TransformPoint(Base), matrix.TransformVector(Axis), Radius, HalfAngle);

        public override JObject ToJson() => new JObject
        {
            ["type"] = "cone", ["base"] = ModelJson.Vec(Base), ["axis"] = ModelJson.Vec(Axis), ["radius"] = Radius, ["halfAngle"] = HalfAngle,
        };
    }

    public class HostSphere : HostSurface, Sphere
    {
        public HostSphere(V3 center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public V3 Center { get; }

        public double Radius { get; }

        public Point CenterPoint => new HostPoint(Center);

        public override V3 NormalAt(V3 point) => (point - Center).Normalized();

        public override V3 SomePoint => Center + Radius * new V3(0, 0, 1);

        public override HostSurface TransformedBy(HostMatrix matrix) => new HostSphere(matrix.TransformPoint(Center), Radius);

        public override JObject ToJson() => new JObject { ["type"] = "sphere", ["center"] = ModelJson.Vec(Center), ["radius"] = Radius };
    }

    public class HostTorus : HostSurface, Torus
    {
        public HostTorus(V3 center, V3 axis, double majorRadius, double minorRadius)
        {
            Center = center;
            Axis = axis.Normalized();
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
        }

        public V3 Center { get; }

        public V3 Axis { get; }

        public double MajorRadius { get; }

        public double MinorRadius { get; }

        public Point CenterPoint => new HostPoint(Center);

        public UnitVector AxisVector => new HostUnitVector(Axis);

        /// <summary>
        /// Away from the nearest point of the ring of tube centres.
        /// </summary>
        public override V3 NormalAt(V3 point)
        {
            V3 ringPoint = Center + MajorRadius * HostCylinder.Radial(Center, Axis, point);
            return (point - ringPoint).Normalized();
        }

        public override V3 SomePoint => Center + (MajorRadius + MinorRadius) * Axis.AnyPerpendicular();

        public override HostSurface TransformedBy(HostMatrix matrix) => new HostTorus(matrix.TransformPoint(Center), matrix.TransformVector(Axis), MajorRadius, MinorRadius);

        public override JObject ToJson() => new JObject
        {
            ["type"] = "torus", ["center"] = ModelJson.Vec(Center), ["axis"] = ModelJson.Vec(Axis), ["majorRadius"] = MajorRadius, ["minorRadius"] = MinorRadius,
        };
    }
}
