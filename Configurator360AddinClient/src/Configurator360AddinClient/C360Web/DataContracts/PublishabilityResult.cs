namespace Configurator360AddinClient.C360Web.DataContracts
{
    /// <summary>
    /// Answer of api/publishability: whether this host version is supported, what add-in versions
    /// the service expects, and the messages to show before publishing.
    /// </summary>
    public class PublishabilityResult
    {
        public bool InventorVersionIsSupported { get; set; }
        public AddinRequirements AddinRequirements { get; set; }
        public PublishabilityResultMessage[] ResultMessages { get; set; }
    }
}
