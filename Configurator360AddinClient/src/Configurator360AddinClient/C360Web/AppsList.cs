/*
 * Fetches the tenant's app list from the Configurator 360 service with a signed GET and returns it
 * sorted by display name. It also finds which server app corresponds to a local app. The match
 * tries the top-level file name first, then the display name, and among display-name matches
 * prefers the same application type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Configurator360AddinClient.C360Web
{
    internal static class AppsList
    {
        internal static ICollection<DataContracts.AppIdentifier> GetAppsList(long tenantId)
        {
            // The tenant id goes into the query string, which RestWebHelperFactory turns into a
            // signed request parameter.
            Uri operation = new Uri(String.Format(C360AddinConfigInfo.C360ServiceUrl + "/api/appslist?tenantId={0}", tenantId));
            var webHelper = RestWebHelperFactory.CreateSignedRestWebHelper<DataContracts.AppsListResult>(operation);
            bool success;
            // The wait cursor is disposed when the call returns, whether or not it succeeded.
            using (new UI.WaitCursor(Properties.Resources.Connecting))
            {
                success = webHelper.GetResult();
            }

            if (success)
            {
                DataContracts.AppsListResult appsListResult = webHelper.Result;
                if (appsListResult != null && appsListResult.AppIdentifiers != null)
                {
                    // The array is sorted in place without regard to case, so "beta" comes before
                    // "Gamma".
                    Array.Sort(appsListResult.AppIdentifiers, (DataContracts.AppIdentifier identifierA, DataContracts.AppIdentifier identifierB) =>
                        {
                            return String.Compare(identifierA.DisplayName, identifierB.DisplayName, StringComparison.OrdinalIgnoreCase);
                        }
                    );
                    return appsListResult.AppIdentifiers;
                }
            }
            
            // If the call succeeded but returned no result or no identifiers, no message is shown
            // and the empty list below is returned.
            if (!success)
            {
                WebErrorMessage.ShowMessage(Properties.Resources.CannotGetDesignsList, webHelper.WebErrorResult);
            }
            
            // Callers get an empty collection rather than null.
            return new List<DataContracts.AppIdentifier>();
        }

        internal static DataContracts.AppIdentifier FindMatchingApp(ICollection<DataContracts.AppIdentifier> appsList, C360AppProperties appProperties)
        {
            // Only bare file names are compared, so a local path ending in "Box.iam" matches a
            // server entry "designs/box.iam" regardless of case.
            string localFileName = Path.GetFileName(appProperties.TopLevelFilePath);
            foreach (DataContracts.AppIdentifier appIdentifier in appsList)
            {
                string appTopLevelFilename = appIdentifier.TopLevelFilename;
                if (!String.IsNullOrEmpty(appTopLevelFilename))
                {
                    appTopLevelFilename = Path.GetFileName(appTopLevelFilename);
                }
                if (String.Equals(localFileName, appTopLevelFilename, StringComparison.OrdinalIgnoreCase))
                {
                    return appIdentifier;
                }
            }

            // if we don't have filename match, look for a display name match, then an application type match
            List<DataContracts.AppIdentifier> displayNameMatches = new List<DataContracts.AppIdentifier>();

            foreach (DataContracts.AppIdentifier appIdentifier in appsList)
            {
                // Unlike the file-name step, this comparison is ordinal and case-sensitive.
                if (String.Equals(appProperties.DisplayName, appIdentifier.DisplayName))
                {
                    displayNameMatches.Add(appIdentifier);
                }
            }

            // With several display-name matches, one of the same application type wins; otherwise
            // the first match is used, or null if nothing matched.
            foreach (DataContracts.AppIdentifier appIdentifier in displayNameMatches)
            {
                if (appIdentifier.ApplicationType == appProperties.ApplicationType)
                {
                    return appIdentifier;
                }
            }

            return displayNameMatches.FirstOrDefault();
        }
    }
}
