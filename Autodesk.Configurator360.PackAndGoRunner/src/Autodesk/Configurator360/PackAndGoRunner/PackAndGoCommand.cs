/*
 * Chooses what the runner does: GetFiles only lists the package files, Create also builds the
 * package, and None does nothing.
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
