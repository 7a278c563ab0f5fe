// Part of the stand-in of the host's API: a spreadsheet a document's parameters come from.
namespace Inventor
{
    public interface ParameterTable
    {
        bool Linked { get; }
    }
}
