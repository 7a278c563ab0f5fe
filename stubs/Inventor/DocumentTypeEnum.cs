// Part of the stand-in of the host's API: the kind of a document.
namespace Inventor
{
    public enum DocumentTypeEnum
    {
        kUnknownDocumentObject,
        kPartDocumentObject,
        kAssemblyDocumentObject,
        kDrawingDocumentObject,
        kPresentationDocumentObject,
        kNoDocument,
    }
}
