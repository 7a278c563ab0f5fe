using System;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Designates a temporary file that is deleted when this object is disposed or Delete is
	/// called. Path is null once it has been deleted.
	/// </summary>
	class DeletableFile : IDisposable
	{
		protected string _path;

		internal DeletableFile(string path)
		{
			_path = path;
		}

		internal string Path
		{
			get { return _path; }
		}

		/// <summary>
		/// Clearing _path makes repeated calls do nothing.
		/// </summary>
		internal virtual void Delete()
		{
			if (!string.IsNullOrEmpty(_path))
			{
				FileSystemUtils.FileDeleteIgnoreReadOnly(_path);
				_path = null;
			}
		}

		public void Dispose()
		{
			Delete();
		}
	}
}
