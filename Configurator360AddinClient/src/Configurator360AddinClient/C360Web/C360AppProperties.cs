/*
 * Holds the settings for an app to be published: its display name, application type, top-level and
 * skeleton file paths, extra files and their paths inside the zip. The display name is cut to
 * MaxDisplayNameLength on assignment. CheckSkeleton clears both skeleton paths unless the type is
 * IAM_skeleton.
 */
using Autodesk.Intent.Apps;

namespace Configurator360AddinClient.C360Web
{
    internal class C360AppProperties
    {
        private string _displayName;

        internal string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // A longer name is truncated, not rejected; a 35-character name keeps its first 30
                // characters, and null is stored unchanged.
                _displayName = value;
                int maxLength = MaxDisplayNameLength;
                if (_displayName != null && _displayName.Length > maxLength)
                {
                    _displayName = _displayName.Substring(0, maxLength);
                }
            }
        }

        internal ApplicationType ApplicationType { get; set; }
        internal string TopLevelFilePath { get; set; }
        internal string SkeletonFilePath { get; set; }
        internal string[] AdditionalFiles { get; set; }
        internal bool IncludeAllFilesUnderAssembly { get; set; }
        internal string TopLevelAssemblyPathInZip { get; set; }
        internal string SkeletonFilePathInZip { get; set; }
        internal string ExistingVersionAppName { get; set; }

        /// <summary>
        /// Static fields are initialised before any instance is constructed, so the setter always
        /// sees 30 here.
        /// </summary>
        internal static readonly int MaxDisplayNameLength = 30;

        internal C360AppProperties(
            string displayName,
            ApplicationType applicationType,
            string topLevelFilePath,
            string skeletonFilePath)
        {
            // Assigned through the property so the length limit also applies to constructor input.
            this.DisplayName = displayName;
            this.ApplicationType = applicationType;
            this.TopLevelFilePath = topLevelFilePath;
            this.SkeletonFilePath = skeletonFilePath;
            // use an empty array to make it easier to code when processing the files by not having to repeatedly check for null
            this.AdditionalFiles = new string[0];
        }

        internal void CheckSkeleton()
        {
            // allow the app structure editor to add a skeleton later on
            if (this.ApplicationType != ApplicationType.IAM_skeleton)
            {
                // The local path and the in-zip path are cleared together so neither is left
                // pointing at a skeleton.
                this.SkeletonFilePath = null;
                this.SkeletonFilePathInZip = null;
            }
        }
    }
}
