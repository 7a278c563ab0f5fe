using System.Diagnostics;
using Inventor;

namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// A ribbon command: creates its button definition in the host and runs OnExecute when the
    /// button is clicked. Application must be set before the first button is created.
    /// </summary>
    public abstract class Button
    {
        private readonly ButtonIcons icons;

        protected Button(string displayName, string internalName, CommandTypesEnum commandType,
            string clientId, string description, string tooltip, ButtonIcons icons,
            ButtonDisplayEnum buttonDisplayType)
        {
            this.icons = icons;

            // The icons start in the scheme cached when the add-in started.
            IconsColorTypeEnum colorScheme = IconsColorScheme.CurrentColorScheme;
            ButtonDefinition = Application.CommandManager.ControlDefinitions.AddButtonDefinition(displayName,
                internalName, commandType, clientId, description, tooltip, icons.GetStandardIcon(colorScheme),
                icons.GetLargeIcon(colorScheme), buttonDisplayType);
            ButtonDefinition.OnExecute += OnExecute;
        }

        /// <summary>
        /// The host application, shared by all buttons.
        /// </summary>
        public static Inventor.Application Application { get; set; }

        /// <summary>
        /// The same application as Application.
        /// </summary>
        public static Inventor.Application InventorApplication
        {
            get { return Application; }
        }

        public ButtonDefinition ButtonDefinition { get; private set; }

        /// <summary>
        /// Runs the command when the button is clicked.
        /// </summary>
        public abstract void OnExecute(NameValueMap context);

        /// <summary>
        /// Ends the command in the host once it has done its work.
        /// </summary>
        public void Terminate()
        {
            Application.CommandManager.StopActiveCommand();
        }

        /// <summary>
        /// Gives the button the icons of the colour scheme.
        /// </summary>
        public void SwitchIcons(IconsColorTypeEnum colorScheme)
        {
            ButtonDefinition.StandardIcon = icons.GetStandardIcon(colorScheme);
            ButtonDefinition.LargeIcon = icons.GetLargeIcon(colorScheme);
        }

        /// <summary>
        /// Opens the help pages in the browser: the staging pages when HelpOptions.UseStaging is set.
        /// </summary>
        public static void ShowHelp()
        {
            Process.Start(HelpOptions.HelpUrl);
        }
    }
}
