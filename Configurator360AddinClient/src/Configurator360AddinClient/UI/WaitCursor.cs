/*
 * Shows a wait cursor, and optionally a status bar message, for the life of a using block, and
 * restores both on Dispose.
 */
using System;
using System.Windows.Forms;

namespace Configurator360AddinClient.UI
{
	class WaitCursor : IDisposable
	{
		readonly Cursor originalCursor;
		readonly string originalMessage;
		readonly bool messageChanged;
		private bool _disposed;

		internal WaitCursor(string message = null)
		{
			originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			// The status bar is changed, and later restored, only when a non-empty message is
			// given.
			if (!string.IsNullOrEmpty(message))
			{
				originalMessage = Utility.InventorApplication.StatusBarText;
				Utility.InventorApplication.StatusBarText = message;
				messageChanged = true;
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Calls to Dispose after the first do nothing.
			if (!_disposed)
			{
				if (messageChanged)
				{
					Utility.InventorApplication.StatusBarText = originalMessage;
				}

				Cursor.Current = originalCursor;
				_disposed = true;
			}
		}

		#endregion
	}
}
