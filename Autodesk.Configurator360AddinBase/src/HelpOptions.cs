namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// Which help pages Button.ShowHelp opens. The add-in's configuration sets UseStaging for the
    /// development and staging deployments.
    /// </summary>
    public static class HelpOptions
    {
        private const string ProductionHelpUrl = "https://help.example.com/addin/";
        private const string StagingHelpUrl = "https://help-staging.example.com/addin/";

        public static bool UseStaging { get; set; }

        internal static string HelpUrl
        {
            get { return UseStaging ? StagingHelpUrl : ProductionHelpUrl; }
        }
    }
}
