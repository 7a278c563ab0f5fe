// Part of the stand-in of the host's API: what a client feature holds: its graphics.
namespace Inventor
{
    public interface ClientFeatureDefinition
    {
        ClientGraphicsCollection ClientGraphicsCollection { get; }
        bool IsCustomSolved { get; set; }
        void AddDependency(object Dependency);
    }
}
