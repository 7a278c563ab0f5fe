// Part of the stand-in of the host's API: one control of a ribbon panel or menu.
namespace Inventor
{
    public interface CommandControl
    {
        string InternalName { get; }
    }
}
