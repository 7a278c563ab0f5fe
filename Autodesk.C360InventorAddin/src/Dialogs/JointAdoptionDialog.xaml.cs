using System.Windows;
using Autodesk.Configurator360AddinBase;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public partial class JointAdoptionDialog
    {
        private JointAdoptionViewModel viewModel;

        public JointAdoptionDialog(JointAdoptionViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
            InventorWindow.MakeInventorTheOwner(this);
            KeyDown += DialogHelpHandler.OnKeyDown;
        }

        /// <summary>
        /// Only components ticked for writing need a valid connector name; the first failure is
        /// reported and the dialog stays open.
        /// </summary>
        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Index 0 and 1 map to ConnectorEditorControl1 and 2; the message shows i + 1, e.g.
            // component 2 for the second.
            for (int i = 0; i < 2; i++)
            {
                var connectorLooksInvalid = i == 0 ? ConnectorEditorControl1 : ConnectorEditorControl2;
                if ((i == 0 && viewModel.WriteToFirstComponent) || (i == 1 && viewModel.WriteToSecondComponent))
                {
                    if (!connectorLooksInvalid.ConnectorNameIsValid)
                    {
                        MessageBox.Show(
                            string.Format(resources.ValidConnectorNameRequiredForComponent, i + 1),
                            resources.ProductName);
                        return;
                    }
                }
            }

            DialogResult = true;
            Close();
        }
    }
}
