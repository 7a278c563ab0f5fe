/*
 * Deletes files and whole directory trees even when entries are read-only, by clearing attributes
 * on each entry just before deleting it. Children are deleted before their directory. Paths that
 * do not exist are ignored, and errors are swallowed rather than thrown. Two helpers test whether
 * a directory is empty and whether a path lies inside a directory.
 */
using System;
using System.IO;
using System.Linq;

namespace Configurator360AddinClient
{
    static class FileSystemUtils
    {
        internal static void DirectoryDeleteIgnoreReadOnly(string path)
        {
            var directoryInfo = new DirectoryInfo(path);
            if (!directoryInfo.Exists)
            {
                return;
            }

            DeleteFileSystemInfo(directoryInfo);
        }


        internal static void FileDeleteIgnoreReadOnly(string path)
        {
            var fileInfo = new FileInfo(path);
            if (!fileInfo.Exists)
            {
                return;
            }

            DeleteFileSystemInfo(fileInfo);
        }


        /// <summary>
        /// Recurses depth-first because a directory must be empty before Delete succeeds. Each
        /// entry's exception is swallowed on its own, so a locked file stays, its parent
        /// directories stay too, and the caller sees no error.
        /// </summary>
        internal static void DeleteFileSystemInfo(FileSystemInfo fileSystemInfo)
        {
            try
            {
                var directoryInfo = fileSystemInfo as DirectoryInfo;
                if (directoryInfo != null)
                {
                    var childInfos = directoryInfo.GetFileSystemInfos();
                    foreach (var childInfo in childInfos)
                    {
                        DeleteFileSystemInfo(childInfo);
                    }
                }
                // Clearing ReadOnly first lets Delete remove read-only entries instead of
                // throwing.
                fileSystemInfo.Attributes = FileAttributes.Normal;
                fileSystemInfo.Delete();
            }
            catch
            {
            }
        }



        internal static bool IsDirectoryEmpty(string path)
        {
            // Directory.EnumerateFileSystemEntries throws for a missing directory, so the caller
            // must pass an existing path.
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }


        internal static bool IsInDirectoryCone(string directoryPath, string path)
        {
            try
            {
                // Example: "C:\A" becomes "C:\A\". The path "C:\AB\x" becomes "C:\AB\x\", which
                // does not start with it. "C:\A" itself becomes "C:\A\" and counts as inside.
                directoryPath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                path = Path.GetFullPath(path);

                // The comparison is a case-insensitive prefix test on the full paths, each ending
                // in a separator, so a sibling whose name only begins the same is outside. Paths
                // that cannot be normalised give false.
                return (path + Path.DirectorySeparatorChar).StartsWith(directoryPath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
}
