// Win32 members the rules manager (099_C1WinRulesManager, Util.HighDpi) calls to read the display DPI.
// On Mono, where gdi32 is absent, they take a managed path: no information context, and the DPI of a
// screen-compatible GDI+ surface.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal enum DeviceCap
    {
        LOGPIXELSX = 88,
        LOGPIXELSY = 90,
        PHYSICALOFFSETX = 112, PHYSICALOFFSETY = 113,
    }

    internal static partial class Win32
    {
        public static IntPtr CreateIC(string driver, IntPtr device, IntPtr output, IntPtr devMode)
            => IsMono ? IntPtr.Zero : NativeCreateIC(driver, device, output, devMode);

        // Mono: a DC handed out by GetDC (a reference DC freed with DeleteDC, as 217's C1PrintController does) is released.
        public static bool DeleteDC(IntPtr hdc) => IsMono ? ReleaseDC(IntPtr.Zero, hdc) >= 0 : NativeDeleteDC(hdc);

        public static int GetDeviceCaps(IntPtr hdc, int index)
        {
            if (!IsMono)
                return NativeGetDeviceCaps(hdc, index);
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
                return index == (int)DeviceCap.LOGPIXELSY ? (int)g.DpiY : index == (int)DeviceCap.LOGPIXELSX ? (int)g.DpiX : MonoScreenDeviceCaps(g, index); // the screen's sizes: Win32.Gdi.cs
        }

        [DllImport("gdi32.dll", EntryPoint = "CreateIC", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeCreateIC(string driver, IntPtr device, IntPtr output, IntPtr devMode);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool NativeDeleteDC(IntPtr hdc);
    }
}
