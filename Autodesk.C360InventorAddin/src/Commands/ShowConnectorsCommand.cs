using System;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;
using Document = Inventor.Document;

namespace Autodesk.C360InventorAddin.Commands
{
    /// <summary>
    /// Button definition command to show connectors.
    /// </summary>
    public sealed class ShowConnectorsCommand : Button
    {
        /// <summary>
        /// Set on every press, and null when no edit document is active.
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
        public ShowConnectorsCommand(string displayName, string internalName, CommandTypesEnum commandType,
            string clientId, string description, string tooltip, ButtonIcons icons,
            ButtonDisplayEnum buttonDisplayType)
            : base(displayName, internalName, commandType, clientId, description, tooltip, icons, buttonDisplayType)
        {
        }

        /// <summary>
        /// Gets the instance of this class (used externally to update UI).
        /// </summary>
        internal static ShowConnectorsCommand Instance { get; set; }

        public static ShowConnectorsCommand CreateCommand(string clientIdGuid)
        {
            var icons16 = resources.show_hide_connectors_16_cobalt;
            var icons32 = resources.show_hide_connectors_32_cobalt;
            var iconsHighContrast16 = resources.show_hide_connectors_16_amber;
            var iconsHighContrast32 = resources.show_hide_connectors_32_amber;
            ButtonIcons buttonIcons = new ButtonIcons(icons16, icons32, iconsHighContrast16, iconsHighContrast32);

            // Internal name, description and tooltip all reuse the ShowConnectors text.
            Instance = new ShowConnectorsCommand(resources.ShowConnectors, StandardCommandName.GetFullInternalName("ShowConnectors"),
                CommandTypesEnum.kShapeEditCmdType, clientIdGuid, resources.ShowConnectors, resources.ShowConnectors,
                buttonIcons, ButtonDisplayEnum.kDisplayTextInLearningMode);

            return Instance;
        }

        /// <summary>
        /// Called when the button is pressed.
        /// </summary>
        /// <param name="context">Context.</param>
        public override void OnExecute(NameValueMap context)
        {
            document = Application.ActiveEditDocument;

            // Returns without Terminate when there is nothing to show.
            if (document == null)
            {
                // E.g. if a drawing document is active.
                return;
            }

            try
            {
                ShowConnectors(document);
            }
            catch (Exception ex)
            {
                ExceptionMessage.ShowExceptionMessage(ex, "");
            }
            Terminate();
        }

        /// <summary>
        /// Show connectors on a (top-level) document.
        /// </summary>
        /// <param name="document">Document</param>
        internal static void ShowConnectors(Document document)
        {
            // Sets visibility recursively through subcomponents inside one transaction.
            new VisibilitySetter(document, Application as InventorServer).SetVisibilityRecursiveInTransaction(true);

            // Update toggle state; this will get set if execute is called directly
            HideConnectorsCommand.Instance.ButtonDefinition.Pressed = false;
            Instance.ButtonDefinition.Pressed = true;
        }
    }
}
