using Autodesk.Intent.Apps;

namespace Configurator360AddinClient.C360Web.DataContracts
{
    /// <summary>
    /// One published design as the apps list returns it. AppName is the service's own name for it;
    /// DisplayName is what the user sees.
    /// </summary>
    public class AppIdentifier
    {
        public string AppName { get; set; }
        public string DisplayName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public string TopLevelFilename { get; set; }
        public string SkeletonFilename { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
