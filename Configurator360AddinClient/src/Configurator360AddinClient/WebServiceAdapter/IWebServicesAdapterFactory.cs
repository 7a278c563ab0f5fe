
/*
 * Creates one instance of each adapter interface, the base one and the UI one.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    internal interface IWebServicesAdapterFactory
    {
        IWebServicesAdapterBase CreateWebServiceAdapter();

        IWebServicesUIAdapter CreateWebServiceUIAdapter();
    }
}
