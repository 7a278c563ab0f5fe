/*
 * Signature for work that reports progress through the IProgressContext it receives.
 */
namespace Configurator360AddinClient
{
    public delegate void ProgressWorkerDelegate(IProgressContext progressContext);
}
