/*
 * Handles F1 in any dialog that subscribes: it opens help through Button.ShowHelp and marks the
 * key handled so nothing else processes it.
 */
using System.Windows;
using System.Windows.Input;
using Autodesk.Configurator360AddinBase;

namespace Autodesk.C360InventorAddin.Dialogs
{
    internal static class DialogHelpHandler
    {
        internal static void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.F1)
            {
                Button.ShowHelp();
                keyEventArgs.Handled = true;
            }
        }

    }
}
