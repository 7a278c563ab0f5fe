/*
 * Builds a dialog whose message comes from a localized resource. A hyperlink replaces that
 * message's "{0}" placeholder. A second hyperlink to the same address copies it to the clipboard
 * instead of opening it. The window is its own DataContext, so the XAML binds the button captions
 * to the resource-backed properties. The constructor's order matters: InitializeComponent must run
 * first, because it creates the named text blocks that the two setup methods fill in.
 */
namespace Configurator360AddinClient.UI
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Navigation;

    /// <summary>
    /// Interaction logic for CannotShowHtmlDialog.xaml
    /// </summary>
    public partial class CannotShowHtmlDialog : Window
    {
        private const string MsAdvisoryUrl = "https://support.microsoft.com/kb/3009008";

        public CannotShowHtmlDialog()
        {
            DataContext = this;
            InitializeComponent();
            InitializeContent();
            InitializeCopyLink();
        }

        public string GoThereNowButtonText
        {
            get { return Properties.Resources.GoThereNow; }
        }

        public string CancelButtonText
        {
            get { return Properties.Resources.Cancel; }
        }

        private void InitializeContent()
        {
            var message = MessageTextBlock;
            // The message is split at the placeholder: "See {0} now" gives "See " and " now", and
            // the link goes between them. With no placeholder there is a single piece, and the
            // link is appended at the end.
            var splitMessage = Properties.Resources.CannotShowHtmlMessage.Split(new string[] {"{0}"}, StringSplitOptions.None);

            // Clearing removes any inlines defined in the XAML, so the built-up message is not
            // shown twice.
            message.Inlines.Clear();

            message.Inlines.Add(splitMessage[0]);
            var microsoftLink = new Hyperlink {NavigateUri = new Uri(MsAdvisoryUrl)};
            microsoftLink.Inlines.Add(Properties.Resources.CannotShowHtmlMessageArgument0);
            microsoftLink.ToolTip = MsAdvisoryUrl;
            microsoftLink.RequestNavigate += MicrosoftLink_RequestNavigate;
            message.Inlines.Add(microsoftLink);
            if (splitMessage.Length > 1)
            {
                message.Inlines.Add(splitMessage[1]);
            }
        }

        private void InitializeCopyLink()
        {
            var copyLink = CopyLinkTextBlock;

            // NavigateUri is set so that a click raises RequestNavigate carrying the address,
            // which the handler then copies.
            var hyperlink = new Hyperlink {NavigateUri = new Uri(MsAdvisoryUrl)};
            hyperlink.Inlines.Add(Properties.Resources.CopyLinkToClipboard);
            hyperlink.RequestNavigate += CopyLink_RequestNavigate;

            copyLink.Inlines.Add(hyperlink);
        }

        private void GoThereNowButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(MsAdvisoryUrl);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is only allowed on a window opened with ShowDialog; otherwise
            // it throws InvalidOperationException.
            DialogResult = false;
            Close();
        }

        private void MicrosoftLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }

        private void CopyLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Clipboard.SetText(e.Uri.ToString());
        }
    }
}
