// Part of the stand-in of the host's API: the kind of object a host interface's Type property names.
namespace Inventor
{
    public enum ObjectTypeEnum
    {
        kApplicationObject,
        kDocumentObject,
        kPartDocumentObject,
        kAssemblyDocumentObject,
        kDrawingDocumentObject,
        kCommandManagerObject,
    }
}
