using System;
using System.IO;
using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	static class ProjectUtils
	{
		/// <summary>
		/// True for the host's default project, which has no workspace of its own: it has no file,
		/// or its file is named Default.ipj, in any letter case.
		/// </summary>
		internal static bool ProjectIsDefault(DesignProject project)
		{
			string fileName = Path.GetFileName(project.FullFileName);
			return string.IsNullOrEmpty(fileName) || string.Equals(fileName, "Default.ipj", StringComparison.OrdinalIgnoreCase);
		}
	}
}
