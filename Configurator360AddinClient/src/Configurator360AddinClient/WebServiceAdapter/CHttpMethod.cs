/*
 * Lists HTTP methods, including WebDAV verbs such as PropFind, MkCol, Lock and Checkin; Get is 0,
 * the default value.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    public enum CHttpMethod
    {
        Get,
        Post,
        Head,
        Put,
        Remove,
        PropFind,
        Move,
        MkCol,
        Copy,
        Lock,
        Unlock,
        Checkin,
        Checkout,
        Uncheckout,
        CancelUpload,
        Report,
        UpdateMethod,
        PropPatch,
        GetLib,
        Options,
        VersionControl
    }
}
