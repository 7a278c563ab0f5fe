// Part of the stand-in of the host's API: the definition of a browser node that shows a host object.
namespace Inventor
{
    public interface NativeBrowserNodeDefinition
    {
        object NativeObject { get; }
        ClientNodeResource OverrideIcon { get; set; }
    }
}
