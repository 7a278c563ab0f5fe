using System.IO;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Designates a file that must be deleted with its containing directory, a directory that cannot be visited after this
	/// object goes out of scope.
	/// </summary>
	class DeletableFileAndDirectory : DeletableFile
	{
		internal DeletableFileAndDirectory(string path)
			: base(path)
		{
		}

		/// <summary>
		/// Deletes the whole containing directory, not just the file. Clearing _path makes repeated
		/// calls do nothing.
		/// </summary>
		internal override void Delete()
		{
			if (!string.IsNullOrEmpty(_path))
			{
				string directoryName = System.IO.Path.GetDirectoryName(_path);
				if (directoryName != null)
				{
					FileSystemUtils.DirectoryDeleteIgnoreReadOnly(directoryName);
				}
				_path = null;
			}
		}
	}
}
