// Part of the stand-in of the host's API: the panels of a ribbon tab, by internal name; Add creates one.
namespace Inventor
{
    public interface RibbonPanels
    {
        RibbonPanel this[object Index] { get; }
        RibbonPanel Add(string DisplayName, string InternalName, string ClientId, string TargetPanelInternalName = "", bool InsertBeforeTargetPanel = false);
    }
}
