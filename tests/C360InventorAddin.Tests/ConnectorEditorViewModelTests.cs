using System;
using System.Collections.Generic;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Xunit;

namespace C360InventorAddin.Tests
{
    public class ConnectorEditorViewModelTests
    {
        private static Connector NewConnector(bool occurrenceOne, Polarity explicitPolarity = Polarity.Undefined)
        {
            return new Connector
            {
                Name = "Pin",
                IsOccurrenceOne = occurrenceOne,
                ExplicitPolarity = explicitPolarity,
                MatchAnyName = false,
            };
        }

        private static ConnectorEditorViewModel Edit(Connector connector, bool inCaptureDialog = false)
        {
            return new ConnectorEditorViewModel(connector, true, new HashSet<string> { "Other" }, inCaptureDialog);
        }

        [Fact]
        public void AssignOptionsToConnector_WritesTrimmedNameAndOptions()
        {
            var connector = NewConnector(true);
            var viewModel = Edit(connector);
            viewModel.ConnectorName = "  Hinge ";
            viewModel.IsDropConnector = true;
            viewModel.AllowsMultipleConnections = true;
            viewModel.MatchAnyName = true;

            Assert.True(viewModel.HasChangedFromOriginal(connector));
            viewModel.AssignOptionsToConnector(connector);

            Assert.Equal("Hinge", connector.Name);
            Assert.True(connector.IsDropConnector);
            Assert.True(connector.AllowsMultipleConnections);
            Assert.True(connector.MatchAnyName);
        }

        [Theory]
        [InlineData(Polarity.PlusPreferred, true, true)]
        [InlineData(Polarity.MinusPreferred, false, true)]
        [InlineData(Polarity.MinusPreferred, true, false)]
        [InlineData(Polarity.PlusPreferred, false, false)]
        [InlineData(Polarity.DropConnector, true, false)]
        [InlineData(Polarity.DropConnector, false, false)]
        public void PolarityIsDefault_OnlyForThePolarityOfTheOccurrenceOrder(Polarity polarity, bool occurrenceOne, bool expected)
        {
            var viewModel = Edit(NewConnector(occurrenceOne));
            viewModel.Polarity = polarity;

            Assert.Equal(expected, viewModel.PolarityIsDefault);
        }

        // A choice equal to the occurrence's default is stored as Undefined, so the connector
        // keeps following its occurrence order; an unedited polarity leaves the stored value alone.
        [Theory]
        [InlineData(true, Polarity.Undefined, Polarity.MinusPreferred, Polarity.MinusPreferred)]
        [InlineData(true, Polarity.DropConnector, Polarity.PlusPreferred, Polarity.Undefined)]
        [InlineData(false, Polarity.PlusPreferred, Polarity.MinusPreferred, Polarity.Undefined)]
        [InlineData(true, Polarity.PlusPreferred, Polarity.PlusPreferred, Polarity.PlusPreferred)]
        public void AssignOptionsToConnector_StoresOnlyAnExplicitPolarity(bool occurrenceOne, Polarity stored, Polarity chosen, Polarity expectedStored)
        {
            var connector = NewConnector(occurrenceOne, stored);
            var viewModel = Edit(connector);
            viewModel.Polarity = chosen;

            viewModel.AssignOptionsToConnector(connector);

            Assert.Equal(expectedStored, connector.ExplicitPolarity);
            Assert.Equal(chosen, connector.Polarity);
        }

        [Theory]
        [InlineData("name")]
        [InlineData("drop")]
        [InlineData("multiple")]
        [InlineData("anyName")]
        [InlineData("polarity")]
        public void HasChangedFromOriginal_SeesEachEditedOption(string option)
        {
            var connector = NewConnector(true);
            var viewModel = Edit(connector);
            Assert.False(viewModel.HasChangedFromOriginal(connector));

            switch (option)
            {
                case "name": viewModel.ConnectorName = "Pin2"; break;
                case "drop": viewModel.IsDropConnector = true; break;
                case "multiple": viewModel.AllowsMultipleConnections = true; break;
                case "anyName": viewModel.MatchAnyName = true; break;
                case "polarity": viewModel.Polarity = Polarity.DropConnector; break;
            }

            Assert.True(viewModel.HasChangedFromOriginal(connector));
            Assert.Equal(option == "name", viewModel.NameWasChanged(connector));
        }

        [Theory]
        [InlineData(false, true, Polarity.PlusPreferred, "- this was the first component selected.")]
        [InlineData(false, false, Polarity.PlusPreferred, "- this was the second component selected.\n\nSocket")]
        [InlineData(true, true, Polarity.PlusPreferred, "")]
        [InlineData(true, true, Polarity.DropConnector, "Plug")]
        public void PolarityMessage_NamesTheComponentAndTheDefault(bool inCaptureDialog, bool occurrenceOne, Polarity polarity, string expected)
        {
            var viewModel = Edit(NewConnector(occurrenceOne), inCaptureDialog);
            viewModel.Polarity = polarity;

            Assert.Equal(expected.Replace("\n", Environment.NewLine), viewModel.PolarityMessage);
        }

        [Fact]
        public void Polarity_NotifiesTheDerivedPropertiesOnlyOnARealChange()
        {
            var viewModel = Edit(NewConnector(true));
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.Polarity = Polarity.PlusPreferred;
            Assert.Empty(changed);

            viewModel.Polarity = Polarity.MinusPreferred;
            Assert.Equal(new[] { "PolarityIsDefault", "PolarityMessage" }, changed);
        }
    }
}
