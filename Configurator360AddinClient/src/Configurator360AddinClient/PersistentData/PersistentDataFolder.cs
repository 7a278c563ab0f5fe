/*
 * Gives the add-in's data folder as the same subfolder under both the per-user local and the
 * roaming application data locations. Neither property creates the folder.
 */
using System;
using System.IO;

namespace Configurator360AddinClient.PersistentData
{
	class PersistentDataFolder
	{
		private const string C360AddinFolder = @"Autodesk\Configurator 360 Addin";

		internal static string LocalFolder
		{
			get
			{
				string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				return Path.Combine(dir, C360AddinFolder);
			}
		}

		internal static string RoamingFolder
		{
			get
			{
				string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				return Path.Combine(dir, C360AddinFolder);
			}
		}
	}
}
