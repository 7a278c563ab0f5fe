using System.Windows;

namespace Configurator360AddinClient.UI
{
    /// <summary>
    /// Shows the validity check's errors or warnings. Upload, offered only for warnings, gives
    /// true; Cancel or closing gives false.
    /// </summary>
    public partial class ValidationMessageDialog : Window
    {
        public ValidationMessageDialog(ValidationMessageViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
            Title = Properties.Resources.ProductName;
        }

        private void UploadButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
