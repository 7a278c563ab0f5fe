using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.C360InventorAddin.Dialogs
{
    /// <summary>
    /// Edits one connector: its data context is a <see cref="ConnectorEditorViewModel"/>.
    /// </summary>
    public partial class ConnectorEditorControl
    {
        /// <summary>
        /// The rule of the name box's binding; it checks against the view model's other connector names.
        /// </summary>
        private readonly ConnectorNameValidationRule nameRule;

        public ConnectorEditorControl()
        {
            InitializeComponent();
            nameRule = (ConnectorNameValidationRule)BindingOperations.GetBinding(ConnectorNameTextBox, TextBox.TextProperty).ValidationRules[0];
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// True if the name in the box is not blank and not used by another connector of the document.
        /// </summary>
        public bool ConnectorNameIsValid => nameRule.Validate(ConnectorNameTextBox.Text, CultureInfo.CurrentCulture).IsValid;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ConnectorEditorViewModel viewModel)
            {
                nameRule.OtherNames = viewModel.OtherConnectorNames;
            }
        }
    }
}
