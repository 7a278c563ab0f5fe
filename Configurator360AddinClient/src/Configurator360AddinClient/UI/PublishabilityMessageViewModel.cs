namespace Configurator360AddinClient.UI
{
    /// <summary>
    /// What PublishabilityMessageDialog shows: the service's page and the texts of its buttons.
    /// MessageDisplayFailed is set by the dialog when the page could not be shown.
    /// </summary>
    public class PublishabilityMessageViewModel
    {
        public string UrlToShow { get; set; }
        public string CancelText { get; set; }
        public string ContinueText { get; set; }
        public bool ContinueAvailable { get; set; }
        public bool MessageDisplayFailed { get; set; }
    }
}
