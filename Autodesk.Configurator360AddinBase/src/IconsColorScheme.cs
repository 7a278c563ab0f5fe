using Inventor;

namespace Autodesk.Configurator360AddinBase
{
    /// <summary>
    /// The icon colour scheme the buttons show; the add-in caches the host's scheme here and
    /// updates it when the scheme changes.
    /// </summary>
    public static class IconsColorScheme
    {
        public static IconsColorTypeEnum CurrentColorScheme { get; set; }
    }
}
