// Part of the stand-in of the host's API: the tabs of a ribbon, by internal name.
namespace Inventor
{
    public interface RibbonTabs
    {
        RibbonTab this[object Index] { get; }
    }
}
