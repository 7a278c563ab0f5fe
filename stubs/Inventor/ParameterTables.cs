// Part of the stand-in of the host's API: the spreadsheets a document's parameters come from.
using System.Collections;

namespace Inventor
{
    public interface ParameterTables : IEnumerable
    {
    }
}
