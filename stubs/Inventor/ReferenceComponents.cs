// Part of the stand-in of the host's API: the components a part takes from other files.
namespace Inventor
{
    public interface ReferenceComponents
    {
        DerivedPartComponents DerivedPartComponents { get; }
    }
}
