using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    public sealed partial class ModelingEventsHandler
    {
        /// <summary>
        /// Subscribes to the application's modeling events.
        /// </summary>
        public ModelingEventsHandler(Inventor.Application application)
        {
            this.application = application;
            modelingEvents = application.ModelingEvents;
            modelingEvents.OnDelete += OnDelete;
            modelingEvents.OnFeatureChange += OnFeatureChange;
            modelingEvents.OnClientFeatureDoubleClick += OnClientFeatureDoubleClick;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            modelingEvents.OnDelete -= OnDelete;
            modelingEvents.OnFeatureChange -= OnFeatureChange;
            modelingEvents.OnClientFeatureDoubleClick -= OnClientFeatureDoubleClick;
            disposed = true;
        }
    }
}
