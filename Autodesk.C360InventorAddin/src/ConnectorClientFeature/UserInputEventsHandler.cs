/*
 * Reacts to Inventor user input for the add-in's connector features. Preselecting one of these
 * features that is not suppressed first makes sure a browser pane handler exists for its document.
 * It then highlights the entities that the feature's connector depends on, and ending the
 * preselection clears that highlight. Activating any command sets PreselectEnabled to false, and
 * terminating one sets it back to true. The linear marking menu gets an edit-connector entry for a
 * single selected connector feature. It gets a capture-joint entry instead for a single assembly
 * joint that qualifies for capture.
 */
using System;
using Autodesk.C360InventorAddin.Commands;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    /// <summary>
    /// Class to handle the Inventor UserInputEvents.
    /// </summary>
    public sealed partial class UserInputEventsHandler : IDisposable
    {
        private readonly Inventor.Application application;
        private readonly UserInputEvents inputEvents;
        private readonly EditConnectorCommand editConnectorMenuCommand;
        private readonly CaptureJointCommand captureJointMenuCommand;
        private readonly BrowserPanesEventsHandlerManager browserPanesEventsManager;

        private bool preselectEnabled;
        private bool disposed;

        private void OnActivateCommand(string commandName, NameValueMap context)
        {
            this.PreselectEnabled = false;
        }

        private void OnTerminateCommand(string commandName, NameValueMap context)
        {
            this.PreselectEnabled = true;
        }

        private void OnPreSelect(ref object preSelectEntity,
                                        out bool doHighlight,
                                        ref ObjectCollection morePreSelectEntities,
                                        SelectionDeviceEnum selectionDevice,
                                        Point modelPosition,
                                        Point2d viewPosition,
                                        View view)
        {
            // Normal highlighting is always allowed; this handler only adds the dependency
            // highlight and never suppresses the default one.
            doHighlight = true;

            ClientFeature clientFeature = preSelectEntity as ClientFeature;
            // Suppressed features get no dependency highlight.
            if (ClientFeatureUtilities.IsOurFeature(clientFeature) && !clientFeature.Suppressed)
            {
                // Runs on each qualifying preselect, with the document that owns the feature,
                // before the highlight is drawn.
                browserPanesEventsManager.EnsureHandlerExists(clientFeature.Parent.Document as Document);
                new DependencyHighlighter(clientFeature, application).ChangeHighlight(highlight: true);
            }
        }

        private void OnStopPreSelect(Point modelPosition,
                                            Point2d viewPosition,
                                            View view)
        {
            // The static clear removes highlights left by any earlier highlighter instance.
            DependencyHighlighter.ClearHighlighting();
        }

        // NOTE: Unfortunately, there is no way to unattach the linear menu event, as it persists even after
        // our registered command is terminated. Therefore, this event handler is always attached.
        private void OnLinearMarkingMenu(ObjectsEnumerator selectedEntities,
                                                SelectionDeviceEnum selectionDevice,
                                                CommandControls linearMenu,
                                                NameValueMap additionalInfo)
        {
            // Only single selections get an extra entry; the enumerator is 1-based, so index 1 is
            // the first item.
            if (selectedEntities.Count == 1)
            {
                ClientFeature clientFeature = selectedEntities[1] as ClientFeature;
                if (clientFeature != null)
                {
                    // The edit entry is added only when the command object exists, and it is
                    // positioned relative to the delete command.
                    if (ClientFeatureUtilities.IsOurFeature(clientFeature) && editConnectorMenuCommand != null)
                    {
                        AddCommandBefore(linearMenu, "AppDeleteCmd", editConnectorMenuCommand);
                    }
                }
                else
                {
                    var assemblyJoint = selectedEntities[1] as AssemblyJoint;
                    if(assemblyJoint != null && AssemblyJointUtilities.CanBeUsedForCapture(assemblyJoint))
                    {
                        // The capture entry is positioned relative to the create-note command.
                        AddCommandBefore(linearMenu, "NotebookCreateNoteCtxCmd", captureJointMenuCommand);
                    }
                }
            }
        }

        private void AddCommandBefore(CommandControls linearMenu, string internalName, Button commandButton)
        {
            // Stays empty when the menu has neither a second control nor a control with the target
            // name.
            string beforeInternalName = String.Empty;
            int i = 0;
            foreach (CommandControl commandControl in linearMenu)
            {
                // The insertion point ends up as the last control that is either second in the
                // menu or has the target name. For example, [A, B, C, AppDeleteCmd] gives
                // AppDeleteCmd. [A, B, C] with no match gives B, and [AppDeleteCmd, B] gives B
                // because it comes later.
                if(i == 1 || commandControl.InternalName == internalName)
                {
                    beforeInternalName = commandControl.InternalName;
                }
                i++;
            }
            linearMenu.AddButton(commandButton.ButtonDefinition, false, true, beforeInternalName, true);
        }
    }
}
