using System;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// Places the add-in's dialogs with respect to the host's main window.
    /// </summary>
    public static class InventorWindow
    {
        /// <summary>
        /// Makes the host's main window the dialog's owner, so the dialog stays in front of it.
        /// </summary>
        public static void MakeInventorTheOwner(Window window)
        {
            new WindowInteropHelper(window).Owner = new IntPtr(Button.Application.MainFrameHWND);
        }

        /// <summary>
        /// Puts the dialog in the lower right corner of the work area, moved left by movement.
        /// </summary>
        public static void MoveDialogWindowToLowerRight(Window window, double movement)
        {
            Rect workArea = SystemParameters.WorkArea;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = workArea.Right - window.Width - movement;
            window.Top = workArea.Bottom - window.ActualHeight;
        }
    }
}
