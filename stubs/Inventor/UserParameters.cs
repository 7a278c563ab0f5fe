// Part of the stand-in of the host's API: the user parameters of a document.
using System.Collections;

namespace Inventor
{
    public interface UserParameters : IEnumerable
    {
    }
}
