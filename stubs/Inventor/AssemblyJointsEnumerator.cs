// Part of the stand-in of the host's API: a list of joints.
using System.Collections;

namespace Inventor
{
    public interface AssemblyJointsEnumerator : IEnumerable
    {
    }
}
