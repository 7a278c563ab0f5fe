// Part of the stand-in of the host's API: the colour schemes and the colour of the ribbon's icons.
namespace Inventor
{
    public interface ColorSchemes
    {
        IconsColorTypeEnum IconsColor { get; }
    }
}
