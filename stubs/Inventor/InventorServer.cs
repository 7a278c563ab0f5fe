// Part of the stand-in of the host's API: the host's server object: the application as the add-in's libraries use it.
namespace Inventor
{
    public interface InventorServer
    {
        ApplicationEvents ApplicationEvents { get; }
        TransientGeometry TransientGeometry { get; }
        TransientObjects TransientObjects { get; }
        TransientBRep TransientBRep { get; }
        TransactionManager TransactionManager { get; }
        GeneralOptions GeneralOptions { get; }
    }
}
