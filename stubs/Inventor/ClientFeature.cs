// Part of the stand-in of the host's API: a feature owned by an add-in.
namespace Inventor
{
    public interface ClientFeature
    {
        string Name { get; set; }
        BrowserNode BrowserNode { get; }
        string ClientId { get; }
        ClientFeatureDefinition Definition { get; }
        ComponentDefinition Parent { get; }
        bool Suppressed { get; }
        AttributeSets AttributeSets { get; }
    }
}
