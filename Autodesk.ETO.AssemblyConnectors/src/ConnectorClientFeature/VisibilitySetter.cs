/*
 * Shows or hides connector graphics across a document tree. Hiding deletes each connector
 * feature's graphics nodes; showing rebuilds them through ClientFeatureUpdater when the full set
 * is absent. The recursive and single-feature entry points wrap the work in a transaction named
 * after the show or hide action. They end the transaction on success and abort it before
 * rethrowing on failure, so a failed change leaves no transaction open.
 */
using Autodesk.ETO.AssemblyConnectors.Properties;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class VisibilitySetter
    {
        private readonly Document topLevelDocument;
        private readonly InventorServer inventorServer;

        public VisibilitySetter(Document topLevelDocument, InventorServer inventorServer)
        {
            this.topLevelDocument = topLevelDocument;
            this.inventorServer = inventorServer;
        }

        public void SetVisibilityRecursiveInTransaction(bool visible)
        {
            // One transaction, started on the top-level document, brackets the whole recursive
            // pass.
            Transaction transaction = inventorServer.TransactionManager.StartTransaction(topLevelDocument, visible ? Resources.ShowConnectors : Resources.HideConnectors);

            try
            {
                SetVisibilityRecursive(visible);
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();
        }

        private void SetVisibilityRecursive(bool visible)
        {
            SetVisibility(topLevelDocument, visible);

            // AllReferencedDocuments includes documents referenced at any depth, so one loop
            // reaches every subassembly and part.
            foreach (Document doc in topLevelDocument.AllReferencedDocuments)
            {
                SetVisibility(doc, visible);
            }
            // Only a full Application has an active view to refresh; a server-only instance skips
            // the refresh.
            Application app = inventorServer as Application;
            if (app != null && app.ActiveView != null)
            {
                app.ActiveView.Update();
            }
        }

        public static void SetVisibility(Document doc, bool visible)
        {
            ClientFeatures clientFeatures = ClientFeatureUtilities.GetClientFeatures(doc);
            if (clientFeatures == null)
            {
                return;
            }

            bool changed = false;
            foreach (ClientFeature clientFeature in clientFeatures)
            {
                if (ClientFeatureUtilities.IsOurFeature(clientFeature))
                {
                    changed |= SetVisibility(clientFeature, doc, visible);
                }
            }
            // Dirty is set only when some feature actually changed, so untouched documents are not
            // flagged for saving.
            if (changed)
            {
                doc.Dirty = true;
            }
        }

        /// <summary>
        /// Inventor won't undo the client graphics after an SDK addin changes the graphics nodes.
        /// </summary>
        public static bool SetVisibility(ClientFeature feature, Document doc, bool visible)
        {
            bool changed = false;
            // Hiding needs no sizes, so forDeleteOnly skips the range-box and option lookups.
            ClientFeatureGraphics graphics = new ClientFeatureGraphics(feature, forDeleteOnly: !visible);
            if (visible)
            {
                // Graphics are rebuilt only when the full seven-node set is missing;
                // RecreateGraphics goes through ClientFeatureGraphics.Update, which clears any
                // partial set first.
                if (!graphics.HasGraphics)
                {
                    var updater = new ClientFeatureUpdater(feature, doc);
                    updater.RecreateGraphics();
                    changed = true;
                }
            }
            else
            {
                // Returns true only if there were nodes to delete, so a second hide reports no
                // change.
                changed = graphics.Delete();
            }

            return changed;
        }

        public static bool SetVisibilityInTransaction(ClientFeature feature, Document doc, InventorServer inventorServer, bool visible)
        {
            bool changed;
            Transaction transaction = inventorServer.TransactionManager.StartTransaction(doc, visible ? Resources.ShowConnectors : Resources.HideConnectors);
            try
            {
                changed = SetVisibility(feature, doc, visible);
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            return changed;
        }
    }
}
