// Part of the stand-in of the host program: the document side of the application: the open documents and the
// active one, the modeling events, transient geometry and B-rep, transactions, units, the view, files and design
// projects. The user's actions on documents are in HostApplication.UserActions.cs.
using System.Collections.Generic;
using Inventor;

namespace Host
{
    public partial class HostApplication
    {
        private HostDocuments documents;

        /// <summary>
        /// The open documents.
        /// </summary>
        public HostDocuments Documents => documents ?? (documents = new HostDocuments(this));

        Documents Application.Documents => Documents;

        /// <summary>
        /// The document in the front window; null when none is open.
        /// </summary>
        public _Document ActiveDocument { get; private set; }

        /// <summary>
        /// The document being edited: the active one (the stand-in has no in-place editing).
        /// </summary>
        public _Document ActiveEditDocument => ActiveDocument;

        partial void SetActiveDocument(_Document document)
        {
            ActiveDocument = document;
        }

        /// <summary>
        /// Brings the document to the front as opening it does, without the activation events.
        /// </summary>
        internal void MakeActive(HostDocument document) => ActiveDocument = document;

        public HostModelingEvents ModelingEvents { get; } = new HostModelingEvents();

        ModelingEvents Application.ModelingEvents => ModelingEvents;

        public HostTransientGeometry TransientGeometry { get; } = new HostTransientGeometry();

        TransientGeometry InventorServer.TransientGeometry => TransientGeometry;

        public HostTransientBRep TransientBRep { get; } = new HostTransientBRep();

        TransientBRep InventorServer.TransientBRep => TransientBRep;

        public HostTransactionManager TransactionManager { get; } = new HostTransactionManager();

        TransactionManager Application.TransactionManager => TransactionManager;

        TransactionManager InventorServer.TransactionManager => TransactionManager;

        /// <summary>
        /// Units without a document: expressions here name no parameters.
        /// </summary>
        public UnitsOfMeasure UnitsOfMeasure { get; } = new HostUnitsOfMeasure(null);

        public HostView View { get; } = new HostView();

        public View ActiveView => View;

        public FileManager FileManager { get; } = new HostFileManager();

        public HostDesignProjectManager DesignProjectManager { get; } = new HostDesignProjectManager();

        DesignProjectManager Application.DesignProjectManager => DesignProjectManager;
    }

    /// <summary>
    /// The modeling events (deletes, feature changes, double-clicks of client features); the host raises them through
    /// the Raise methods and acts on the strongest handling code a handler gave.
    /// </summary>
    public class HostModelingEvents : ModelingEvents
    {
        public event ModelingEventsSink_OnDeleteEventHandler OnDelete;
        public event ModelingEventsSink_OnFeatureChangeEventHandler OnFeatureChange;
        public event ModelingEventsSink_OnClientFeatureDoubleClickEventHandler OnClientFeatureDoubleClick;

        public int HandlerCount => HostEvents.Count(OnDelete, OnFeatureChange, OnClientFeatureDoubleClick);

        public HandlingCodeEnum RaiseOnDelete(_Document document, object entity, EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ModelingEventsSink_OnDeleteEventHandler handler in HostEvents.Handlers(OnDelete))
            {
                handler(document, entity, beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }

        public HandlingCodeEnum RaiseOnFeatureChange(_Document document, PartFeature feature, EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ModelingEventsSink_OnFeatureChangeEventHandler handler in HostEvents.Handlers(OnFeatureChange))
            {
                handler(document, feature, beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }

        public HandlingCodeEnum RaiseOnClientFeatureDoubleClick(_Document document, ClientFeature feature, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ModelingEventsSink_OnClientFeatureDoubleClickEventHandler handler in HostEvents.Handlers(OnClientFeatureDoubleClick))
            {
                handler(document, feature, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }
    }

    /// <summary>
    /// The transactions (undo steps) started, in order, each ended or aborted. The stand-in records them; it does not
    /// undo.
    /// </summary>
    public class HostTransactionManager : TransactionManager
    {
        public List<HostTransaction> Transactions { get; } = new List<HostTransaction>();

        public Transaction StartTransaction(Document Document, string DisplayName)
        {
            var transaction = new HostTransaction(Document, DisplayName);
            Transactions.Add(transaction);
            return transaction;
        }
    }

    public enum HostTransactionState
    {
        Open,
        Ended,
        Aborted,
    }

    public class HostTransaction : Transaction
    {
        public HostTransaction(Document document, string displayName)
        {
            Document = document;
            DisplayName = displayName;
        }

        public Document Document { get; }

        public string DisplayName { get; }

        public HostTransactionState State { get; private set; }

        public void End() => State = HostTransactionState.Ended;

        public void Abort() => State = HostTransactionState.Aborted;
    }

    /// <summary>
    /// The graphics window; it counts how often it was asked to redraw.
    /// </summary>
    public class HostView : View
    {
        public int Updates { get; private set; }

        public void Update() => Updates++;
    }
}
