/*
 * Enumerates pack-and-go commands; None is 0, the default for an unset value.
 */
namespace Autodesk.Configurator360.PackAndGoRunner
{
    internal enum PackAndGoCommand
    {
        None,
        GetFiles,
        Create
    }
}
