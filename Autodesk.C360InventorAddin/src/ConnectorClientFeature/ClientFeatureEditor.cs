/*
 * Shows the connector editor dialog for one client feature and writes the result back to it. The
 * constructor swaps a proxy for its native feature, so reads and writes act on the feature in its
 * defining document. Edit reads the stored connector and collects the other connector names in
 * that document for duplicate checks. It then tests whether the half joint's referenced entities
 * can be reached and opens the dialog. Only an accepted dialog changes anything, and the change
 * happens inside a transaction that is aborted and rethrown on failure.
 */
using System.Collections.Generic;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    /// <summary>
    /// Edits the connector attached to the given client feature.
    /// </summary>
    internal class ClientFeatureEditor
    {
        /// <summary>
        /// The feature containing the connector to edit.
        /// </summary>
        private readonly ClientFeature feature;

        /// <summary>
        /// The Inventor application where the connector should be edited.
        /// </summary>
        private readonly Application application;

        internal ClientFeatureEditor(ClientFeature feature, Application application)
        {
            this.application = application;
            ClientFeatureProxy featureProxy = feature as ClientFeatureProxy;
            if (featureProxy != null)
            {
                // A proxy is replaced by its NativeObject, so the connector attributes are read
                // from and written to the feature itself.
                feature = featureProxy.NativeObject;
            }
            this.feature = feature;
        }

        internal void Edit()
        {
            Connector connector = ConnectorOnEntity.ReadConnector(feature);
            if (connector == null)
            {
                // A feature without stored connector data cannot be edited, and the exception
                // propagates to the caller.
                throw new System.InvalidOperationException(resources.ClientFeatureHasNoConnectorData);
            }

            // Starts empty, so a feature whose parent is not a Document still opens the dialog,
            // with no name conflicts.
            ISet<string> existingConnectorNames = new HashSet<string>();
            Document document = feature.Parent.Document as Document;
            if (document != null)
            {
                existingConnectorNames = new DocumentConnectors(document).AllConnectorNames;
                // The connector's own name is removed, so keeping that name unchanged is not
                // flagged as a duplicate.
                existingConnectorNames.Remove(connector.Name);
            }

            // document may be null at this point, and it is passed on unchanged.
            var hasAccessToHalfJoint = ReferencedEntityVerifier.CanAccessReferencedEntities(connector, document);
            ConnectorEditorViewModel viewModel = new ConnectorEditorViewModel(connector, hasAccessToHalfJoint, existingConnectorNames, false);
            ConnectorEditorDialog connectorEditorDialog = new ConnectorEditorDialog(viewModel);

            // A null or false result from ShowDialog, such as a cancel, skips the write entirely.
            bool? result = connectorEditorDialog.ShowDialog();

            if (result == true)
            {
                // The transaction belongs to the feature's own document, which after proxy
                // resolution can differ from the active one.
                Transaction transaction = application.TransactionManager.StartTransaction(document as _Document, resources.EditConnector);
                try
                {
                    viewModel.AssignToConnectorFeature(feature, connector);
                }
                catch (System.Exception)
                {
                    transaction.Abort();
                    throw;
                }
                transaction.End();
            }
        }
    }
}
