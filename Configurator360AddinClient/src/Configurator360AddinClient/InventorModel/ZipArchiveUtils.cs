using System.IO;
using System.IO.Compression;

namespace Configurator360AddinClient.InventorModel
{
	static class ZipArchiveUtils
	{
		/// <summary>
		/// Zips every file under the folder, each entry named by its path below the folder with
		/// forward slashes. The zip is built in a temporary file that is deleted when the returned
		/// stream, positioned at its start, is closed.
		/// </summary>
		internal static Stream CreateZipFromDirectory(string directoryPath)
		{
			string root = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			var zipStream = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
			using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
			{
				foreach (string filePath in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
				{
					string entryName = filePath.Substring(root.Length).Replace('\\', '/');
					using (Stream entryStream = archive.CreateEntry(entryName, CompressionLevel.Optimal).Open())
					using (FileStream fileStream = File.OpenRead(filePath))
					{
						fileStream.CopyTo(entryStream);
					}
				}
			}
			zipStream.Position = 0;
			return zipStream;
		}
	}
}
