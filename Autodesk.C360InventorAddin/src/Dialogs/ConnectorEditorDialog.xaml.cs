/*
 * Shows a WPF dialog for editing a connector, bound to the given view model, owned by the Inventor
 * window, with key presses routed to DialogHelpHandler. OK is accepted only when the editor
 * control reports a valid connector name.
 */
namespace Autodesk.C360InventorAddin.Dialogs
{
    using System.Windows;
    using Autodesk.Configurator360AddinBase;

    /// <summary>
    /// The Connector Editor Dialog.
    /// </summary>
    /// <seealso cref="System.Windows.Window" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class ConnectorEditorDialog
    {
        public ConnectorEditorDialog(ConnectorEditorViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.InitializeComponent();
           InventorWindow.MakeInventorTheOwner(this);
           this.KeyDown += DialogHelpHandler.OnKeyDown;
       }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // An invalid name shows a message and leaves the dialog open, so DialogResult stays
            // unset.
            if (!this.ConnectorEditorControl.ConnectorNameIsValid)
            {
                MessageBox.Show(resources.ValidConnectorNameRequired, resources.ProductName);
                return;
            }

            this.DialogResult = true;
            this.Close();
        }
    }
}
