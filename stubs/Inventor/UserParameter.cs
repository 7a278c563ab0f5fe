// Part of the stand-in of the host's API: a parameter the user added to a document.
namespace Inventor
{
    public interface UserParameter
    {
        ObjectsEnumerator DrivenBy { get; }
    }
}
