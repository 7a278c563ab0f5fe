namespace Configurator360AddinClient.WebServiceAdapter
{
    /// <summary>
    /// One server's sign-in configuration, which the adapters copy into the wrapper library's own
    /// configuration type. SerialNumber is optional.
    /// </summary>
    internal class WebServicesConfiguration
    {
        internal CServer Server { get; set; }
        internal string ConsumerKey { get; set; }
        internal string ConsumerSecret { get; set; }
        internal string SerialNumber { get; set; }
    }
}
