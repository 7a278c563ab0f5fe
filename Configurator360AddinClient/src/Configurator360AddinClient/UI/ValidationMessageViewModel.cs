/*
 * Exposes one validation message to a WPF view and derives warning status, upload-button
 * visibility and a severity icon from IsError. Errors hide the upload control and show the system
 * error icon.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;

namespace Configurator360AddinClient.UI
{
	public class ValidationMessageViewModel
	{
		public bool IsError { get; set; }
		public bool IsWarning { get { return !IsError; } }
		public string Message { get; set; }

		public Visibility UploadVisibility
		{
			get {  return this.IsError == true ? Visibility.Collapsed : Visibility.Visible; }
		}

		public ImageSource SeverityIcon
		{
			get
			{
				// A new bitmap is created on every read of this property.
				return Imaging.CreateBitmapSourceFromHIcon(
					(this.IsError == true ? SystemIcons.Error : SystemIcons.Warning).Handle,
					Int32Rect.Empty,
					BitmapSizeOptions.FromEmptyOptions());
			}
		}
	}
}
