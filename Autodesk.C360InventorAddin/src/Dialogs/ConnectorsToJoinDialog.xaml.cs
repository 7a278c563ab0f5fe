/*
 * Code-behind for the dialog that lists connectors to join. Hovering over a row whose connector is
 * selectable selects that connector's proxy in Inventor's active document and highlights its
 * dependencies. Leaving any row clears the highlighting and the whole selection set. OK closes
 * with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Configurator360AddinBase;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public partial class ConnectorsToJoinDialog
    {
        private readonly ConnectorsToJoinViewModel viewModel;

        public ConnectorsToJoinDialog(ConnectorsToJoinViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
            InventorWindow.MakeInventorTheOwner(this);
            KeyDown += DialogHelpHandler.OnKeyDown;
        }

        private void Row_MouseEnter(object sender, MouseEventArgs e)
        {
            var row = e.Source as DataGridRow;
            if (row == null)
                return;
            // Rows marked not selectable give no hover feedback, for example the only row left
            // after SetInitialSelectability.
            if (row.Item is ConnectorInComponent connectorInComponent && connectorInComponent.Selectable)
            {
                viewModel.Application.ActiveDocument.SelectSet.Select(connectorInComponent.ConnectorClientFeatureProxy);
                new ConnectorClientFeature.DependencyHighlighter(connectorInComponent.ConnectorClientFeatureProxy, viewModel.Application).ChangeHighlight(true);
            }
        }

        private void Row_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!(e.Source is DataGridRow))
                return;
            // Clearing goes through a static call, not the highlighter made on enter, and it runs
            // even for rows that were never highlighted.
            ConnectorClientFeature.DependencyHighlighter.ClearHighlighting();
            viewModel.Application.ActiveDocument.SelectSet.Clear();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
