using System;
using Configurator360AddinClient.Properties;

namespace Configurator360AddinClient.C360Web
{
    /// <summary>
    /// Asks the service which tenants the signed-in user may publish to.
    /// </summary>
    internal static class TenantIds
    {
        /// <summary>
        /// A failed call shows an error and yields an empty array, so callers always get a
        /// non-null array.
        /// </summary>
        internal static long[] GetTenantIds()
        {
            Uri operation = new Uri(C360AddinConfigInfo.C360ServiceUrl + "/api/tenantids");
            var webHelper = RestWebHelperFactory.CreateSignedRestWebHelper<long[]>(operation);
            bool success;
            using (new UI.WaitCursor(Resources.Connecting))
            {
                success = webHelper.GetResult();
            }

            if (success)
            {
                return webHelper.Result ?? new long[0];
            }

            WebErrorMessage.ShowMessage(Resources.CannotGetTenantIds, webHelper.WebErrorResult);
            return new long[0];
        }
    }
}
