using System.Drawing;
using Autodesk.Intent.Utils;
using Inventor;
using stdole;

namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// A button's small and large icons for the cobalt and the amber colour schemes. With only one
    /// pair, both schemes use it.
    /// </summary>
    public class ButtonIcons
    {
        private readonly IPictureDisp standardCobalt;
        private readonly IPictureDisp largeCobalt;
        private readonly IPictureDisp standardAmber;
        private readonly IPictureDisp largeAmber;

        public ButtonIcons(Icon standardIcon, Icon largeIcon)
            : this(standardIcon, largeIcon, standardIcon, largeIcon)
        {
        }

        public ButtonIcons(Icon standardCobaltIcon, Icon largeCobaltIcon, Icon standardAmberIcon, Icon largeAmberIcon)
        {
            standardCobalt = PictureDispConverter.ToIPictureDisp(standardCobaltIcon.ToBitmap());
            largeCobalt = PictureDispConverter.ToIPictureDisp(largeCobaltIcon.ToBitmap());
            standardAmber = PictureDispConverter.ToIPictureDisp(standardAmberIcon.ToBitmap());
            largeAmber = PictureDispConverter.ToIPictureDisp(largeAmberIcon.ToBitmap());
        }

        internal IPictureDisp GetStandardIcon(IconsColorTypeEnum colorScheme)
        {
            return colorScheme == IconsColorTypeEnum.kAmberIconsColor ? standardAmber : standardCobalt;
        }

        internal IPictureDisp GetLargeIcon(IconsColorTypeEnum colorScheme)
        {
            return colorScheme == IconsColorTypeEnum.kAmberIconsColor ? largeAmber : largeCobalt;
        }
    }
}
