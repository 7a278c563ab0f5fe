using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Configurator360AddinClient.InventorModel
{
	static class PackAndGoRegister
	{
		/// <summary>
		/// Registers the host's Pack and Go COM server, DTInterop.dll in the host's folder, with
		/// regsvr32, asking for elevation. Returns regsvr32's exit code, 0 when registered, or the
		/// system error when it could not be started or elevation was refused.
		/// </summary>
		internal static int Register()
		{
			var processStartInfo = new ProcessStartInfo
			{
				FileName = "regsvr32.exe",
				Arguments = string.Format("/s \"{0}\"", Path.Combine(Utility.InventorBinFolder, "DTInterop.dll")),
				UseShellExecute = true,
				Verb = "runas"
			};
			try
			{
				using (Process p = Process.Start(processStartInfo))
				{
					p.WaitForExit();
					return p.ExitCode;
				}
			}
			catch (Win32Exception x)
			{
				return x.NativeErrorCode;
			}
		}
	}
}
