namespace Configurator360AddinClient.C360Web.DataContracts
{
    /// <summary>
    /// Answer of api/appslist: the tenant's published designs.
    /// </summary>
    public class AppsListResult
    {
        public AppIdentifier[] AppIdentifiers { get; set; }
    }
}
