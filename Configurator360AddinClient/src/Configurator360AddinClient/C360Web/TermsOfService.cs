/*
 * Asks the service, with a signed GET, whether the current user has accepted the terms of service.
 * It returns the server's answer. On failure it shows an error and returns false, so callers
 * cannot tell a failed call from terms that were not accepted.
 */
using System;
using Configurator360AddinClient.UI;
using Configurator360AddinClient.Properties;

namespace Configurator360AddinClient.C360Web
{
    internal static class TermsOfService
    {
        internal static bool GetAcceptanceStatus()
        {
            Uri operation = new Uri(C360AddinConfigInfo.C360ServiceUrl + "/api/termsofserviceaccepted");
            var webHelper = RestWebHelperFactory.CreateSignedRestWebHelper<bool>(operation);
            bool success;
            using (new UI.WaitCursor(Resources.Connecting))
            {
                success = webHelper.GetResult();
            }
            
            if (success)
            {
                return webHelper.Result;
            }
            else
            {
                WebErrorMessage.ShowMessage(Resources.CannotGetTermsOfService, webHelper.WebErrorResult);
                return false;
            }
        }
    }
}
