namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// The add-in's command internal names, which the host requires to be unique: each carries the
    /// add-in's prefix, as its ribbon panel's internal name does.
    /// </summary>
    public static class StandardCommandName
    {
        private const string Prefix = "Autodesk:Configurator360Addin:";

        public static readonly string UploadCommandName = GetFullInternalName("UploadToC360");

        public static string GetFullInternalName(string commandName)
        {
            return Prefix + commandName;
        }
    }
}
