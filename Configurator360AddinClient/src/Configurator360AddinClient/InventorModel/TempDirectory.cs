using System;
using System.IO;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Creates uniquely named folders under the user's temporary folder, each holding the files of
	/// one upload.
	/// </summary>
	static class TempDirectory
	{
		/// <summary>
		/// Creates a new empty folder and returns its full path.
		/// </summary>
		internal static string CreateTemporaryDirectory()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// A path with the given file name in a new folder; the file itself is not created.
		/// Deleting the result removes the folder.
		/// </summary>
		internal static DeletableFileAndDirectory GetTemporaryFilePath(string fileName)
		{
			return new DeletableFileAndDirectory(Path.Combine(CreateTemporaryDirectory(), fileName));
		}

		/// <summary>
		/// Copies the file, under its own name, into a new folder. Deleting the result removes the
		/// folder.
		/// </summary>
		internal static DeletableFile CreateTemporaryCopy(string filePath)
		{
			DeletableFileAndDirectory copy = GetTemporaryFilePath(Path.GetFileName(filePath));
			try
			{
				File.Copy(filePath, copy.Path);
			}
			catch
			{
				copy.Delete();
				throw;
			}
			return copy;
		}
	}
}
