/*
 * For a top-level Inventor file, uses the Inventor API to collect the full paths of every document
 * it references, together with their parent directories. The file tree can then ask whether a
 * folder holds a dependency or whether a file is one. Only .ipt, .iam and .idw files and Inventor
 * DWGs are examined. A document that is not already open is opened invisibly and released
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace Configurator360AddinClient.FileSelection
{
    class FileWithDependencies
    {
        internal readonly string TopLevelPath;
        /// <summary>
        /// Null when the file is not an Inventor type, has no references, or the lookup failed;
        /// both query methods treat null as having no dependencies.
        /// </summary>
        internal FilePathsWithParents Dependencies { get; private set; }

        internal FileWithDependencies(string topLevelPath, Inventor.Application inventorApp)
        {
            this.TopLevelPath = topLevelPath;
            // Runs in the constructor, so constructing an instance can open a document or show an
            // error message.
            FindDependencies(inventorApp);
        }

        private void FindDependencies(Inventor.Application inventorApp)
        {
            if (!IsInventorFileWithPossibleDependencies(TopLevelPath, inventorApp))
            {
                return;
            }

            Inventor.Document document = null;
            bool wasClosed = false;
            try
            {
                try
                {
                    // The indexer throws when the document is not open; that case is caught and
                    // falls through to opening it.
                    document = inventorApp.Documents[TopLevelPath];
                }
                catch { /* not open */ }
                if (document == null)
                {
                    // The false argument opens the document without showing it; wasClosed records
                    // that this method opened it.
                    document = inventorApp.Documents.Open(TopLevelPath, false);
                    wasClosed = true;
                }
                HashSet<string> dependencyPaths = new HashSet<string>();

                // AllReferencedDocuments includes indirect references, such as parts inside
                // subassemblies.
                foreach (Inventor.Document referencedDocument in document.AllReferencedDocuments)
                {
                    dependencyPaths.Add(referencedDocument.FullFileName);
                }

                if (dependencyPaths.Count > 0)
                {
                    Dependencies = new FilePathsWithParents(dependencyPaths);
                }
            }
            catch (Exception e)
            {
                // The error is reported and Dependencies stays null, so the tree behaves as if
                // there were no dependencies.
                Configurator360AddinClient.Utility.ShowExceptionMessage(e, "Error finding dependencies:");
            }
            finally
            {
                if (document != null && wasClosed)
                {
                    // The reference is released only for a document this method opened; one that
                    // was already open is left alone.
                    document.ReleaseReference();
                }
            }
        }

        internal bool HasDependenciesUnderDirectory(string directoryPath)
        {
            if (Dependencies == null)
            {
                return false;
            }
            // This is an exact string match against the directories Inventor reported, so a
            // directory path with a trailing separator or different casing will not match.
            return Dependencies.DirectoryPaths.Contains(directoryPath);
        }

        internal bool HasDependencyFile(string filePath)
        {
            if (Dependencies == null)
            {
                return false;
            }
            return Dependencies.FilePaths.Contains(filePath);
        }

        private bool IsInventorFileWithPossibleDependencies(string path, Inventor.Application inventorApp)
        {
            string extension = System.IO.Path.GetExtension(path);
            if (extension != null)
            {
                // Lower-cased so that ".IAM" is treated the same as ".iam".
                extension = extension.ToLower();
            }
            // A .dwg file counts only when Inventor reports it as an Inventor DWG.
            return extension == ".ipt" || extension == ".iam" || extension == ".idw"
                || (extension == ".dwg" && inventorApp.FileManager.IsInventorDWG(path));
        }
    }
}
