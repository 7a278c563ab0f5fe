/*
 * Recursively collects the full paths of files under a folder, keeping either files with the four
 * listed extensions or all other files, depending on the flag. GetAllFilesOfType creates a fresh
 * scanner on each call, so results never mix between calls. The list fills depth first: the
 * contents of a folder's subfolders are added before that folder's own files. Folders named
 * OldVersions, in any letter case and at any depth, are skipped together with everything under
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Configurator360AddinClient.FileSelection
{
    internal class DirectoryScanner
    {
        internal static IList<string> GetAllFilesOfType(string directoryPath, bool inventorFilesWanted)
        {
            var directoryScanner = new DirectoryScanner(inventorFilesWanted);

            directoryScanner.GetAllFiles(directoryPath);

            return directoryScanner.filePaths;
        }

        /// <summary>
        /// Set once in the constructor and checked by IsIncluded for each file.
        /// </summary>
        private readonly bool inventorFilesWanted;

        /// <summary>
        /// Every recursive GetAllFiles call appends to this list, and GetAllFilesOfType returns it
        /// as it is.
        /// </summary>
        private readonly List<string> filePaths = new List<string>();

        internal DirectoryScanner(bool inventorFilesWanted)
        {
            this.inventorFilesWanted = inventorFilesWanted;
        }

        internal void GetAllFiles(string directoryPath)
        {
            var directory = new DirectoryInfo(directoryPath);
            // An access or security error ends only the enumeration of the folder where it is
            // thrown; the caller's loop over the sibling folders continues. Any other exception,
            // such as a missing start folder, propagates out of GetAllFilesOfType.
            try
            {
                foreach (DirectoryInfo subdirectoryInfo in directory.EnumerateDirectories())
                {
                    if (!subdirectoryInfo.Name.Equals("OldVersions", StringComparison.OrdinalIgnoreCase))
                    {
                        GetAllFiles(subdirectoryInfo.FullName);
                    }
                }

                foreach (FileInfo fileInfo in directory.EnumerateFiles("*.*"))
                {
                    if (IsIncluded(fileInfo.Name))
                    {
                        filePaths.Add(fileInfo.FullName);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Do nothing, continue processing.
            }
            catch (System.Security.SecurityException ex)
            {
                // Do nothing, continue processing.
            }
        }

        /// <summary>
        /// Files without an extension are kept whatever the flag says, and .lck files are always
        /// dropped. Any other file is kept only when the extension test matches the flag. With the
        /// flag true, "Part.IPT" lowers to ".ipt" and is kept, while "notes.txt" is not; with the
        /// flag false the reverse holds.
        /// </summary>
        private bool IsIncluded(string filename)
        {
            string extension = Path.GetExtension(filename);
            if (string.IsNullOrEmpty(extension))
            {
                return true;
            }

            extension = extension.ToLowerInvariant();

            if (string.Equals(extension, ".lck"))
            {
                return false;
            }

            bool isInventorFile = string.Equals(extension, ".ipt") ||
                string.Equals(extension, ".iam") ||
                string.Equals(extension, ".ide") ||
                string.Equals(extension, ".idw");

            return isInventorFile == this.inventorFilesWanted;
        }
    }
}
