// Part of the stand-in of the host's API: a feature of a part or assembly.
namespace Inventor
{
    public interface PartFeature
    {
    }
}
