/*
 * Limits a server warning to being shown at most once per calendar day. Each distinct message maps
 * to a file named by an MD5 hash of its level, URL and button texts. RegisterWarningShown writes
 * the current time to that file, and WarningMustBeShown compares the file's last write date with
 * today.
 */
using C360Web = Configurator360AddinClient.C360Web;
using System;
using System.IO;
using System.Globalization;

namespace Configurator360AddinClient.PersistentData
{
	static class WarningFrequency
	{
		// Contains one text file per unique message - the file's write date contains the last time the warning was shown
		static string _warningFrequencyFolder;

		internal static bool WarningMustBeShown(C360Web.DataContracts.PublishabilityResultMessage message)
		{
			var fileInfo = new FileInfo(MessageShownPath(message));
			if (fileInfo.Exists)
			{
				var lastShownDate = fileInfo.LastWriteTime.Date;
				// Only dates are compared, so a warning registered at 23:59 can be shown again at
				// 00:01 the next day.
				if (lastShownDate == DateTime.Today)
				{
					return false;
				}
			}
			return true;
		}

		internal static void RegisterWarningShown(C360Web.DataContracts.PublishabilityResultMessage message)
		{
			var filePath = MessageShownPath(message);
			Directory.CreateDirectory(WarningFrequencyFolder);
			var invariant = System.Globalization.CultureInfo.InvariantCulture;
			// The file's text is never read back; only its write time matters.
			var contents = DateTime.Now.ToString(invariant);
			File.WriteAllText(filePath, contents);
		}

		private static string MessageShownPath(C360Web.DataContracts.PublishabilityResultMessage message)
		{
			string filename = HashFunction.ComputeMD5Hash(message.Level.ToString() +
								message.MessageUrl + message.OkButtonText + message.CancelButtonText) + ".txt";
			return Path.Combine(WarningFrequencyFolder, filename);
		}

		private static string WarningFrequencyFolder
		{
			get
			{
				if (_warningFrequencyFolder == null)
				{
					_warningFrequencyFolder = Path.Combine(PersistentDataFolder.RoamingFolder, "Warnings");
				}
				return _warningFrequencyFolder;
			}
		}
	}
}
