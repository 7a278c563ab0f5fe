/*
 * Keeps the connector stored on a client feature in step with its browser label: when the user
 * renames such a node in a document's model browser, the trimmed new label is written back as the
 * connector name. BrowserPanesEventsHandlerManager creates one handler per document. The
 * constructor subscribes to label edits and to the document's close event. Before the document
 * closes, the close handler unsubscribes both and asks the manager to drop its entry, so a handler
 * lasts until its document starts closing.
 */
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;
using Autodesk.ETO.AssemblyConnectors.Connectors;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    internal class BrowserPanesEventsHandler
    {
        private readonly Document document;
        /// <summary>
        /// The event sources are kept in fields so that the close handler detaches from the same
        /// objects it attached to.
        /// </summary>
        private readonly BrowserPanesEvents browserPanesEvents;
        private readonly DocumentEvents documentEvents;
        private readonly BrowserPanesEventsHandlerManager manager;

        /// <summary>
        /// Listens to label edits in the document's browser until the document closes; the manager
        /// then drops this handler.
        /// </summary>
        internal BrowserPanesEventsHandler(Document document, BrowserPanesEventsHandlerManager manager)
        {
            this.document = document;
            this.manager = manager;
            browserPanesEvents = document.BrowserPanes.BrowserPanesEvents;
            browserPanesEvents.OnBrowserNodeLabelEdit += OnBrowserNodeLabelEdit;
            documentEvents = document.DocumentEvents;
            documentEvents.OnClose += OnClose;
        }

        private void OnClose(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the before-close notification does the teardown; the after-close notification
            // does nothing.
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                browserPanesEvents.OnBrowserNodeLabelEdit -= OnBrowserNodeLabelEdit;
                documentEvents.OnClose -= OnClose;
                manager.RemoveHandler(document);
            }
        }

        private void OnBrowserNodeLabelEdit(object browserNodeDefinition, string newLabel, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Acts after the rename is committed. The label is trimmed and saved only if it
            // differs from the stored name: renaming to " Hinge " when the connector is already
            // called "Hinge" writes nothing.
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                var nativeNodeDefinition = browserNodeDefinition as NativeBrowserNodeDefinition;
                if (nativeNodeDefinition != null)
                {
                    // Nodes that are not native definitions, or whose object is not a client
                    // feature recognised by ClientFeatureUtilities.IsOurFeature, are left alone.
                    var clientFeature = nativeNodeDefinition.NativeObject as ClientFeature;
                    if (ClientFeatureUtilities.IsOurFeature(clientFeature))
                    {
                        newLabel = newLabel.Trim();
                        var connector = ConnectorOnEntity.ReadConnector(clientFeature);
                        if (newLabel != connector.Name)
                        {
                            connector.Name = newLabel;
                            ConnectorOnEntity.SaveConnector(clientFeature, connector);
                        }
                    }
                }
            }
        }
    }
}
