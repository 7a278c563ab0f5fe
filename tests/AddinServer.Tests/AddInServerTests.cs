using System;
using System.Linq;
using Host;
using HostExample;
using Inventor;
using Xunit;

namespace AddinServer.Tests
{
    /// <summary>
    /// The add-in started in the stand-in host as the example starts it.
    /// </summary>
    public class AddInServerTests : IDisposable
    {
        private const string Prefix = "Autodesk:Configurator360Addin:";
        private const string PanelName = Prefix + "Configurator360RibbonPanel";
        private readonly HostSession session = new HostSession(new HostApplication());
        private bool stopped;

        public void Dispose()
        {
            if (!stopped)
            {
                session.Stop();
            }
        }

        private HostRibbonPanels Panels(string ribbon) =>
            session.Application.UserInterfaceManager.Ribbons.Find(ribbon).RibbonTabs.Find("id_OnlineTab").RibbonPanels;

        private string[] Controls(string ribbon) =>
            Panels(ribbon).Find(PanelName).CommandControls.Select(c => c.Kind + " " + c.InternalName.Replace(Prefix, "")).ToArray();

        private HostButtonDefinition Definition(string name) => session.Application.CommandManager.ControlDefinitions.Find(Prefix + name);

        [Theory]
        [InlineData("Assembly", "Button UploadToC360|Separator |Button InferConnectors|Button EditConnector|Button Connect|Button UpdateConnectors|TogglePopup ConnectorVisibility")]
        [InlineData("Part", "Button UploadToC360|Separator |Button EditConnector|Button UpdateConnectors|TogglePopup ConnectorVisibility")]
        public void ActivateBuildsThePanelOfEachRibbon(string ribbon, string controls)
        {
            session.Start();

            Assert.Equal(controls.Split('|'), Controls(ribbon));
            HostCommandControl popup = Panels(ribbon).Find(PanelName).CommandControls.Last();
            Assert.Equal(new[] { Prefix + "ShowConnectors", Prefix + "HideConnectors" }, popup.ChildDefinitions.Select(d => d.InternalName));
        }

        [Fact]
        public void TheLtEditionGetsOnlyThePartPanel()
        {
            session.Application.SoftwareVersion.ProductEdition = SoftwareProductEditionEnum.kInventorLTProduct;

            session.Start();

            Assert.Equal(0, Panels("Assembly").Count);
            Assert.True(Panels("Part").Contains(PanelName));
        }

        [Fact]
        public void APanelLeftFromBeforeIsReplacedNotDoubled()
        {
            var left = (HostRibbonPanel)Panels("Assembly").Add("old", PanelName, "{old}");

            session.Start();

            Assert.Equal(1, Panels("Assembly").Count);
            Assert.NotSame(left, Panels("Assembly").Find(PanelName));
            Assert.Equal(7, Controls("Assembly").Length);
        }

        [Fact]
        public void ARibbonResetRebuildsThePanels()
        {
            session.Start();

            session.ResetRibbon();

            Assert.Equal(7, Controls("Assembly").Length);
            Assert.Equal(5, Controls("Part").Length);
        }

        [Theory]
        [InlineData(IconsColorTypeEnum.kCobaltIconsColor, 0)]
        [InlineData(IconsColorTypeEnum.kAmberIconsColor, 2)]
        public void AColourSchemeChangeSwapsTheIconsOnlyWhenTheSchemeDiffers(IconsColorTypeEnum scheme, int iconsReplaced)
        {
            session.Application.SoftwareVersion.Major = 23;
            session.Start();
            stdole.IPictureDisp icon = Definition("UploadToC360").StandardIcon;

            session.ChangeScheme(scheme);

            Assert.Equal(iconsReplaced, Definition("UploadToC360").IconChanges);
            Assert.Equal(iconsReplaced, Definition("ShowConnectors").IconChanges);
            Assert.Equal(iconsReplaced == 0, ReferenceEquals(icon, Definition("UploadToC360").StandardIcon));
        }

        [Fact]
        public void ActivatingADocumentReleasesBothToggles()
        {
            session.Start();
            Definition("ShowConnectors").Pressed = true;
            Definition("HideConnectors").Pressed = true;

            session.Application.ActivateDocument(null);

            Assert.False(Definition("ShowConnectors").Pressed);
            Assert.False(Definition("HideConnectors").Pressed);
        }

        [Fact]
        public void DeactivateLeavesNoHandlerSubscribed()
        {
            session.Start();
            Assert.NotEqual(0, session.HandlerCount);

            session.Stop();
            stopped = true;

            Assert.Equal(0, session.HandlerCount);
            Assert.Null(Autodesk.ETO.AssemblyConnectors.InventorServerGlobal.InventorServer);
        }
    }
}
