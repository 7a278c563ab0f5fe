/*
 * Tracks one label-edit handler per open Inventor document, keyed by the Document object; handlers
 * remove themselves through RemoveHandler when their document closes.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    internal class BrowserPanesEventsHandlerManager
    {
        readonly Dictionary<Document, BrowserPanesEventsHandler> eventsHandlers = new Dictionary<Document, BrowserPanesEventsHandler>();
        internal void EnsureHandlerExists(Document document)
        {
            // Null documents and documents that already have a handler are skipped, so repeated
            // calls never stack duplicate subscriptions.
            if (document != null && !eventsHandlers.ContainsKey(document))
            {
                eventsHandlers[document] = new BrowserPanesEventsHandler(document, this);
            }
        }

        internal void RemoveHandler(Document doc)
        {
            eventsHandlers.Remove(doc);
        }
    }
}
