using System;
using System.Drawing;
using System.Runtime.InteropServices;
using stdole;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Turns an image into the picture object the host takes for icons.
    /// </summary>
    public static class PictureDispConverter
    {
        private const int PICTYPE_BITMAP = 1;

        [StructLayout(LayoutKind.Sequential)]
        private class PICTDESC
        {
            internal int cbSizeOfStruct = Marshal.SizeOf(typeof(PICTDESC));
            internal int picType;
            internal IntPtr hbitmap;
            internal IntPtr hpal;
        }

        [DllImport("oleaut32.dll")]
        private static extern int OleCreatePictureIndirect(PICTDESC pictdesc, ref Guid iid, bool own, out IPictureDisp picture);

        /// <summary>
        /// The picture owns the bitmap handle made here and frees it with itself.
        /// </summary>
        public static IPictureDisp ToIPictureDisp(Image image)
        {
            Bitmap bitmap = image as Bitmap ?? new Bitmap(image);
            PICTDESC pictdesc = new PICTDESC { picType = PICTYPE_BITMAP, hbitmap = bitmap.GetHbitmap() };
            Guid iid = typeof(IPictureDisp).GUID;
            IPictureDisp picture;
            Marshal.ThrowExceptionForHR(OleCreatePictureIndirect(pictdesc, ref iid, true, out picture));
            return picture;
        }
    }
}
