using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Linq;

namespace Configurator360AddinClient.FileSelection
{
    public class FileItemViewModel : INotifyPropertyChanged
    {
        #region Private members
        /// <summary>
        /// This is null for the root, and for every item until AddParentReferences runs.
        /// </summary>
        private FileItemViewModel _parent;
        internal FileItemCommonData FileItemCommonData { get; private set; }
        private bool? _isChecked = false;
        private int _referenceCount;
        private bool _uncheckDisabled;
        private bool _isExpanded;
        #endregion

        #region Public members
        public List<FileItemViewModel> Children { get; private set; }
        public string Path { get; private set; }
        public bool IsDirectory { get; private set; }
        public string Name { get { return System.IO.Path.GetFileName(Path); } }

        /// There's an XAML binding directly to this so that it's easy to disable checking for items that are referenced
        public bool UncheckDisabled {
            get { return _uncheckDisabled; }
            set
            {
                _uncheckDisabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsEnabled { get { return !UncheckDisabled; } }

        public ImageSource Icon
        {
            get 
            {
                FileSystemInfo info;
                if (IsDirectory)
                    info = new DirectoryInfo(Path);
                else
                    info = new FileInfo(Path);

                return FileItemCommonData.ImageProvider.GetImage(info);
            }
        }
        
        public bool IsExpanded {
            get { return _isExpanded; }
            set {
                _isExpanded = value;
                // Expanding and collapsing both trigger the scan, which runs only once per folder.
                if (IsDirectory)
                    ScanDirectory(false);
            }
        }

        private bool IsScanned { get; set; }
        #endregion

        #region Constructor
        internal FileItemViewModel(string path, bool isDirectory, FileItemCommonData commonData)
        {
            Path = path;
            FileItemCommonData = commonData;
            Children = new List<FileItemViewModel>();
            IsDirectory = isDirectory;
            // The first item built with this shared data becomes the root that dependency updates
            // start from, so the root must be constructed before any other item.
            if (commonData.RootFileItem == null)
                commonData.RootFileItem = this;

            // For directories, we add a placeholder child - this allows us to defer scanning the directory until later if we need to
            if (IsDirectory) {
                Children.Add(new FileItemViewModel(System.IO.Path.Combine(path, "Placeholder.txt"), false, commonData));

                // If there's a selected file under this, indeterminate the node
                if (commonData.SomeSelectedFilesUnderDirectory(path)) {
                    // _parent is still null here, so this does not reach any ancestor.
                    IsChecked = null;   // Visual state indeterminate initially
                    // The placeholder is made mixed too, so VerifyCheckState on this unscanned
                    // folder yields null rather than false.
                    Children.First().IsChecked = null;
                }

                return;
            }

            // At the bottom, we need to apply the checked state and reference counts
            if (commonData.RequiredFilePaths.FilePaths.Contains(path))
                IncrementReferenceCount(1);             // Always required
            else if (commonData.SelectedFilePaths.Keys.Contains(path))
                IsChecked = true;
            // Each selected item that uses this file adds one reference. For example, a required
            // file used by two selections starts at 3.
            int useCount = commonData.SelectedCount(path);
            if (useCount > 0)
                IncrementReferenceCount(useCount);               // Because of dependency graph
        }
        #endregion

        #region Initialisation to set up state of checkboxes
        /// Scans a directory to get files and subdirectories
        private void ScanDirectory(bool settingChecked)
        {
            if (IsDirectory &&(IsScanned == false))
            {
                Children.Clear();

                DirectoryInfo dirinfo = new DirectoryInfo(Path);
                // If access is denied part way through, the children found so far stay and the
                // folder is still marked scanned, so it is not retried.
                try
                {
                    // Sub directories are filtered for certain values
                    foreach (DirectoryInfo subdir in dirinfo.EnumerateDirectories())
                    {
                        if (subdir.Name.Equals("OldVersions", StringComparison.OrdinalIgnoreCase))
                            continue;

                        Children.Add(new FileItemViewModel(subdir.FullName, true, FileItemCommonData));
                    }

                    // Files only include non-excluded extensions
                    foreach (FileInfo file in dirinfo.EnumerateFiles("*.*"))            // This wildcard gets files without an extension
                    {
                        if (ShowExtension(file.Name))
                        {
                            Children.Add(new FileItemViewModel(file.FullName, false, FileItemCommonData));
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                // Checking a folder needs its whole subtree built so the tick reaches every file.
                // ScanDirectory returns at once for files.
                if (settingChecked)
                {
                    foreach (FileItemViewModel file in Children)
                        file.ScanDirectory(true);
                }

                // This must run before RefreshCheckDependencies, since VerifyCheckState climbs
                // through _parent. When settingChecked is true, the caller pushes its value down
                // after this returns, so nothing is recomputed here.
                AddParentReferences();

                // Set before the check states are refreshed: a folder whose entries all come out
                // ticked is ticked itself, and ticking an unscanned folder scans it again.
                // CheckVisibleNodes treats an unscanned folder as a single node and never looks
                // below it.
                IsScanned = true;
              
                // Reference counts are only applied when we're setting up
                if (!settingChecked)
                    RefreshCheckDependencies();
            }
        }

        /// Parent references are not available at construction, because the initial child didn't have information about us
        internal void AddParentReferences() 
        {
            foreach (FileItemViewModel file in Children)
            {
                file._parent = this;
                file.AddParentReferences();
            }
        }

        /// Check for required/selected files and calculate reference counts
        internal void RefreshCheckDependencies()
        {
            // Update check state
            UpdateCheckStates( );

            // Directories shouldn't be unchecked if they have children with UncheckDisabled items
            UpdateUncheckDisabledOnParents( );
        }

        /// Adds any selectedPaths that didn't exist in the preselectedPaths. Used when loading a configurator XML.
		internal void AddNewlySelectedPaths(List<string> selectedPaths, HashSet<string> preselectedPaths)
        {
            foreach (FileItemViewModel child in Children)
            {
                if (child.IsDirectory)
                    child.AddNewlySelectedPaths(selectedPaths, preselectedPaths);
                else if (child.IsChecked == true) {
                    // Any ticked file, locked required ones included, is added unless it was
                    // preselected. selectedPaths is not checked for duplicates.
                    if (! preselectedPaths.Contains(child.Path))
                        selectedPaths.Add(child.Path);
                }
            }
        }
        
        /// Update all visible items for the new check/reference count states
        private void UpdateCheckStates()
        {
            VerifyCheckState();
        
            // Iterate children. Directories recursively check all their children
            foreach (FileItemViewModel child in Children)
                if (child.Children.Count > 0)
                    child.UpdateCheckStates();
        }
        #endregion

        #region Check status
        /// Number of items using this one for a required or selected dependency, or 1 if it's a leaf selection node
        private void IncrementReferenceCount(int increment = 1)
        {
            // Only the first reference changes the display; later ones only add to the count.
            if (_referenceCount == 0)
            {
                // Nodes are indeterminate if they're not leaves and are for dependency
                if (IsDirectory)
                    if ((IsChecked != true))
                        IsChecked = null;

                if (! IsDirectory)
                {
                    // Tick before locking, because SetIsChecked ignores every change once
                    // UncheckDisabled is set. Swapping these two lines would leave the file locked
                    // but unticked.
                    IsChecked = true;
                    UncheckDisabled = true;
                }
            }
            
            this._referenceCount += increment;
        }

        private void DecrementReferenceCount()
        {
            --_referenceCount;
            if ((_referenceCount == 0) && (! IsDirectory))
            {
                // Unlock before unticking, for the same reason: a locked node ignores any new
                // value.
                UncheckDisabled = false;
                IsChecked = false;
            }
        }

        private static bool ShowExtension(string filename)
        {
		    // The extension match is case-insensitive, and files without an extension are shown.
		    string extension = System.IO.Path.GetExtension(filename);
    
            // Filter some files
            if (string.Equals(extension, ".lck", StringComparison.OrdinalIgnoreCase))
                return false;
            if (string.Equals(extension, ".ipj", StringComparison.OrdinalIgnoreCase))
                return false;

            return true;
        }
        #endregion

        #region Checkbox handling
        /// The state of the checkbox is stored on the node, and can be:
        /// True:       Selected by the user for download
        /// False:      Not required, not selected
        /// Null:       Indeterminate - some visible children have different states to their parent or siblings.
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, true, true); }
        }

        // Handles real check state being toggled by the user, updating linked check states on children/parents
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Returning on an unchanged value ends the upward VerifyCheckState chain and avoids
            // repeated change events.
            if (value == _isChecked)
                return;

            // Locked nodes ignore all changes, including ones pushed down from a folder.
            // Unchecking a folder therefore leaves its locked files ticked, and the folder then
            // shows mixed.
            if (UncheckDisabled)
                return;

            _isChecked = value;

            // Scanning first replaces the placeholder with real entries, so the value pushed down
            // below reaches actual files.
            if ((_isChecked == true) && IsDirectory)
            {
                // Do a rescan whenever directories are checked
                ScanDirectory(true);
            }

            // Null is never pushed down, so a folder turning mixed keeps its children's own
            // states. Children get updateParent false so this node is not recomputed part way
            // through the loop.
            if (updateChildren && _isChecked.HasValue)
                Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

            if (updateParent && (_parent != null))
                _parent.VerifyCheckState();

            // Only files change the selection, and required files are never added to or removed
            // from it.
            if (value.HasValue && !IsDirectory)
            {
                if (!FileItemCommonData.RequiredFilePaths.FilePaths.Contains(Path))
                {
                    if (value.Value)
                    {
                        FileWithDependencies dependencies = this.FileItemCommonData.AddSelectedFilePath(Path);
                        CheckAllVisibleNodes(dependencies, true);
                    }
                    else
                    {
                        FileWithDependencies dependencies = this.FileItemCommonData.RemoveSelectedFilePath(Path);
                        CheckAllVisibleNodes(dependencies, false);
                    }
                }
            }
            OnPropertyChanged("IsChecked");
        }

        /// Specified properties are used to connect together the behaviour of the checkboxes, and their visual representation
        /// When child nodes are changed, their parents must be notified to update themselves to be correct
        private void VerifyCheckState()
        {
            bool? value = null;
            // For example, children true, true give true, and true, false give null. A folder with
            // no children gives null.
            for (int i = 0; i < Children.Count; ++i)
            {
                bool? current = Children[i].IsChecked;
                if (i == 0)
                    value = current;
                else if (value != current)
                {
                    value = null;
                    break;
                }
            }

            // updateChildren is false so the derived state is not pushed back down; updateParent
            // carries it on up to the root.
            SetIsChecked(value, false, true);
        }
        #endregion

        #region Dependencies
        bool AnyDirectChildrenUncheckDisabled { get { return Children.Any(c => c.UncheckDisabled); } }

        // Recurse through UncheckDisabled nodes and their parents. Nodes are not disabled if they're not visible
        internal void UpdateUncheckDisabledOnParents()
        {
            if (!UncheckDisabled)
            {
                // Iterate children. Directories recursively check all their children
                foreach (FileItemViewModel child in Children)
                    child.UpdateUncheckDisabledOnParents();
                // This runs after the children, so a lock on a deep file reaches every ancestor in
                // one pass. Locked nodes skip their own subtree.
                if (AnyDirectChildrenUncheckDisabled)
                    UncheckDisabled = true;
            }
        }
        #endregion

        #region Check all nodes
        // For when you check/uncheck an item and need to update the display to reflect dependencies
        private void CheckAllVisibleNodes(FileWithDependencies dependencies, bool checkedValue)
        {
            if (dependencies == null)
                return;

            if (dependencies.Dependencies == null)
                return;

            FileItemCommonData.RootFileItem.CheckVisibleNodes(dependencies, checkedValue);
        }

        private void CheckVisibleNodes(FileWithDependencies dependencies, bool checkedValue)
        {
            if (IsDirectory)
            {
                if (!IsScanned)
                {
                    // An unscanned folder that holds a dependency shows mixed. Unchecking leaves
                    // it as it is.
                    if (checkedValue)
                        if (dependencies.Dependencies.DirectoryPaths.Contains(Path))
                            IsChecked = null;
                }
                else
                {
                    foreach (FileItemViewModel child in Children)
                        child.CheckVisibleNodes(dependencies, checkedValue);
                }

                return;
            }

            if (dependencies.Dependencies.FilePaths.Contains(Path))
            {
                if (checkedValue)
                    IncrementReferenceCount(1);
                else
                    DecrementReferenceCount();
            }
        }
        #endregion

        #region Property changed
        public event PropertyChangedEventHandler PropertyChanged;
		
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #endregion
    }
}
