// Win32 members the print library's GDI layer (217's src/FenleVel/GraphicsUtils.cs: GdiDc, the screen and metafile
// helpers) calls: pens, lines, paths, frames, focus rectangles, text drawn into a rectangle, clip-region modes, window
// walking, WM_PRINT, device capabilities. On Mono, where gdi32/user32 are absent, the drawing calls draw nothing and
// answer 0 (or a null handle); nothing of the library's jobs reaches them there. Win32 has a Rectangle method (the GDI
// call) from here on, so the drawing rectangle is written System.Drawing.Rectangle inside Win32.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int RGN_AND = 1;
        public const int RGN_COPY = 5;
        public const uint GW_HWNDNEXT = 2;
        public const uint GW_CHILD = 5;
        public const int WM_PRINT = 0x0317;
        public const int PRF_NONCLIENT = 0x02;
        public const int PRF_ERASEBKGND = 0x08;
        public const int PRF_OWNED = 0x20;

        /// <summary>Background modes of SetBkMode.</summary>
        public enum BkMode
        {
            TRANSPARENT = 1,
            OPAQUE = 2,
        }

        /// <summary>GetDeviceCaps indexes the GDI layer reads.</summary>
        public enum DeviceCaps
        {
            HORZSIZE = 4,
            VERTSIZE = 6,
            HORZRES = 8,
            VERTRES = 10,
            LOGPIXELSX = 88,
            LOGPIXELSY = 90,
            DESKTOPVERTRES = 117,
            DESKTOPHORZRES = 118,
        }

        /// <summary>DrawText's format flags.</summary>
        [Flags]
        public enum DrawTextFormat : uint
        {
            DT_TOP = 0x0, DT_LEFT = 0x0, DT_CENTER = 0x1, DT_RIGHT = 0x2, DT_VCENTER = 0x4, DT_BOTTOM = 0x8,
            DT_WORDBREAK = 0x10, DT_SINGLELINE = 0x20, DT_CALCRECT = 0x400, DT_NOPREFIX = 0x800,
        }

        public static int DrawText(IntPtr hdc, string text, int length, ref RECT rect, uint format)
            => DrawText(hdc, text, length, ref rect, unchecked((int)format));

        public static int FillRect(IntPtr hdc, ref RECT rect, IntPtr hbr) => IsMono ? 0 : NativeFillRect(hdc, ref rect, hbr);

        public static int FrameRect(IntPtr hdc, ref RECT rect, IntPtr hbr) => IsMono ? 0 : NativeFrameRect(hdc, ref rect, hbr);

        public static bool DrawFocusRect(IntPtr hdc, ref RECT rect) => !IsMono && NativeDrawFocusRect(hdc, ref rect);

        public static IntPtr CreatePen(int style, int width, int color) => IsMono ? IntPtr.Zero : NativeCreatePen(style, width, color);

        public static bool MoveToEx(IntPtr hdc, int x, int y, ref POINT previous) => !IsMono && NativeMoveToEx(hdc, x, y, ref previous);

        public static bool LineTo(IntPtr hdc, int x, int y) => !IsMono && NativeLineTo(hdc, x, y);

        public static bool Ellipse(IntPtr hdc, int left, int top, int right, int bottom) => !IsMono && NativeEllipse(hdc, left, top, right, bottom);

        public static bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom) => !IsMono && NativeRectangle(hdc, left, top, right, bottom);

        public static bool BeginPath(IntPtr hdc) => !IsMono && NativeBeginPath(hdc);

        public static int SaveDC(IntPtr hdc) => IsMono ? 0 : NativeSaveDC(hdc);

        public static bool RestoreDC(IntPtr hdc, int savedDc) => !IsMono && NativeRestoreDC(hdc, savedDc);

        public static bool EndPath(IntPtr hdc) => !IsMono && NativeEndPath(hdc);

        public static bool CloseFigure(IntPtr hdc) => !IsMono && NativeCloseFigure(hdc);

        public static IntPtr PathToRegion(IntPtr hdc) => IsMono ? IntPtr.Zero : NativePathToRegion(hdc);

        public static bool ArcTo(IntPtr hdc, int left, int top, int right, int bottom, int xr1, int yr1, int xr2, int yr2)
            => !IsMono && NativeArcTo(hdc, left, top, right, bottom, xr1, yr1, xr2, yr2);

        public static IntPtr SetEnhMetaFileBits(uint size, byte[] bits) => IsMono ? IntPtr.Zero : NativeSetEnhMetaFileBits(size, bits);

        public static bool GetClientRect(IntPtr hWnd, ref RECT rect)
        {
            if (IsMono)
            {
                System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(hWnd);
                rect = control == null ? new RECT() : new RECT(0, 0, control.ClientSize.Width, control.ClientSize.Height);
                return control != null;
            }
            return NativeGetClientRect(hWnd, ref rect);
        }

        /// <summary>
        /// The screen's sizes GetDeviceCaps answers on Mono (<paramref name="g"/> measures at the screen's resolution):
        /// the primary screen's pixels (reported and desktop alike) and its millimetres at that resolution; 0 for other
        /// indexes.
        /// </summary>
        private static int MonoScreenDeviceCaps(System.Drawing.Graphics g, int index)
        {
            System.Drawing.Size pixels = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;
            switch (index)
            {
                case (int)DeviceCaps.HORZRES:
                case (int)DeviceCaps.DESKTOPHORZRES:
                    return pixels.Width;
                case (int)DeviceCaps.VERTRES:
                case (int)DeviceCaps.DESKTOPVERTRES:
                    return pixels.Height;
                case (int)DeviceCaps.HORZSIZE:
                    return (int)Math.Round(pixels.Width * 25.4 / g.DpiX);
                case (int)DeviceCaps.VERTSIZE:
                    return (int)Math.Round(pixels.Height * 25.4 / g.DpiY);
                default:
                    return 0;
            }
        }

        [DllImport("user32.dll", EntryPoint = "FrameRect")] private static extern int NativeFrameRect(IntPtr hdc, ref RECT rect, IntPtr hbr);
        [DllImport("user32.dll", EntryPoint = "DrawFocusRect")] private static extern bool NativeDrawFocusRect(IntPtr hdc, ref RECT rect);
        [DllImport("user32.dll", EntryPoint = "GetClientRect")] private static extern bool NativeGetClientRect(IntPtr hWnd, ref RECT rect);
        [DllImport("gdi32.dll", EntryPoint = "CreatePen")] private static extern IntPtr NativeCreatePen(int style, int width, int color);
        [DllImport("gdi32.dll", EntryPoint = "MoveToEx")] private static extern bool NativeMoveToEx(IntPtr hdc, int x, int y, ref POINT previous);
        [DllImport("gdi32.dll", EntryPoint = "LineTo")] private static extern bool NativeLineTo(IntPtr hdc, int x, int y);
        [DllImport("gdi32.dll", EntryPoint = "Ellipse")] private static extern bool NativeEllipse(IntPtr hdc, int left, int top, int right, int bottom);
        [DllImport("gdi32.dll", EntryPoint = "Rectangle")] private static extern bool NativeRectangle(IntPtr hdc, int left, int top, int right, int bottom);
        [DllImport("gdi32.dll", EntryPoint = "BeginPath")] private static extern bool NativeBeginPath(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "SaveDC")] private static extern int NativeSaveDC(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "RestoreDC")] private static extern bool NativeRestoreDC(IntPtr hdc, int savedDc);
        [DllImport("gdi32.dll", EntryPoint = "EndPath")] private static extern bool NativeEndPath(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "CloseFigure")] private static extern bool NativeCloseFigure(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "PathToRegion")] private static extern IntPtr NativePathToRegion(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "ArcTo")] private static extern bool NativeArcTo(IntPtr hdc, int left, int top, int right, int bottom, int xr1, int yr1, int xr2, int yr2);
        [DllImport("gdi32.dll", EntryPoint = "SetEnhMetaFileBits")] private static extern IntPtr NativeSetEnhMetaFileBits(uint size, byte[] bits);
    }
}
