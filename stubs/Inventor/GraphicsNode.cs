// Part of the stand-in of the host's API: a node of client graphics.
namespace Inventor
{
    public interface GraphicsNode
    {
        bool ExcludedFromViewAll { get; set; }
        bool Selectable { get; set; }
        ClientGraphics Parent { get; }
        SurfaceGraphics AddSurfaceGraphics(SurfaceBody Body);
        TextGraphics AddTextGraphics();
        void Delete();
    }
}
