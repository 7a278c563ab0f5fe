// Part of the stand-in of the host program: an assembly's occurrences (a component document placed by a rigid
// transformation, grounded or not, suppressed or not) with the proxies of their entities, and its joints with their
// definitions (origins, alignments, flips, offsets, gap, positions and limits as model parameters). The stand-in
// does not solve joints: an occurrence stays where the file or the example put it; its degrees of freedom are read
// from the kinds of joint it takes part in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Host
{
    public class HostComponentOccurrences : ComponentOccurrences
    {
        public List<HostComponentOccurrence> Items { get; } = new List<HostComponentOccurrence>();

        public int Count => Items.Count;

        /// <summary>
        /// Throws when no occurrence has the name, as the host does.
        /// </summary>
        public ComponentOccurrence get_ItemByName(string Name) =>
            Items.FirstOrDefault(o => o.Name == Name) ?? throw new ArgumentException(string.Format("No occurrence '{0}'.", Name));

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class HostOccurrencesEnumerator : ComponentOccurrencesEnumerator
    {
        private readonly List<ComponentOccurrence> occurrences;

        public HostOccurrencesEnumerator(IEnumerable<ComponentOccurrence> occurrences)
        {
            this.occurrences = occurrences.ToList();
        }

        public int Count => occurrences.Count;

        public ComponentOccurrence this[int Index] => occurrences[Index - 1];

        public IEnumerator GetEnumerator() => occurrences.GetEnumerator();
    }

    public class HostJointsEnumerator : AssemblyJointsEnumerator
    {
        private readonly List<HostAssemblyJoint> joints;

        public HostJointsEnumerator(IEnumerable<HostAssemblyJoint> joints)
        {
            this.joints = joints.ToList();
        }

        public int Count => joints.Count;

        public IEnumerator GetEnumerator() => joints.GetEnumerator();
    }

    public class HostComponentOccurrence : ComponentOccurrence
    {
        private readonly Dictionary<object, HostProxy> proxies = new Dictionary<object, HostProxy>();

        public HostComponentOccurrence(HostAssemblyDocument assembly, string name, HostDocumentDescriptor descriptor, HostMatrix placement)
        {
            Assembly = assembly;
            Name = name;
            Descriptor = descriptor;
            Placement = placement;
            AttributeSets = new HostAttributeSets(this, assembly);
        }

        public HostAssemblyDocument Assembly { get; }

        public string Name { get; }

        public HostDocumentDescriptor Descriptor { get; }

        public HostDocument Document => Descriptor.Document;

        /// <summary>
        /// From the component's coordinates into the assembly's.
        /// </summary>
        public HostMatrix Placement { get; set; }

        public Matrix Transformation => new HostMatrix(Placement.ToArray());

        public ComponentDefinition Definition => Document?.Definition;

        public DocumentDescriptor ReferencedDocumentDescriptor => Descriptor;

        public bool Suppressed { get; set; }

        public bool Grounded { get; set; }

        public bool IsiPartMember { get; set; }

        public bool IsiAssemblyMember { get; set; }

        public bool IsAssociativelyImported { get; set; }

        public HostAttributeSets AttributeSets { get; }

        public HostBox PlacedBox => HostBox.Around(((HostBox)Document.Definition.RangeBox).Corners.Select(Placement.TransformPoint));

        public Box RangeBox => PlacedBox;

        /// <summary>
        /// The occurrences from the top of the assembly down to this one: the stand-in's assemblies hold one level.
        /// </summary>
        public ComponentOccurrencesEnumerator OccurrencePath => new HostOccurrencesEnumerator(new[] { this });

        public ComponentOccurrencesEnumerator SubOccurrences => new HostOccurrencesEnumerator(new ComponentOccurrence[0]);

        public IEnumerable<HostAssemblyJoint> OwnJoints =>
            Assembly.ComponentDefinition.AssemblyJoints.Items.Where(j => j.OccurrenceOne == this || j.OccurrenceTwo == this);

        public AssemblyJointsEnumerator Joints => new HostJointsEnumerator(OwnJoints);

        /// <summary>
        /// The entity of the component seen through this occurrence; one proxy per entity, so it is the same object
        /// each time.
        /// </summary>
        public void CreateGeometryProxy(object Geometry, out object Result) => Result = Proxy(Geometry);

        public HostProxy Proxy(object native)
        {
            if (!proxies.TryGetValue(native, out HostProxy proxy))
            {
                switch (native)
                {
                    case HostFace face:
                        proxy = new HostFaceProxy(this, face);
                        break;
                    case HostEdge edge:
                        proxy = new HostEdgeProxy(this, edge);
                        break;
                    case HostVertex vertex:
                        proxy = new HostVertexProxy(this, vertex);
                        break;
                    case HostClientFeature feature:
                        proxy = new HostClientFeatureProxy(this, feature);
                        break;
                    default:
                        throw new ArgumentException(string.Format("The occurrence {0} cannot hold a proxy of {1}.", Name, native?.GetType().Name ?? "nothing"));
                }
                proxies[native] = proxy;
            }
            return proxy;
        }

        /// <summary>
        /// The proxies made so far, for saving their attribute sets.
        /// </summary>
        public IEnumerable<HostProxy> Proxies => proxies.Values;

        /// <summary>
        /// Grounded: none. Without joints: all six. Otherwise those of its most constraining joint, about the joint's
        /// axis (the Z of its origin on this occurrence) and through the joint's origin, in assembly coordinates.
        /// </summary>
        public void GetDegreesOfFreedom(out int TranslationDegreesCount, out ObjectsEnumerator TranslationDegreesVectors,
            out int RotationDegreesCount, out ObjectsEnumerator RotationDegreesVectors, out Point DOFCenter)
        {
            var translations = new HostObjectCollection();
            var rotations = new HostObjectCollection();
            V3 center = PlacedBox.Min + 0.5 * (PlacedBox.Max - PlacedBox.Min);
            V3[] world = { new V3(1, 0, 0), new V3(0, 1, 0), new V3(0, 0, 1) };
            HostAssemblyJoint joint = OwnJoints.OrderBy(j => JointFreedom(j.JointDefinition.JointType).Item1 + JointFreedom(j.JointDefinition.JointType).Item2).FirstOrDefault();
            if (Grounded)
            {
            }
            else if (joint == null)
            {
                foreach (V3 axis in world)
                {
                    translations.Add(new HostVector(axis));
                    rotations.Add(new HostVector(axis));
                }
            }
            else
            {
                HostGeometryIntent origin = (HostGeometryIntent)(joint.OccurrenceOne == this ? joint.JointDefinition.OriginOne : joint.JointDefinition.OriginTwo);
                V3 z = JointAxis(origin);
                V3 x = z.AnyPerpendicular();
                V3 y = z.Cross(x);
                center = Placement.TransformPoint(origin.NativePoint);
                var freedom = JointFreedom(joint.JointDefinition.JointType);
                foreach (V3 axis in freedom.Item1 == 2 ? new[] { x, y } : freedom.Item1 == 1 ? new[] { z } : new V3[0])
                {
                    translations.Add(new HostVector(axis));
                }
                foreach (V3 axis in freedom.Item2 == 3 ? world : freedom.Item2 == 1 ? new[] { z } : new V3[0])
                {
                    rotations.Add(new HostVector(axis));
                }
            }
            TranslationDegreesCount = translations.Count;
            TranslationDegreesVectors = translations;
            RotationDegreesCount = rotations.Count;
            RotationDegreesVectors = rotations;
            DOFCenter = new HostPoint(center);
        }

        /// <summary>
        /// Free translations and rotations a joint of this kind leaves.
        /// </summary>
        private static Tuple<int, int> JointFreedom(AssemblyJointTypeEnum type)
        {
            switch (type)
            {
                case AssemblyJointTypeEnum.kRotationalJointType: return Tuple.Create(0, 1);
                case AssemblyJointTypeEnum.kSlideJointType: return Tuple.Create(1, 0);
                case AssemblyJointTypeEnum.kCylindricalJointType: return Tuple.Create(1, 1);
                case AssemblyJointTypeEnum.kPlanarJointType: return Tuple.Create(2, 1);
                case AssemblyJointTypeEnum.kBallJointType: return Tuple.Create(0, 3);
                default: return Tuple.Create(0, 0);
            }
        }

        /// <summary>
        /// The direction of the origin's geometry in the assembly: a plane's normal, the axis of a round surface, a
        /// line's direction or a circle's normal.
        /// </summary>
        private V3 JointAxis(HostGeometryIntent origin)
        {
            switch (HostGeometryIntent.Native(origin.Geometry))
            {
                case HostFace face when face.Surface is HostPlane plane:
                    return Placement.TransformVector(face.IsParamReversed ? -plane.N : plane.N);
                case HostFace face when face.Surface is HostCylinder cylinder:
                    return Placement.TransformVector(cylinder.Axis);
                case HostFace face when face.Surface is HostCone cone:
                    return Placement.TransformVector(cone.Axis);
                case HostFace face when face.Surface is HostTorus torus:
                    return Placement.TransformVector(torus.Axis);
                case HostEdge edge when edge.Curve is HostLineSegment line:
                    return Placement.TransformVector(line.Dir);
                case HostEdge edge when edge.Curve is HostRoundCurve round:
                    return Placement.TransformVector(round.N);
                default:
                    return new V3(0, 0, 1);
            }
        }

        public override string ToString() => Name;
    }

    public class HostAssemblyJoints : AssemblyJoints
    {
        private readonly HostAssemblyDocument assembly;

        public HostAssemblyJoints(HostAssemblyDocument assembly)
        {
            this.assembly = assembly;
        }

        public List<HostAssemblyJoint> Items { get; } = new List<HostAssemblyJoint>();

        public int Count => Items.Count;

        /// <summary>
        /// By name or 1-based position; a missing joint throws, as the host does.
        /// </summary>
        public AssemblyJoint this[object Index]
        {
            get
            {
                HostAssemblyJoint joint = Index is string name ? Items.FirstOrDefault(j => j.Name == name)
                    : Index is int position && position >= 1 && position <= Items.Count ? Items[position - 1] : null;
                return joint ?? throw new ArgumentException(string.Format("No joint '{0}'.", Index));
            }
        }

        public AssemblyJointDefinition CreateAssemblyJointDefinition(AssemblyJointTypeEnum JointType, object OriginOne, object OriginTwo) =>
            new HostAssemblyJointDefinition(assembly, JointType) { OriginOne = (GeometryIntent)OriginOne, OriginTwo = (GeometryIntent)OriginTwo };

        /// <summary>
        /// The joint joins the occurrences of its two origins and is named after its kind ("Rigid:1", ...). The host
        /// gives it the model parameters its kind has (gap, and the angular and linear positions it can move along).
        /// </summary>
        public AssemblyJoint Add(AssemblyJointDefinition JointDefinition)
        {
            var definition = (HostAssemblyJointDefinition)JointDefinition;
            if (definition.OriginOne == null || definition.OriginTwo == null)
            {
                throw new ArgumentException("A joint needs both origins.");
            }
            definition.AddDefaultParameters();
            string kind = definition.JointType.ToString().Substring(1).Replace("JointType", "");
            int n = 1;
            while (Items.Any(j => j.Name == kind + ":" + n))
            {
                n++;
            }
            return Add(new HostAssemblyJoint(assembly, kind + ":" + n, definition));
        }

        internal HostAssemblyJoint Add(HostAssemblyJoint joint)
        {
            Items.Add(joint);
            assembly.Dirty = true;
            return joint;
        }

        internal void Remove(HostAssemblyJoint joint)
        {
            Items.Remove(joint);
            assembly.UnregisterAttributeSets(joint.AttributeSets);
            assembly.Dirty = true;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class HostAssemblyJoint : AssemblyJoint
    {
        private readonly HostAssemblyDocument assembly;
        private string name;

        public HostAssemblyJoint(HostAssemblyDocument assembly, string name, HostAssemblyJointDefinition definition)
        {
            this.assembly = assembly;
            this.name = name;
            JointDefinition = definition;
            AttributeSets = new HostAttributeSets(this, assembly);
        }

        /// <summary>
        /// Joint names are unique in the assembly; a taken name throws.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (assembly.ComponentDefinition.AssemblyJoints.Items.Any(j => j != this && j.Name == value))
                {
                    throw new ArgumentException(string.Format("The joint name '{0}' is used.", value));
                }
                name = value;
                assembly.Dirty = true;
            }
        }

        public HostAssemblyJointDefinition JointDefinition { get; }

        public AssemblyJointDefinition Definition => JointDefinition;

        public ComponentOccurrence OccurrenceOne => OccurrenceOf(JointDefinition.OriginOne);

        public ComponentOccurrence OccurrenceTwo => OccurrenceOf(JointDefinition.OriginTwo);

        public HealthStatusEnum HealthStatus { get; set; } = HealthStatusEnum.kUpToDateHealth;

        public bool Locked { get; set; }

        public bool Protected { get; set; }

        public HostAttributeSets AttributeSets { get; }

        AttributeSets AssemblyJoint.AttributeSets => AttributeSets;

        private static ComponentOccurrence OccurrenceOf(GeometryIntent origin) => (origin?.Geometry as HostProxy)?.Occurrence;

        public override string ToString() => Name;
    }

    /// <summary>
    /// How one origin of a joint is defined: inferred from its geometry, between two faces, or offset along two axes.
    /// The numbers are the host's.
    /// </summary>
    public class HostJointOrigin
    {
        public int DefinitionType { get; set; } = 106497;

        public FaceCollection ReferencedFaces { get; set; }

        public HostParameter XOffset { get; set; }

        public object XOffsetReferencedGeometry { get; set; }

        public HostParameter YOffset { get; set; }

        public object YOffsetReferencedGeometry { get; set; }
    }

    public class HostAssemblyJointDefinition : AssemblyJointDefinition
    {
        private readonly HostAssemblyDocument assembly;

        public HostAssemblyJointDefinition(HostAssemblyDocument assembly, AssemblyJointTypeEnum jointType)
        {
            this.assembly = assembly;
            JointType = jointType;
        }

        public AssemblyJointTypeEnum JointType { get; }

        public GeometryIntent OriginOne { get; set; }

        public GeometryIntent OriginTwo { get; set; }

        public object AlignmentOne { get; set; }

        public object AlignmentTwo { get; set; }

        public bool FlipAlignmentDirection { get; set; }

        public bool FlipOriginDirection { get; set; }

        public HostJointOrigin One { get; } = new HostJointOrigin();

        public HostJointOrigin Two { get; } = new HostJointOrigin();

        public HostParameter GapParameter { get; set; }

        /// <summary>
        /// The gap's parameter; setting an expression (or a number of cm) sets the parameter's expression.
        /// </summary>
        public object Gap
        {
            get { return GapParameter; }
            set { GapParameter = Parameter(GapParameter, "mm", value); }
        }

        public HostParameter AngularPositionParameter { get; set; }

        public HostParameter AngularPositionStartLimitParameter { get; set; }

        public HostParameter AngularPositionEndLimitParameter { get; set; }

        public HostParameter LinearPositionParameter { get; set; }

        public HostParameter LinearPositionStartLimitParameter { get; set; }

        public HostParameter LinearPositionEndLimitParameter { get; set; }

        public object AngularPosition => AngularPositionParameter;

        public object AngularPositionStartLimit => AngularPositionStartLimitParameter;

        public object AngularPositionEndLimit => AngularPositionEndLimitParameter;

        public object LinearPosition => LinearPositionParameter;

        public object LinearPositionStartLimit => LinearPositionStartLimitParameter;

        public object LinearPositionEndLimit => LinearPositionEndLimitParameter;

        public bool HasLinearPositionStartLimit => LinearPositionStartLimitParameter != null;

        public bool HasLinearPositionEndLimit => LinearPositionEndLimitParameter != null;

        public bool HasAngularPositionLimits => AngularPositionStartLimitParameter != null && AngularPositionEndLimitParameter != null;

        public int OriginOneDefinitionType => One.DefinitionType;

        public int OriginTwoDefinitionType => Two.DefinitionType;

        public FaceCollection OriginOneReferencedFaces => One.ReferencedFaces;

        public FaceCollection OriginTwoReferencedFaces => Two.ReferencedFaces;

        public object OriginOneXOffset => One.XOffset;

        public object OriginOneXOffsetReferencedGeometry => One.XOffsetReferencedGeometry;

        public object OriginOneYOffset => One.YOffset;

        public object OriginOneYOffsetReferencedGeometry => One.YOffsetReferencedGeometry;

        public object OriginTwoXOffset => Two.XOffset;

        public object OriginTwoXOffsetReferencedGeometry => Two.XOffsetReferencedGeometry;

        public object OriginTwoYOffset => Two.YOffset;

        public object OriginTwoYOffsetReferencedGeometry => Two.YOffsetReferencedGeometry;

        public void SetOriginOneAsBetweenTwoFaces(FaceCollection Faces) => SetBetweenTwoFaces(One, Faces);

        public void SetOriginTwoAsBetweenTwoFaces(FaceCollection Faces) => SetBetweenTwoFaces(Two, Faces);

        /// <summary>
        /// Each offset is an expression, a number of cm, or an edge or work axis the origin lines up with.
        /// </summary>
        public void SetOriginOneAsOffset(object XOffset, object YOffset) => SetOffset(One, XOffset, YOffset);

        public void SetOriginTwoAsOffset(object XOffset, object YOffset) => SetOffset(Two, XOffset, YOffset);

        private static void SetBetweenTwoFaces(HostJointOrigin origin, FaceCollection faces)
        {
            if (faces == null || faces.Count != 2)
            {
                throw new ArgumentException("An origin between two faces takes two faces.");
            }
            origin.DefinitionType = 106499;
            origin.ReferencedFaces = faces;
        }

        private void SetOffset(HostJointOrigin origin, object x, object y)
        {
            origin.DefinitionType = 106498;
            origin.XOffsetReferencedGeometry = x is string || x is double || x is int ? null : x;
            origin.XOffset = origin.XOffsetReferencedGeometry == null ? Parameter(origin.XOffset, "mm", x) : null;
            origin.YOffsetReferencedGeometry = y is string || y is double || y is int ? null : y;
            origin.YOffset = origin.YOffsetReferencedGeometry == null ? Parameter(origin.YOffset, "mm", y) : null;
        }

        /// <summary>
        /// The gap for every kind; angular position for rotational and cylindrical joints; linear position for slide
        /// and cylindrical ones.
        /// </summary>
        internal void AddDefaultParameters()
        {
            GapParameter = GapParameter ?? assembly.AddModelParameter("mm", "0 mm");
            if (JointType == AssemblyJointTypeEnum.kRotationalJointType || JointType == AssemblyJointTypeEnum.kCylindricalJointType)
            {
                AngularPositionParameter = AngularPositionParameter ?? assembly.AddModelParameter("deg", "0 deg");
            }
            if (JointType == AssemblyJointTypeEnum.kSlideJointType || JointType == AssemblyJointTypeEnum.kCylindricalJointType)
            {
                LinearPositionParameter = LinearPositionParameter ?? assembly.AddModelParameter("mm", "0 mm");
            }
        }

        private HostParameter Parameter(HostParameter existing, string units, object value)
        {
            if (value is HostParameter parameter)
            {
                return parameter;
            }
            string expression = value is string text ? text : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} cm", Convert.ToDouble(value));
            if (existing == null)
            {
                return assembly.AddModelParameter(units, expression);
            }
            existing.Expression = expression;
            return existing;
        }
    }
}
