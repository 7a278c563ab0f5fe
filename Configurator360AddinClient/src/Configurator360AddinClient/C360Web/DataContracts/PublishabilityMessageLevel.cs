/*
 * Declares three levels with implicit values Information 0, Warning 1, Error 2.
 */
namespace Configurator360AddinClient.C360Web.DataContracts
{
    public enum PublishabilityMessageLevel
    {
        Information,
        Warning,
        Error
    }
}
