// Part of the stand-in of the host's API: the colour theme of the ribbon's icons.
namespace Inventor
{
    public enum IconsColorTypeEnum
    {
        kCobaltIconsColor,
        kAmberIconsColor
    }
}
