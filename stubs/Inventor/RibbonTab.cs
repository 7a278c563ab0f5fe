// Part of the stand-in of the host's API: one tab of a ribbon and its panels.
namespace Inventor
{
    public interface RibbonTab
    {
        RibbonPanels RibbonPanels { get; }
    }
}
