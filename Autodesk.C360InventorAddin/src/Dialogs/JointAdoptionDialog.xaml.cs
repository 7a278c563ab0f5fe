/*
 * Code-behind for the joint adoption dialog. On OK it checks the connector name in each editor
 * whose component the view model will write to. At the first invalid name it shows a message and
 * stays open; otherwise it closes with DialogResult true.
 */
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

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Index 0 and 1 map to FirstConnectorEditorControl and SecondConnectorEditorControl; the
            // message shows i + 1, e.g. component 2 for the second.
            for (int i = 0; i < 2; i++)
            {
                var connectorEditorControl = i == 0 ? FirstConnectorEditorControl : SecondConnectorEditorControl;
                // A component that will not be written is skipped, so its editor may hold an
                // invalid name.
                if ((i == 0 && viewModel.WriteToFirstComponent) || (i == 1 && viewModel.WriteToSecondComponent))
                {
                    if (!connectorEditorControl.ConnectorNameIsValid)
                    {
                        MessageBox.Show(
                            string.Format(resources.ValidConnectorNameRequiredForComponent, i + 1),
                            resources.ProductName);
                        // Returning here leaves the dialog open and DialogResult unset, and the
                        // second editor is not checked.
                        return;
                    }
                }
            }

            DialogResult = true;
            Close();
        }
    }
}
