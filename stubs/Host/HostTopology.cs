// Part of the stand-in of the host program: the faces, edges and vertices of a document's body, each carrying its
// geometry from the model file, and their proxies: the same entity seen through an occurrence of an assembly, with
// its geometry moved by the occurrence's placement. There is no solid kernel: the body is what the file lists.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Host
{
    public class HostSurfaceBody : SurfaceBody
    {
        public HostSurfaceBody(object parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// The component definition the body belongs to.
        /// </summary>
        public object Parent { get; }
    }

    public class HostFaces : Faces
    {
        private readonly List<Face> faces;

        public HostFaces(IEnumerable<Face> faces)
        {
            this.faces = faces.ToList();
        }

        public int Count => faces.Count;

        public IEnumerator GetEnumerator() => faces.GetEnumerator();
    }

    public class HostEdges : Edges
    {
        private readonly List<Edge> edges;

        public HostEdges(IEnumerable<Edge> edges)
        {
            this.edges = edges.ToList();
        }

        public int Count => edges.Count;

        public IEnumerator GetEnumerator() => edges.GetEnumerator();
    }

    /// <summary>
    /// A face of a part or assembly body, by its id in the model file.
    /// </summary>
    public class HostFace : Face
    {
        internal readonly List<HostEdge> edges = new List<HostEdge>();
        private readonly V3? pointOnFace;

        public HostFace(HostDocument document, HostSurfaceBody body, string id, HostSurface surface, bool reversed, V3? pointOnFace)
        {
            Id = id;
            Surface = surface;
            IsParamReversed = reversed;
            Body = body;
            this.pointOnFace = pointOnFace;
            AttributeSets = new HostAttributeSets(this, document);
        }

        public string Id { get; }

        public HostSurface Surface { get; }

        public HostSurfaceBody Body { get; }

        public HostAttributeSets AttributeSets { get; }

        public object Geometry => Surface;

        public bool IsParamReversed { get; }

        public SurfaceBody Parent => Body;

        public Edges Edges => new HostEdges(edges);

        public IReadOnlyList<HostEdge> FaceEdges => edges;

        public V3 PointOn => pointOnFace ?? (Surface is HostPlane ? Center : Surface.SomePoint);

        public Point PointOnFace => new HostPoint(PointOn);

        /// <summary>
        /// The centre of the face's boundary: the mean of its corners, or, with round edges only, of their centres.
        /// </summary>
        public V3 Center
        {
            get
            {
                var corners = edges.Where(e => !(e.Curve is HostRoundCurve)).SelectMany(e => new[] { e.Curve.Start, e.Curve.End }).ToList();
                var distinct = new List<V3>();
                foreach (V3 corner in corners.Where(c => !distinct.Any(d => d.DistanceTo(c) < 1e-9)))
                {
                    distinct.Add(corner);
                }
                if (distinct.Count == 0)
                {
                    distinct = edges.Select(e => e.Curve).OfType<HostRoundCurve>().Select(c => c.CenterAt).ToList();
                }
                if (distinct.Count == 0)
                {
                    return Surface.SomePoint;
                }
                return (1.0 / distinct.Count) * distinct.Aggregate(new V3(0, 0, 0), (sum, p) => sum + p);
            }
        }

        public override string ToString() => Id;
    }

    /// <summary>
    /// An edge of a body, by its id in the model file. A full circle starts and stops at the same vertex.
    /// </summary>
    public class HostEdge : Edge
    {
        internal readonly List<HostFace> faces = new List<HostFace>();

        public HostEdge(HostDocument document, string id, HostCurve curve, bool reversed)
        {
            Id = id;
            Curve = curve;
            IsParamReversed = reversed;
            AttributeSets = new HostAttributeSets(this, document);
        }

        public string Id { get; }

        public HostCurve Curve { get; }

        public HostAttributeSets AttributeSets { get; }

        public HostVertex Start { get; internal set; }

        public HostVertex Stop { get; internal set; }

        public CurveTypeEnum GeometryType => Curve.CurveType;

        public object Geometry => Curve;

        public CurveEvaluator Evaluator => Curve.Evaluator;

        public bool IsParamReversed { get; }

        public Vertex StartVertex => Start;

        public Vertex StopVertex => Stop;

        public Faces Faces => new HostFaces(faces);

        public IReadOnlyList<HostFace> EdgeFaces => faces;

        public override string ToString() => Id;
    }

    public class HostVertex : Vertex
    {
        internal readonly List<HostFace> faces = new List<HostFace>();

        public HostVertex(HostDocument document, V3 at)
        {
            At = at;
            AttributeSets = new HostAttributeSets(this, document);
        }

        public V3 At { get; }

        public HostAttributeSets AttributeSets { get; }

        public Point Point => new HostPoint(At);

        public Faces Faces => new HostFaces(faces);
    }

    /// <summary>
    /// What the proxies share: the native entity, the occurrence it is seen through, and attribute sets of their own
    /// kept in the assembly.
    /// </summary>
    public abstract class HostProxy
    {
        protected HostProxy(HostComponentOccurrence occurrence, object native)
        {
            Occurrence = occurrence;
            Native = native;
            AttributeSets = new HostAttributeSets(this, occurrence.Assembly);
        }

        public HostComponentOccurrence Occurrence { get; }

        public object Native { get; }

        public HostAttributeSets AttributeSets { get; }

        public ComponentOccurrence ContainingOccurrence => Occurrence;

        protected HostMatrix Placement => Occurrence.Placement;
    }

    public class HostFaceProxy : HostProxy, FaceProxy
    {
        public HostFaceProxy(HostComponentOccurrence occurrence, HostFace face) : base(occurrence, face)
        {
            NativeFace = face;
        }

        public HostFace NativeFace { get; }

        public Face NativeObject => NativeFace;

        public object Geometry => NativeFace.Surface.TransformedBy(Placement);

        public bool IsParamReversed => NativeFace.IsParamReversed;

        public Point PointOnFace => new HostPoint(Placement.TransformPoint(NativeFace.PointOn));

        public SurfaceBody Parent => new HostSurfaceBody(Occurrence.Assembly.ComponentDefinition);

        public Edges Edges => new HostEdges(NativeFace.FaceEdges.Select(e => (Edge)Occurrence.Proxy(e)));

        public override string ToString() => Occurrence.Name + "/" + NativeFace.Id;
    }

    public class HostEdgeProxy : HostProxy, EdgeProxy
    {
        public HostEdgeProxy(HostComponentOccurrence occurrence, HostEdge edge) : base(occurrence, edge)
        {
            NativeEdge = edge;
        }

        public HostEdge NativeEdge { get; }

        public Edge NativeObject => NativeEdge;

        public CurveTypeEnum GeometryType => NativeEdge.GeometryType;

        public object Geometry => NativeEdge.Curve.TransformedBy(Placement);

        public CurveEvaluator Evaluator => NativeEdge.Curve.TransformedBy(Placement).Evaluator;

        public bool IsParamReversed => NativeEdge.IsParamReversed;

        public Vertex StartVertex => (Vertex)Occurrence.Proxy(NativeEdge.Start);

        public Vertex StopVertex => (Vertex)Occurrence.Proxy(NativeEdge.Stop);

        public Faces Faces => new HostFaces(NativeEdge.EdgeFaces.Select(f => (Face)Occurrence.Proxy(f)));

        public override string ToString() => Occurrence.Name + "/" + NativeEdge.Id;
    }

    public class HostVertexProxy : HostProxy, Vertex
    {
        public HostVertexProxy(HostComponentOccurrence occurrence, HostVertex vertex) : base(occurrence, vertex)
        {
            NativeVertex = vertex;
        }

        public HostVertex NativeVertex { get; }

        public Vertex NativeObject => NativeVertex;

        public Point Point => new HostPoint(Placement.TransformPoint(NativeVertex.At));

        public Faces Faces => new HostFaces(NativeVertex.faces.Select(f => (Face)Occurrence.Proxy(f)));
    }
}
