// Part of the stand-in of the host's API: the handler of the event raised around the activation of a document.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnActivateDocumentEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
