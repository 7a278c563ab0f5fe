// Part of the stand-in of the host's API: groups changes into undoable transactions.
namespace Inventor
{
    public interface TransactionManager
    {
        Transaction StartTransaction(Document Document, string DisplayName);
    }
}
