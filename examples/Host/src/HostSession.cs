// The host's part around the add-in: the stand-in application, the add-in loaded into it, the user's actions, and
// what the ribbons show.
using System;
using System.IO;
using System.Linq;
using Autodesk.Configurator360Addin;
using Host;
using Inventor;

namespace HostExample
{
    public partial class HostSession
    {
        public HostSession(HostApplication application)
        {
            Application = application;
        }

        public HostApplication Application { get; }

        public Configurator360AddInServer AddIn { get; private set; }

        public void Open(string path) => Application.Documents.Open(Path.GetFullPath(path), true);

        /// <summary>
        /// The host loads the add-in: creates its server and activates it with the add-in site.
        /// </summary>
        public void Start()
        {
            AddIn = new Configurator360AddInServer();
            AddIn.Activate(new HostAddInSite(Application), true);
        }

        public void Stop() => AddIn.Deactivate();

        /// <summary>
        /// The user clicks the button of this internal name.
        /// </summary>
        public void Click(string internalName) => Application.CommandManager.ControlDefinitions.Find(internalName).Execute();

        public void ChangeScheme(IconsColorTypeEnum iconsColor) => Application.ChangeIconsColor(iconsColor);

        public void ResetRibbon() => Application.UserInterfaceManager.ResetRibbonInterface();

        /// <summary>
        /// The user brings the open document of this name (display name or file name) to the front.
        /// </summary>
        public void ActivateDocument(string name)
        {
            _Document document = Application.Documents.Cast<_Document>().FirstOrDefault(d =>
                d.DisplayName == name || Path.GetFileName(d.FullFileName) == name);
            if (document == null)
            {
                throw new ArgumentException(string.Format("No open document '{0}'.", name));
            }
            Application.ActivateDocument(document);
        }

        /// <summary>
        /// The event handlers subscribed to the host's events, all together.
        /// </summary>
        public int HandlerCount => Application.ApplicationEvents.HandlerCount + Application.UserInterfaceManager.UserInterfaceEvents.HandlerCount
            + Application.CommandManager.UserInputEvents.HandlerCount + Application.ModelingEvents.HandlerCount;

        /// <summary>
        /// Each panel of each ribbon tab, with its controls and the state of their buttons.
        /// </summary>
        public void PrintRibbons(TextWriter output)
        {
            output.WriteLine("Icon colour scheme: {0}", Application.ColorSchemes.IconsColor);
            foreach (HostRibbon ribbon in Application.UserInterfaceManager.Ribbons)
            {
                foreach (HostRibbonTab tab in ribbon.RibbonTabs)
                {
                    foreach (HostRibbonPanel panel in tab.RibbonPanels)
                    {
                        output.WriteLine("Ribbon {0}, tab {1}, panel \"{2}\" ({3})", ribbon.InternalName, tab.InternalName, panel.DisplayName, panel.InternalName);
                        foreach (HostCommandControl control in panel.CommandControls)
                        {
                            output.WriteLine("  {0}", Describe(control));
                        }
                    }
                }
            }
        }

        private static string Describe(HostCommandControl control)
        {
            switch (control.Kind)
            {
                case HostControlKind.Separator:
                    return "separator";
                case HostControlKind.TogglePopup:
                    return string.Format("toggle popup {0}: {1}", Describe(control.ControlDefinition),
                        string.Join(", ", control.ChildDefinitions.Select(Describe)));
                default:
                    return string.Format("button {0}{1}", Describe(control.ControlDefinition), control.UseLargeIcon ? ", large icon" : "");
            }
        }

        private static string Describe(HostButtonDefinition definition)
        {
            return string.Format("\"{0}\" ({1}) {2}{3}", definition.DisplayName, definition.InternalName,
                definition.Pressed ? "pressed" : "released",
                definition.IconChanges > 0 ? string.Format(", {0} icon(s) replaced", definition.IconChanges) : "");
        }
    }
}
