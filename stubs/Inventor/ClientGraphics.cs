// Part of the stand-in of the host's API: the graphics an add-in draws into a document or client feature.
using System.Collections;

namespace Inventor
{
    public interface ClientGraphics : IEnumerable
    {
        int Count { get; }
        object Parent { get; }
        GraphicsSelectabilityEnum Selectable { get; set; }
        GraphicsNode AddNode(int Id);
    }
}
