// Part of the stand-in of the host program: the document side of the application, in a first minimal form
// (the active document and the modeling events) until the documents part replaces this file: documents,
// files, projects, views, transactions, geometry and units are not held yet.
using System;
using Inventor;

namespace Host
{
    public partial class HostApplication
    {
        public _Document ActiveDocument { get; private set; }

        partial void SetActiveDocument(_Document document)
        {
            ActiveDocument = document;
        }

        public _Document ActiveEditDocument => ActiveDocument;

        public HostModelingEvents ModelingEvents { get; } = new HostModelingEvents();

        ModelingEvents Application.ModelingEvents => ModelingEvents;

        public Documents Documents => throw NoDocumentsPart();

        public FileManager FileManager => throw NoDocumentsPart();

        public DesignProjectManager DesignProjectManager => throw NoDocumentsPart();

        public View ActiveView => throw NoDocumentsPart();

        public TransactionManager TransactionManager => throw NoDocumentsPart();

        public TransientGeometry TransientGeometry => throw NoDocumentsPart();

        public TransientBRep TransientBRep => throw NoDocumentsPart();

        public UnitsOfMeasure UnitsOfMeasure => throw NoDocumentsPart();

        private static Exception NoDocumentsPart() => new NotSupportedException("The stand-in host holds no documents yet.");
    }

    /// <summary>
    /// The modeling events (deletes, feature changes, double-clicks of client features).
    /// </summary>
    public class HostModelingEvents : ModelingEvents
    {
        public event ModelingEventsSink_OnDeleteEventHandler OnDelete;
        public event ModelingEventsSink_OnFeatureChangeEventHandler OnFeatureChange;
        public event ModelingEventsSink_OnClientFeatureDoubleClickEventHandler OnClientFeatureDoubleClick;

        public int HandlerCount => HostEvents.Count(OnDelete, OnFeatureChange, OnClientFeatureDoubleClick);
    }
}
