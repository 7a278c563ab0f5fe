// Part of the stand-in of the host's API: one panel of a ribbon tab and its controls.
namespace Inventor
{
    public interface RibbonPanel
    {
        CommandControls CommandControls { get; }
        void Delete();
    }
}
