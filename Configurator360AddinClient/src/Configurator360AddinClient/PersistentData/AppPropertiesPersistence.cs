/*
 * Stores per-design app properties as JSON files under the local data folder, one file per design
 * path and internal name. Saving converts C360AppProperties to PersistentC360AppProperties and
 * writes it, showing any failure in a message. Loading returns null when the file is missing or
 * unreadable, and otherwise rebuilds C360AppProperties from the stored fields.
 */
using System;
using System.IO;
using C360Web = Configurator360AddinClient.C360Web;

namespace Configurator360AddinClient.PersistentData
{
	static class AppPropertiesPersistence
	{
		private static string _storageDirectory;

		internal static C360Web.C360AppProperties LoadAppProperties(string path, string internalName)
		{
			C360Web.C360AppProperties appProperties = null;
			var persistentAppProperties = LoadPersistentAppProperties(path, internalName);
			if (persistentAppProperties != null)
			{
				// The third argument is always empty. Only the display name, application type,
				// skeleton file name and include-all flag are passed on, so any TopLevelFilePath
				// or AdditionalFiles in the file are not used here.
				appProperties = new C360Web.C360AppProperties(
					persistentAppProperties.DisplayName,
					persistentAppProperties.ApplicationType,
					string.Empty,
					persistentAppProperties.SkeletonFilename)
				{
					IncludeAllFilesUnderAssembly = persistentAppProperties.IncludeAllFilesUnderAssembly
				};
			}
			return appProperties;
		}

		internal static void SaveAppProperties(string path, string internalName, C360Web.C360AppProperties appProperties)
		{
			var persistentAppProperties = new PersistentC360AppProperties(appProperties);
			SavePersistentAppProperties(path, internalName, persistentAppProperties);
		}

		private static void SavePersistentAppProperties(string path, string internalName, PersistentC360AppProperties persistentAppProperties)
		{
			try
			{
				// Creates the storage folder on the first save and does nothing if it already
				// exists.
				Directory.CreateDirectory(StorageDirectory);
				var filePath = GetFilePath(path, internalName);
				JsonUtilities.WriteJsonFile(filePath, persistentAppProperties);
			}
			catch (Exception ex)
			{
				Utility.ShowExceptionMessage(ex, Properties.Resources.ErrorSavingAppProperties);
			}
		}

		private static PersistentC360AppProperties LoadPersistentAppProperties(string path, string internalName)
		{
			var filePath = GetFilePath(path, internalName);
			if (!File.Exists(filePath))
			{
				return null;
			}

			try
			{
				// A corrupt or unreadable file falls through to the null return below instead of
				// throwing.
				return JsonUtilities.ReadJsonFile<PersistentC360AppProperties>(filePath);
			}
			catch
			{
				// If the file is corrupt, just return null and try creating a new one when the user saves
			}
			return null;
		}

		/// <summary>
		/// Computed on the first read and cached, so later reads reuse the same path.
		/// </summary>
		private static string StorageDirectory
		{
			get
			{
				if (_storageDirectory == null)
				{
					_storageDirectory = Path.Combine(PersistentDataFolder.LocalFolder, "DesignProperties");
				}
				return _storageDirectory;
			}
		}

		private static string GetFilePath(string path, string internalName)
		{
			var filename = GetFilename(path, internalName);

			return Path.Combine(StorageDirectory, filename);
		}

		private static string GetFilename(string path, string internalName)
		{
			// Braces are stripped, so an id {A} becomes A. The path is reduced to a 32-character
			// hex MD5, giving a fixed-length name such as <hash>_A.json whatever characters the
			// path holds.
			internalName = internalName.Replace("{", string.Empty).Replace("}", string.Empty);

			return string.Format(@"{0}_{1}.json", HashFunction.ComputeMD5Hash(path), internalName);
		}
	}

	public class PersistentC360AppProperties
	{
		public string DisplayName { get; set; }
		public Autodesk.Intent.Apps.ApplicationType ApplicationType { get; set; }
		public string TopLevelFilePath { get; set; }
		public string SkeletonFilename { get; set; }
		public string[] AdditionalFiles { get; set; }
		public bool IncludeAllFilesUnderAssembly { get; set; }

		public PersistentC360AppProperties()
		{
		}

		internal PersistentC360AppProperties(C360Web.C360AppProperties appProperties)
		{
			DisplayName = appProperties.DisplayName;
			ApplicationType = appProperties.ApplicationType;
			TopLevelFilePath = appProperties.TopLevelFilePath;
			// Only the file name of the skeleton is kept, so a full path like C:\d\s.ext is stored
			// as s.ext.
			SkeletonFilename = Path.GetFileName(appProperties.SkeletonFilePath);
			IncludeAllFilesUnderAssembly = appProperties.IncludeAllFilesUnderAssembly;
		}
	}
}
