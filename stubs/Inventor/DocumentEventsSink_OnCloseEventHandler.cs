// Part of the stand-in of the host's API: the handler of the event raised around the close of a document.
namespace Inventor
{
    public delegate void DocumentEventsSink_OnCloseEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
