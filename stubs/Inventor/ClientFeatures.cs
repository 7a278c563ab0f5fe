// Part of the stand-in of the host's API: the client features of a component definition.
using System.Collections;

namespace Inventor
{
    public interface ClientFeatures : IEnumerable
    {
        int Count { get; }
        ClientFeatureDefinition CreateDefinition(string Name);
        ClientFeature Add(ClientFeatureDefinition Definition, string ClientId);
    }
}
