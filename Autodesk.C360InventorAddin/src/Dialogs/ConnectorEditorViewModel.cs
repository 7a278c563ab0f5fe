using Autodesk.ETO.AssemblyConnectors.Connectors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Autodesk.C360InventorAddin.Dialogs
{
	public class ConnectorEditorViewModel : INotifyPropertyChanged
	{
		private ISet<string> otherConnectorNames = null;

		private readonly Boolean inCaptureDialog;

		public event PropertyChangedEventHandler PropertyChanged;

		private Polarity polarity;
		#region Constuctors
		internal ConnectorEditorViewModel(Connector connector, Boolean canAccessReferences, ISet<string> otherConnectorNames, Boolean inCaptureDialog)
		{
			this.otherConnectorNames = otherConnectorNames;
			this.inCaptureDialog = inCaptureDialog;
			ConnectorName = connector.Name;
			CannotAccessReferences = !canAccessReferences;
			JointType = connector.JointType;
			IsOccurrenceOne = connector.IsOccurrenceOne;
			IsDropConnector = connector.IsDropConnector;
			AllowsMultipleConnections = connector.AllowsMultipleConnections;
			MatchAnyName = connector.MatchAnyName;
			// Assigned after IsOccurrenceOne and inCaptureDialog are set, because
			// PolarityIsDefault and PolarityMessage read both.
			Polarity = connector.Polarity;
		}
		#endregion

		#region Properties

		public String ConnectorName { get; set; }

		public Boolean CannotAccessReferences { get; set; }

		public ISet<string> OtherConnectorNames => otherConnectorNames;

		public Inventor.AssemblyJointTypeEnum JointType { get; set; }

		/// <summary>
		/// True if this connector is located on occurrence one, false otherwise.
		/// </summary>
		public Boolean IsOccurrenceOne { get; set; }

		/// <summary>
		/// True if this connector is located on occurrence two, false otherwise.
		/// </summary>
		public Boolean IsOccurrenceTwo => !IsOccurrenceOne;

		/// <summary>
		/// True if this connector is bi-directional.
		/// </summary>
		public Boolean MatchAnyName { get; set; }

		/// <summary>
		/// True if the connector is a drop connector, false otherwise.
		/// </summary>
		public Boolean IsDropConnector { get; set; }

		/// <summary>
		/// True if this connector allows multiple connections.
		/// </summary>
		public Boolean AllowsMultipleConnections { get; set; }

		/// <summary>
		/// User visible string of joint type.
		/// </summary>
		public String JointTypeName => ConnectorStringUtilities.JointTypeName(JointType);

		/// <summary>
		/// The polarity of the connector.
		/// </summary>
		public Polarity Polarity
		{
			get { return polarity; }
			set
			{
				// Only the two derived properties are notified, and only when the value really
				// changes.
				if (polarity != value)
				{
					polarity = value;
					OnPropertyChanged(nameof(PolarityIsDefault));
					OnPropertyChanged(nameof(PolarityMessage));
				}
			}
		}

		/// <summary>
		/// True if the current polarity is the default.
		/// </summary>
		public Boolean PolarityIsDefault
		{
			get
			{
				// Plus is the default for occurrence one and minus for occurrence two, so
				// DropConnector is never the default.
				return (Polarity == Polarity.PlusPreferred && IsOccurrenceOne)
					|| (Polarity == Polarity.MinusPreferred && IsOccurrenceTwo);
			}
		}

		/// <summary>
		/// The possible choices for polarity.
		/// </summary>
		public List<Polarity> PolarityChoices => new List<Polarity>()
				{
					Polarity.PlusPreferred,
					Polarity.MinusPreferred,
					Polarity.DropConnector,
				};

		/// <summary>
		/// Message displayed when polarity is changed.
		/// </summary>
		public String PolarityMessage
		{
			get
			{
				var message = string.Empty;

				// Outside the capture dialog the message starts by naming the component. Inside
				// it, the message stays empty unless the polarity is not the default.
				if (!inCaptureDialog)
					message = IsOccurrenceOne ? resources.Polarity_ThisWasTheFirstComponent : resources.Polarity_ThisWasTheSecondComponent;

				// Add message about default if necessary
				if (!PolarityIsDefault)
				{
					// A blank line separates the note from the component text, and is added only
					// when that text is present.
					if (!inCaptureDialog)
						message += Environment.NewLine + Environment.NewLine;

					message += IsOccurrenceOne ? resources.Polarity_DefaultPlug : resources.Polarity_DefaultSocket;
				}

				return message;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns true if users have edited the Name.
		/// </summary>
		/// <param name="connector">Connector being edited.</param>
		/// <returns>True if users have edited the Name, otherwise false.</returns>
		internal Boolean NameWasChanged(Connector connector)
		{
			return ConnectorName != connector.Name;
		}

		/// <summary>
		/// Compare the options on the Connector with the settings in this ViewModel.
		/// </summary>
		/// <param name="connector">The Connector being edited.</param>
		/// <returns>True if the Connector's details have changed.</returns>
		internal Boolean HasChangedFromOriginal(Connector connector)
		{
			// JointType and IsOccurrenceOne are not compared, since this view model never writes
			// them back.
			return NameWasChanged(connector)
				|| IsDropConnector != connector.IsDropConnector
				|| AllowsMultipleConnections != connector.AllowsMultipleConnections
				|| MatchAnyName != connector.MatchAnyName
				|| Polarity != connector.Polarity;
		}

		/// <summary>
		/// Update the name, the option settings, and the polarity preference in this ViewModel from a given Connector.
		/// </summary>
		/// <param name="connector">The Connector whose settings should be retrieved.</param>
		internal void GetOptionsFromConnector(Connector connector)
		{
			ConnectorName = connector.Name;
			IsDropConnector = connector.IsDropConnector;
			AllowsMultipleConnections = connector.AllowsMultipleConnections;
			MatchAnyName = connector.MatchAnyName;
			Polarity = connector.Polarity;
		}

		/// <summary>
		/// Assign the name and option settings in this ViewModel to a given Connector.
		/// </summary>
		/// <param name="connector">The Connector whose settings should be set.</param>
		internal void AssignOptionsToConnector(Connector connector)
		{
			// Throws if ConnectorName is null.
			connector.Name = ConnectorName.Trim();
			connector.IsDropConnector = IsDropConnector;
			connector.AllowsMultipleConnections = AllowsMultipleConnections;
			connector.MatchAnyName = MatchAnyName;
			if (Polarity != connector.Polarity)
			{
				// ExplicitPolarity is written only when the polarity was edited. A choice equal to
				// the default is stored as Undefined rather than as the value itself.
				connector.ExplicitPolarity = PolarityIsDefault ? Polarity.Undefined : Polarity;
			}
		}

		/// <summary>
		/// Set the option settings this ViewModel to a given Connector and save it to the 
		/// Client feature. If the name has been changed, then update the client feature name. 
		/// </summary>
		/// <param name="feature">The Connector Client feature to be updated.</param>
		/// <param name="connector">The Connector from which the ClientFeature was built.</param>
		internal void AssignToConnectorFeature(Inventor.ClientFeature feature, Connector connector)
		{
			// Trimming first keeps trailing or leading spaces from counting as an edit, so "Pin "
			// against "Pin" is unchanged.
			ConnectorName = ConnectorName.Trim();
			var nameChanged = NameWasChanged(connector);
			if (nameChanged || HasChangedFromOriginal(connector))
			{
				AssignOptionsToConnector(connector);
				// The connector is saved to the feature before the feature name is updated.
				Autodesk.ETO.AssemblyConnectors.ConnectorStorage.ConnectorOnEntity.SaveConnector(feature, connector);
			}

			if (nameChanged)
			{
				// The feature name is touched only for a real name change.
				Autodesk.C360InventorAddin.ConnectorClientFeature.ClientFeatureCreator.EnsureName(feature, ConnectorName);
			}

		}
		#endregion

		private void OnPropertyChanged(String prop)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
		}
	}
}
