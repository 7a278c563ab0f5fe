// Part of the stand-in of the host's API: the host's user interface: its ribbons and their events.
namespace Inventor
{
    public interface UserInterfaceManager
    {
        Ribbons Ribbons { get; }
        UserInterfaceEvents UserInterfaceEvents { get; }
    }
}
