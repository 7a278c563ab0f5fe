using System;
using System.Windows;

namespace Configurator360AddinClient.UI
{
    /// <summary>
    /// Shows a page the service asks to show before publishing. Continue, offered unless the
    /// message is an error, gives true; Cancel or closing gives false. A page that cannot be shown
    /// is reported through the view model and explained by CannotShowHtmlDialog.
    /// </summary>
    public partial class PublishabilityMessageDialog : Window
    {
        private readonly PublishabilityMessageViewModel model;

        public PublishabilityMessageDialog(PublishabilityMessageViewModel model)
        {
            this.model = model;
            InitializeComponent();
            Title = Properties.Resources.ProductName;
            // The service may leave the button texts out.
            ContinueButton.Content = string.IsNullOrEmpty(model.ContinueText) ? Properties.Resources.Continue : model.ContinueText;
            CancelButton.Content = string.IsNullOrEmpty(model.CancelText) ? Properties.Resources.Cancel : model.CancelText;
            ContinueButton.Visibility = model.ContinueAvailable ? Visibility.Visible : Visibility.Collapsed;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Browser.Navigate(new Uri(model.UrlToShow));
            }
            catch (Exception)
            {
                model.MessageDisplayFailed = true;
                var cannotShowDialog = new CannotShowHtmlDialog { Owner = this };
                cannotShowDialog.ShowDialog();
            }
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
