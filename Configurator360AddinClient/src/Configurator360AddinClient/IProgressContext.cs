/*
 * Callbacks a worker uses to report its title, text, progress amount and completion.
 */
namespace Configurator360AddinClient
{
    public interface IProgressContext
    {
        void UpdateTitle(string title);
        void UpdateText(string text);
        void SetToIndeterminate(bool isIndeterminate);
        void UpdateProgress(double progress);
        void Finish();
    }
}
