/*
 * Adds the Configurator 360 upload command and a group of connector commands to the host's ribbon
 * and keeps their state in step with application events. Activate calls Init, then
 * InitializeButtons, then InitializeEventHandlers. InitializeButtons reads m_inventorApplication,
 * so it must already be set when it runs. The buttons go into one shared list, which drives icon
 * switching when the color scheme changes, and into a ribbon panel that is rebuilt on the Part
 * ribbon and, outside the LT edition, the Assembly ribbon. The upload button runs its handler
 * inside a DLLResolver scope so that a bundled library can be found next to the add-in.
 */
namespace Autodesk.Configurator360Addin
{
    using C360InventorAddin.Commands;
    using C360InventorAddin.ConnectorClientFeature;
    using Configurator360AddinBase;
    using Configurator360AddinClient;
    using Configurator360Addin.Resources;
    using Inventor;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Configurator360Addin.Icons2020;
    using System.IO;
    using System.Reflection;
    using Button = Configurator360AddinBase.Button;

    [Guid("90a53562-92d0-48e1-82c1-48507f10da73")]
    public partial class Configurator360AddInServer : ApplicationAddInServer
    {
        #region Members

        private Inventor.Application m_inventorApplication;
        /// <summary>
        /// Holds the upload button plus the seven connector buttons (eight entries), including any
        /// that came back null; OnApplicationOptionChange walks it to swap icons.
        /// </summary>
        private List<Button> m_commandButtons = new List<Button>();
        private InvConfigurator360Button m_uploadToC360Button;
        private C360ConnectorButtons m_connectorButtons = new C360ConnectorButtons();
        /// <summary>
        /// Overwritten by every AppendButtonsToRibbon(ribbon, tab) call, so after a full pass it
        /// refers to the Part ribbon's panel.
        /// </summary>
        private Inventor.RibbonPanel m_C360Panel;
        private Inventor.UserInterfaceEvents m_userInterfaceEvents;
        private Inventor.ApplicationEvents m_applicationEvents;
        private Inventor.UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler UserInterfaceEventsSink_OnResetRibbonInterfaceEventDelegate;
        private ModelingEventsHandler modelingEventsHandler;
        private UserInputEventsHandler userInputEventsHandler;
        /// <summary>
        /// Used both to pick the ribbon and to decide which buttons are assembly-only.
        /// </summary>
        private const string AssemblyRibbonName = "Assembly";
        private const string PartRibbonName = "Part";

        #endregion

        #region Constructors

        /// <summary>
        /// Does no setup; all state is built in Activate.
        /// </summary>
        public Configurator360AddInServer()
        {
        }

        #endregion

        #region Methods

        public void ExecuteCommand(int commandId)
        {
        }

        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            // Any failure in the three setup steps stops the later ones and is shown to the user
            // rather than thrown back to the host.
            try
            {
                Init(addInSiteObject);
                InitializeButtons();
                InitializeEventHandlers();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), ResourceFile.ProductName);
            }
        }

        public void Deactivate()
        {
            try
            {
                Final();
                // Forces a collection and waits for finalizers, so objects released by Final are
                // finalized before Deactivate returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                // Errors here are only traced, never shown in a dialog.
                Trace.WriteLine(string.Format("Error in deactivation of the Configurator 360 addin: {0}", ex.Message));
            }
        }

        #endregion

        #region Properties

        public Object Automation
        {
            get
            {
                // No automation object is exposed to callers.
                return null;
            }
        }


        #endregion
        public static string ClientIdGuid
        {
            // The "B" format wraps the class Guid in braces, giving
            // "{90a53562-92d0-48e1-82c1-48507f10da73}", and every button and panel is registered
            // under this same client id.
            get { return typeof(Configurator360AddInServer).GUID.ToString("B"); }
        }

        #region Private Members

        private void InitializeButtons()
        {

            // With SoftwareVersion.Major 24 or above, only the two cobalt icons from
            // Icons2020Resources are passed. Below that, cobalt and amber pairs from ResourceFile
            // are passed, so the button can switch between schemes.
            m_uploadToC360Button = new InvConfigurator360Button(ResourceFile.Configurator360DisplayName, StandardCommandName.UploadCommandName, CommandTypesEnum.kNonShapeEditCmdType,
                ClientIdGuid, ResourceFile.Configurator360Description, ResourceFile.Configurator360ToolTip,  m_inventorApplication.ColorSchemes.IconsColor,
                (m_inventorApplication.SoftwareVersion.Major >= 24 ? new ButtonIcons(Icons2020Resources.INV_UploadToC360_16x16_cobalt, Icons2020Resources.INV_UploadToC360_32x32_cobalt) :
                                                                         new ButtonIcons(ResourceFile.INV_UploadToC360_16x16_cobalt, ResourceFile.INV_UploadToC360_32x32_cobalt,
                                                                                            ResourceFile.INV_UploadToC360_16x16_amber, ResourceFile.INV_UploadToC360_32x32_amber)),
                ButtonDisplayEnum.kDisplayTextInLearningMode | ButtonDisplayEnum.kShowLabel |
                ButtonDisplayEnum.kShowVerticalText
                );
            m_commandButtons.Add(m_uploadToC360Button);

            m_connectorButtons.InferConnectors = CaptureJointCommand.CreateCommand(ClientIdGuid);
            m_connectorButtons.EditConnector = EditConnectorCommand.CreateCommand(ClientIdGuid);
            m_connectorButtons.Connect = RestoreJointsCommand.CreateCommand(ClientIdGuid);
            m_connectorButtons.UpdateConnectors = UpdateConnectorsCommand.CreateCommand(ClientIdGuid);
            m_connectorButtons.ConnectorVisibility = ConnectorVisibilityControl.CreateCommand(ClientIdGuid);
            m_connectorButtons.HideConnectors = HideConnectorsCommand.CreateCommand(ClientIdGuid);
            m_connectorButtons.ShowConnectors = ShowConnectorsCommand.CreateCommand(ClientIdGuid);

            // Must come after all seven connector properties are assigned, since AddButtons copies
            // their current values into the list.
            m_connectorButtons.AddButtons(m_commandButtons);

            // add buttons to ribbon
            AppendButtonsToRibbon();
        }

        private void InitializeEventHandlers()
        {
            modelingEventsHandler = new ModelingEventsHandler(m_inventorApplication);
            // The "as" casts pass null if the created commands are not of the expected types.
            userInputEventsHandler = new UserInputEventsHandler(m_inventorApplication,
                m_connectorButtons.EditConnector as EditConnectorCommand,
                m_connectorButtons.InferConnectors as CaptureJointCommand);
        }

        private void AppendButtonsToRibbon()
        {
            // LT editions get no Assembly panel; the Part panel is added in every case.
            if (m_inventorApplication.SoftwareVersion.ProductEdition != SoftwareProductEditionEnum.kInventorLTProduct)
            {
                AppendButtonsToRibbon(AssemblyRibbonName, "id_OnlineTab");
            }

            AppendButtonsToRibbon(PartRibbonName, "id_OnlineTab");
        }

        private void AppendButtonsToRibbon(string ribbon, string tab)
        {
            try
            {
                // Throws if the ribbon or tab name is unknown; that is caught below, and only this
                // ribbon is skipped.
                RibbonPanels ribbonPanels = m_inventorApplication.UserInterfaceManager.Ribbons[ribbon].RibbonTabs[tab].RibbonPanels;

                // Remove if a C360 Panel already exists
                RibbonPanel c360Panel = FindRibbonPanel(ribbonPanels, "Autodesk:Configurator360Addin:Configurator360RibbonPanel");
                // Deleting any existing panel first means a repeated call, such as from the
                // ribbon-reset handler, replaces the panel instead of adding a second one with the
                // same internal name.
                if (c360Panel != null)
                {
                    c360Panel.Delete();
                }

                // Create New Panel for the commands
                m_C360Panel = ribbonPanels.Add(ResourceFile.ProductName, "Autodesk:Configurator360Addin:Configurator360RibbonPanel", ClientIdGuid, "", false);

                CommandControls commandControls = m_C360Panel.CommandControls;
                // The upload button is added with a large icon; the connector buttons below pass
                // false and use small icons.
                commandControls.AddButton(m_uploadToC360Button.ButtonDefinition, true, true, "", false);

                commandControls.AddSeparator();
                // Infer and Connect appear only on the Assembly ribbon, so the Part panel holds
                // upload, edit, update and the visibility popup.
                if (ribbon == AssemblyRibbonName)
                {
                    commandControls.AddButton(m_connectorButtons.InferConnectors.ButtonDefinition, true, true, "", false);
                }
                commandControls.AddButton(m_connectorButtons.EditConnector.ButtonDefinition, false, true, "", false);
                if (ribbon == AssemblyRibbonName)
                {
                    commandControls.AddButton(m_connectorButtons.Connect.ButtonDefinition, false, true, "", false);
                }
                commandControls.AddButton(m_connectorButtons.UpdateConnectors.ButtonDefinition, false, true, "", false);

                ObjectCollection toggleButtons = m_inventorApplication.TransientObjects.CreateObjectCollection(Missing.Value);
                toggleButtons.Add(m_connectorButtons.ShowConnectors.ButtonDefinition);
                toggleButtons.Add(m_connectorButtons.HideConnectors.ButtonDefinition);
                // Show and Hide are grouped under the ConnectorVisibility definition as a single
                // toggle popup.
                commandControls.AddTogglePopup(m_connectorButtons.ConnectorVisibility.ButtonDefinition, toggleButtons, false, true);
            }
            catch (COMException)
            {
                // do not add ribbon buttons
                return;
            }
            catch (ArgumentException)
            {
                // do not add ribbon buttons
                return;
            }
        }

        /// <summary>
        /// Rebuilds both panels after the host resets its ribbon; errors are shown to the user
        /// instead of propagating into the host.
        /// </summary>
        private void UserInterfaceEvents_OnResetRibbonInterface(NameValueMap context)
        {
            try
            {
                // reset buttons to ribbon
                AppendButtonsToRibbon();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), ResourceFile.ProductName);
            }
        }

        private void OnApplicationOptionChange(Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = Inventor.HandlingCodeEnum.kEventNotHandled;

            // Acts only after the option change has been applied, so IconsColor already holds the
            // new scheme.
            if (beforeOrAfter == Inventor.EventTimingEnum.kAfter)
            {
                // IconsColorScheme.CurrentColorScheme is shared static state; icons are switched
                // only when the scheme really changed, and then once for every button.
                if (m_inventorApplication.ColorSchemes.IconsColor != IconsColorScheme.CurrentColorScheme)
                {
                    IconsColorScheme.CurrentColorScheme = m_inventorApplication.ColorSchemes.IconsColor;
                    foreach (var command in m_commandButtons)
                    {
                        // The list can hold null entries, because AddButtons adds the properties
                        // without checking them.
                        if (null != command)
                        {
                            // Switch icon
                            command.SwitchIcons(IconsColorScheme.CurrentColorScheme);
                        }
                    }
                }
            }
        }

        private void OnActivateDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // Each time a document becomes active, both visibility toggles are shown unpressed
            // again.
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                if (null != m_connectorButtons.ShowConnectors)
                    m_connectorButtons.ShowConnectors.ButtonDefinition.Pressed = false;
                if (null != m_connectorButtons.HideConnectors)
                    m_connectorButtons.HideConnectors.ButtonDefinition.Pressed = false;
            }
        }

        private RibbonPanel FindRibbonPanel(RibbonPanels ribbonPanels, string internalName)
        {
            try
            {
                // The indexer throws when no panel has this internal name. The empty catch turns
                // that, and any other failure, into null, which callers treat as "not found".
                return ribbonPanels[internalName];
            }
            catch
            {
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Bundles the seven connector commands so they can be created in one place, placed on the
        /// ribbon one by one, and added to the shared button list together.
        /// </summary>
        private class C360ConnectorButtons
        {
            internal Button InferConnectors { get; set; }
            internal Button EditConnector { get; set; }
            internal Button Connect { get; set; }
            internal Button UpdateConnectors { get; set; }
            internal Button ConnectorVisibility { get; set; }
            internal Button ShowConnectors { get; set; }
            internal Button HideConnectors { get; set; }

            /// <summary>
            /// Appends in a fixed order and includes null values as they are.
            /// </summary>
            internal void AddButtons(List<Button> buttons)
            {
                buttons.Add(InferConnectors);
                buttons.Add(EditConnector);
                buttons.Add(Connect);
                buttons.Add(UpdateConnectors);
                buttons.Add(ConnectorVisibility);
                buttons.Add(ShowConnectors);
                buttons.Add(HideConnectors);
            }
        }
    }

    public class InvConfigurator360Button : Button
    {
        /// <summary>
        /// Created on the first execute and reused for every later one.
        /// </summary>
        private Configurator360CommandHandler commandHandler;

        public InvConfigurator360Button(string displayName, string internalName, CommandTypesEnum commandType,
            string clientId, string description, string tooltip, Inventor.IconsColorTypeEnum colorScheme, ButtonIcons icons,
            ButtonDisplayEnum buttonDisplayType)
            : base(displayName, internalName, commandType, clientId, description, tooltip, icons, buttonDisplayType)
        {
        }

        public override void OnExecute(NameValueMap context)
        {
            try
            {
                // Refreshed on every execute from the button's own application reference before
                // the handler runs.
                Utility.InventorApplication = InventorApplication;
                if (commandHandler == null)
                {
                    commandHandler = new Configurator360CommandHandler();
                }

                // Add current plugin folder to the dll reslover
                using (DLLResolver resolver = new DLLResolver(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)))
                {
                    // The resolver is disposed even if the upload throws, so its AssemblyResolve
                    // hook is active only for this call. A missing add-in folder makes the
                    // DLLResolver constructor throw, which ends up in the dialog below.
                    commandHandler.ExecuteCommand(commandHandler.C360Upload, new string[] { });
                }
            }
            catch (Exception e)
            {
                // Shows the localized error prefix followed by the exception message only, not the
                // stack trace.
                MessageBox.Show(
                    ResourceFile.ErrorInCommand + System.Environment.NewLine + e.Message,
                    ResourceFile.ProductName);
            }
        }
    }

    /// <summary>
    /// Assembly binding resolver that attempts to resolve references to the required libraries (dll assemblies)
    /// from a specified folder.
    /// </summary>
    internal class DLLResolver : IDisposable
    {
        private string m_dllDir;

        /// <summary>
        /// Construct a new instance of the DLLResolver class.
        /// </summary>
        /// <param name="dirPath">The folder to resolve the libraries from.</param>
        public DLLResolver(string dirPath)
        {
            // Checked up front, so the resolver never looks in a folder that does not exist.
            if (!Directory.Exists(dirPath))
            {
                throw new System.ArgumentException(string.Format("The specified directory {0} doesn't exist.", dirPath));
            }
            m_dllDir = dirPath;

            m_dllNames.Add("WPFToolkit.dll");

            // Stays subscribed until Dispose; each instance adds its own handler.
            AppDomain.CurrentDomain.AssemblyResolve += currentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Declared after the constructor but still initialized before its body runs, so the Add
        /// call in the constructor sees a list that is not null.
        /// </summary>
        List<string> m_dllNames = new List<string>();

        /// <summary>
        /// Event handler for assembly resolution events from the application domain.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="args">Event data for the resolve event.</param>
        /// <returns>
        /// The assembly object if resolved.  Otherwise it returns null.
        /// </returns>
        private Assembly currentDomain_AssemblyResolve(
        object sender, ResolveEventArgs args)
        {
            string dllName = args.Name;
            // A full display name such as "WPFToolkit, Version=..., Culture=neutral" is cut at the
            // first comma to give "WPFToolkit.dll". A bare "WPFToolkit" just gets the suffix
            // added.
            if (dllName.Contains(","))
            {
                dllName = dllName.Substring(0, dllName.IndexOf(",")) + ".dll";
            }
            else
            {
                dllName += ".dll";
            }

            // The lookup is case-sensitive. Names not in the list return null, which leaves
            // resolution to other handlers or the default failure.
            if (!m_dllNames.Contains(dllName))
            {
                return null;
            }

            string assemblyFilename = System.IO.Path.Combine(
                m_dllDir, dllName);
            if (!System.IO.File.Exists(assemblyFilename))
            {
                return null;
            }

            // Reads the identity from the file on disk and loads by that name.
            Assembly myAssembly = Assembly.Load(AssemblyName.GetAssemblyName(assemblyFilename));

            if (myAssembly == null)
            {
                throw new FileLoadException(string.Format("Failed to load {0} from {1}.", dllName, m_dllDir));
            }

            return myAssembly;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Unsubscribing ends resolution from this folder; later requests for the library no
            // longer reach this handler.
            AppDomain.CurrentDomain.AssemblyResolve -=
               currentDomain_AssemblyResolve;
        }

        #endregion
    }
}
