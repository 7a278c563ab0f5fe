// Part of the stand-in of the host program: documents. A part or assembly document is read from a JSON model file
// (Documents.Open) and written back (Save): its body's faces and edges, client features, work features,
// parameters, attribute sets and, for an assembly, its occurrences and joints. Each document has its select set,
// highlight sets, browser panes and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;

namespace Host
{
    public abstract class HostDocument : _Document
    {
        private readonly List<HostAttributeSets> attributeSets = new List<HostAttributeSets>();

        protected HostDocument(HostApplication application, string fullFileName)
        {
            Application = application;
            FullFileName = fullFileName;
            DisplayName = Path.GetFileNameWithoutExtension(fullFileName);
            InternalName = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            Units = new HostUnitsOfMeasure(this);
            AttributeSets = new HostAttributeSets(this, this);
            AttributeManager = new HostAttributeManager(this);
            ClientFeatures = new HostClientFeatures(this);
            WorkPoints = new HostWorkPoints(this);
            WorkAxes = new HostWorkAxes(this);
        }

        public HostApplication Application { get; }

        public abstract ObjectTypeEnum Type { get; }

        public abstract DocumentTypeEnum DocumentType { get; }

        public abstract HostComponentDefinition Definition { get; }

        public string DisplayName { get; set; }

        public string FullFileName { get; set; }

        public string InternalName { get; internal set; }

        public bool Dirty { get; set; }

        /// <summary>
        /// Whether the host shows the document in a window; documents opened as references are not.
        /// </summary>
        public bool Visible { get; internal set; }

        public bool ReadOnly { get; set; }

        public bool IsModifiable => !ReadOnly;

        public HostSoftwareVersion SavedVersion { get; internal set; } = new HostSoftwareVersion();

        public SoftwareVersion SoftwareVersionSaved => SavedVersion;

        public List<string> PrivateStreams { get; } = new List<string>();

        public bool HasPrivateStream(string StreamName) => PrivateStreams.Contains(StreamName);

        public HostUnitsOfMeasure Units { get; }

        public UnitsOfMeasure UnitsOfMeasure => Units;

        public HostAttributeSets AttributeSets { get; }

        public AttributeManager AttributeManager { get; }

        public HostSelectSet Selection { get; } = new HostSelectSet();

        public SelectSet SelectSet => Selection;

        public HostBrowserPanes Browser { get; } = new HostBrowserPanes();

        public BrowserPanes BrowserPanes => Browser;

        public HostDocumentEvents Events { get; } = new HostDocumentEvents();

        public DocumentEvents DocumentEvents => Events;

        public HostDocumentInterests Interests { get; } = new HostDocumentInterests();

        public DocumentInterests DocumentInterests => Interests;

        public _Document InventorDocument => this;

        public void ReleaseReference()
        {
        }

        public List<HostHighlightSet> HighlightSets { get; } = new List<HostHighlightSet>();

        public HighlightSet CreateHighlightSet()
        {
            var set = new HostHighlightSet(this);
            HighlightSets.Add(set);
            return set;
        }

        public HostClientFeatures ClientFeatures { get; }

        public HostSurfaceBody Body { get; internal set; }

        public List<HostFace> Faces { get; } = new List<HostFace>();

        public List<HostEdge> Edges { get; } = new List<HostEdge>();

        public List<HostVertex> Vertices { get; } = new List<HostVertex>();

        public HostParameters Parameters { get; } = new HostParameters();

        public HostWorkPoints WorkPoints { get; }

        public HostWorkAxes WorkAxes { get; }

        /// <summary>
        /// The documents this one refers to directly (occurrences, derived parts and tables), in order.
        /// </summary>
        public List<HostDocument> References { get; } = new List<HostDocument>();

        public DocumentsEnumerator ReferencedDocuments => new HostDocumentsEnumerator(References);

        /// <summary>
        /// Every document referred to, directly or further down, once each.
        /// </summary>
        public DocumentsEnumerator AllReferencedDocuments
        {
            get
            {
                var all = new List<HostDocument>();
                void Collect(HostDocument document)
                {
                    foreach (HostDocument reference in document.References.Where(r => !all.Contains(r)))
                    {
                        all.Add(reference);
                        Collect(reference);
                    }
                }
                Collect(this);
                return new HostDocumentsEnumerator(all);
            }
        }

        internal void RegisterAttributeSets(HostAttributeSets sets) => attributeSets.Add(sets);

        internal void UnregisterAttributeSets(HostAttributeSets sets) => attributeSets.Remove(sets);

        /// <summary>
        /// The attribute sets of every entity of the document, in the order the entities were made.
        /// </summary>
        public IEnumerable<HostAttributeSets> AllAttributeSets => attributeSets.ToList();

        public HostParameter FindParameter(string name) => Parameters.All.FirstOrDefault(p => p.Name == name);

        /// <summary>
        /// A new model parameter named d0, d1, ... as the host names them.
        /// </summary>
        public HostParameter AddModelParameter(string units, string expression)
        {
            int n = 0;
            while (FindParameter("d" + n) != null)
            {
                n++;
            }
            var parameter = new HostParameter(this, "d" + n, units, expression);
            Parameters.Model.Items.Add(parameter);
            Dirty = true;
            return parameter;
        }

        /// <summary>
        /// The entity of this document with this id or name: a face, edge, client feature, work feature, and in an
        /// assembly an occurrence or joint. Null when there is none.
        /// </summary>
        public virtual object FindEntity(string name)
        {
            return (object)Faces.FirstOrDefault(f => f.Id == name)
                ?? (object)Edges.FirstOrDefault(e => e.Id == name)
                ?? (object)ClientFeatures.Features.FirstOrDefault(f => f.Name == name || f.Id == name)
                ?? (object)WorkPoints.Points.FirstOrDefault(w => w.Name == name)
                ?? WorkAxes.Axes.FirstOrDefault(w => w.Name == name);
        }

        /// <summary>
        /// The id under which an entity of this document is saved.
        /// </summary>
        public virtual string IdOf(object entity)
        {
            switch (entity)
            {
                case HostFace face: return face.Id;
                case HostEdge edge: return edge.Id;
                case HostClientFeature feature: return feature.Id;
                case HostWorkPoint point: return point.Name;
                case HostWorkAxis axis: return axis.Name;
                default: return null;
            }
        }

        /// <summary>
        /// Writes the document to its file.
        /// </summary>
        public void Save() => SaveAs(FullFileName);

        /// <summary>
        /// Writes the document to another file, which becomes its file.
        /// </summary>
        public void SaveAs(string fullFileName)
        {
            File.WriteAllText(fullFileName, ModelFile.Format(ModelFile.Write(this, fullFileName)));
            FullFileName = fullFileName;
            Dirty = false;
        }

        public override string ToString() => DisplayName;
    }

    public class HostPartDocument : HostDocument, PartDocument
    {
        public HostPartDocument(HostApplication application, string fullFileName) : base(application, fullFileName)
        {
            ComponentDefinition = new HostPartComponentDefinition(this);
            Body = new HostSurfaceBody(ComponentDefinition);
        }

        public override ObjectTypeEnum Type => ObjectTypeEnum.kPartDocumentObject;

        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.kPartDocumentObject;

        public HostPartComponentDefinition ComponentDefinition { get; }

        PartComponentDefinition PartDocument.ComponentDefinition => ComponentDefinition;

        public override HostComponentDefinition Definition => ComponentDefinition;
    }

    public class HostAssemblyDocument : HostDocument, AssemblyDocument
    {
        public HostAssemblyDocument(HostApplication application, string fullFileName) : base(application, fullFileName)
        {
            ComponentDefinition = new HostAssemblyComponentDefinition(this);
            Body = new HostSurfaceBody(ComponentDefinition);
        }

        public override ObjectTypeEnum Type => ObjectTypeEnum.kAssemblyDocumentObject;

        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.kAssemblyDocumentObject;

        public HostAssemblyComponentDefinition ComponentDefinition { get; }

        AssemblyComponentDefinition AssemblyDocument.ComponentDefinition => ComponentDefinition;

        public override HostComponentDefinition Definition => ComponentDefinition;

        public override object FindEntity(string name)
        {
            return base.FindEntity(name)
                ?? (object)ComponentDefinition.Occurrence.Items.FirstOrDefault(o => o.Name == name)
                ?? ComponentDefinition.AssemblyJoints.Items.FirstOrDefault(j => j.Name == name);
        }
    }

    public class HostDocumentsEnumerator : DocumentsEnumerator
    {
        private readonly List<HostDocument> documents;

        public HostDocumentsEnumerator(IEnumerable<HostDocument> documents)
        {
            this.documents = documents.ToList();
        }

        public int Count => documents.Count;

        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }

    /// <summary>
    /// The open documents. Opening a file opens the documents it refers to as well, unseen; each opened document is
    /// announced to the add-ins before and after.
    /// </summary>
    public class HostDocuments : Documents
    {
        private readonly HostApplication application;
        private readonly List<HostDocument> documents = new List<HostDocument>();

        public HostDocuments(HostApplication application)
        {
            this.application = application;
        }

        public int Count => documents.Count;

        public IReadOnlyList<HostDocument> All => documents;

        /// <summary>
        /// An open document by its full file name; throws when it is not open.
        /// </summary>
        public _Document this[string FullDocumentName] =>
            Find(FullDocumentName) ?? throw new ArgumentException(string.Format("The document '{0}' is not open.", FullDocumentName));

        public HostDocument Find(string fullFileName) =>
            documents.FirstOrDefault(d => string.Equals(Path.GetFullPath(d.FullFileName), Path.GetFullPath(fullFileName), StringComparison.Ordinal));

        /// <summary>
        /// Opens the model file (or returns the document if it is open); a visible document becomes the active one,
        /// and the add-ins hear it activated.
        /// </summary>
        public _Document Open(string FullDocumentName, bool OpenVisible = true)
        {
            HostDocument document = Find(FullDocumentName) ?? Load(Path.GetFullPath(FullDocumentName));
            if (OpenVisible)
            {
                document.Visible = true;
                application.ActivateDocument(document);
            }
            return document;
        }

        private HostDocument Load(string fullFileName)
        {
            var context = new HostNameValueMap();
            application.ApplicationEvents.RaiseOnOpenDocument(null, fullFileName, EventTimingEnum.kBefore, context);
            HostDocument document = ModelFile.Read(application, fullFileName, path => (HostDocument)Open(path, false));
            document.Dirty = false;
            documents.Add(document);
            application.ApplicationEvents.RaiseOnOpenDocument(document, fullFileName, EventTimingEnum.kAfter, context);
            return document;
        }

        /// <summary>
        /// The document closes: the add-ins hear OnClose before and after.
        /// </summary>
        public void Close(HostDocument document)
        {
            document.Events.RaiseOnClose(EventTimingEnum.kBefore, new HostNameValueMap());
            documents.Remove(document);
            document.Events.RaiseOnClose(EventTimingEnum.kAfter, new HostNameValueMap());
            if (application.ActiveDocument == document)
            {
                application.MakeActive(documents.LastOrDefault(d => d.Visible));
            }
        }

        public IEnumerator GetEnumerator() => documents.ToList().GetEnumerator();
    }

    public class HostDocumentEvents : DocumentEvents
    {
        public event DocumentEventsSink_OnCloseEventHandler OnClose;

        public int HandlerCount => HostEvents.Count(OnClose);

        public HandlingCodeEnum RaiseOnClose(EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (DocumentEventsSink_OnCloseEventHandler handler in HostEvents.Handlers(OnClose))
            {
                handler(beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }
    }

    /// <summary>
    /// The entities the user picked, 1-based.
    /// </summary>
    public class HostSelectSet : SelectSet, ObjectsEnumerator
    {
        private readonly List<object> selected = new List<object>();

        public int Count => selected.Count;

        public object this[int Index] => selected[Index - 1];

        public void Select(object Entity)
        {
            if (!selected.Contains(Entity))
            {
                selected.Add(Entity);
            }
        }

        public void Clear() => selected.Clear();

        public IEnumerator GetEnumerator() => selected.ToList().GetEnumerator();
    }

    /// <summary>
    /// Entities drawn highlighted in a colour until the set is deleted.
    /// </summary>
    public class HostHighlightSet : HighlightSet
    {
        private readonly HostDocument document;

        public HostHighlightSet(HostDocument document)
        {
            this.document = document;
        }

        public Color Color { get; set; }

        public List<object> Items { get; } = new List<object>();

        public void AddItem(object Item) => Items.Add(Item);

        public void Delete() => document.HighlightSets.Remove(this);
    }

    public class HostDocumentInterests : DocumentInterests
    {
        public List<HostDocumentInterest> Items { get; } = new List<HostDocumentInterest>();

        public int Count => Items.Count;

        public DocumentInterest Add(string ClientId, string Name, DocumentInterestTypeEnum InterestType)
        {
            var interest = new HostDocumentInterest(ClientId, Name, InterestType);
            Items.Add(interest);
            return interest;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class HostDocumentInterest : DocumentInterest
    {
        public HostDocumentInterest(string clientId, string name, DocumentInterestTypeEnum interestType)
        {
            ClientId = clientId;
            Name = name;
            InterestType = interestType;
        }

        public string ClientId { get; }

        public string Name { get; }

        public DocumentInterestTypeEnum InterestType { get; set; }
    }

    /// <summary>
    /// A reference from one document to another; the referenced document is open (unseen) while the referring one is.
    /// </summary>
    public class HostDocumentDescriptor : DocumentDescriptor
    {
        public HostDocumentDescriptor(string fullFileName, HostDocument document)
        {
            FullFileName = fullFileName;
            Document = document;
        }

        public string FullFileName { get; }

        public HostDocument Document { get; }

        public object ReferencedDocument => Document;

        public bool ReferenceMissing => Document == null;

        public bool ReferenceDisabled => false;
    }
}
