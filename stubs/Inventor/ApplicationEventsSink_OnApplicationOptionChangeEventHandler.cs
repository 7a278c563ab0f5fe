// Part of the stand-in of the host's API: the handler of the event raised around a change of the application's options.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnApplicationOptionChangeEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
