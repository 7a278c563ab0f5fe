/*
 * Code-behind for a combo-box picker. It preselects the first entity when the list is not empty.
 * On OK it copies the combo box's item into viewModel.SelectedEntity before closing with true.
 */
using System.Linq;
using System.Windows;
using Autodesk.Configurator360AddinBase;
using Application = System.Windows.Application;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public partial class EntitySelectionDialog
    {
        private readonly EntitySelectionViewModel viewModel;

        public EntitySelectionDialog(EntitySelectionViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;
            InventorWindow.MakeInventorTheOwner(this);

            // This must follow InitializeComponent, which creates EntityListComboBox.
            if(viewModel.Entities.Count >= 1)
                EntityListComboBox.SelectedItem = viewModel.Entities.First();

            KeyDown += DialogHelpHandler.OnKeyDown;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            viewModel.SelectedEntity = EntityListComboBox.SelectedItem as EntityForSelection;
            DialogResult = true;
            Close();
        }
    }
}
