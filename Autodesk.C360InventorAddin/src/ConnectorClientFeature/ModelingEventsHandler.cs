using System;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;
using ConnectorStorage = Autodesk.ETO.AssemblyConnectors.ConnectorStorage;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    public sealed partial class ModelingEventsHandler : IDisposable
    {
        private readonly Inventor.Application application;
        private readonly ModelingEvents modelingEvents;
        private bool disposed;

        /// <summary>
        /// Removes the stored connector data before this add-in's feature is deleted.
        /// </summary>
        private void OnDelete(_Document documentObject,
                                     object entity,
                                     EventTimingEnum beforeOrAfter,
                                     NameValueMap context,
                                     out HandlingCodeEnum handlingCode)
        {
            // VERY IMPORTANT: Set the handling code to kEventNotHandled
            // in order to ensure that Inventor will continue to run
            // other objects' handlers for this event as well
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // Runs before the delete, while the feature and its attributes can still be reached.
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                ClientFeature feature = entity as ClientFeature;
                if (ClientFeatureUtilities.IsOurFeature(feature))
                {
                    ConnectorStorage.ConnectorOnEntity.DeleteConnectorAttributes(feature);
                }
            }
        }

        private void OnFeatureChange(_Document documentObject,
                                            PartFeature feature,
                                            EventTimingEnum beforeOrAfter,
                                            NameValueMap context,
                                            out HandlingCodeEnum handlingCode)
        {
            // VERY IMPORTANT: Set the handling code to kEventNotHandled
            // in order to ensure that Inventor will continue to run
            // other objects' handlers for this event as well
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // Only the after phase is handled, when the new suppression state can be read.
            if (beforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            var clientFeature = feature as ClientFeature;
            if (!ClientFeatureUtilities.IsOurFeature(clientFeature))
            {
                return;
            }

            // check if visibility has changed
            if (context != null && context.Count > 0 && context.Name[1] == "Suppressed")
            {
                VisibilitySetter.SetVisibilityInTransaction(clientFeature, (Document)documentObject, application as InventorServer, !clientFeature.Suppressed);
            }
        }

        private void OnClientFeatureDoubleClick(_Document documentObject,
                                                       ClientFeature feature,
                                                       NameValueMap context,
                                                       out HandlingCodeEnum handlingCode)
        {
            // VERY IMPORTANT: Set the handling code to kEventNotHandled
            // in order to ensure that Inventor will continue to run
            // other objects' handlers for this event as well
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // edit our features
            if (ClientFeatureUtilities.IsOurFeature(feature))
            {
                new ClientFeatureEditor(feature, application).Edit();
            }
        }
    }
}
