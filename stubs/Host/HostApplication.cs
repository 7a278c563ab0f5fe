// Part of the stand-in of the host program: the application object an add-in gets from its site, both as the
// application and as the server object. This file holds the user interface, commands, options and events; the
// document side (documents, geometry, transactions) is in the other HostApplication.*.cs files.
using System.Globalization;
using Inventor;

namespace Host
{
    public partial class HostApplication : Application, InventorServer, InventorServerObject
    {
        public ObjectTypeEnum Type => ObjectTypeEnum.kApplicationObject;

        /// <summary>
        /// Major version and edition, as the example sets them before the add-in starts.
        /// </summary>
        public HostSoftwareVersion SoftwareVersion { get; } = new HostSoftwareVersion();

        SoftwareVersion Application.SoftwareVersion => SoftwareVersion;

        SoftwareVersion InventorServerObject.SoftwareVersion => SoftwareVersion;

        public int Locale { get; set; } = CultureInfo.CurrentUICulture.LCID;

        /// <summary>
        /// The stand-in has no main window: no handle.
        /// </summary>
        public int MainFrameHWND => 0;

        public string StatusBarText { get; set; } = "";

        public HostCommandManager CommandManager { get; } = new HostCommandManager();

        CommandManager Application.CommandManager => CommandManager;

        public HostUserInterfaceManager UserInterfaceManager { get; } = new HostUserInterfaceManager();

        UserInterfaceManager Application.UserInterfaceManager => UserInterfaceManager;

        public HostColorSchemes ColorSchemes { get; } = new HostColorSchemes();

        ColorSchemes Application.ColorSchemes => ColorSchemes;

        public HostColorScheme ActiveColorScheme { get; } = new HostColorScheme();

        ColorScheme Application.ActiveColorScheme => ActiveColorScheme;

        public HostGeneralOptions GeneralOptions { get; } = new HostGeneralOptions();

        GeneralOptions InventorServer.GeneralOptions => GeneralOptions;

        public HostTransientObjects TransientObjects { get; } = new HostTransientObjects();

        TransientObjects Application.TransientObjects => TransientObjects;

        TransientObjects InventorServer.TransientObjects => TransientObjects;

        public HostApplicationEvents ApplicationEvents { get; } = new HostApplicationEvents();

        ApplicationEvents Application.ApplicationEvents => ApplicationEvents;

        ApplicationEvents InventorServer.ApplicationEvents => ApplicationEvents;

        /// <summary>
        /// The user picks another icon colour in the application options: the add-ins hear
        /// OnApplicationOptionChange before and after the change.
        /// </summary>
        public void ChangeIconsColor(IconsColorTypeEnum iconsColor)
        {
            ApplicationEvents.RaiseOnApplicationOptionChange(EventTimingEnum.kBefore, new HostNameValueMap());
            ColorSchemes.IconsColor = iconsColor;
            ApplicationEvents.RaiseOnApplicationOptionChange(EventTimingEnum.kAfter, new HostNameValueMap());
        }

        /// <summary>
        /// The user brings a document's window to the front: the add-ins hear OnActivateDocument before and
        /// after it becomes the active document.
        /// </summary>
        public void ActivateDocument(_Document document)
        {
            ApplicationEvents.RaiseOnActivateDocument(document, EventTimingEnum.kBefore, new HostNameValueMap());
            SetActiveDocument(document);
            ApplicationEvents.RaiseOnActivateDocument(document, EventTimingEnum.kAfter, new HostNameValueMap());
        }

        /// <summary>
        /// Makes the document the active one; the document side of the application implements it.
        /// </summary>
        partial void SetActiveDocument(_Document document);
    }
}
