// Part of the stand-in of the host program: the component definitions of part and assembly documents (their
// features, work features, parameters and extent) and the geometry intents made on them: a face, edge or point with
// the point on it the intent means, evaluated from the native geometry, in the coordinates of the component it
// belongs to.
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Host
{
    public class HostBox : Box
    {
        public HostBox(V3 min, V3 max)
        {
            Min = min;
            Max = max;
        }

        public V3 Min { get; }

        public V3 Max { get; }

        public Point MinPoint => new HostPoint(Min);

        public Point MaxPoint => new HostPoint(Max);

        public void GetBoxData(ref double[] MinPoint, ref double[] MaxPoint)
        {
            MinPoint = Min.ToArray();
            MaxPoint = Max.ToArray();
        }

        public static HostBox Around(IEnumerable<V3> points)
        {
            var all = points.ToList();
            if (all.Count == 0)
            {
                return new HostBox(new V3(0, 0, 0), new V3(0, 0, 0));
            }
            return new HostBox(new V3(all.Min(p => p.X), all.Min(p => p.Y), all.Min(p => p.Z)),
                new V3(all.Max(p => p.X), all.Max(p => p.Y), all.Max(p => p.Z)));
        }

        public IEnumerable<V3> Corners
        {
            get
            {
                foreach (double x in new[] { Min.X, Max.X })
                foreach (double y in new[] { Min.Y, Max.Y })
                foreach (double z in new[] { Min.Z, Max.Z })
                {
                    yield return new V3(x, y, z);
                }
            }
        }
    }

    public class HostFeatures : Features
    {
        public HostFeatures(HostDocument document)
        {
            ClientFeatures = document.ClientFeatures;
        }

        public ClientFeatures ClientFeatures { get; }
    }

    public abstract class HostComponentDefinition : ComponentDefinition
    {
        protected HostComponentDefinition(HostDocument document)
        {
            Doc = document;
            Features = new HostFeatures(document);
        }

        public HostDocument Doc { get; }

        public object Document => Doc;

        public abstract Box RangeBox { get; }

        public Features Features { get; }

        public WorkPoints WorkPoints => Doc.WorkPoints;

        public WorkAxes WorkAxes => Doc.WorkAxes;

        public Parameters Parameters => Doc.Parameters;

        public GeometryIntent CreateGeometryIntent(object Geometry, object Intent = null) => new HostGeometryIntent(Geometry, Intent);
    }

    public class HostPartComponentDefinition : HostComponentDefinition, PartComponentDefinition
    {
        public HostPartComponentDefinition(HostPartDocument document) : base(document)
        {
        }

        public HostReferenceComponents References { get; } = new HostReferenceComponents();

        public ReferenceComponents ReferenceComponents => References;

        public bool IsiPartFactory { get; set; }

        public bool IsiPartMember { get; set; }

        /// <summary>
        /// Around the body's edges (sampled along curves) and its faces' points.
        /// </summary>
        public override Box RangeBox
        {
            get
            {
                var points = new List<V3>();
                foreach (HostEdge edge in Doc.Edges)
                {
                    for (int i = 0; i <= 16; i++)
                    {
                        points.Add(edge.Curve.PointAt(edge.Curve.MinParam + i * (edge.Curve.MaxParam - edge.Curve.MinParam) / 16));
                    }
                }
                points.AddRange(Doc.Faces.Select(f => f.PointOn));
                return HostBox.Around(points);
            }
        }
    }

    public class HostAssemblyComponentDefinition : HostComponentDefinition, AssemblyComponentDefinition
    {
        public HostAssemblyComponentDefinition(HostAssemblyDocument document) : base(document)
        {
            Assembly = document;
            Occurrence = new HostComponentOccurrences();
            AssemblyJoints = new HostAssemblyJoints(document);
        }

        public HostAssemblyDocument Assembly { get; }

        public HostComponentOccurrences Occurrence { get; }

        public ComponentOccurrences Occurrences => Occurrence;

        public HostAssemblyJoints AssemblyJoints { get; }

        public AssemblyJoints Joints => AssemblyJoints;

        public bool IsiAssemblyFactory { get; set; }

        public bool IsiAssemblyMember { get; set; }

        /// <summary>
        /// Around the placed extents of the occurrences that are not suppressed.
        /// </summary>
        public override Box RangeBox => HostBox.Around(Occurrence.Items.Where(o => !o.Suppressed).SelectMany(o => o.PlacedBox.Corners));

        /// <summary>
        /// The stand-in's assemblies hold one level of occurrences, so a proxy already is in this assembly's context.
        /// </summary>
        public object AdjustProxyContext(object Object) => Object;
    }

    public class HostWorkPoints : WorkPoints
    {
        private readonly HostDocument document;

        public HostWorkPoints(HostDocument document)
        {
            this.document = document;
        }

        public List<HostWorkPoint> Points { get; } = new List<HostWorkPoint>();

        public WorkPoint AddFixed(Point Point, bool Construction) => Add(HostPoint.Of(Point), null);

        internal HostWorkPoint Add(V3 at, string name)
        {
            var point = new HostWorkPoint(document, at, name ?? "Work Point" + (Points.Count + 1));
            Points.Add(point);
            document.Dirty = true;
            return point;
        }
    }

    public class HostWorkPoint : WorkPoint
    {
        private readonly HostDocument document;
        private string name;

        internal HostWorkPoint(HostDocument document, V3 at, string name)
        {
            this.document = document;
            At = at;
            this.name = name;
            AttributeSets = new HostAttributeSets(this, document);
        }

        public V3 At { get; }

        public Point Point => new HostPoint(At);

        public HostAttributeSets AttributeSets { get; }

        /// <summary>
        /// Work feature names are unique in a document; a taken name throws.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                WorkFeatureNames.Check(document, value, this);
                name = value;
            }
        }
    }

    public class HostWorkAxes : WorkAxes
    {
        private readonly HostDocument document;

        public HostWorkAxes(HostDocument document)
        {
            this.document = document;
        }

        public List<HostWorkAxis> Axes { get; } = new List<HostWorkAxis>();

        public WorkAxis AddFixed(Point Point, UnitVector Axis, bool Construction) => Add(HostPoint.Of(Point), HostUnitVector.Of(Axis), null);

        internal HostWorkAxis Add(V3 at, V3 axis, string name)
        {
            var workAxis = new HostWorkAxis(document, at, axis, name ?? "Work Axis" + (Axes.Count + 1));
            Axes.Add(workAxis);
            document.Dirty = true;
            return workAxis;
        }
    }

    public class HostWorkAxis : WorkAxis
    {
        private readonly HostDocument document;
        private string name;

        internal HostWorkAxis(HostDocument document, V3 at, V3 axis, string name)
        {
            this.document = document;
            AxisLine = new HostLine(at, axis);
            this.name = name;
            AutoResize = true;
            AttributeSets = new HostAttributeSets(this, document);
        }

        public HostLine AxisLine { get; }

        public Line Line => AxisLine;

        public bool AutoResize { get; set; }

        public V3? SizeStart { get; private set; }

        public V3? SizeEnd { get; private set; }

        public HostAttributeSets AttributeSets { get; }

        public string Name
        {
            get { return name; }
            set
            {
                WorkFeatureNames.Check(document, value, this);
                name = value;
            }
        }

        public void SetSize(Point StartPoint, Point EndPoint)
        {
            SizeStart = HostPoint.Of(StartPoint);
            SizeEnd = HostPoint.Of(EndPoint);
        }
    }

    internal static class WorkFeatureNames
    {
        internal static void Check(HostDocument document, string name, object except)
        {
            if (document.WorkPoints.Points.Any(p => p != except && p.Name == name) || document.WorkAxes.Axes.Any(a => a != except && a.Name == name))
            {
                throw new ArgumentException(string.Format("The name '{0}' is used by another work feature.", name));
            }
            document.Dirty = true;
        }
    }

    /// <summary>
    /// A geometry (face, edge, work feature, native or proxy) with what point on it is meant: a point intent, or a
    /// point given. The point is evaluated on the native geometry, in its component's coordinates; an intent the
    /// geometry cannot answer throws when the point is asked for.
    /// </summary>
    public class HostGeometryIntent : GeometryIntent
    {
        public HostGeometryIntent(object geometry, object intent)
        {
            Geometry = geometry;
            Intent = intent;
        }

        public object Geometry { get; }

        public object Intent { get; }

        public IntentTypeEnum IntentType => Intent is PointIntentEnum ? IntentTypeEnum.kPointIntent : IntentTypeEnum.kGeometryIntent;

        public Point Point => new HostPoint(NativePoint);

        public V3 NativePoint
        {
            get
            {
                if (Intent is Point point)
                {
                    return HostPoint.Of(point);
                }
                if (Intent is PointIntentEnum pointIntent)
                {
                    return Evaluate(Native(Geometry), pointIntent);
                }
                throw new InvalidOperationException("A geometry intent without a point intent has no point.");
            }
        }

        public static object Native(object geometry) => geometry is HostProxy proxy ? proxy.Native : geometry;

        public static V3 Evaluate(object geometry, PointIntentEnum intent)
        {
            switch (geometry)
            {
                case HostFace face:
                    return Evaluate(face, intent);
                case HostEdge edge:
                    return Evaluate(edge.Curve, intent);
                case HostWorkPoint workPoint:
                    return workPoint.At;
                case HostVertex vertex:
                    return vertex.At;
                default:
                    throw new ArgumentException(string.Format("No point intent {0} on {1}.", intent, geometry?.GetType().Name ?? "nothing"));
            }
        }

        private static V3 Evaluate(HostFace face, PointIntentEnum intent)
        {
            List<V3> centres = face.FaceEdges.Select(e => e.Curve).OfType<HostRoundCurve>().Select(c => c.CenterAt).ToList();
            switch (intent)
            {
                case PointIntentEnum.kFaceGeometry3d_PlaneInfinite_CenterPointIntent when face.Surface is HostPlane:
                    return face.Center;
                case PointIntentEnum.kCenterPointIntent when face.Surface is HostSphere sphere:
                    return sphere.Center;
                case PointIntentEnum.kFaceGeometry3d_CylinderAxisIntersect_CenterPointIntent when face.Surface is HostCylinder && centres.Count > 0:
                    return centres.First();
                case PointIntentEnum.kFaceGeometry3d_CylinderPlaneIntersect_CenterPointIntent when face.Surface is HostCylinder && centres.Count > 0:
                    return centres.Last();
                case PointIntentEnum.kFaceGeometry3d_CylinderPlaneRollerCenter_CenterPointIntent when face.Surface is HostCylinder && centres.Count > 0:
                    return 0.5 * (centres.First() + centres.Last());
                default:
                    throw new ArgumentException(string.Format("The face {0} has no point for {1}.", face.Id, intent));
            }
        }

        private static V3 Evaluate(HostCurve curve, PointIntentEnum intent)
        {
            switch (intent)
            {
                case PointIntentEnum.kStartPointIntent:
                    return curve.Start;
                case PointIntentEnum.kEndPointIntent:
                    return curve.End;
                case PointIntentEnum.kMidPointIntent:
                    return curve.PointAt(0.5 * (curve.MinParam + curve.MaxParam));
                case PointIntentEnum.kCenterPointIntent when curve is HostRoundCurve round:
                    return round.CenterAt;
                default:
                    throw new ArgumentException(string.Format("The edge has no point for {0}.", intent));
            }
        }
    }
}
