// Part of the stand-in of the host's API: the handler of the event raised around the delete of an entity.
namespace Inventor
{
    public delegate void ModelingEventsSink_OnDeleteEventHandler(_Document DocumentObject, object Entity, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
