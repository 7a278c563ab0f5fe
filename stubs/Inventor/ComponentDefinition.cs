// Part of the stand-in of the host's API: the common part of part and assembly component definitions.
namespace Inventor
{
    public interface ComponentDefinition
    {
        Box RangeBox { get; }
        object Document { get; }
    }
}
