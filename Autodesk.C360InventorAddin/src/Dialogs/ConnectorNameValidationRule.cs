/*
 * Checks a connector name typed into a WPF binding: blank text fails as a required field, and a
 * name already in OtherNames fails as a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Configurator360AddinBase;
using Inventor;
using ListBox = System.Windows.Controls.ListBox;
using Binding = System.Windows.Data.Binding;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public class ConnectorNameValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var text = (string)value;
            if (string.IsNullOrWhiteSpace(text))
                return new ValidationResult(false, resources.RequiredField);

            // Only the trimmed text is looked up, so " Arm " clashes with an existing "Arm";
            // OtherNames must be set before any non-blank text arrives.
            if (OtherNames.Contains(text.Trim()))
                return new ValidationResult(false, resources.ConnectorNameAlreadyUsed);

            return new ValidationResult(true, null);
        }

        public ISet<string> OtherNames { get; set; }
    }
}
