// Part of the stand-in of the host's API: one parameter of a document.
namespace Inventor
{
    public interface Parameter
    {
        string Name { get; }
        string Units { get; }
        string Expression { get; }
        string Comment { get; }
        double _Value { get; }
        object Parent { get; }
        ObjectsEnumerator DrivenBy { get; }
        bool IsKey { get; }
    }
}
