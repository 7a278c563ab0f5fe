/*
 * Provides a button that opens the connector editor for a single client feature. On execute it
 * first looks at the active document's selection. A single selected item is used if it is a client
 * feature itself, or else is traced from a graphics node back to its owning feature. If that finds
 * nothing, it switches to the active edit document and lets the user pick a connector. Any feature
 * obtained is handed to ClientFeatureEditor, which shows the dialog and commits changes inside a
 * transaction.
 */
using Autodesk.C360InventorAddin.ConnectorClientFeature;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Inventor;

namespace Autodesk.C360InventorAddin.Commands
{
    public sealed class EditConnectorCommand : Button
    {
        public EditConnectorCommand(string displayName,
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

        public static EditConnectorCommand CreateCommand(string clientIdGuid)
        {
            // Follows the same factory pattern as the other connector buttons. The description
            // resource doubles as the tooltip, and version 24 or later gets the two-image cobalt
            // icon set.
            return new EditConnectorCommand(
                resources.EditConnector,
                StandardCommandName.GetFullInternalName("EditConnector"),
                CommandTypesEnum.kNonShapeEditCmdType,
                clientIdGuid,
                resources.EditConnectorDescription,
                resources.EditConnectorDescription,
                Application.SoftwareVersion.Major >= 24 ?
                    new ButtonIcons(Icons2020Resources.edit_connector_16_cobalt, 
                                    Icons2020Resources.edit_connector_32_cobalt) 
                    : new ButtonIcons(resources.edit_connector_16_cobalt,
                                      resources.edit_connector_32_cobalt,
                                      resources.edit_connector_16_amber,
                                      resources.edit_connector_32_amber),
                ButtonDisplayEnum.kDisplayTextInLearningMode
            );
        }

        public override void OnExecute(NameValueMap context)
        {
            // A null result means there is no active document, or it is not exposed as Document;
            // the command then does nothing and does not prompt for a pick.
            Document document = InventorApplication.ActiveDocument as Document;

            if (document != null)
            {
                ClientFeature clientFeature = null;
                // Only an unambiguous single selection is used; zero or several selected items
                // fall through to interactive picking. SelectSet is 1-based, so index 1 is the
                // first item.
                if (document.SelectSet.Count == 1)
                {
                    object selectedEntity = document.SelectSet[1];
                    // A directly selected feature takes priority. Anything that is not a graphics
                    // node casts to null, and GetClientFeature returns null for a null node, so
                    // the fallback below runs.
                    clientFeature = (selectedEntity as ClientFeature) ?? ClientFeatureFromGraphics.GetClientFeature(selectedEntity as GraphicsNode);
                }
                
                if (clientFeature == null)
                {
                    // The document variable is replaced, so picking runs against the edit document
                    // rather than the active one.
                    document = InventorApplication.ActiveEditDocument as Document;
                    clientFeature = ConnectorSelection.SelectConnector(document, resources.EditConnector);
                }

                // When no feature was found or picked, the command ends without opening the
                // editor.
                if (clientFeature != null)
                {
                    // The editor resolves proxies to the native feature and throws if no connector
                    // data is stored; that exception is not caught here.
                    new ClientFeatureEditor(clientFeature, Application).Edit();
                }
            }
        }
    }
}
