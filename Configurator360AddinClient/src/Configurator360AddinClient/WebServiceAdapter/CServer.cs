/*
 * Argument of SetServer; ProductionServer is 0, so an unset value selects it.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    public enum CServer
    {
        ProductionServer,
        StagingServer,
        DevelopmentServer
    }
}
