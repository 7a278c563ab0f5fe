using System.Windows.Forms;

namespace Configurator360AddinClient.UI
{
	internal static class WindowsThemes
	{
		/// <summary>
		/// Returns true if Windows themes are enabled.
		/// 
		/// This differs from the built-in VisualStyleInformation.IsEnabledByUser property [1] in that this also
		/// checks that this OS is supported by VisualStyleInformation.IsSupportedByOS.
		/// 
		/// http://msdn.microsoft.com/en-us/library/system.windows.forms.visualstyles.visualstyleinformation.isenabledbyuser.aspx
		/// </summary>
		internal static bool ThemesEnabled
		{
			get
			{
				// Short-circuit order: IsEnabledByUser is read only once the OS is known to
				// support visual styles.
				return System.Windows.Forms.VisualStyles.VisualStyleInformation.IsSupportedByOS &&
				System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser;
			}
		}
	}
}
