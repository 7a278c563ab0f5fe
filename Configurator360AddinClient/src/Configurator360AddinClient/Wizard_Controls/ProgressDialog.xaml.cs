/*
 * A modeless progress window runs a caller-supplied worker on a background thread and passes
 * itself to it as the IProgressContext. Each update method queues its change to the window's
 * dispatcher with BeginInvoke, so the worker can call them from its own thread without waiting.
 * Finish queues Close, and the Closed handler removes the dialog from
 * ProgressDialogLocationManager. That manager places each new dialog offset by one dialog width
 * for every dialog already open, and it shifts later dialogs right when an earlier one closes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Configurator360AddinClient.Wizard_Controls
{
    /// <summary>
    /// Modeless dialog that runs its worker on a background thread and shows what the worker
    /// reports. The worker may call the IProgressContext members from any thread; Finish closes
    /// the dialog.
    /// </summary>
    public partial class ProgressDialog : Window, IProgressContext
    {
        /// <summary>
        /// Runs once, when the window loads, on a background thread that will not keep the process
        /// alive.
        /// </summary>
        private readonly ProgressWorkerDelegate worker;

        public ProgressDialog(ProgressDialogViewModel viewModel, ProgressWorkerDelegate worker)
        {
            this.worker = worker;
            DataContext = viewModel;
            InitializeComponent();
            GotoWebsiteCheckBox.Content = Properties.Resources.OpenWebsiteAfterUpload;
            Loaded += OnLoaded;
            Closed += OnClosed;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ProgressDialogLocationManager.AddDialog(this);
            // The worker starts only after Loaded, so the window and its controls exist before any
            // update is queued.
            var thread = new Thread(() => worker(this)) { IsBackground = true };
            thread.Start();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            ProgressDialogLocationManager.RemoveDialog(this);
        }

        public void UpdateTitle(string title)
        {
            // BeginInvoke returns without waiting, and queued updates are applied on the UI thread
            // in the order they were posted.
            Dispatcher.BeginInvoke(new Action(() => Title = title));
        }

        public void UpdateText(string text)
        {
            Dispatcher.BeginInvoke(new Action(() => MessageTextBlock.Text = text));
        }

        public void SetToIndeterminate(bool isIndeterminate)
        {
            Dispatcher.BeginInvoke(new Action(() => ProgressBar.IsIndeterminate = isIndeterminate));
        }

        public void UpdateProgress(double progress)
        {
            Dispatcher.BeginInvoke(new Action(() => ProgressBar.Value = progress));
        }

        public void Finish()
        {
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }

    /// <summary>
    /// All access to the shared list and width goes through lockObject.
    /// </summary>
    static class ProgressDialogLocationManager
    {
        static readonly object lockObject = new object();
        static readonly List<ProgressDialog> dialogs = new List<ProgressDialog>();
        /// <summary>
        /// Fixed from the first dialog ever shown and never reset, even after every dialog has
        /// closed.
        /// </summary>
        static double dialogWidth;

        internal static void AddDialog(ProgressDialog dialog)
        {
            lock (lockObject)
            {
                // Determine and store the width of the first dialog
                if (dialogWidth <= 1e-07)
                    dialogWidth = dialog.Width * 1.01;

                // The place where to put the dialog takes into account the dialogs already being shown
                double movement = dialogs.Count * dialogWidth;

                Autodesk.Configurator360AddinBase.InventorWindow.MoveDialogWindowToLowerRight(dialog, movement);

                dialogs.Add(dialog);
            }//lock
        }//AddDialog

        /// <summary>
        /// Dialogs after the removed one move right by one step to close the gap. If the dialog is
        /// not in the list, nothing moves and nothing is removed.
        /// </summary>
        internal static void RemoveDialog(ProgressDialog dialogToRemove)
        {
            lock (lockObject)
            {
                bool remove = false;
                foreach (ProgressDialog dialog in dialogs)
                {
                    if (remove)
                        MoveRight(dialog);
                    else if (!object.ReferenceEquals(dialog, dialogToRemove))
                        continue;
                    else
                        remove = true;
                }//foreach dialog

                if (remove)
                    dialogs.Remove(dialogToRemove);
            }//lock
        }//RemoveDialog

        /// <summary>
        /// Any exception from setting Left is ignored, so the remaining dialogs are still moved.
        /// </summary>
        static void MoveRight(ProgressDialog dialog)
        {
            try
            {
                dialog.Left += dialogWidth;
            }
            catch
            {
            }
        }//MoveRight

    }//internal static class ProgressDialogLocationManager

    /// <summary>
    /// Set as the dialog's DataContext. GotoWebsite is a plain property with no change
    /// notification.
    /// </summary>
    public class ProgressDialogViewModel
    {
        #region Public properties

        public bool GotoWebsite { get; set; }

        #endregion

    }//public class ProgressDialogViewModel

}//namespace
