/*
 * Supplies WPF images for a file tree. Directories get a fixed folder image. Files get their
 * shell-associated icon, or a generic image for paths beginning with \\ or when extraction fails.
 * GetImage first looks in a dictionary keyed by ExtensionIdentifier and builds the image only when
 * the key is missing. The bundled bitmaps are converted to WPF images once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using Windows = System.Windows;
using WindowsMedia = System.Windows.Media;

namespace Configurator360AddinClient.FileSelection
{
    internal class FileSystemImageProvider
    {
        private readonly BitmapImage folderImage;
        private readonly BitmapImage genericFileImage;
        /// <summary>
        /// Keys ignore case, so ".IPT" and ".ipt" share an entry.
        /// </summary>
        private readonly Dictionary<string, WindowsMedia.ImageSource> images = new Dictionary<string, WindowsMedia.ImageSource>(StringComparer.OrdinalIgnoreCase);

        internal FileSystemImageProvider()
        {
            folderImage = BitmapImageFromBitmap(Properties.Resources.folder);
            genericFileImage = BitmapImageFromBitmap(Properties.Resources.GenericFile);
        }

        internal WindowsMedia.ImageSource GetImage(FileSystemInfo fileSystemInfo)
        {
            WindowsMedia.ImageSource result;
            // On a miss, GetFileIconBitmap works out the image.
            return images.TryGetValue(ExtensionIdentifier(fileSystemInfo), out result) ? result : GetFileIconBitmap(fileSystemInfo);
        }

        private WindowsMedia.ImageSource GetFileIconBitmap(FileSystemInfo fileSystemInfo)
        {
            Icon icon = null;
            string filePath = fileSystemInfo.FullName;
            if (fileSystemInfo is DirectoryInfo)
            {
                // Directories are checked first, so they never reach icon extraction.
                return folderImage;
            }
            else if (!IsUncPath(filePath))
            {
                // Any exception from extraction is swallowed, and the generic image is used
                // instead.
                try { icon = Icon.ExtractAssociatedIcon(filePath); }
                catch { }
            }

            if (icon == null)
            {
                return genericFileImage;
            }

            // Converting to a WPF image lets the icon be disposed right after.
            WindowsMedia.ImageSource image = ToImageSource(icon);
            // The image holds its own copy of the pixels, so the icon's handle is released here.
            icon.Dispose();
            return image;
        }

        /// <summary>
        /// Directories map to "\", paths beginning with \\ map to "\\", and other files map to
        /// their extension including the dot, such as ".iam".
        /// </summary>
        static string ExtensionIdentifier(FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo is DirectoryInfo)
            {
                return "\\";
            }
            if (IsUncPath(fileSystemInfo.FullName))
            {
                return "\\\\";
            }
            return fileSystemInfo.Extension;
        }

        static bool IsUncPath(string filePath)
        {
            return filePath.StartsWith(@"\\", StringComparison.Ordinal);
        }

        internal static WindowsMedia.ImageSource ToImageSource(Icon icon)
        {
            // Int32Rect.Empty takes the whole icon.
            return Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Windows.Int32Rect.Empty, Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        internal static BitmapImage BitmapImageFromBitmap(Bitmap bitmap)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                // Rewound so the BitmapImage reads the PNG from the start.
                memoryStream.Position = 0;

                BitmapImage result = new BitmapImage();
                result.BeginInit();
                result.StreamSource = memoryStream;
                // OnLoad decodes the image fully during EndInit, so the stream can be disposed
                // when the using block ends.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.EndInit();
                return result;
            }
        }
    }
}
