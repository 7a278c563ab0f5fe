// Part of the stand-in of the host's API: the features of a component definition.
namespace Inventor
{
    public interface Features
    {
        ClientFeatures ClientFeatures { get; }
    }
}
