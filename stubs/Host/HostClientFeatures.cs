// Part of the stand-in of the host program: client features (features an add-in adds to a part or assembly, with a
// browser node and client graphics), their proxies in an assembly, and the client graphics recorded node by node
// (surface and text primitives, with the bodies and colours the add-in gave). All are saved with the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public class HostClientFeatures : ClientFeatures
    {
        private readonly List<HostClientFeature> features = new List<HostClientFeature>();
        private readonly HostDocument document;

        public HostClientFeatures(HostDocument document)
        {
            this.document = document;
        }

        public int Count => features.Count;

        public IReadOnlyList<HostClientFeature> Features => features;

        public ClientFeatureDefinition CreateDefinition(string Name) => new HostClientFeatureDefinition(document, Name);

        /// <summary>
        /// The feature takes the definition's name, or the next free "Name (n)" when that name is taken.
        /// </summary>
        public ClientFeature Add(ClientFeatureDefinition Definition, string ClientId) => Add((HostClientFeatureDefinition)Definition, ClientId, null);

        /// <summary>
        /// A feature read from a file keeps its id; a new one gets the next free "cf" number.
        /// </summary>
        internal HostClientFeature Add(HostClientFeatureDefinition definition, string clientId, string id)
        {
            string name = definition.Name;
            for (int n = 1; !IsFree(name, null); n++)
            {
                name = string.Format("{0} ({1})", definition.Name, n);
            }
            if (id == null)
            {
                int next = 1;
                while (features.Any(f => f.Id == "cf" + next))
                {
                    next++;
                }
                id = "cf" + next;
            }
            var feature = new HostClientFeature(document, id, name, clientId, definition);
            features.Add(feature);
            document.Dirty = true;
            return feature;
        }

        internal bool IsFree(string name, HostClientFeature except) => !features.Any(f => f != except && f.Name == name);

        internal void Remove(HostClientFeature feature)
        {
            features.Remove(feature);
            document.Dirty = true;
        }

        public IEnumerator GetEnumerator() => features.ToList().GetEnumerator();
    }

    public class HostClientFeatureDefinition : ClientFeatureDefinition
    {
        internal HostClientFeatureDefinition(HostDocument document, string name)
        {
            Name = name;
            Graphics = new HostClientGraphicsCollection(document);
        }

        public string Name { get; }

        public HostClientGraphicsCollection Graphics { get; }

        public ClientGraphicsCollection ClientGraphicsCollection => Graphics;

        public bool IsCustomSolved { get; set; }

        public List<object> Dependencies { get; } = new List<object>();

        public void AddDependency(object Dependency) => Dependencies.Add(Dependency);
    }

    /// <summary>
    /// A client feature of a part or assembly. It is also a part feature, as the host's modeling events hand it out.
    /// </summary>
    public class HostClientFeature : ClientFeature, PartFeature
    {
        private readonly HostDocument document;
        private string name;

        internal HostClientFeature(HostDocument document, string id, string name, string clientId, HostClientFeatureDefinition definition)
        {
            this.document = document;
            Id = id;
            this.name = name;
            ClientId = clientId;
            FeatureDefinition = definition;
            AttributeSets = new HostAttributeSets(this, document);
            Node = new HostBrowserNode(new HostNativeBrowserNodeDefinition(this));
        }

        public string Id { get; }

        public HostDocument Document => document;

        /// <summary>
        /// Names are unique among a document's client features: taking another's name throws, as the host does.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (!document.ClientFeatures.IsFree(value, this))
                {
                    throw new ArgumentException(string.Format("The name '{0}' is used by another feature.", value));
                }
                name = value;
                document.Dirty = true;
            }
        }

        public HostBrowserNode Node { get; }

        public BrowserNode BrowserNode => Node;

        public string ClientId { get; }

        public HostClientFeatureDefinition FeatureDefinition { get; }

        public ClientFeatureDefinition Definition => FeatureDefinition;

        public ComponentDefinition Parent => document.Definition;

        public bool Suppressed { get; internal set; }

        public HostAttributeSets AttributeSets { get; }

        AttributeSets ClientFeature.AttributeSets => AttributeSets;

        public override string ToString() => Name;
    }

    /// <summary>
    /// A client feature of a component seen through an occurrence; it reads as the native feature, with attribute sets
    /// of its own kept in the assembly.
    /// </summary>
    public class HostClientFeatureProxy : HostProxy, ClientFeatureProxy
    {
        public HostClientFeatureProxy(HostComponentOccurrence occurrence, HostClientFeature feature) : base(occurrence, feature)
        {
            NativeFeature = feature;
        }

        public HostClientFeature NativeFeature { get; }

        public ClientFeature NativeObject => NativeFeature;

        public string Name
        {
            get { return NativeFeature.Name; }
            set { NativeFeature.Name = value; }
        }

        public BrowserNode BrowserNode => NativeFeature.BrowserNode;

        public string ClientId => NativeFeature.ClientId;

        public ClientFeatureDefinition Definition => NativeFeature.Definition;

        /// <summary>
        /// The definition of the component the feature is in.
        /// </summary>
        public ComponentDefinition Parent => NativeFeature.Parent;

        public bool Suppressed => NativeFeature.Suppressed;

        AttributeSets ClientFeature.AttributeSets => AttributeSets;

        public override string ToString() => Occurrence.Name + "/" + NativeFeature.Name;
    }

    public class HostBrowserNode : BrowserNode
    {
        public HostBrowserNode(HostNativeBrowserNodeDefinition definition)
        {
            Definition = definition;
        }

        public HostNativeBrowserNodeDefinition Definition { get; }

        public object BrowserNodeDefinition => Definition;
    }

    public class HostNativeBrowserNodeDefinition : NativeBrowserNodeDefinition
    {
        public HostNativeBrowserNodeDefinition(ClientFeature feature)
        {
            Feature = feature;
        }

        public ClientFeature Feature { get; }

        public object NativeObject => Feature;

        public ClientNodeResource OverrideIcon { get; set; }
    }

    public class HostClientGraphicsCollection : ClientGraphicsCollection
    {
        private readonly List<HostClientGraphics> graphics = new List<HostClientGraphics>();
        private readonly HostDocument document;

        internal HostClientGraphicsCollection(HostDocument document)
        {
            this.document = document;
        }

        public int Count => graphics.Count;

        public IReadOnlyList<HostClientGraphics> Graphics => graphics;

        /// <summary>
        /// By 1-based position or by client id.
        /// </summary>
        public ClientGraphics this[object Index]
        {
            get
            {
                HostClientGraphics found = Index is string id ? graphics.FirstOrDefault(g => g.ClientId == id)
                    : Index is int position && position >= 1 && position <= graphics.Count ? graphics[position - 1] : null;
                return found ?? throw new ArgumentException(string.Format("No client graphics '{0}'.", Index));
            }
        }

        /// <summary>
        /// The component definition the graphics are drawn in.
        /// </summary>
        public object Parent => document.Definition;

        public ClientGraphics Add(string ClientId)
        {
            var added = new HostClientGraphics(this, document, ClientId);
            graphics.Add(added);
            document.Dirty = true;
            return added;
        }

        public IEnumerator GetEnumerator() => graphics.GetEnumerator();
    }

    public class HostClientGraphics : ClientGraphics
    {
        private readonly List<HostGraphicsNode> nodes = new List<HostGraphicsNode>();

        internal HostClientGraphics(HostClientGraphicsCollection parent, HostDocument document, string clientId)
        {
            Collection = parent;
            Document = document;
            ClientId = clientId;
        }

        public string ClientId { get; }

        public HostClientGraphicsCollection Collection { get; }

        public HostDocument Document { get; }

        public int Count => nodes.Count;

        public IReadOnlyList<HostGraphicsNode> Nodes => nodes;

        public object Parent => Collection;

        public GraphicsSelectabilityEnum Selectable { get; set; }

        /// <summary>
        /// Node ids are unique within the graphics.
        /// </summary>
        public GraphicsNode AddNode(int Id)
        {
            if (nodes.Any(n => n.Id == Id))
            {
                throw new ArgumentException(string.Format("A graphics node {0} exists already.", Id));
            }
            var node = new HostGraphicsNode(this, Id);
            nodes.Add(node);
            Document.Dirty = true;
            return node;
        }

        internal void Remove(HostGraphicsNode node)
        {
            nodes.Remove(node);
            Document.Dirty = true;
        }

        public IEnumerator GetEnumerator() => nodes.ToList().GetEnumerator();
    }

    public class HostGraphicsNode : GraphicsNode
    {
        private readonly HostClientGraphics parent;

        internal HostGraphicsNode(HostClientGraphics parent, int id)
        {
            this.parent = parent;
            Id = id;
        }

        public int Id { get; }

        public bool ExcludedFromViewAll { get; set; }

        public bool Selectable { get; set; }

        public ClientGraphics Parent => parent;

        public List<HostSurfaceGraphics> Surfaces { get; } = new List<HostSurfaceGraphics>();

        public List<HostTextGraphics> Texts { get; } = new List<HostTextGraphics>();

        public SurfaceGraphics AddSurfaceGraphics(SurfaceBody Body)
        {
            var graphics = new HostSurfaceGraphics((HostBody)Body);
            Surfaces.Add(graphics);
            return graphics;
        }

        public TextGraphics AddTextGraphics()
        {
            var graphics = new HostTextGraphics();
            Texts.Add(graphics);
            return graphics;
        }

        public void Delete() => parent.Remove(this);

        public string Describe() => string.Join("; ", Surfaces.Select(s => s.Describe()).Concat(Texts.Select(t => t.Describe())));
    }

    /// <summary>
    /// How a primitive keeps its look as the view zooms: front facing and/or scaled to pixels about an anchor.
    /// </summary>
    public class HostTransformBehavior
    {
        public V3 Anchor { get; set; }

        public DisplayTransformBehaviorEnum Behavior { get; set; }

        public double? PixelScale { get; set; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} about {1}{2}", Behavior, Anchor,
            PixelScale.HasValue ? string.Format(CultureInfo.InvariantCulture, " x{0:0.###}", PixelScale) : "");
    }

    public class HostSurfaceGraphics : SurfaceGraphics
    {
        public HostSurfaceGraphics(HostBody body)
        {
            Body = body;
        }

        public HostBody Body { get; }

        public Color Color { get; set; }

        public bool BurnThrough { get; set; }

        public HostTransformBehavior TransformBehavior { get; private set; }

        public void SetTransformBehavior(Point AnchorPoint, DisplayTransformBehaviorEnum Behavior, object PixelScale = null)
        {
            TransformBehavior = new HostTransformBehavior
            {
                Anchor = HostPoint.Of(AnchorPoint),
                Behavior = Behavior,
                PixelScale = PixelScale == null ? (double?)null : Convert.ToDouble(PixelScale, CultureInfo.InvariantCulture),
            };
        }

        public string Describe() => string.Format("surface {0}, colour {1}{2}", Body.Describe(), HostColors.Describe(Color), BurnThrough ? ", burns through" : "");
    }

    public class HostTextGraphics : TextGraphics
    {
        public string Text { get; set; }

        public double FontSize { get; set; }

        public bool Bold { get; set; }

        public HorizontalTextAlignmentEnum HorizontalAlignment { get; set; }

        public VerticalTextAlignmentEnum VerticalAlignment { get; set; }

        public Point Anchor { get; set; }

        public bool BurnThrough { get; set; }

        public Color TextColor { get; private set; }

        public HostTransformBehavior TransformBehavior { get; private set; }

        public void PutTextColor(byte Red, byte Green, byte Blue) => TextColor = new HostColor(Red, Green, Blue);

        public void SetTransformBehavior(Point AnchorPoint, DisplayTransformBehaviorEnum Behavior, object PixelScale = null)
        {
            TransformBehavior = new HostTransformBehavior
            {
                Anchor = HostPoint.Of(AnchorPoint),
                Behavior = Behavior,
                PixelScale = PixelScale == null ? (double?)null : Convert.ToDouble(PixelScale, CultureInfo.InvariantCulture),
            };
        }

        public string Describe() => string.Format(CultureInfo.InvariantCulture, "text \"{0}\" at {1}, {2:0.##} pt{3}, colour {4}", Text,
            Anchor == null ? "-" : HostPoint.Of(Anchor).ToString(), FontSize, Bold ? " bold" : "", HostColors.Describe(TextColor));
    }

    public static class HostColors
    {
        public static string Describe(Color color)
        {
            var c = color as HostColor;
            return c == null ? "none" : string.Format(CultureInfo.InvariantCulture, "({0},{1},{2}{3})", c.Red, c.Green, c.Blue,
                c.Opacity < 1 ? string.Format(CultureInfo.InvariantCulture, ",{0:0.##}", c.Opacity) : "");
        }

        public static JArray ToJson(Color color)
        {
            var c = color as HostColor;
            return c == null ? null : new JArray(c.Red, c.Green, c.Blue, c.Opacity);
        }

        public static HostColor FromJson(JToken json) =>
            json == null || json.Type == JTokenType.Null ? null : new HostColor((byte)json[0], (byte)json[1], (byte)json[2], json.Count() > 3 ? (double)json[3] : 1.0);
    }

    public class HostBrowserPanes : BrowserPanes
    {
        public HostBrowserPanesEvents Events { get; } = new HostBrowserPanesEvents();

        public HostClientNodeResources Resources { get; } = new HostClientNodeResources();

        public BrowserPanesEvents BrowserPanesEvents => Events;

        public ClientNodeResources ClientNodeResources => Resources;
    }

    /// <summary>
    /// The browser's events; the host raises a label edit before and after the node is renamed.
    /// </summary>
    public class HostBrowserPanesEvents : BrowserPanesEvents
    {
        public event BrowserPanesSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;

        public int HandlerCount => HostEvents.Count(OnBrowserNodeLabelEdit);

        public HandlingCodeEnum RaiseOnBrowserNodeLabelEdit(object browserNodeDefinition, string newLabel, EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (BrowserPanesSink_OnBrowserNodeLabelEditEventHandler handler in HostEvents.Handlers(OnBrowserNodeLabelEdit))
            {
                handler(browserNodeDefinition, newLabel, beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }
    }

    public class HostClientNodeResources : ClientNodeResources
    {
        private readonly List<HostClientNodeResource> resources = new List<HostClientNodeResource>();

        public int Count => resources.Count;

        public ClientNodeResource Add(string ClientId, int ResourceId, stdole.IPictureDisp Icon)
        {
            var resource = new HostClientNodeResource(ClientId, ResourceId, Icon);
            resources.Add(resource);
            return resource;
        }

        public IEnumerator GetEnumerator() => resources.GetEnumerator();
    }

    public class HostClientNodeResource : ClientNodeResource
    {
        public HostClientNodeResource(string clientId, int resourceId, stdole.IPictureDisp icon)
        {
            ClientId = clientId;
            ResourceId = resourceId;
            Icon = icon;
        }

        public string ClientId { get; }

        public int ResourceId { get; }

        public stdole.IPictureDisp Icon { get; }
    }
}
