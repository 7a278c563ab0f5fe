namespace Configurator360AddinClient.WebServiceAdapter
{
    /// <summary>
    /// Picks the adapter family for the host's major version: 18 and older use the 2014 adapters,
    /// which bind the wrapper libraries when built; later versions use the 2015 adapters, which
    /// load them by name at run time.
    /// </summary>
    internal static class WebServicesAdapterStaticFac
    {
        private const int Version2014Major = 18;

        internal static IWebServicesAdapterFactory CreateWebServicesAdapterFac(int majorVersion)
        {
            if (majorVersion <= Version2014Major)
            {
                return new WebServicesAdapterFactory2014();
            }
            return new WebServicesAdapterFactory2015();
        }
    }

    internal class WebServicesAdapterFactory2014 : IWebServicesAdapterFactory
    {
        public IWebServicesAdapterBase CreateWebServiceAdapter()
        {
            return new WebServicesAdapter2014();
        }

        public IWebServicesUIAdapter CreateWebServiceUIAdapter()
        {
            return new WebServicesUIAdapter2014();
        }
    }

    internal class WebServicesAdapterFactory2015 : IWebServicesAdapterFactory
    {
        public IWebServicesAdapterBase CreateWebServiceAdapter()
        {
            return new WebServicesAdapter2015();
        }

        public IWebServicesUIAdapter CreateWebServiceUIAdapter()
        {
            return new WebServicesUIAdapter2015();
        }
    }
}
