namespace Configurator360AddinClient.C360Web.DataContracts
{
    /// <summary>
    /// A message the service asks to show: a page at MessageUrl with the texts of its two buttons.
    /// </summary>
    public class PublishabilityResultMessage
    {
        public PublishabilityMessageLevel Level { get; set; }
        public string MessageUrl { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
    }
}
