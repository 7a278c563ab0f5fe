// Part of the stand-in of the host's API: one ribbon and its tabs.
namespace Inventor
{
    public interface Ribbon
    {
        RibbonTabs RibbonTabs { get; }
    }
}
