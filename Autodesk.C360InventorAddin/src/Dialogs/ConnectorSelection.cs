/*
 * Builds an EntitySelectionViewModel from a document's connector client features, shows it in
 * EntitySelectionDialog and returns the chosen ClientFeature. When the document has no connectors,
 * it shows a message instead. For an assembly, that message adds a hint if any referenced document
 * has connectors. The method returns null on that path, on cancel, or when nothing was picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.ETO.AssemblyConnectors;
using Inventor;
using Autodesk.C360InventorAddin;

namespace Autodesk.C360InventorAddin.Dialogs
{
    class ConnectorSelection
    {
        internal static ClientFeature SelectConnector(Document document, string windowTitle)
        {
            var entities = new List<EntityForSelection>();
            var viewModel = new EntitySelectionViewModel()
            {
                Entities = entities,
                WindowTitle = windowTitle,
                Prompt = resources.SelectAConnector
            };
            foreach (ClientFeature clientFeature in Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ClientFeatureUtilities.GetOurClientFeatures(document))
            {
                viewModel.Entities.Add(new EntityForSelection() { Entity = clientFeature });
            }
            // The search of referenced documents stops at the first one that holds a connector,
            // because only a yes/no answer feeds the message.
            if (viewModel.Entities.Count == 0)
            {
                var foundChildConnectors = false;
                if (document is AssemblyDocument assemblyDocument)
                {
                    foreach (Document componentDoc in assemblyDocument.ReferencedDocuments)
                    {
                        var componentClientFeatures = Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ClientFeatureUtilities.GetOurClientFeatures(componentDoc);
                        if (componentClientFeatures.Any())
                        {
                            foundChildConnectors = true;
                            break;
                        }
                    }
                }

                var errorMessage = resources.NoConnectorsInThisDocument;
                if (foundChildConnectors)
                {
                    errorMessage += System.Environment.NewLine + System.Environment.NewLine;
                    errorMessage += resources.ComponentsContainConnectors;
                }

                MessageBox.Show(errorMessage, resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return null;
            }

            var dialog = new EntitySelectionDialog(viewModel);
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancel.
            if (dialog.ShowDialog() == true && viewModel.SelectedEntity != null)
                return viewModel.SelectedEntity.Entity as ClientFeature;
            return null;
        }
    }
}
