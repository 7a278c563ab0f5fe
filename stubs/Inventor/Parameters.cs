// Part of the stand-in of the host's API: the parameters of a document or component definition.
using System.Collections;

namespace Inventor
{
    public interface Parameters : IEnumerable
    {
        ModelParameters ModelParameters { get; }
        UserParameters UserParameters { get; }
        ParameterTables ParameterTables { get; }
        DerivedParameterTables DerivedParameterTables { get; }
    }
}
