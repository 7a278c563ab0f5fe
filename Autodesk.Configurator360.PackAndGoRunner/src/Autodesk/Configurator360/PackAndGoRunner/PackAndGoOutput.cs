namespace Autodesk.Configurator360.PackAndGoRunner
{
    /// <summary>
    /// Serialized with null values ignored, so unset lists and Error are left out of the JSON.
    /// </summary>
    public class PackAndGoOutput
    {
        // This is set to true when there is a problem registering
        // COM in the machine.
        public bool ComRegistrationError;

        public string Error { get; set; }

        public string[] ReferencedFiles { get; set; }

        public string[] MissingFiles { get; set; }

        /// <summary>
        /// Every other field stays at its default, so only this flag reaches the JSON.
        /// </summary>
        internal static PackAndGoOutput WithComRegistrationError()
        {
            return new PackAndGoOutput
            {
                ComRegistrationError = true
            };
        }
    }
}
