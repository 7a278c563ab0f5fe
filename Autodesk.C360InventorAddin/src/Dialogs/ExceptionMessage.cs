using System;
using System.Windows;

namespace Autodesk.C360InventorAddin.Dialogs
{
    class ExceptionMessage
    {
        /// <summary>
        /// The caller's message is shown above the exception text, separated by a line break.
        /// </summary>
        internal static void ShowExceptionMessage(Exception ex, string message = "")
        {
            var eMsg = ex.Message;
            MessageBox.Show(message + System.Environment.NewLine + eMsg, resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
