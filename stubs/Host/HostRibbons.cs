// Part of the stand-in of the host program: the ribbons, ribbon tabs and ribbon panels of the user interface.
using Inventor;

namespace Host
{
    public class HostRibbons : HostNamedCollection<HostRibbon>, Ribbons
    {
        protected override string NameOf(HostRibbon item) => item.InternalName;

        Ribbon Ribbons.this[object Index] => Find(Index);

        public HostRibbon Add(string internalName)
        {
            var ribbon = new HostRibbon(internalName);
            Insert(ribbon, "", false);
            return ribbon;
        }
    }

    public class HostRibbon : Ribbon
    {
        internal HostRibbon(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public HostRibbonTabs RibbonTabs { get; } = new HostRibbonTabs();

        RibbonTabs Ribbon.RibbonTabs => RibbonTabs;
    }

    public class HostRibbonTabs : HostNamedCollection<HostRibbonTab>, RibbonTabs
    {
        protected override string NameOf(HostRibbonTab item) => item.InternalName;

        RibbonTab RibbonTabs.this[object Index] => Find(Index);

        public HostRibbonTab Add(string internalName)
        {
            var tab = new HostRibbonTab(internalName);
            Insert(tab, "", false);
            return tab;
        }
    }

    public class HostRibbonTab : RibbonTab
    {
        internal HostRibbonTab(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public HostRibbonPanels RibbonPanels { get; } = new HostRibbonPanels();

        RibbonPanels RibbonTab.RibbonPanels => RibbonPanels;
    }

    public class HostRibbonPanels : HostNamedCollection<HostRibbonPanel>, RibbonPanels
    {
        protected override string NameOf(HostRibbonPanel item) => item.InternalName;

        RibbonPanel RibbonPanels.this[object Index] => Find(Index);

        /// <summary>
        /// Internal names are unique on a tab: adding one that is there throws ArgumentException.
        /// </summary>
        public RibbonPanel Add(string DisplayName, string InternalName, string ClientId, string TargetPanelInternalName = "", bool InsertBeforeTargetPanel = false)
        {
            if (Contains(InternalName))
            {
                throw new System.ArgumentException(string.Format("A panel '{0}' exists already.", InternalName));
            }
            var panel = new HostRibbonPanel(this, DisplayName, InternalName, ClientId);
            Insert(panel, TargetPanelInternalName, InsertBeforeTargetPanel);
            return panel;
        }

        internal void Delete(HostRibbonPanel panel) => Remove(panel);

        internal void RemoveAddInPanels() => RemoveAll(panel => !string.IsNullOrEmpty(panel.ClientId));
    }

    public class HostRibbonPanel : RibbonPanel
    {
        private readonly HostRibbonPanels parent;

        internal HostRibbonPanel(HostRibbonPanels parent, string displayName, string internalName, string clientId)
        {
            this.parent = parent;
            DisplayName = displayName;
            InternalName = internalName;
            ClientId = clientId;
        }

        public string DisplayName { get; }

        public string InternalName { get; }

        public string ClientId { get; }

        public HostCommandControls CommandControls { get; } = new HostCommandControls();

        CommandControls RibbonPanel.CommandControls => CommandControls;

        public void Delete() => parent.Delete(this);
    }
}
