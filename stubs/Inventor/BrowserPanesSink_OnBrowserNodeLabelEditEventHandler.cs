// Part of the stand-in of the host's API: the handler of the event raised around the rename of a browser node.
namespace Inventor
{
    public delegate void BrowserPanesSink_OnBrowserNodeLabelEditEventHandler(object BrowserNodeDefinition, string NewLabel, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
