namespace Configurator360AddinClient.C360Web.DataContracts
{
    /// <summary>
    /// The add-in versions the service recommends and requires for one host version.
    /// </summary>
    public class AddinRequirements
    {
        public int InventorVersion { get; set; }
        public string AddinVersionRecommended { get; set; }
        public string AddinVersionRequired { get; set; }
    }
}
