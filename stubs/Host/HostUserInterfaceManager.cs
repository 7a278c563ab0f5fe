// Part of the stand-in of the host program: the user interface: the ribbons (each with its tabs) and the
// user-interface events; ResetRibbonInterface does what the user's ribbon reset does.
using Inventor;

namespace Host
{
    public class HostUserInterfaceManager : UserInterfaceManager
    {
        /// <summary>
        /// The host's ribbons, one per document kind, and the tabs each starts with.
        /// </summary>
        private static readonly string[] RibbonNames = { "ZeroDoc", "Part", "Assembly", "Drawing" };
        private static readonly string[] TabNames = { "id_TabTools", "id_OnlineTab" };

        public HostUserInterfaceManager()
        {
            foreach (string ribbonName in RibbonNames)
            {
                HostRibbon ribbon = Ribbons.Add(ribbonName);
                foreach (string tabName in TabNames)
                {
                    ribbon.RibbonTabs.Add(tabName);
                }
            }
        }

        public HostRibbons Ribbons { get; } = new HostRibbons();

        public HostUserInterfaceEvents UserInterfaceEvents { get; } = new HostUserInterfaceEvents();

        Ribbons UserInterfaceManager.Ribbons => Ribbons;

        UserInterfaceEvents UserInterfaceManager.UserInterfaceEvents => UserInterfaceEvents;

        /// <summary>
        /// The ribbons go back to the host's own layout: the panels add-ins created are dropped. Then the
        /// add-ins hear OnResetRibbonInterface.
        /// </summary>
        public void ResetRibbonInterface()
        {
            foreach (HostRibbon ribbon in Ribbons)
            {
                foreach (HostRibbonTab tab in ribbon.RibbonTabs)
                {
                    tab.RibbonPanels.RemoveAddInPanels();
                }
            }
            UserInterfaceEvents.RaiseOnResetRibbonInterface(new HostNameValueMap());
        }
    }
}
