namespace Autodesk.Configurator360Addin
{
    using Configurator360AddinBase;
    using ETO.AssemblyConnectors;
    using ETO.AssemblyConnectors.ConnectorClientFeature;
    using Inventor;
    using Button = Configurator360AddinBase.Button;

    /// <summary>
    /// The start and the end of the add-in: what Init sets up, Final undoes.
    /// </summary>
    public partial class Configurator360AddInServer
    {
        private ClientFeatureGraphicsHider m_clientFeatureGraphicsHider;

        private void Init(ApplicationAddInSite addInSiteObject)
        {
            m_inventorApplication = addInSiteObject.Application;
            Button.Application = m_inventorApplication;
            IconsColorScheme.CurrentColorScheme = m_inventorApplication.ColorSchemes.IconsColor;

            m_userInterfaceEvents = m_inventorApplication.UserInterfaceManager.UserInterfaceEvents;
            UserInterfaceEventsSink_OnResetRibbonInterfaceEventDelegate =
                new UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(UserInterfaceEvents_OnResetRibbonInterface);
            m_userInterfaceEvents.OnResetRibbonInterface += UserInterfaceEventsSink_OnResetRibbonInterfaceEventDelegate;

            m_applicationEvents = m_inventorApplication.ApplicationEvents;
            m_applicationEvents.OnApplicationOptionChange += OnApplicationOptionChange;
            m_applicationEvents.OnActivateDocument += OnActivateDocument;

            InventorServerGlobal.InventorServer = (InventorServer)m_inventorApplication;
            m_clientFeatureGraphicsHider = new ClientFeatureGraphicsHider(InventorServerGlobal.InventorServer);
        }

        private void Final()
        {
            userInputEventsHandler?.Dispose();
            userInputEventsHandler = null;
            modelingEventsHandler?.Dispose();
            modelingEventsHandler = null;

            m_clientFeatureGraphicsHider?.Dispose();
            m_clientFeatureGraphicsHider = null;
            InventorServerGlobal.InventorServer = null;

            if (m_applicationEvents != null)
            {
                m_applicationEvents.OnApplicationOptionChange -= OnApplicationOptionChange;
                m_applicationEvents.OnActivateDocument -= OnActivateDocument;
                m_applicationEvents = null;
            }

            if (m_userInterfaceEvents != null)
            {
                m_userInterfaceEvents.OnResetRibbonInterface -= UserInterfaceEventsSink_OnResetRibbonInterfaceEventDelegate;
                m_userInterfaceEvents = null;
            }

            Button.Application = null;
            m_inventorApplication = null;
        }
    }
}
