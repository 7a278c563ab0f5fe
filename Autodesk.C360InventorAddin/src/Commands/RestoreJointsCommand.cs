/*
 * Joins two connectors in the active assembly with a new joint. OnExecute stops any running
 * command and requires the active edit document to be an assembly. SelectAndJoin then collects
 * connectors from each top-level occurrence and drops those already consumed, unless they allow
 * multiple connections. The user checks connectors in a dialog, and the first two checked go to
 * CreateJointInTransaction. In one transaction it builds the joint in the order
 * CapturedJoint.GetIndexOne picks and records connector references on the client features. The
 * document field is set in OnExecute and read when the transaction starts, so it must be assigned
 * before any joint is created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Autodesk.C360InventorAddin.ConnectorClientFeature;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.Connections;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Inventor;
using AssemblyDocument = Inventor.AssemblyDocument;

namespace Autodesk.C360InventorAddin.Commands
{
    /// <summary>
    /// Button definition command to add joints between connectors.
    /// </summary>
    public sealed class RestoreJointsCommand : Button
    {
        /// <summary>
        /// Set on every execute; CreateJointInTransaction starts its transaction on this document,
        /// which is the same object SelectAndJoin receives as the assembly.
        /// </summary>
        private Document document;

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
        public RestoreJointsCommand(string displayName, string internalName, CommandTypesEnum commandType,
            string clientId, string description, string tooltip, ButtonIcons icons,
            ButtonDisplayEnum buttonDisplayType)
            : base(displayName, internalName, commandType, clientId, description, tooltip, icons, buttonDisplayType)
        {
        }

        /// <summary>
        /// Picks the icon set by the host's major version: at 24 or above the two-size constructor
        /// is used, below it the four-icon constructor that adds the amber high-contrast images.
        /// </summary>
        public static RestoreJointsCommand CreateCommand(string clientIdGuid)
        {
            ButtonIcons buttonIcons;

            // If we're running 2020 or higher we can use the monochrome icons.
            if (Application.SoftwareVersion.Major >= 24)
            {
                buttonIcons = new ButtonIcons(Icons2020Resources.connect_recreate_joints_16_cobalt, Icons2020Resources.connect_recreate_joints_32_cobalt);
            }
            else
            {
                var icons16 = resources.connect_recreate_joints_16_cobalt;
                var icons32 = resources.connect_recreate_joints_32_cobalt;
                var iconsHighContrast16 = resources.connect_recreate_joints_16_amber;
                var iconsHighContrast32 = resources.connect_recreate_joints_32_amber;
                buttonIcons = new ButtonIcons(icons16, icons32, iconsHighContrast16, iconsHighContrast32);
            }

            // The same ConnectDescription text serves as both description and tooltip.
            return new RestoreJointsCommand(resources.Connect,
                    StandardCommandName.GetFullInternalName("Connect"), CommandTypesEnum.kShapeEditCmdType, clientIdGuid,
                    resources.ConnectDescription, resources.ConnectDescription, buttonIcons,
                    ButtonDisplayEnum.kDisplayTextInLearningMode);
        }

        /// <summary>
        /// Called when the button is pressed.
        /// </summary>
        /// <param name="context">Context.</param>
        public override void OnExecute(NameValueMap context)
        {
            Application.CommandManager.StopActiveCommand();

            document = Application.ActiveEditDocument;

            AssemblyDocument assemblyDocument = document as AssemblyDocument;
            if (assemblyDocument == null)
            {
                return;
            }

            // Exceptions from the whole select-and-join flow, including those rethrown after a
            // transaction abort, are reported here, so Terminate is still reached.
            try
            {
                SelectAndJoin(assemblyDocument);
            }
            catch (Exception ex)
            {
                ExceptionMessage.ShowExceptionMessage(ex, "");
            }
            Terminate();
        }

        private void SelectAndJoin(AssemblyDocument assemblyDocument)
        {
            // Each candidate built below is tested against this set with Contains, so a match
            // depends on how the set compares ConnectorInstance values.
            ISet<ConnectorInstance> consumedConnectorInstances = new DocumentConnections(assemblyDocument).ConsumedConnectorInstances;
            // Counts every connector found, consumed or not; it serves only to choose between the
            // two "nothing to join" messages.
            int connectorsCount = 0;
            // This same collection is handed to each ConnectorInComponent and to the view model,
            // so every item holds the full candidate list.
            ObservableCollection<ConnectorInComponent> connectorsToJoin = new ObservableCollection<ConnectorInComponent>();

            // Only direct occurrences of the top-level assembly are visited; occurrences nested
            // inside subassemblies are never examined.
            foreach (ComponentOccurrence componentOccurrence in assemblyDocument.ComponentDefinition.Occurrences)
            {
                // Don't include connectors in subcomponents since they will need to be dragged to the top-level anyway,
                // so not useful to join these connectors.
                // This also avoids connectors in components that will be suppressed.
                if (componentOccurrence.ReferencedDocumentDescriptor != null)
                {
                    Document componentDocument = new ComponentDocument(componentOccurrence).Document;
                    // A null component document means the definition could not be reached; such an
                    // occurrence adds nothing to either count.
                    if (componentDocument != null)
                    {
                        // Get all connectors on this document.
                        ICollection<ConnectorOnEntity> allConnectors = new DocumentConnectors(componentDocument).AllConnectorsOnEntities;
                        // Counted before filtering: three connectors that are all consumed give
                        // connectorsCount 3 but no candidates, which leads to NoUnusedConnectors
                        // instead of NoConnectorsDefined.
                        connectorsCount += allConnectors.Count;
                        foreach (ConnectorOnEntity connector in allConnectors)
                        {
                            ClientFeature clientFeature = connector.ClientFeature;

                            Connector eTOConnector = connector.ReadConnector();

                            // The proxy puts the part-level client feature in the context of this
                            // occurrence, so two occurrences of the same part yield distinct
                            // connector instances.
                            ClientFeatureProxy clientFeatureProxy =
                                ETO.AssemblyConnectors.Geometry.ProxyUtils.CreateGeometryProxy<ClientFeatureProxy>(
                                    componentOccurrence, clientFeature);

                            ConnectorInstance connectorInstance = new ConnectorInstance(componentOccurrence, clientFeatureProxy);

                            // Skip connectors that are already consumed (either as connector base or capture, which for the
                            // purposes of this command is a more general class).
                            if (eTOConnector.AllowsMultipleConnections || !consumedConnectorInstances.Contains(connectorInstance))
                            {
                                // Reached when the connector allows multiple connections or is not
                                // yet consumed, so multi-connection connectors stay listed even
                                // after use.
                                connectorsToJoin.Add(new ConnectorInComponent(componentOccurrence,
                                    clientFeature, eTOConnector, connectorsToJoin, assemblyDocument.ComponentDefinition));
                            }
                        }
                    }
                }
            }

            if (connectorsCount == 0)
            {
                MessageBox.Show(resources.NoConnectorsDefined, resources.ProductName, MessageBoxButton.OK);
                return;
            }

            if (connectorsToJoin.Count == 0)
            {
                MessageBox.Show(resources.NoUnusedConnectors, resources.ProductName, MessageBoxButton.OK);
                return;
            }

            // Create new joint by selecting connectors
            ConnectorsToJoinViewModel connectorsToJoinViewModel = new ConnectorsToJoinViewModel
            {
                Application = Application,
                ConnectorsToJoin = connectorsToJoin,
            };

            connectorsToJoinViewModel.SetInitialSelectability();

            ConnectorsToJoinDialog connectorsToJoinDialog = new ConnectorsToJoinDialog(connectorsToJoinViewModel);
            
            // A null or false dialog result counts as cancel, and nothing in the assembly changes.
            if (connectorsToJoinDialog.ShowDialog() ?? false)
            {
                // Find out which connectors are checked
                List<ConnectorInComponent> connectorsSelected = new List<ConnectorInComponent>(2);
                // Takes the first two checked items in list order and ignores any later ones; with
                // fewer than two checked, the method ends without a message.
                foreach (ConnectorInComponent connectorInComponent in connectorsToJoinViewModel.ConnectorsToJoin)
                {
                    if (connectorInComponent.SelectedForJoin)
                    {
                        connectorsSelected.Add(connectorInComponent);
                        if (connectorsSelected.Count == 2)
                        {
                            break;
                        }
                    }
                }

                if (connectorsSelected.Count == 2)
                {
                    CreateJointInTransaction(assemblyDocument, connectorsSelected);
                }
            }
        }

        /// <summary>
        /// Joint creation and the reference writes share one transaction so they undo together; on
        /// failure it is aborted and the exception is rethrown to OnExecute, and End runs only
        /// after the try succeeds.
        /// </summary>
        private void CreateJointInTransaction(AssemblyDocument assemblyDocument,
            List<ConnectorInComponent> connectorsSelected)
        {
            Transaction transaction =
                Application.TransactionManager.StartTransaction(document as _Document, resources.Connect);

            try
            {
                // dynamic is needed because CreateJoint returns an anonymous type as object;
                // IndexOne and Joint are bound at runtime, so renaming them there breaks only at
                // execution.
                dynamic indexOneAndJoint = CreateJoint(assemblyDocument, connectorsSelected);

                int indexOne = indexOneAndJoint.IndexOne;
                AssemblyJoint joint = indexOneAndJoint.Joint;

                // indexOne chooses which selected connector comes first and 1 - indexOne the
                // other; for example, indexOne 1 gives the order [1, 0], matching the occurrence
                // order used when the joint was built.
                ConnectorFeatureInComponent firstConnectorFeatureImplementation = connectorsSelected[indexOne].GetClientFeatureInComponent();
                ConnectorFeatureInComponent secondConnectorFeatureImplementation = connectorsSelected[1 - indexOne].GetClientFeatureInComponent();
                // The order of this array must match the occurrence order passed to the joint
                // factory, since the references are written against that joint.
                ConnectorFeatureInComponent[] connectorFeatureInComponents =
                {
                    firstConnectorFeatureImplementation,
                    secondConnectorFeatureImplementation,
                };

                // Add connector references to client features.
                new ClientFeatureReferences(joint, assemblyDocument)
                    .AddConnectorReferences(connectorFeatureInComponents);
            }
            catch
            {
                transaction.Abort();
                throw;
            }

            transaction.End();
        }

        private object CreateJoint(AssemblyDocument assemblyDocument,
            List<ConnectorInComponent> connectorsInComponents)
        {
            // Connectors here are in dialog list order; GetIndexOne then decides which of the two
            // leads.
            Connector[] connectors =
            {
                connectorsInComponents[0].Connector,
                connectorsInComponents[1].Connector
            };

            // Use captured joint to find out order of connectors.
            int indexOne = ETO.AssemblyConnectors.Connectors.CapturedJoint.GetIndexOne(connectors);
            // Built from the connectors in list order together with indexOne, so the captured
            // joint and the reordered occurrences below describe the same pairing.
            ETO.AssemblyConnectors.Connectors.CapturedJoint capturedJoint =
                new ETO.AssemblyConnectors.Connectors.CapturedJoint(connectors, indexOne);

            // Reordered so the occurrence at indexOne comes first, consistent with capturedJoint.
            ComponentOccurrence[] occurrences =
            {
                connectorsInComponents[indexOne].ComponentOccurrence,
                connectorsInComponents[1 - indexOne].ComponentOccurrence,
            };

            // Create the joint
            AssemblyJoint joint = new AssemblyJointFactory(assemblyDocument)
                .CreateJoint(assemblyDocument.ComponentDefinition.Joints, occurrences, capturedJoint);
            // Returns both the joint and the chosen order, because the caller needs indexOne to
            // line up the connector features with the joint's occurrences.
            return new
            {
                IndexOne = indexOne,
                Joint = joint,
            };
        }
    }
}
