// Part of the stand-in of the host program: the host's version (major number, edition), as the example sets it.
using Inventor;

namespace Host
{
    public class HostSoftwareVersion : SoftwareVersion
    {
        public int Major { get; set; } = 25;

        /// <summary>
        /// The release year: major version 24 is 2020.
        /// </summary>
        public string DisplayName => (Major + 1996).ToString();

        public string ProductName { get; set; } = "Host";

        public SoftwareProductEditionEnum ProductEdition { get; set; } = SoftwareProductEditionEnum.kInventorProduct;
    }
}
