using System.Linq;
using System.Windows;
using Configurator360AddinClient.FileSelection;

namespace Configurator360AddinClient.UI
{
    /// <summary>
    /// Lets the user name the design, choose its type, skeleton and files, and choose whether it
    /// is new or a new version of a published one. Upload gives true; Cancel or closing gives
    /// false.
    /// </summary>
    public partial class C360AppPropertiesForm : Window
    {
        private readonly C360AppPropertiesViewModel viewModel;

        public C360AppPropertiesForm(C360AppPropertiesViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
            Title = Properties.Resources.ProductName;
            // The application choice has a view model of its own, which is not public on this one.
            SelectApplicationPanel.DataContext = viewModel.SelectApplicationViewModel;
        }

        private void UploadButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Required files are ticked and locked; the files ticked besides them become the
        /// additional files.
        /// </summary>
        private void AdditionalFilesButton_Click(object sender, RoutedEventArgs e)
        {
            var commonData = new FileItemCommonData(viewModel.RequiredFiles, viewModel.AdditionalFiles, Utility.InventorApplication);
            var root = new FileItemViewModel(viewModel.AdditionalFilesRootPath, true, commonData);
            var form = new FileSelectionForm(root) { Owner = this };
            if (form.ShowDialog() == true)
            {
                viewModel.AdditionalFiles = commonData.SelectedFilePaths.Keys.ToArray();
            }
        }
    }
}
