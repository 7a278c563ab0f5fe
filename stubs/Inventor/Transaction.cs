// Part of the stand-in of the host's API: an undoable group of changes.
namespace Inventor
{
    public interface Transaction
    {
        void End();
        void Abort();
    }
}
