// Part of the stand-in of the host's API: the document interface that ActiveDocument, Documents and the
// document events hand out; it is a Document, so callers assign it to Document without a cast.
namespace Inventor
{
    public interface _Document : Document
    {
    }
}
