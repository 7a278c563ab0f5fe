// Part of the stand-in of the host's API: the library or workgroup folders of a design project.
using System.Collections;

namespace Inventor
{
    public interface ProjectPaths : IEnumerable
    {
    }
}
