/*
 * Holds user preferences in a static property that is loaded from and saved to a JSON file in the
 * roaming folder. Load must run before Save or any read of UserPreferenceData, which stays null
 * until then.
 */
using System.IO;

namespace Configurator360AddinClient.PersistentData
{
	static class UserPreferences
	{
		internal static UserPreferenceData UserPreferenceData { get; private set; }

		private static string _preferencesFilePath;

		internal static void Save()
		{
			try
			{
				// Creates the folder if needed. A failure to write is shown to the user and not
				// thrown.
				Directory.CreateDirectory(Path.GetDirectoryName(PreferencesFilePath));
				JsonUtilities.WriteJsonFile(PreferencesFilePath, UserPreferenceData);
			}
			catch (System.Exception ex)
			{
				Utility.ShowExceptionMessage(ex, Properties.Resources.ErrorSavingAppProperties);
			}
		}

		internal static void Load()
		{
			// Defaults are set first, so a missing or corrupt file leaves a fresh instance with
			// OpenWebsiteAfterUpload set to true.
			UserPreferenceData = new UserPreferenceData();
			if (!File.Exists(PreferencesFilePath))
			{
				return;
			}
			try
			{
				UserPreferenceData = JsonUtilities.ReadJsonFile<UserPreferenceData>(PreferencesFilePath);
			}
			catch
			{
				// If the file is corrupt, just leave the default
			}
		}

		private static string PreferencesFilePath
		{
			get
			{
				if(_preferencesFilePath == null)
				{
					_preferencesFilePath = Path.Combine(PersistentDataFolder.RoamingFolder, "UserSettings.json");
				}
				return _preferencesFilePath;
			}
		}
	}

	public class UserPreferenceData
	{
		public UserPreferenceData()
		{
			// Default open website after upload to true:
			OpenWebsiteAfterUpload = true;
		}

		public bool OpenWebsiteAfterUpload { get; set; }
	}
}
