// Part of the stand-in of the host's API: a view window of the host.
namespace Inventor
{
    public interface View
    {
        void Update();
    }
}
