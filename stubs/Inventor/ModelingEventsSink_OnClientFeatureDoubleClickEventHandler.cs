// Part of the stand-in of the host's API: the handler of the event raised when a client feature is double-clicked.
namespace Inventor
{
    public delegate void ModelingEventsSink_OnClientFeatureDoubleClickEventHandler(_Document DocumentObject, ClientFeature Feature, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
