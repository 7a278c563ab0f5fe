/*
 * Defines a button that refreshes the connector client features in the edit document and in every
 * document it references. OnExecute stores the edit document in a field that UpdateConnectors then
 * reads, so the two must run in that order. All updates share one transaction: any failure aborts
 * the whole set and is rethrown. OnExecute then reports the error to the user and terminates the
 * command in both cases. Unlike the other connector buttons, this button's icons do not depend on
 * the application version.
 */
using System;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;

namespace Autodesk.C360InventorAddin.Commands
{
    public sealed class UpdateConnectorsCommand : Button
    {
        /// <summary>
        /// Shared between OnExecute and UpdateConnectors; UpdateConnectors relies on it having been
        /// set first.
        /// </summary>
        private Document document;

        public UpdateConnectorsCommand(string displayName,
                                 string internalName,
                                 CommandTypesEnum commandType,
                                 string clientId,
                                 string description,
                                 string tooltip,
                                 ButtonIcons icons,
                                 ButtonDisplayEnum buttonDisplayType)
            : base(displayName, internalName, commandType, clientId, description, tooltip, icons, buttonDisplayType)
        {
        }

        public static UpdateConnectorsCommand CreateCommand(string clientIdGuid)
        {
            return new UpdateConnectorsCommand(
                resources.UpdateConnectors,
                StandardCommandName.GetFullInternalName("UpdateConnectors"),
                CommandTypesEnum.kShapeEditCmdType,
                clientIdGuid,
                resources.UpdateConnectorsDescription,
                resources.UpdateConnectorsDescription,
                new ButtonIcons(resources.update_connect_16_cobalt,
                                resources.update_connect_32_cobalt,
                                resources.update_connect_16_amber,
                                resources.update_connect_32_amber),
                ButtonDisplayEnum.kDisplayTextInLearningMode
            );
        }

        public override void OnExecute(NameValueMap context)
        {
            document = Application.ActiveEditDocument;

            // With no edit document the method returns early, so nothing is updated and Terminate
            // is not called.
            if (document == null)
            {
                return;
            }

            try
            {
                UpdateConnectors();
            }
            catch (Exception ex)
            {
                ExceptionMessage.ShowExceptionMessage(ex, "");
            }

            this.Terminate();
        }

        private void UpdateConnectors()
        {
            // The transaction is bound to the top document, so the updates to all referenced
            // documents are grouped under one UpdateConnectors step.
            Transaction transaction = Application.TransactionManager.StartTransaction(document as _Document, resources.UpdateConnectors);

            try
            {
                new ClientFeaturesUpdater(document).UpdateAll();

                // AllReferencedDocuments covers every nesting level. For example, assembly A
                // containing subassembly B with part C updates A first, then B and C.
                foreach (Document doc in document.AllReferencedDocuments)
                {
                    new ClientFeaturesUpdater(doc).UpdateAll();
                }
            }
            catch
            {
                // Aborting before the rethrow rolls back documents that were already updated, so a
                // failure in one referenced document leaves none of them changed.
                transaction.Abort();
                throw;
            }

            // Reached only when every update succeeded.
            transaction.End();
        }
    }
}
