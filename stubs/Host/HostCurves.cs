// Part of the stand-in of the host program: the curves an edge lies on (line segment, circle, circular arc), read
// from a model file, with their evaluators answering points, tangents, lengths and parameters from the curve's
// equation. A line's parameter is the distance from its start; a circle's or arc's is the angle from its start.
using System;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public abstract class HostCurve
    {
        public abstract CurveTypeEnum CurveType { get; }

        public abstract double MinParam { get; }

        public abstract double MaxParam { get; }

        /// <summary>
        /// Length per unit of parameter (1 for a line, the radius for a circle).
        /// </summary>
        public abstract double LengthPerParam { get; }

        public abstract V3 PointAt(double t);

        /// <summary>
        /// The first derivative at the parameter.
        /// </summary>
        public abstract V3 TangentAt(double t);

        /// <summary>
        /// The parameter of the curve point nearest the given point.
        /// </summary>
        public abstract double ParamAt(V3 point);

        public V3 Start => PointAt(MinParam);

        public V3 End => PointAt(MaxParam);

        public CurveEvaluator Evaluator => new HostCurveEvaluator(this);

        public abstract HostCurve TransformedBy(HostMatrix matrix);

        public abstract JObject ToJson();

        public static HostCurve FromJson(JObject json)
        {
            string type = (string)json["type"];
            switch (type)
            {
                case "line":
                    return new HostLineSegment(ModelJson.Vec(json["start"]), ModelJson.Vec(json["end"]));
                case "circle":
                    return new HostCircle(ModelJson.Vec(json["center"]), ModelJson.Vec(json["normal"]), (double)json["radius"],
                        json["startDirection"] != null ? ModelJson.Vec(json["startDirection"]) : (V3?)null);
                case "arc":
                    return HostArc.Through(ModelJson.Vec(json["center"]), ModelJson.Vec(json["normal"]), ModelJson.Vec(json["start"]), (double)json["sweep"]);
                default:
                    throw new FormatException(string.Format("Unknown curve type '{0}'.", type));
            }
        }
    }

    public class HostCurveEvaluator : CurveEvaluator
    {
        private readonly HostCurve curve;

        public HostCurveEvaluator(HostCurve curve)
        {
            this.curve = curve;
        }

        public void GetParamExtents(out double MinParam, out double MaxParam)
        {
            MinParam = curve.MinParam;
            MaxParam = curve.MaxParam;
        }

        public void GetLengthAtParam(double FromParam, double ToParam, out double Length) => Length = Math.Abs(ToParam - FromParam) * curve.LengthPerParam;

        public void GetParamAtLength(double FromParam, double Length, out double Param) => Param = FromParam + Length / curve.LengthPerParam;

        public void GetPointAtParam(ref double[] Params, ref double[] Points)
        {
            var points = new double[Params.Length * 3];
            for (int i = 0; i < Params.Length; i++)
            {
                V3 p = curve.PointAt(Params[i]);
                points[3 * i] = p.X;
                points[3 * i + 1] = p.Y;
                points[3 * i + 2] = p.Z;
            }
            Points = points;
        }

        /// <summary>
        /// The parameter of each point (three coordinates each); the guesses are not needed for these curves. The
        /// deviation is the point's distance from the curve.
        /// </summary>
        public void GetParamAtPoint(ref double[] Points, ref double[] GuessParams, ref double[] MaxDeviations, ref double[] Params, ref SolutionNatureEnum[] SolutionNatures)
        {
            int count = Points.Length / 3;
            var parameters = new double[count];
            var deviations = new double[count];
            var natures = new SolutionNatureEnum[count];
            for (int i = 0; i < count; i++)
            {
                V3 point = V3.From(Points, 3 * i);
                parameters[i] = curve.ParamAt(point);
                deviations[i] = point.DistanceTo(curve.PointAt(parameters[i]));
                natures[i] = SolutionNatureEnum.kStrictSolution;
            }
            Params = parameters;
            MaxDeviations = deviations;
            SolutionNatures = natures;
        }

        public void GetTangent(ref double[] Params, ref double[] Tangents)
        {
            var tangents = new double[Params.Length * 3];
            for (int i = 0; i < Params.Length; i++)
            {
                V3 t = curve.TangentAt(Params[i]);
                tangents[3 * i] = t.X;
                tangents[3 * i + 1] = t.Y;
                tangents[3 * i + 2] = t.Z;
            }
            Tangents = tangents;
        }
    }

    public class HostLineSegment : HostCurve, LineSegment
    {
        public HostLineSegment(V3 start, V3 end)
        {
            StartAt = start;
            EndAt = end;
            Dir = (end - start).Normalized();
        }

        public V3 StartAt { get; }

        public V3 EndAt { get; }

        public V3 Dir { get; }

        public UnitVector Direction => new HostUnitVector(Dir);

        public Point StartPoint => new HostPoint(StartAt);

        public Point EndPoint => new HostPoint(EndAt);

        public override CurveTypeEnum CurveType => CurveTypeEnum.kLineSegmentCurve;

        public override double MinParam => 0;

        public override double MaxParam => StartAt.DistanceTo(EndAt);

        public override double LengthPerParam => 1;

        public override V3 PointAt(double t) => StartAt + t * Dir;

        public override V3 TangentAt(double t) => Dir;

        public override double ParamAt(V3 point) => Math.Max(MinParam, Math.Min(MaxParam, (point - StartAt).Dot(Dir)));

        public override HostCurve TransformedBy(HostMatrix matrix) => new HostLineSegment(matrix.TransformPoint(StartAt), matrix.TransformPoint(EndAt));

        public override JObject ToJson() => new JObject { ["type"] = "line", ["start"] = ModelJson.Vec(StartAt), ["end"] = ModelJson.Vec(EndAt) };
    }

    /// <summary>
    /// What a circle and an arc share: a centre, a normal and the in-plane direction of parameter 0.
    /// </summary>
    public abstract class HostRoundCurve : HostCurve
    {
        protected HostRoundCurve(V3 center, V3 normal, double radius, V3 startDirection)
        {
            CenterAt = center;
            N = normal.Normalized();
            Radius = radius;
            U = (startDirection - startDirection.Dot(N) * N).Normalized();
        }

        public V3 CenterAt { get; }

        public V3 N { get; }

        public double Radius { get; }

        /// <summary>
        /// The direction from the centre to the point of parameter 0.
        /// </summary>
        public V3 U { get; }

        public V3 W => N.Cross(U);

        public Point Center => new HostPoint(CenterAt);

        public UnitVector Normal => new HostUnitVector(N);

        public override double MinParam => 0;

        public override double LengthPerParam => Radius;

        public override V3 PointAt(double t) => CenterAt + Radius * (Math.Cos(t) * U + Math.Sin(t) * W);

        public override V3 TangentAt(double t) => Radius * (-Math.Sin(t) * U + Math.Cos(t) * W);

        public override double ParamAt(V3 point)
        {
            V3 q = point - CenterAt;
            double angle = Math.Atan2(q.Dot(W), q.Dot(U));
            if (angle < 0)
            {
                angle += 2 * Math.PI;
            }
            return Math.Min(angle, MaxParam);
        }
    }

    public class HostCircle : HostRoundCurve, Circle
    {
        public HostCircle(V3 center, V3 normal, double radius, V3? startDirection = null)
            : base(center, normal, radius, startDirection ?? normal.AnyPerpendicular())
        {
        }

        public override CurveTypeEnum CurveType => CurveTypeEnum.kCircleCurve;

        public override double MaxParam => 2 * Math.PI;

        public override HostCurve TransformedBy(HostMatrix matrix) =>
            new HostCircle(matrix.TransformPoint(CenterAt), matrix.TransformVector(N), Radius, matrix.TransformVector(U));

        public override JObject ToJson() => new JObject
        {
            ["type"] = "circle", ["center"] = ModelJson.Vec(CenterAt), ["normal"] = ModelJson.Vec(N), ["radius"] = Radius,
            ["startDirection"] = ModelJson.Vec(U),
        };
    }

    /// <summary>
    /// An arc from its start point, turning Sweep radians about the normal.
    /// </summary>
    public class HostArc : HostRoundCurve, Arc3d
    {
        private HostArc(V3 center, V3 normal, double radius, V3 startDirection, double sweep)
            : base(center, normal, radius, startDirection)
        {
            Sweep = sweep;
        }

        public static HostArc Through(V3 center, V3 normal, V3 start, double sweep) =>
            new HostArc(center, normal, center.DistanceTo(start), start - center, sweep);

        public double Sweep { get; }

        public override CurveTypeEnum CurveType => CurveTypeEnum.kCircularArcCurve;

        public override double MaxParam => Sweep;

        public override HostCurve TransformedBy(HostMatrix matrix) =>
            new HostArc(matrix.TransformPoint(CenterAt), matrix.TransformVector(N), Radius, matrix.TransformVector(U), Sweep);

        public override JObject ToJson() => new JObject
        {
            ["type"] = "arc", ["center"] = ModelJson.Vec(CenterAt), ["normal"] = ModelJson.Vec(N), ["start"] = ModelJson.Vec(Start), ["sweep"] = Sweep,
        };
    }
}
