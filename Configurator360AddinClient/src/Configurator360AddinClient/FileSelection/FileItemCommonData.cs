using System.Collections.Generic;
using System.Linq;

namespace Configurator360AddinClient.FileSelection
{
    /// <summary>
    /// State shared by every item of one file tree: the required files, the files the user
    /// selected with what each depends on, the icons, and the root item.
    /// </summary>
    class FileItemCommonData
    {
        private readonly Inventor.Application inventorApp;

        internal FileItemCommonData(IEnumerable<string> requiredFilePaths, IEnumerable<string> selectedFilePaths, Inventor.Application inventorApp)
        {
            this.inventorApp = inventorApp;
            ImageProvider = new FileSystemImageProvider();
            RequiredFilePaths = new FilePathsWithParents(new HashSet<string>(requiredFilePaths));
            SelectedFilePaths = new Dictionary<string, FileWithDependencies>();
            foreach (string path in selectedFilePaths)
            {
                AddSelectedFilePath(path);
            }
        }

        /// <summary>
        /// Set by the first item built with this data.
        /// </summary>
        internal FileItemViewModel RootFileItem { get; set; }

        internal FileSystemImageProvider ImageProvider { get; private set; }

        internal FilePathsWithParents RequiredFilePaths { get; private set; }

        /// <summary>
        /// Keyed by the selected file's path.
        /// </summary>
        internal Dictionary<string, FileWithDependencies> SelectedFilePaths { get; private set; }

        /// <summary>
        /// True when a selected file, or a file one of them depends on, lies under the folder.
        /// </summary>
        internal bool SomeSelectedFilesUnderDirectory(string directoryPath)
        {
            return SelectedFilePaths.Values.Any(selected =>
                FileSystemUtils.IsInDirectoryCone(directoryPath, selected.TopLevelPath) || selected.HasDependenciesUnderDirectory(directoryPath));
        }

        /// <summary>
        /// How many selected files depend on the file.
        /// </summary>
        internal int SelectedCount(string filePath)
        {
            return SelectedFilePaths.Values.Count(selected => selected.HasDependencyFile(filePath));
        }

        internal FileWithDependencies AddSelectedFilePath(string path)
        {
            var fileWithDependencies = new FileWithDependencies(path, inventorApp);
            SelectedFilePaths[path] = fileWithDependencies;
            return fileWithDependencies;
        }

        /// <summary>
        /// Null when the file was not selected.
        /// </summary>
        internal FileWithDependencies RemoveSelectedFilePath(string path)
        {
            FileWithDependencies fileWithDependencies;
            if (SelectedFilePaths.TryGetValue(path, out fileWithDependencies))
            {
                SelectedFilePaths.Remove(path);
            }
            return fileWithDependencies;
        }
    }
}
