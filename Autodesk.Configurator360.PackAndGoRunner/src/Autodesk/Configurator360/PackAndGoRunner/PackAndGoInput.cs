/*
 * Request read from the input JSON file by property name. InventorMajorVersion must equal the
 * major file version of the loaded DTInterop.dll, or the run reports a COM registration error.
 */
namespace Autodesk.Configurator360.PackAndGoRunner
{
    public class PackAndGoInput
    {
        public string TopLevelFilePath { get; set; }

        public string ProjectFilePath { get; set; }

        public bool ProjectIsDefault { get; set; }

        public string DestinationFolder { get; set; }

        public string[] AdditionalFiles { get; set; }

        public bool IncludeAllFilesUnderAssembly { get; set; }

        public int InventorMajorVersion { get; set; }
    }
}
