// Part of the stand-in of the host's API: the handler of the event raised around a change of a feature (e.g. suppression).
namespace Inventor
{
    public delegate void ModelingEventsSink_OnFeatureChangeEventHandler(_Document DocumentObject, PartFeature Feature, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
