using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.C360InventorAddin.ConnectorClientFeature;
using Autodesk.C360InventorAddin.ConnectorCreation;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;
using AssemblyDocument = Inventor.AssemblyDocument;
using Document = Inventor.Document;

namespace Autodesk.C360InventorAddin.Commands
{
    /// <summary>
    /// Button definition command to capture the currently solved placement constraints into a set of connectors.
    /// </summary>
    public sealed class CaptureJointCommand : Button
    {
        /// <summary>
        /// Kept as a field so CaptureJoints can open its transaction on the same document that
        /// OnExecute checked.
        /// </summary>
        private Document document;
        /// <summary>
        /// Counts connectors written during one press. OnExecute resets it to zero afterwards, so
        /// ShowConnectors only runs when this press wrote something.
        /// </summary>
        private int modifiedCount;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="internalName">Name of the internal.</param>
        /// <param name="commandType">Type of the command.</param>
        /// <param name="clientId">The client id.</param>
        /// <param name="description">Description of the button.</param>
        /// <param name="tooltip">tooltip of the button.</param>
        /// <param name="icons">The button icons.</param>
        /// <param name="buttonDisplayType">Type of the button display.</param>
        public CaptureJointCommand(string displayName, string internalName, CommandTypesEnum commandType,
            string clientId, string description, string tooltip, ButtonIcons icons, ButtonDisplayEnum buttonDisplayType)
            : base(displayName, internalName, commandType, clientId, description, tooltip, icons, buttonDisplayType)
        {
        }

        /// <summary>
        /// Builds the button. On major version 24 and later it uses the two-size monochrome icons;
        /// older versions also get amber high-contrast variants.
        /// </summary>
        public static CaptureJointCommand CreateCommand(string clientIdGuid)
        {
            ButtonIcons buttonIcons;

            // If we're running Inventor 2020 or higher we can use the monochrome icons.
            if (Application.SoftwareVersion.Major >= 24)
            {
                buttonIcons = new ButtonIcons(Icons2020Resources.add_connectors_16_cobalt, Icons2020Resources.add_connectors_32_cobalt);
            }
            else
            {
                var icons16 = resources.add_connectors_16_cobalt;
                var icons32 = resources.add_connectors_32_cobalt;
                var iconsHighContrast16 = resources.add_connectors_16_amber;
                var iconsHighContrast32 = resources.add_connectors_32_amber;
                buttonIcons = new ButtonIcons(icons16, icons32, iconsHighContrast16, iconsHighContrast32);
            }

            return new CaptureJointCommand(
                resources.InferConnectors,
                StandardCommandName.GetFullInternalName("InferConnectors"),
                CommandTypesEnum.kShapeEditCmdType,
                clientIdGuid,
                resources.InferConnectorsDescription,
                resources.InferConnectorsDescription,
                buttonIcons,
                ButtonDisplayEnum.kDisplayTextInLearningMode);
        }

        /// <summary>
        /// Called when the button is pressed.
        /// </summary>
        /// <param name="context">Context.</param>
        public override void OnExecute(NameValueMap context)
        {
            // Stops any running command first so the joint selection and transaction below do not
            // clash with an active command.
            Application.CommandManager.StopActiveCommand();

            document = Application.ActiveEditDocument;

            // Only assemblies have joints. A part, drawing or null active document makes the
            // command return without calling Terminate.
            AssemblyDocument assemblyDocument = document as AssemblyDocument;
            if (assemblyDocument == null)
            {
                return;
            }

            ICollection<Inventor.AssemblyJoint> selectedJoints = null;
            // A single preselected joint is used directly. Any other selection, including several
            // joints or non-joints, falls back to interactive selection.
            if (assemblyDocument.SelectSet.Count == 1 && assemblyDocument.SelectSet[1] is Inventor.AssemblyJoint joint)
            {
                selectedJoints = new List<Inventor.AssemblyJoint> { joint };
            }

            if (selectedJoints == null)
            {
                selectedJoints = JointSelection.SelectJoints(assemblyDocument, resources.InferConnectors);
            }

            // A null or empty selection, for example a cancelled picker, skips capture but still
            // terminates the command.
            if (selectedJoints != null && selectedJoints.Count > 0)
            {
                CaptureJoints(selectedJoints);
            }

            // Reset here so the next press starts counting from zero.
            modifiedCount = 0;
            Terminate();
        }

        private void CaptureJoints(ICollection<Inventor.AssemblyJoint> selectedJoints)
        {
            // All joints in one press share one transaction, so they form a single undo step. Any
            // exception aborts them all, including joints that were already written.
            Transaction transaction = Application.TransactionManager.StartTransaction(document as _Document, resources.InferConnectors);
            try
            {
                foreach (var assemblyJoint in selectedJoints)
                {
                    CaptureJoint(assemblyJoint);
                }

                // Connectors are made visible only if at least one connector was actually written.
                // Otherwise the display is left as it was.
                if (modifiedCount > 0)
                {
                    ShowConnectorsCommand.ShowConnectors(document);
                }

                transaction.End();
            }
            catch (Exception ex)
            {
                transaction.Abort();
                ExceptionMessage.ShowExceptionMessage(ex, "");
            }
        }

        /// <summary>
        /// Checks run cheapest first, and each failure warns and skips only this joint. components
        /// is indexed as two entries, so GetComponents must return at least two occurrences.
        /// </summary>
        private void CaptureJoint(Inventor.AssemblyJoint joint)
        {
            AssemblyJointCapture assemblyJointCapture = new AssemblyJointCapture();
            ComponentOccurrence[] components = assemblyJointCapture.GetComponents(joint);

            // Don't allow modification of suppressed components.
            if (components[0].Suppressed || components[1].Suppressed)
            {
                ShowWarningMessage(resources.OneOrMoreComponentsAreSuppressed);
                return;
            }

            // Associatively imported parts
            if (IsAssociativelyImported(components[0]) || IsAssociativelyImported(components[1]))
            {
                ShowWarningMessage(resources.CannotInferConnectorsOnImportedComponents);
                return;
            }

            if (components[0].IsiPartMember || components[1].IsiPartMember ||
                components[0].IsiAssemblyMember || components[1].IsiAssemblyMember)
            {
                // iPart/iAssembly members doesn't allow modifications so can't set up adoption options.
                ShowWarningMessage(resources.CannotInferConnectorsOniParts);
                return;
            }

            // An undefined origin on the joint makes capture impossible, so the joint is rejected
            // before any document is touched.
            bool originsAreValid = assemblyJointCapture.OriginsAreValid(joint);
            if (!originsAreValid)
            {
                ShowWarningMessage(resources.OriginUndefined);
                return;
            }

            Document[] componentDocuments = new Document[2];
            for (int i = 0; i < 2; i++)
            {
                componentDocuments[i] = new ComponentDocument(components[i]).Document;
            }

            // Null means the definition document could not be reached. Capture needs write access
            // to both documents.
            if (componentDocuments[0] == null || componentDocuments[1] == null)
            {
                // Either component type is not associative, or any other problem accessing the component definition.
                ShowWarningMessage(resources.CannotAccessDocuments);
                return;
            }

            if (!componentDocuments[0].IsModifiable || !componentDocuments[1].IsModifiable)
            {
                // Either document is read-only.
                ShowWarningMessage(resources.CannotModifyDocuments);
                return;
            }

            // Both connectors default to the joint's name.
            string[] connectorNames = { joint.Name, joint.Name };

            // Reference comparison: two occurrences of the same part share one document, so both
            // connectors would land in it. The second name gets a suffix to keep names unique in
            // that document.
            if (componentDocuments[1] == componentDocuments[0])
            {
                // If both component occurrences use the same definition, the proposed connector names will be identical,
                // which isn't allowed.
                connectorNames[1] = AddSuffix(connectorNames[1]);
            }

            // Looked up before capture so the dialog can start from a connector that already has
            // this name and preserve its options.
            ConnectorOnEntity[] existingConnectors = FindExistingConnectors(components, connectorNames);

            ConnectorEditorViewModel[] connectorEditorViewModels = new ConnectorEditorViewModel[2];
            // Capture connectors.
            Connector[] capturedConnectors = assemblyJointCapture.CaptureToConnectors(joint, connectorNames, new[] { true, true });

            for (int i = 0; i < 2; i++)
            {
                // Get existing connectors in the document, except for the one with the connector name.
                ISet<string> documentConnectorNames = new DocumentConnectors(componentDocuments[i]).AllConnectorNames;
                // The connector's own current name is removed from the taken-names set, so keeping
                // that name in the dialog is not reported as a clash.
                documentConnectorNames.Remove(connectorNames[i]);

                connectorEditorViewModels[i] = new ConnectorEditorViewModel(capturedConnectors[i], true,
                    documentConnectorNames, true);

                if (existingConnectors[i] != null)
                {
                    connectorEditorViewModels[i].GetOptionsFromConnector(existingConnectors[i].ReadConnector());
                }
            }

            JointAdoptionViewModel jointAdoptionViewModel = new JointAdoptionViewModel
            {
                FirstConnectorViewModel = connectorEditorViewModels[0],
                SecondConnectorViewModel = connectorEditorViewModels[1],
                FirstComponentName = components[0].Name,
                SecondComponentName = components[1].Name,
                FirstComponentHasConnector = existingConnectors[0] != null,
                SecondComponentHasConnector = existingConnectors[1] != null,
                WriteToFirstComponent = true,
                WriteToSecondComponent = true,
            };

            JointAdoptionDialog jointAdoptionDialog = new JointAdoptionDialog(jointAdoptionViewModel);

            // A closed or cancelled dialog returns null or false, and nothing is written.
            if (jointAdoptionDialog.ShowDialog() ?? false)
            {
                if (jointAdoptionViewModel.WriteToFirstComponent || jointAdoptionViewModel.WriteToSecondComponent)
                {
                    connectorNames[0] = jointAdoptionViewModel.FirstConnectorViewModel.ConnectorName.Trim();
                    connectorNames[1] = jointAdoptionViewModel.SecondConnectorViewModel.ConnectorName.Trim();
                    // Names are trimmed, and a blank name on either side, even one that will not
                    // be written, cancels writing both.
                    if (!string.IsNullOrEmpty(connectorNames[0]) && !string.IsNullOrEmpty(connectorNames[1]))
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            var capturedConnector = capturedConnectors[i];
                            if (i == 0 && jointAdoptionViewModel.WriteToFirstComponent ||
                                i == 1 && jointAdoptionViewModel.WriteToSecondComponent)
                            {
                                // Save connector into client feature.
                                connectorEditorViewModels[i].AssignOptionsToConnector(capturedConnector);

                                // The document is fetched again rather than reusing
                                // componentDocuments[i]. Both come from the same occurrence.
                                Document componentDocument = new ComponentDocument(components[i]).Document;
                                bool alreadyHasConnector = existingConnectors[i] != null;
                                ClientFeature clientFeature;

                                // A new connector gets a new client feature. An existing one is
                                // overwritten in place, which keeps its identity and any
                                // references to it.
                                if (!alreadyHasConnector)
                                {
                                    // There was no connector present; create a client feature for this connector.
                                    ClientFeatureCreator clientFeatureCreator =
                                        new ClientFeatureCreator(componentDocument);
                                    clientFeature = clientFeatureCreator.CreateClientFeature(capturedConnector);
                                }
                                else
                                {
                                    // Update values of existing connector.
                                    clientFeature = existingConnectors[i].Entity as ClientFeature;
                                    ConnectorOnEntity.SaveConnector(clientFeature, capturedConnector);
                                }

                                // The rename and graphics rebuild apply only to reused features. A
                                // new feature is assumed to be built with its name and graphics.
                                if (alreadyHasConnector)
                                {
                                    ClientFeatureCreator.EnsureName(clientFeature, capturedConnector.Name);

                                    // Since the graphics could've changed a lot due to changed SectionOptions, always update graphics.
                                    ClientFeatureUpdater updater = new ClientFeatureUpdater(clientFeature, componentDocument);
                                    updater.RecreateGraphics();
                                }

                                DocumentInterestUtils interest = new DocumentInterestUtils(componentDocument);
                                // Registers document interest in the component so the connector
                                // data is tracked on that document.
                                interest.EnsureInterest();

                                // Adding a connector from within an assembly makes that component dirty,
                                // which will bring in-memory changes to disk in the UI.
                                // Update the view so iProperties are looked up again.
                                // We set the view as read-only upon opening it so will not cause disk changes here.
                                Application.ActiveView.Update();
                                // Counted once per side written, so one joint can add 2.
                                modifiedCount++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find the connector client features corresponding to the names provided.
        /// </summary>
        /// <param name="componentOccurrences">Array of component occurrences to find the connector names in.</param>
        /// <param name="names">Array of names to find the corresponding connector client features for.</param>
        /// <returns>Any client features corresponding to the names provided, or <c>null</c> if there is no connector with that name.</returns>
        private ConnectorOnEntity[] FindExistingConnectors(ComponentOccurrence[] componentOccurrences, string[] names)
        {
            // Positions match the input, and a slot stays null when the document is unreachable or
            // no connector has that name.
            ConnectorOnEntity[] result = new ConnectorOnEntity[componentOccurrences.Length];
            for (int i = 0; i < componentOccurrences.Length; i++)
            {
                Document document = new ComponentDocument(componentOccurrences[i]).Document;
                if (document != null)
                {
                    result[i] = new DocumentConnectors(document).FindConnector(names[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Add a suffix to the local, unqualified part of a connector name.
        /// </summary>
        /// <param name="connectorName">Connector name to alter, either fully qualified or not.</param>
        /// <returns>Altered name.</returns>
        private static string AddSuffix(string connectorName)
        {
            // Only the first colon-separated segment is suffixed. For example, "J1:Asm" becomes
            // "J1_1:Asm", and "J1" becomes "J1_1".
            var nameParts = connectorName.Split(':');
            nameParts[0] += "_1";
            return string.Join(":", nameParts);
        }

        private static void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Gets a value indicating whether the component occurrence has been associatively imported.
        /// </summary>
        /// <param name="componentOccurrence">Component occurrence.</param>
        /// <returns><c>true</c> if the component occurrence has been associatively imported, <c>false</c> otherwise.</returns>
        private static bool IsAssociativelyImported(ComponentOccurrence componentOccurrence)
        {
            // Versions below major 20 always report false, so the newer IsAssociativelyImported
            // member is never queried there.
            if (Application.SoftwareVersion.Major < 20)
            {
                return false;
            }

            return componentOccurrence.IsAssociativelyImported;
        }
    }
}
