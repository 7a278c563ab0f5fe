/*
 * Wraps one connector found on a component occurrence as a row in a selectable list, exposing its
 * name and polarity as text for binding. It resolves the connector's client feature to an
 * assembly-context proxy on first request and keeps that result. When the join selection changes,
 * it asks a shared utility to re-evaluate the parent collection against the component definition,
 * then notifies the view.
 */
using Autodesk.C360InventorAddin.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Autodesk.C360InventorAddin.Dialogs
{
	public class ConnectorInComponent : INotifyPropertyChanged
	{
		/// <summary>
		/// Set after the first resolution attempt, even when it yields null, so a failed proxy
		/// creation is not retried on later reads.
		/// </summary>
		private Boolean proxyAttempted = false;

		private Inventor.ClientFeatureProxy connectorClientFeatureProxy = null;

		private Boolean selectedForJoin;

		private Boolean selectable;

		private ObservableCollection<ConnectorInComponent> parentCollection = null;

		private Inventor.AssemblyComponentDefinition componentDefinition;

		public event PropertyChangedEventHandler PropertyChanged;

		#region Private Properties

		internal Inventor.ComponentOccurrence ComponentOccurrence { get; set; }

		#endregion

		#region Public Properties

		/// <summary>
		/// Reads through ComponentOccurrence, so an instance built with the parameterless
		/// constructor throws here until the occurrence is assigned.
		/// </summary>
		public String ComponentName => ComponentOccurrence.Name;

		internal Connector Connector { get; set; }

		internal Inventor.ClientFeature ConnectorClientFeature { get; set; }

		internal Inventor.ClientFeatureProxy ConnectorClientFeatureProxy
		{
			get
			{
				if (!proxyAttempted)
				{
					// A feature that is already a proxy is used as is; otherwise the occurrence
					// creates a proxy that places the feature in the assembly context.
					connectorClientFeatureProxy = ConnectorClientFeature as Inventor.ClientFeatureProxy;
					if (connectorClientFeatureProxy == null)
					{
						Object proxy;
						ComponentOccurrence.CreateGeometryProxy(ConnectorClientFeature, out proxy);
						connectorClientFeatureProxy = proxy as Inventor.ClientFeatureProxy;
					}
					proxyAttempted = true;
				}
				return connectorClientFeatureProxy;
			}
		}

		public String ConnectorName => Connector.Name;

		public String ConnectorPolarity => ConnectorStringUtilities.PolarityString(Connector.Polarity);

		public Boolean SelectedForJoin
		{
			get
			{
				return selectedForJoin;
			}

			set
			{
				selectedForJoin = value;
				// Runs on every assignment, even when the value is unchanged, and covers the whole
				// parent collection before the change is announced.
				ConnectorInComponentUtilities.DisableConnections(parentCollection, componentDefinition);
				NotifyPropertyChanged("SelectedForJoin");
			}
		}

		public Boolean Selectable
		{
			get
			{
				return selectable;
			}

			set
			{
				selectable = value;
				NotifyPropertyChanged("Selectable");
			}
		}


		#endregion

		#region Constructors

		public ConnectorInComponent()
		{
			// New entries start out selectable; the constructor that takes the connector's context
			// chains here first.
			Selectable = true;
		}

		public ConnectorInComponent(Inventor.ComponentOccurrence componentOccurrence,
									Inventor.ClientFeature clientFeature,
									Connector connector,
									ObservableCollection<ConnectorInComponent> parentCollection,
									Inventor.AssemblyComponentDefinition componentDefinition) : this()
		{
			ComponentOccurrence = componentOccurrence;
			ConnectorClientFeature = clientFeature;
			Connector = connector;
			this.parentCollection = parentCollection;
			this.componentDefinition = componentDefinition;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Pairs the feature with its occurrence so library code can locate the connector within
		/// the assembly.
		/// </summary>
		internal Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ConnectorFeatureInComponent GetClientFeatureInComponent()
		{
			return new Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ConnectorFeatureInComponent()
			{
				ConnectorFeature = ConnectorClientFeature,
				ComponentOccurrence = ComponentOccurrence
			};
		}

		#endregion

		#region Private Methods

		protected void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

	}
}
