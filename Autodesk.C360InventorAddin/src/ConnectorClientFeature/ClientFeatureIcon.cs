/*
 * Finds or registers the browser icon resource for a client id in a document. Existing resources
 * are matched by client id, so repeated calls with one id reuse a single entry. Otherwise the
 * bitmap is converted to a picture and added under the next index. Any failure while adding yields
 * null instead of an exception.
 */
using System;
using System.Drawing;
using stdole;
using Autodesk.Intent.Utils;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    class ClientFeatureIcon
    {
        private static readonly Size StandardIconSize = new Size(16, 16);

        internal static ClientNodeResource GetBrowserNodeResource(Document document,
                                                                         string clientFeatureId,
                                                                         Bitmap clientFeatureIcon)
        {
            foreach (ClientNodeResource nodeResource in document.BrowserPanes.ClientNodeResources)
            {
                if (nodeResource.ClientId == clientFeatureId)
                {
                    return nodeResource;
                }
            }

            return CreateBrowserNodeResource(document, clientFeatureIcon, clientFeatureId);
        }

        private static ClientNodeResource CreateBrowserNodeResource(Document document,
                                                                           Bitmap icon,
                                                                           string clientFeatureId)
        {
            try
            {
                IPictureDisp pictDisp = PictureDispConverter.ToIPictureDisp(icon);
                // The index is the current count plus one; for example, with three resources
                // already present the new one gets 4.
                return document.BrowserPanes.ClientNodeResources.Add(clientFeatureId,
                                                                     document.BrowserPanes.ClientNodeResources.Count + 1,
                                                                     pictDisp);
            }
            catch (Exception)
            {
                // Any failure in conversion or in Add gives null; ClientFeatureCreator assigns
                // that as the override icon.
                return null;
            }
        }
    }
}
