/*
 * Open-document handler: once a part or assembly has opened, it removes the graphics of that
 * document's connector features.
 */
using System;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    /// <summary>
    /// Hides client feature graphics in newly opened documents
    /// </summary>
    public partial class ClientFeatureGraphicsHider : IDisposable
    {
        private readonly ApplicationEvents applicationEvents;
        private readonly InventorServer inventorServer;
        private bool disposed;

        private void OnOpenDocument(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // The event is always reported as not handled, so Inventor carries on with its default
            // handling.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the call made after the open does anything; the call made before the open
            // passes through.
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                Document document = documentObject as Document;
                switch (document.DocumentType)
                {
                    case DocumentTypeEnum.kPartDocumentObject:
                    case DocumentTypeEnum.kAssemblyDocumentObject:
                        // Any failure while hiding is swallowed, so an error here never interrupts
                        // the document open.
                        try
                        {
                            VisibilitySetter.SetVisibility(document, false);
                        }
                        catch
                        {
                        }
                        break;
                }
            }
        }
    }
}
