// Part of the stand-in of the host's API: where a selection was made.
namespace Inventor
{
    public enum SelectionDeviceEnum
    {
        kGraphicsWindowSelection = 1,
    }
}
