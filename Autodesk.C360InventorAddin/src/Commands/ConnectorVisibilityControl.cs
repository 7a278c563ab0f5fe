/*
 * Defines a ribbon button whose own execute handler does nothing. The static factory builds it
 * from localized resource strings, a shape-edit command type and a full internal name derived from
 * "ConnectorVisibility". The icon set depends on the running application's major version. Version
 * 24 or later gets only a 16 and a 32 pixel cobalt image from the newer icon set. Earlier versions
 * get both cobalt and amber pairs from the add-in's own resources.
 */
using Autodesk.C360InventorAddin.Icons2020;
using Autodesk.Configurator360AddinBase;
using Inventor;

namespace Autodesk.C360InventorAddin.Commands
{
    /// <summary>
    /// Toggle button ribbon control for controlling the visibility of connectors.
    /// </summary>
    public sealed class ConnectorVisibilityControl : Button
    {
        /// <summary>
        /// Forwards every argument unchanged to the base button and keeps no state of its own.
        /// </summary>
        public ConnectorVisibilityControl(string displayName,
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
        /// Creates the Button for showing connectors.
        /// </summary>
        /// <param name="clientIdGuid">The guid of the Connector add-in.</param>
        /// <returns>The Button instance.</returns>
        public static ConnectorVisibilityControl CreateCommand(string clientIdGuid)
        {
            // The description resource is passed twice, so it serves as both the description and
            // the tooltip.
            return new ConnectorVisibilityControl(
                resources.ConnectorVisibility,
                StandardCommandName.GetFullInternalName("ConnectorVisibility"),
                CommandTypesEnum.kShapeEditCmdType,
                clientIdGuid,
                resources.ConnectorVisibilityDescription,
                resources.ConnectorVisibilityDescription,
                Application.SoftwareVersion.Major >= 24 ?
                    new ButtonIcons(Icons2020Resources.show_hide_connectors_16_cobalt, 
                                    Icons2020Resources.show_hide_connectors_32_cobalt) 
                    : new ButtonIcons(resources.show_hide_connectors_16_cobalt, 
                                      resources.show_hide_connectors_32_cobalt,
                                      resources.show_hide_connectors_16_amber,
                                      resources.show_hide_connectors_32_amber),
                ButtonDisplayEnum.kDisplayTextInLearningMode
            );
        }

        /// <summary>
        /// Running the command does nothing here, and the override does not call the base
        /// implementation.
        /// </summary>
        public override void OnExecute(NameValueMap context) { }
    }
}
