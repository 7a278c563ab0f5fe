/*
 * Hides connectors through VisibilitySetter's transactional call on the current edit document. It
 * keeps a static Instance so that it and the show command can set each other's pressed state.
 * CreateCommand must run before Instance is read, and each call replaces the earlier instance. On
 * execute, visibility is set to false, then the show button is released and this one pressed, so
 * the pair behaves like two exclusive toggles. Errors are reported to the user rather than
 * propagated, and the command is terminated afterwards unless there was no edit document.
 */
using System;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;

namespace Autodesk.C360InventorAddin.Commands
{
    public class HideConnectorsCommand : Button
    {
        /// <summary>
        /// Set from the active edit document on each run of OnExecute.
        /// </summary>
        private Document document;

        public HideConnectorsCommand(string displayName,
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


        /// <summary>
        /// Null until CreateCommand runs; each call overwrites it with the new button.
        /// </summary>
        internal static HideConnectorsCommand Instance { get; set; }

        /// <summary>
        /// Creates the command button for hiding connectors.
        /// </summary>
        /// <param name="clientIdGuid">The guid of the add-in</param>
        /// <returns>The Button instance.</returns>
        public static HideConnectorsCommand CreateCommand(string clientIdGuid)
        {
            // The display string is used for the name, description and tooltip alike, because this
            // button has no separate description resource.
            Instance = new HideConnectorsCommand(
                resources.HideConnectors,
                StandardCommandName.GetFullInternalName("HideConnectors"),
                CommandTypesEnum.kShapeEditCmdType,
                clientIdGuid,
                resources.HideConnectors,
                resources.HideConnectors,
                Application.SoftwareVersion.Major >= 24 ?
                   new ButtonIcons(Icons2020Resources.show_hide_connectors_16_cobalt, 
                                   Icons2020Resources.show_hide_connectors_32_cobalt) 
                   : new ButtonIcons(resources.show_hide_connectors_16_cobalt, 
                                     resources.show_hide_connectors_32_cobalt,
                                     resources.show_hide_connectors_16_amber,
                                     resources.show_hide_connectors_32_amber),
                ButtonDisplayEnum.kDisplayTextInLearningMode
            );

            return Instance;
        }


        public override void OnExecute(NameValueMap context)
        {
            // With no edit document the method returns before the try, so no visibility change is
            // made and Terminate is not called.
            document = Application.ActiveEditDocument;

            if (document == null)
            {
                return;
            }
            try
            {
                // The as-cast gives null if Application is not an InventorServer, and
                // VisibilitySetter receives that value unchanged.
                new VisibilitySetter(document, Application as InventorServer).SetVisibilityRecursiveInTransaction(false);
                // This requires ShowConnectorsCommand.CreateCommand to have run. A null Instance
                // throws after the connectors are already hidden; the catch then reports the error
                // and leaves both pressed states unchanged.
                ShowConnectorsCommand.Instance.ButtonDefinition.Pressed = false;
                this.ButtonDefinition.Pressed = true;
            }
            catch (Exception ex)
            {
                ExceptionMessage.ShowExceptionMessage(ex, "");
            }

            // Reached after success or after a reported error, so the command ends either way.
            this.Terminate();
        }
    }
}
