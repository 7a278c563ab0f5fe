/*
 * Shows the given message, a line break and the exception's message in an error box titled with
 * the product name.
 */
using System;
using System.Windows;

namespace Autodesk.C360InventorAddin.Dialogs
{
    class ExceptionMessage
    {
        internal static void ShowExceptionMessage(Exception ex, string message = "")
        {
            MessageBox.Show(message + System.Environment.NewLine + ex.Message, resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
