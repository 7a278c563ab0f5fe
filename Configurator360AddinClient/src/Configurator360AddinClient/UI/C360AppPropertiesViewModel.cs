namespace Configurator360AddinClient.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using C360Web;
    using C360Web.DataContracts;
    using Autodesk.Intent.Apps;
    using InventorModel;
    using Inventor;
    using Path = System.IO.Path;

    /// <summary>
    /// View model for a configurator design's settings. It wraps C360AppProperties and raises
    /// PropertyChanged for the members it exposes to bindings.
    /// </summary>
    public class C360AppPropertiesViewModel : INotifyPropertyChanged
    {
        private C360AppProperties _model;
        private Application _inventorApp;
        private Document _topLevelDocument;

        // The names of skeleton parts associated with this top-level file.
        private readonly ICollection<string> _skeletonNames;

        // Projects can have skeletons in both the main/current folder and the folders underneath
        // the main folder. In such situations, we want to default to the skeleton under
        // the current folder rather than under the main folder. Unfortunately we can't tell the
        // folder in question when we initially send the skeleton file name list up to the C360 API.
        // To remedy this, store the C360 application list when we reveive it,
        // so that when the user switches to a different skeleton, we can get the proper file name.
        private SelectC360ApplicationViewModel _selectApplicationViewModel;

        // Files that the C360 application depends upon (top-level file, skeleton, referenced files...)
        private HashSet<string> _requiredFiles;

        /// <summary>
        /// The design name comes from the cached display name if there is one, otherwise from the
        /// top-level file name without its extension, so "C:\Work\Frame.iam" gives "Frame". The
        /// design type follows isAssembly, and the skeleton defaults to the first listed name.
        /// </summary>
        internal C360AppPropertiesViewModel(
            Application app,
            Document topLevelDocument,
            bool isAssembly,
            ICollection<string> skeletonNames,
            C360AppProperties cachedAppProperties)
        {
            _inventorApp = app;
            _topLevelDocument = topLevelDocument;
            var topLevelFile = _topLevelDocument.FullFileName;

            var defaultDesignName = (cachedAppProperties != null)
                ? cachedAppProperties.DisplayName
                : Path.GetFileNameWithoutExtension(topLevelFile);
            var defaultAppType = isAssembly
                ? ApplicationType.IAM_iLogic
                : ApplicationType.IPT;

            // A null list is treated as empty, so Count and FirstOrDefault are safe; the skeleton
            // is then null.
            _skeletonNames = skeletonNames ?? new List<string>();
            var skeleton = _skeletonNames.FirstOrDefault();
            // Skeleton type is restored only for an assembly that has at least one skeleton and
            // whose cached type was skeleton.
            if (isAssembly && _skeletonNames.Count > 0
                && cachedAppProperties != null
                && cachedAppProperties.ApplicationType == ApplicationType.IAM_skeleton)
            {
                defaultAppType = ApplicationType.IAM_skeleton;
                var folderMatch = FindMatchingSkeletonName(
                    cachedAppProperties.SkeletonFilePath);
                // If no listed skeleton has the cached file name, the first listed skeleton is
                // kept.
                if (!string.IsNullOrEmpty(folderMatch))
                {
                    skeleton = folderMatch;
                }
            }

            _model = new C360AppProperties(
                defaultDesignName,
                defaultAppType,
                topLevelFile,
                skeleton);

            // Only the additional files and the include-all flag are copied from the cache; name,
            // type and skeleton were settled above.
            if (cachedAppProperties != null)
            {
                _model.AdditionalFiles = cachedAppProperties.AdditionalFiles;
                _model.IncludeAllFilesUnderAssembly =
                    cachedAppProperties.IncludeAllFilesUnderAssembly;
            }
        }

        internal SelectC360ApplicationViewModel SelectApplicationViewModel
        {
            get
            {
                return _selectApplicationViewModel;
            }

            set
            {
                _selectApplicationViewModel = value;
                // The value must not be null. Choosing an existing app there updates name, type
                // and skeleton here.
                _selectApplicationViewModel.PropertyChanged +=
                    SelectApplicationViewModelOnPropertyChanged;
            }
        }

        private void SelectApplicationViewModelOnPropertyChanged(
            object sender,
            PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName != "ChosenApp")
            {
                return;
            }
            var selectVm = sender as SelectC360ApplicationViewModel;
            if (selectVm == null)
            {
                return;
            }

            // Change name and skeleton to match the chosen app.
            var chosenApp = selectVm.ChosenApp;
            if (chosenApp != null)
            {
                DesignName = chosenApp.DisplayName;
                OnPropertyChanged("DesignName");

                // A chosen skeleton app switches the type only from IAM_iLogic, and only when this
                // file has skeletons; other types are left as they are.
                if (chosenApp.ApplicationType == ApplicationType.IAM_skeleton && SkeletonAvailable)
                {
                    if (ApplicationType == ApplicationType.IAM_iLogic)
                    {
                        ApplicationType = ApplicationType.IAM_skeleton;
                        // Fall through and update selected skeleton file
                    }
                    if (ApplicationType == ApplicationType.IAM_skeleton)
                    {
                        // Changing selected skeleton file name.
                        var folderMatch = FindMatchingSkeletonName(
                            chosenApp.SkeletonFilename);
                        // Keep the current skeleton when no listed skeleton has the chosen app's
                        // file name.
                        if (!string.IsNullOrEmpty(folderMatch))
                        {
                            SkeletonFilePath = folderMatch;
                        }
                    }
                }
                else if (chosenApp.ApplicationType == ApplicationType.IAM_iLogic
                         && ApplicationType == ApplicationType.IAM_skeleton)
                {
                    ApplicationType = ApplicationType.IAM_iLogic;
                }
            }
        }

        internal C360AppProperties Model
        {
            get { return _model; }
        }

        public string TopLevelFilePath
        {
            get { return _model.TopLevelFilePath; }
        }

        public string DesignName
        {
            get { return _model.DisplayName; }
            // Surrounding whitespace is removed; a null value throws.
            set { _model.DisplayName = value.Trim(); }
        }

        public ApplicationType ApplicationType
        {
            get { return _model.ApplicationType; }
            set
            {
                _model.ApplicationType = value;
                OnPropertyChanged("ApplicationType");
                // These members are derived from the type, so bindings must be told they changed
                // too.
                OnPropertyChanged("ShowDesignType");
                OnPropertyChanged("ShowSkeletonFile");
                OnPropertyChanged("ApplicationTypeToolTip");
            }
        }

        public string ApplicationTypeToolTip
        {
            get
            {
                switch (ApplicationType)
                {
                    case ApplicationType.IAM_iLogic:
                        return Properties.Resources.DrivingParametersInAssembly;
                    case ApplicationType.IAM_skeleton:
                        return Properties.Resources.DrivingParametersInSkeleton;
                    default:
                        return string.Empty;
                }
            }
        }

        public string SkeletonFilePath
        {
            get
            {
                return _model.SkeletonFilePath;
            }

            set
            {
                _model.SkeletonFilePath = value;
                OnPropertyChanged("SkeletonFilePath");
                // SkeletonFilename is derived from this path.
                OnPropertyChanged("SkeletonFilename");
            }
        }

        internal string[] AdditionalFiles
        {
            get
            {
                return _model.AdditionalFiles;
            }

            set
            {
                _model.AdditionalFiles = value;
            }
        }

        internal HashSet<string> RequiredFiles
        {
            get
            {
                // Built on first read and cached; later changes to SkeletonFilePath do not rebuild
                // it.
                if (_requiredFiles == null)
                {
                    _requiredFiles = new HashSet<string>();
                    _requiredFiles.Add(TopLevelFilePath);
                    if (!string.IsNullOrEmpty(SkeletonFilePath))
                    {
                        _requiredFiles.Add(SkeletonFilePath);
                    }
                    // The wait cursor stays up during the pack-and-go scan and is restored when
                    // the block ends, including on the early return.
                    using (new WaitCursor(null))
                    {
                        // Get the results of pack and go.
                        var packAndGo = new PackAndGoCreator(
                            _inventorApp,
                            _topLevelDocument,
                            SkeletonFilePath);
                        var packAndGoResults = packAndGo.GetReferencedFiles();
                        // If pack and go fails, only the top-level and skeleton files are
                        // returned, and that reduced set stays cached.
                        if (!packAndGoResults.Item1)
                        {
                            return _requiredFiles;
                        }

                        _requiredFiles.UnionWith(packAndGoResults.Item2);
                    }
                }
                return _requiredFiles;
            }
        }

        internal string AdditionalFilesRootPath
        {
            get
            {
                // Ensure additional files are under the project workspace folder for security purposes.
                var designProject = _inventorApp.DesignProjectManager.ActiveDesignProject;

                var assemblyFolder = Path.GetDirectoryName(TopLevelFilePath);

                // With the default project, additional files are rooted at the top-level file's
                // folder.
                if (ProjectUtils.ProjectIsDefault(designProject))
                {
                    return assemblyFolder;
                }
                var projectFolder = Path.GetDirectoryName(designProject.FullFileName);
                // The project folder is the root only when it contains the top-level file. For
                // example, project C:\Proj\p.ipj with C:\Proj\A\x.iam gives C:\Proj, but with
                // D:\Other\x.iam it gives D:\Other.
                if (!FileSystemUtils.IsInDirectoryCone(projectFolder, TopLevelFilePath))
                {
                    // The project workspace doesn't contain the assembly, so just
                    // give up on the idea of figuring out a workspace folder; it doesn't
                    // matter for FactoryOffice
                    return assemblyFolder;
                }
                return projectFolder;
            }
        }

        public bool IncludeAllFilesUnderAssembly
        {
            get { return Model.IncludeAllFilesUnderAssembly; }
            set { Model.IncludeAllFilesUnderAssembly = value; }
        }

        public bool IncludeOnlyReferencedFiles
        {
            // Inverse view of IncludeAllFilesUnderAssembly; both read and write the same stored
            // flag.
            get { return !IncludeAllFilesUnderAssembly; }
            set { IncludeAllFilesUnderAssembly = !value; }
        }

        public string SkeletonFilename
        {
            // Null when no skeleton is set.
            get { return Path.GetFileName(SkeletonFilePath); }
        }

        // Because the C360AppProperties type is not public and I can't bind properties to
        // its members, I must expose these properties as public properties on
        // this view model class.
        public bool IsAssembly
        {
            get
            {
                return ApplicationType == ApplicationType.IAM_iLogic
                       || ApplicationType == ApplicationType.IAM_skeleton;
            }
        }

        public bool SkeletonAvailable
        {
            get { return _skeletonNames.Count > 0; }
        }

        public int MaximumDesignNameLength
        {
            get
            {
                return C360AppProperties.MaxDisplayNameLength;
            }
        }

        public bool ShowDesignType
        {
            // The design type choice is shown only when skeleton files exist, since without one
            // there is no skeleton to pick.
            get { return SkeletonAvailable; }
        }

        public bool ShowSkeletonFile
        {
            get { return ApplicationType == ApplicationType.IAM_skeleton; }
        }

        public bool ShowAdditionalFilesButton
        {
            get { return false; }
        }

        public IEnumerable<ApplicationType> ApplicationTypeChoices
        {
            get
            {
                return new List<ApplicationType> {ApplicationType.IAM_iLogic, ApplicationType.IAM_skeleton};
            }
        }

        public IEnumerable<string> SkeletonFileChoices
        {
            get
            {
                return _skeletonNames;
            }
        }

        // If the C360 API returns both assembly/skeleton (i.e. both ProjectID and FolderID) 
        // the names will not be path names, but simply 'folder1/skeleton1'. This method
        // finds the actuall name of the skeleton as found in the assembly that
        // matches one of those strings.
        private string FindMatchingSkeletonName(string existingName)
        {
            // A blank name yields null, and callers then keep the current skeleton.
            if (string.IsNullOrWhiteSpace(existingName))
            {
                return null;
            }
            foreach (var skel in _skeletonNames)
            {
                // Only the file names are compared, ordinally and case-sensitively.
                // "folder1/skel.ipt" matches "C:\Proj\A\folder1\skel.ipt", and the first listed
                // match wins.
                if (Path.GetFileName(existingName) == Path.GetFileName(skel))
                {
                    return skel;
                }
            }
            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The local copy keeps the null check and the call on the same handler if a subscriber
            // is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
