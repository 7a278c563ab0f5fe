/*
 * Pairs a set of file paths with the set of every ancestor directory of those files. Checking
 * whether a file or any folder containing one of them is in the set then takes a single hash
 * lookup. Lookups use the default comparer and are therefore case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Configurator360AddinClient.FileSelection
{
    class FilePathsWithParents
    {
        /// <summary>
        /// The caller's set is stored as given.
        /// </summary>
        internal readonly HashSet<string> FilePaths;
        internal readonly HashSet<string> DirectoryPaths;

        internal FilePathsWithParents(HashSet<string> filePaths)
        {
            FilePaths = filePaths;
            DirectoryPaths = GetParentDirectories(FilePaths);
        }

        static HashSet<string> GetParentDirectories(IEnumerable<string> paths)
        {
            HashSet<string> result = new HashSet<string>();
            foreach (string path in paths)
            {
                AddPathParent(result, path);
            }
            return result;
        }

        static void AddPathParent(HashSet<string> parents, string path)
        {
            string parent = Path.GetDirectoryName(path);
            // Recursion stops at the root, where GetDirectoryName returns null, or at a parent
            // already recorded, since its ancestors are already present. For example, C:\a\b\x.ipt
            // adds C:\a\b, C:\a and C:\; a later C:\a\c\y.ipt adds only C:\a\c.
            if (!String.IsNullOrEmpty(parent) && parents.Add(parent))
            {
                AddPathParent(parents, parent);
            }
        }
    }
}
