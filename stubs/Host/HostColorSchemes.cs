// Part of the stand-in of the host program: the colour schemes: the icon colour of the ribbon, and the active
// scheme's selection colours.
using Inventor;

namespace Host
{
    public class HostColorSchemes : ColorSchemes
    {
        public IconsColorTypeEnum IconsColor { get; set; } = IconsColorTypeEnum.kCobaltIconsColor;
    }

    public class HostColorScheme : ColorScheme
    {
        public Color PrimarySelectColor { get; set; } = new HostColor(0, 120, 215);

        public Color SecondarySelectColor { get; set; } = new HostColor(0, 200, 200);
    }
}
