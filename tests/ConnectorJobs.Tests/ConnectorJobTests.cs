using System;
using System.IO;
using System.Linq;
using Autodesk.C360InventorAddin.ConnectorClientFeature;
using Autodesk.C360InventorAddin.ConnectorCreation;
using Autodesk.ETO.AssemblyConnectors.Connections;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Host;
using HostExample;
using Inventor;
using Newtonsoft.Json;
using Xunit;

namespace ConnectorJobs.Tests
{
    /// <summary>
    /// The connector jobs, run in the stand-in host on the example's model (a plate holding the connectors Hole and
    /// Corner, a pin, and the assembly joining them), with the add-in started as the example starts it.
    /// </summary>
    public class ConnectorJobTests : IDisposable
    {
        private const string Prefix = "Autodesk:Configurator360Addin:";
        private readonly HostSession session = new HostSession(new HostApplication()) { Output = new StringWriter() };

        public ConnectorJobTests()
        {
            session.Open(Model("PlateWithPin.iam"));
            session.Start();
        }

        public void Dispose() => session.Stop();

        internal static string Model(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models", name);

        private HostApplication App => session.Application;

        private HostDocument Plate => App.FindDocument("Plate");

        private HostAssemblyDocument Assembly => (HostAssemblyDocument)App.FindDocument("PlateWithPin");

        private HostClientFeature Feature(string name) => Plate.ClientFeatures.Features.Single(f => f.Name == name);

        private int Nodes(string name) => Feature(name).FeatureDefinition.Graphics.Graphics.Sum(g => g.Count);

        private HostButtonDefinition Button(string name) => App.CommandManager.ControlDefinitions.Find(Prefix + name);

        [Fact]
        public void UpdateConnectorsDrawsEachConnectorAndStoresItsConnectionPoint()
        {
            session.Click(Prefix + "UpdateConnectors");

            Assert.Equal(7, Nodes("Hole"));
            Assert.Equal(7, Nodes("Corner"));
            ConnectionPoint point = ConnectorOnEntity.ReadConnectionPoint(Feature("Hole"));
            Assert.Equal(new[] { 4.0, 3, 1 }, point.Origin);
            Assert.Equal(new[] { 0.0, 0, 1 }, point.ZAxis);
            Assert.Equal(new[] { 1.0, 0, 0 }, point.XAxis);
            Assert.Equal(HostTransactionState.Ended, App.TransactionManager.Transactions.Single().State);
            HostBody arrow = Feature("Hole").FeatureDefinition.Graphics.Graphics[0].Nodes[0].Surfaces[0].Body;
            Assert.Equal(BooleanTypeEnum.kBooleanTypeUnion, arrow.Booleans.Single().Item1);
        }

        [Fact]
        public void SavingAConnectorUnderItsOwnNameUpdatesItsSetInPlace()
        {
            session.Click(Prefix + "UpdateConnectors");
            HostClientFeature hole = Feature("Hole");
            Connector connector = ConnectorOnEntity.ReadConnector(hole);
            connector.Locked = true;

            new ConnectorOnEntity(hole, Plate).SaveConnector(connector);

            Assert.Equal(1, hole.AttributeSets.Count);
            Assert.True(ConnectorOnEntity.ReadConnector(hole).Locked);
            Assert.Equal(new[] { 4.0, 3, 1 }, ConnectorOnEntity.ReadConnectionPoint(hole).Origin);
        }

        [Fact]
        public void ShowConnectorsDrawsTheConnectorsOfTheReferencedDocumentsAndPressesShow()
        {
            session.Click(Prefix + "ShowConnectors");

            Assert.Equal(7, Nodes("Hole"));
            Assert.Equal(7, Nodes("Corner"));
            Assert.True(Button("ShowConnectors").Pressed);
            Assert.False(Button("HideConnectors").Pressed);
        }

        [Fact]
        public void HideConnectorsRemovesTheGraphicsAndPressesHide()
        {
            session.Click(Prefix + "ShowConnectors");

            session.Click(Prefix + "HideConnectors");

            Assert.Equal(0, Nodes("Hole"));
            Assert.Equal(0, Nodes("Corner"));
            Assert.True(Button("HideConnectors").Pressed);
            Assert.False(Button("ShowConnectors").Pressed);
        }

        [Fact]
        public void DeletingAConnectorRemovesItsStoredData()
        {
            HostClientFeature hole = Feature("Hole");

            session.Delete("Plate::Hole");

            Assert.Equal(0, hole.AttributeSets.Count);
            Assert.Equal(new[] { "Corner" }, new DocumentConnectors(Plate).AllConnectors.Select(c => c.Name));
            Assert.Equal(1, Plate.AttributeManager.FindAttributeSets("Configurator360Connector*").Count);
        }

        [Fact]
        public void SuppressingAConnectorHidesItsGraphicsAndUnsuppressingShowsThem()
        {
            session.Click(Prefix + "UpdateConnectors");

            session.Suppress("Plate:1/Hole", true);
            Assert.Equal(0, Nodes("Hole"));
            Assert.Equal(7, Nodes("Corner"));

            session.Suppress("Plate:1/Hole", false);
            Assert.Equal(7, Nodes("Hole"));
        }

        [Theory]
        [InlineData("Plate:1/Hole", "AppCopyCtxCmd|" + Prefix + "EditConnector|AppDeleteCmd|NotebookCreateNoteCtxCmd|AppPropertiesCtxCmd")]
        [InlineData("Pin Joint", "AppCopyCtxCmd|AppDeleteCmd|" + Prefix + "InferConnectors|NotebookCreateNoteCtxCmd|AppPropertiesCtxCmd")]
        [InlineData("Pin:1/pinSide", "AppCopyCtxCmd|AppDeleteCmd|NotebookCreateNoteCtxCmd|AppPropertiesCtxCmd")]
        public void TheRightClickMenuGetsEditForAConnectorAndInferForAJoint(string entity, string menu)
        {
            HostCommandControls controls = App.RightClick(App.FindEntity(entity));

            Assert.Equal(menu.Split('|'), controls.Select(c => c.InternalName));
        }

        [Fact]
        public void HoveringAConnectorHighlightsItsOriginAndAlignmentUntilTheCursorLeaves()
        {
            App.Hover(App.FindEntity("Plate:1/Hole"));

            Assert.Equal(2, Assembly.HighlightSets.Count);
            Assert.Equal(new[] { "Plate:1/top", "Plate:1/hTop" }, Assembly.HighlightSets[0].Items.Select(i => i.ToString()));
            Assert.Same(App.ActiveColorScheme.PrimarySelectColor, Assembly.HighlightSets[0].Color);
            Assert.Equal(new[] { "Plate:1/t1" }, Assembly.HighlightSets[1].Items.Select(i => i.ToString()));
            Assert.Same(App.ActiveColorScheme.SecondarySelectColor, Assembly.HighlightSets[1].Color);

            App.StopHover();
            Assert.Empty(Assembly.HighlightSets);
        }

        [Fact]
        public void RenamingTheBrowserNodeRenamesTheStoredConnector()
        {
            session.Hover("Plate:1/Hole");

            session.Rename("Plate::Hole", " Socket ");

            Assert.Equal("Socket", ConnectorOnEntity.ReadConnector(Feature(" Socket ")).Name);
        }

        [Fact]
        public void TheRigidBlockOfThePinTurnsAboutTheJointAxis()
        {
            var free = new System.Collections.Generic.HashSet<ComponentOccurrence> { Assembly.ComponentDefinition.Occurrence.get_ItemByName("Pin:1") };

            ComponentOccurrenceBlock block = new DegreesOfFreedomAnalyzer(Assembly, free).GetRigidBlock(Assembly.ComponentDefinition.Occurrence.get_ItemByName("Pin:1"));

            Assert.Equal(new[] { "Pin:1" }, block.ComponentOccurrences.Select(o => o.Name));
            Assert.Empty(block.Dof.Translations);
            Assert.Equal(new[] { 0.0, 0, 1 }, block.Dof.Rotations);
            Assert.Equal(new[] { 4.0, 3, 0 }, block.Dof.Center);
        }

        /// <summary>
        /// Infer Connectors up to its dialog: the joint captured as two connectors, one per occurrence.
        /// </summary>
        private Connector[] CaptureThePinJoint()
        {
            var joint = (AssemblyJoint)App.FindEntity("Pin Joint");
            return new AssemblyJointCapture().CaptureToConnectors(joint, new[] { "Pin", "Pin" }, new[] { true, true });
        }

        [Fact]
        public void CapturingAJointGivesOneConnectorPerOccurrence()
        {
            Connector[] connectors = CaptureThePinJoint();

            Assert.Equal(new[] { true, false }, connectors.Select(c => c.IsOccurrenceOne));
            Assert.All(connectors, c => Assert.Equal(AssemblyJointTypeEnum.kRotationalJointType, c.JointType));
            Assert.All(connectors, c => Assert.Equal(PointIntentEnum.kCenterPointIntent, c.HalfJoint.OriginDefinition.PointSnap.PointIntent));
            Assert.Equal("hBottom", ((HostEdge)DocumentElementIdentifier.FindEntity(Plate, connectors[0].HalfJoint.OriginDefinition.MainTopology.ElementIdentifier)).Id);
            Assert.Equal("b1", ((HostEdge)DocumentElementIdentifier.FindEntity(Plate, connectors[0].HalfJoint.AlignmentEntity.ElementIdentifier)).Id);
            Assert.Null(connectors[1].HalfJoint.AlignmentEntity);
        }

        [Fact]
        public void WritingACapturedConnectorAddsItsClientFeatureToTheComponent()
        {
            Connector connector = CaptureThePinJoint()[1];
            HostDocument pin = App.FindDocument("Pin");

            var feature = (HostClientFeature)new ClientFeatureCreator(pin).CreateClientFeature(connector);

            Assert.Equal("Pin", feature.Name);
            Assert.Equal(7, feature.FeatureDefinition.Graphics.Graphics.Single().Count);
            Assert.Equal(new[] { 0.0, 0, 0 }, ConnectorOnEntity.ReadConnectionPoint(feature).Origin);
            Assert.Equal(JsonConvert.SerializeObject(connector), JsonConvert.SerializeObject(ConnectorOnEntity.ReadConnector(feature)));
        }

        [Fact]
        public void AJointMadeFromTwoConnectorsJoinsTheirOccurrencesAndRecordsThem()
        {
            Connector[] connectors = CaptureThePinJoint();
            new ClientFeatureCreator(Plate).CreateClientFeature(connectors[0]);
            new ClientFeatureCreator(App.FindDocument("Pin")).CreateClientFeature(connectors[1]);
            ComponentOccurrences occurrences = Assembly.ComponentDefinition.Occurrences;

            AssemblyJoint joint = new AssemblyJointFromConnectors(Assembly)
                .CreateJoint(occurrences.get_ItemByName("Plate:1"), "Pin", occurrences.get_ItemByName("Pin:1"), "Pin");

            Assert.Equal("Pin", joint.Name);
            Assert.Equal(AssemblyJointTypeEnum.kRotationalJointType, joint.Definition.JointType);
            Assert.Equal(new[] { "Plate:1/hBottom", "Pin:1/pBottom" }, new[] { joint.Definition.OriginOne, joint.Definition.OriginTwo }.Select(o => o.Geometry.ToString()));
            Connection connection = new DocumentConnections(Assembly).GetConnection(joint);
            Assert.Equal(new[] { "Plate:1", "Pin:1" }, connection.ConnectorInstances.Select(i => i.ComponentOccurrence.Name));
            Assert.All(connection.ConnectorInstances, i => Assert.Equal("Pin", i.Connector.Name));
        }

        [Fact]
        public void AJointBetweenTwoFacesOfWhichOneIsGoneIsNotMade()
        {
            Connector[] connectors = CaptureThePinJoint();
            OriginDefinition origin = connectors[0].HalfJoint.OriginDefinition;
            origin.DefinitionType = AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType;
            origin.ReferencedFaces = new[] { new PersistentIdentifier(Plate.FindEntity("top"), false), new PersistentIdentifier { ElementIdentifier = "{gone}" } };
            ComponentOccurrences occurrences = Assembly.ComponentDefinition.Occurrences;

            AssemblyJoint joint = new AssemblyJointFactory(Assembly).CreateJoint(Assembly.ComponentDefinition.Joints,
                new[] { occurrences.get_ItemByName("Plate:1"), occurrences.get_ItemByName("Pin:1") }, new CapturedJoint(connectors, 0));

            Assert.Null(joint);
            Assert.Equal(1, Assembly.ComponentDefinition.Joints.Count);
        }

        [Fact]
        public void AConnectorWrittenAndSavedReadsBackInANewSession()
        {
            Connector connector = CaptureThePinJoint()[0];
            new ClientFeatureCreator(Plate).CreateClientFeature(connector);
            session.Click(Prefix + "UpdateConnectors");
            string[] stored = StoredStrings(Plate);
            string folder = Path.Combine(Path.GetTempPath(), "ConnectorJobs.Tests", Guid.NewGuid().ToString("N"));
            session.Save(folder);

            var reopened = new HostApplication();
            var plate = (HostDocument)reopened.Documents.Open(Path.Combine(folder, "Plate.ipt"));
            Connector read = new DocumentConnectors(plate).FindConnector("Pin").ReadConnector();

            Assert.Equal(JsonConvert.SerializeObject(connector), JsonConvert.SerializeObject(read));
            Assert.Equal(new[] { "Hole", "Corner", "Pin" }, new DocumentConnectors(plate).AllConnectors.Select(c => c.Name));
            Assert.Contains(stored, v => v.Contains("\"Origin\":["));
            Assert.Equal(stored, StoredStrings(plate));
            Directory.Delete(folder, true);
        }

        private static string[] StoredStrings(HostDocument document) =>
            document.AttributeManager.FindAttributeSets().Cast<HostAttributeSet>()
                .SelectMany(set => set.Attributes.Select(a => set.Name + "." + a.Name + "=" + a.Value)).ToArray();
    }
}
