using System;
using System.Runtime.InteropServices;

namespace Galrono
{
    /// <summary>
    /// Wrapper of the native CxImage image library (cximage.dll), which works on image handles:
    /// a handle comes from NewImageFromFile/NewImageFromImage and is freed by DeleteImage. Colours
    /// are 0xAARRGGBB ints but for SetTransColor, which takes a COLORREF (0x00BBGGRR). The library is
    /// Windows-only; without it a call fails with DllNotFoundException.
    /// </summary>
    public static class CxImage
    {
        private const string Dll = "cximage.dll";

        [DllImport(Dll)] public static extern IntPtr NewImageFromFile([MarshalAs(UnmanagedType.LPWStr)] string filename, int type);
        [DllImport(Dll)] public static extern IntPtr NewImageFromImage(IntPtr image);
        /// <summary>Frees the image and returns IntPtr.Zero.</summary>
        [DllImport(Dll)] public static extern IntPtr DeleteImage(IntPtr image);
        [DllImport(Dll)] public static extern bool IsValid(IntPtr image);
        [DllImport(Dll)] public static extern bool Copy(IntPtr dest, IntPtr source);
        [DllImport(Dll)] public static extern int GetImageWidth(IntPtr image);
        [DllImport(Dll)] public static extern int GetImageHeight(IntPtr image);
        [DllImport(Dll)] public static extern int GetPixelColor(IntPtr image, int x, int y);
        [DllImport(Dll)] public static extern void SetPixelColor(IntPtr image, int x, int y, int argb);
        [DllImport(Dll)] public static extern bool Resample(IntPtr image, int width, int height, int mode);
        [DllImport(Dll)] public static extern int Rotate(IntPtr image, float angle, IntPtr dest);
        [DllImport(Dll)] public static extern bool Crop(IntPtr image, int left, int top, int right, int bottom, IntPtr dest);
        [DllImport(Dll)] public static extern void SetTransColor(IntPtr image, int colorRef);
        [DllImport(Dll)] public static extern bool Light(IntPtr image, int brightness, int contrast);
        [DllImport(Dll)] public static extern bool GrayScale(IntPtr image);
        [DllImport(Dll)] public static extern bool Negative(IntPtr image);
        [DllImport(Dll)] public static extern bool ShiftRGB(IntPtr image, int red, int green, int blue);
        /// <summary>A GDI HBITMAP copy of the image; the caller deletes it.</summary>
        [DllImport(Dll)] public static extern IntPtr MakeBitmap(IntPtr image);
        [DllImport(Dll)] public static extern void SetJpegQuality(IntPtr image, int quality);
        [DllImport(Dll)] public static extern void SetCodecOption(IntPtr image, int option, int type);
        [DllImport(Dll)] public static extern bool Save(IntPtr image, [MarshalAs(UnmanagedType.LPWStr)] string filename, int type);
        [DllImport(Dll, EntryPoint = "GetLastImageError")] private static extern IntPtr GetLastImageErrorPtr(IntPtr image);

        public static string GetLastImageError(IntPtr image)
        {
            return Marshal.PtrToStringAnsi(GetLastImageErrorPtr(image));
        }
    }
}
