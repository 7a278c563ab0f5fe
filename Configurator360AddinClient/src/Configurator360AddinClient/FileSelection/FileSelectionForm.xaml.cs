/*
 * A dialog that shows a checkable file tree rooted at the given view model. Undo unchecks the
 * whole tree, and OK closes the dialog with a true result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Configurator360AddinClient.FileSelection
{
    /// <summary>
    /// Interaction logic for FileSelectionForm.xaml
    /// </summary>
    public partial class FileSelectionForm : Window
    {
        public FileSelectionForm(FileItemViewModel root)
        {
            this.DataContext = root;
            InitializeComponent();
            // The root is wrapped in a one-item list so it appears as the tree's single top node.
            FileSystemTree.DataContext = new List<FileItemViewModel> { root };

            this.CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Undo,
                (sender, e) => { e.Handled = true; root.IsChecked = false; root.UpdateUncheckDisabledOnParents(); FileSystemTree.Focus(); },
                (sender, e) => { e.Handled = true; e.CanExecute = root.IsChecked != false; }
            ));

            FileSystemTree.Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }
    }
}
