// Win32 members the command library (111_C1Win: menus, toolbars, docking tabs) calls. On Mono, where
// user32/gdi32 are absent, the ones its menus and toolbars reach take a managed path: popups are shown
// without animation or layered shadow, the window under a point is found among the open forms, and the
// system menu, keyboard layout and monitor DPI report nothing (callers fall back to their defaults).
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const byte AC_SRC_OVER = 0x00;
        public const byte AC_SRC_ALPHA = 0x01;
        public const int AW_HIDE = 0x00010000;
        public const int AW_ACTIVATE = 0x00020000;
        public const int CS_SAVEBITS = 0x0800;
        public const int HTTRANSPARENT = -1;
        public const int MA_NOACTIVATE = 3;
        public const uint MONITOR_DEFAULTTONEAREST = 2;
        public const int SC_SIZE = 0xF000;
        public const int SC_MOVE = 0xF010;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_NEXTWINDOW = 0xF040;
        public const int SC_RESTORE = 0xF120;
        public const uint SPI_GETNONCLIENTMETRICS = 0x0029;
        public const int SW_HIDE = 0;
        public const int SW_SHOWNOACTIVATE = 4;
        public const uint TME_LEAVE = 0x00000002;
        public const int ULW_ALPHA = 0x00000002;
        public const string WC_TOOLTIP = "tooltips_class32";
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_MOUSEACTIVATE = 0x0021;
        public const int WM_NCACTIVATE = 0x0086;
        public const int WS_POPUP = unchecked((int)0x80000000);
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_LAYERED = 0x00080000;
        public const int WS_EX_NOACTIVATE = 0x08000000;

        // SetWindowPos flags as the command library names them (plain values, so calls with 0 stay unambiguous).
        public static class SWP_FLAGS
        {
            public const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010,
                SWP_SHOWWINDOW = 0x0040, SWP_HIDEWINDOW = 0x0080;
        }

        public enum MONITOR_DPI_TYPE { MDT_EFFECTIVE_DPI = 0, MDT_ANGULAR_DPI = 1, MDT_RAW_DPI = 2 }

        [StructLayout(LayoutKind.Sequential)]
        public partial struct SIZE
        {
            public int cx;
            public int cy;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        [StructLayout(LayoutKind.Sequential)]
        public partial struct TRACKMOUSEEVENT
        {
            public int cbSize;
            public uint dwFlags;
            public IntPtr hwndTrack;
            public uint dwHoverTime;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct NCLOGFONT
        {
            public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
            public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct NONCLIENTMETRICS
        {
            public uint cbSize;
            public int iBorderWidth, iScrollWidth, iScrollHeight, iCaptionWidth, iCaptionHeight;
            public NCLOGFONT lfCaptionFont;
            public int iSmCaptionWidth, iSmCaptionHeight;
            public NCLOGFONT lfSmCaptionFont;
            public int iMenuWidth, iMenuHeight;
            public NCLOGFONT lfMenuFont, lfStatusFont, lfMessageFont;
        }


        [DllImport("user32.dll", EntryPoint = "AnimateWindow")]
        private static extern bool NativeAnimateWindow(IntPtr hWnd, int time, uint flags);

        // Mono: no animation; the window is shown (or hidden for AW_HIDE) at once.
        public static bool AnimateWindow(IntPtr hWnd, int time, uint flags)
        {
            if (!IsMono)
                return NativeAnimateWindow(hWnd, time, flags);
            Control c = Control.FromHandle(hWnd);
            if (c != null)
                c.Visible = (flags & AW_HIDE) == 0;
            return c != null;
        }

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        private static extern IntPtr NativeCreateCompatibleDC(IntPtr hdc);

        public static IntPtr CreateCompatibleDC(IntPtr hdc) => IsMono ? IntPtr.Zero : NativeCreateCompatibleDC(hdc);

        [DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow")]
        private static extern bool NativeUpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        // Mono: no layered windows; the window keeps its own painting.
        public static bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags)
            => !IsMono && NativeUpdateLayeredWindow(hwnd, hdcDst, ref pptDst, ref psize, hdcSrc, ref pprSrc, crKey, ref pblend, dwFlags);

        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        private static extern IntPtr NativeWindowFromPoint(POINT pt);

        // Mono: the last-opened visible form that contains the screen point.
        public static IntPtr WindowFromPoint(POINT pt)
        {
            if (!IsMono)
                return NativeWindowFromPoint(pt);
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form f = Application.OpenForms[i];
                if (f.Visible && f.Bounds.Contains(pt.x, pt.y))
                    return f.Handle;
            }
            return IntPtr.Zero;
        }

        [DllImport("user32.dll", EntryPoint = "TrackMouseEvent")]
        private static extern bool NativeTrackMouseEvent(ref TRACKMOUSEEVENT tme);

        // Mono: Windows Forms raises MouseLeave itself.
        public static bool TrackMouseEvent(ref TRACKMOUSEEVENT tme) => IsMono || NativeTrackMouseEvent(ref tme);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        private static extern bool NativeSystemParametersInfo(uint action, uint param, ref NONCLIENTMETRICS ncm, uint winIni);

        public static bool SystemParametersInfo(uint action, uint param, ref NONCLIENTMETRICS ncm, uint winIni)
            => !IsMono && NativeSystemParametersInfo(action, param, ref ncm, winIni);

        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr NativeGetSystemMenu(IntPtr hWnd, bool revert);

        public static IntPtr GetSystemMenu(IntPtr hWnd, bool revert) => IsMono ? IntPtr.Zero : NativeGetSystemMenu(hWnd, revert);

        [DllImport("user32.dll", EntryPoint = "GetMenuString", CharSet = CharSet.Auto)]
        private static extern int NativeGetMenuString(IntPtr hMenu, uint idItem, StringBuilder text, int maxCount, uint flag);

        public static int GetMenuString(IntPtr hMenu, uint idItem, StringBuilder text, int maxCount, uint flag)
            => IsMono ? 0 : NativeGetMenuString(hMenu, idItem, text, maxCount, flag);

        [DllImport("user32.dll", EntryPoint = "LoadBitmap")]
        private static extern IntPtr NativeLoadBitmap(IntPtr hInstance, IntPtr name);

        // Mono: the system glyph drawn black on white: OBM_CHECK (32760) a check mark, OBM_MNARROW
        // (32739) a right-pointing arrow, OBM_COMBO (32738) a down-pointing arrow.
        public static IntPtr LoadBitmap(IntPtr hInstance, IntPtr resId)
        {
            if (!IsMono)
                return NativeLoadBitmap(hInstance, resId);
            using (var bmp = new Bitmap(13, 13))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    switch (resId.ToInt32())
                    {
                        case 32760:
                            g.DrawLines(Pens.Black, new[] { new Point(3, 6), new Point(5, 8), new Point(9, 3) });
                            g.DrawLines(Pens.Black, new[] { new Point(3, 7), new Point(5, 9), new Point(9, 4) });
                            break;
                        case 32739:
                            g.FillPolygon(Brushes.Black, new[] { new Point(4, 2), new Point(8, 6), new Point(4, 10) });
                            break;
                        case 32738:
                            g.FillPolygon(Brushes.Black, new[] { new Point(2, 4), new Point(10, 4), new Point(6, 8) });
                            break;
                    }
                }
                return bmp.GetHbitmap();
            }
        }

        [DllImport("user32.dll", EntryPoint = "GetKeyboardLayout")]
        private static extern IntPtr NativeGetKeyboardLayout(IntPtr threadId);

        public static IntPtr GetKeyboardLayout(IntPtr threadId) => IsMono ? IntPtr.Zero : NativeGetKeyboardLayout(threadId);

        [DllImport("user32.dll", EntryPoint = "ToUnicodeEx", CharSet = CharSet.Unicode)]
        private static extern int NativeToUnicodeEx(uint virtKey, uint scanCode, byte[] keyState, StringBuilder buff, int buffSize, uint flags, IntPtr hkl);

        // Mono: no keyboard-layout translation; reports no character.
        public static int ToUnicodeEx(uint virtKey, uint scanCode, byte[] keyState, StringBuilder buff, int buffSize, uint flags, IntPtr hkl)
            => IsMono ? 0 : NativeToUnicodeEx(virtKey, scanCode, keyState, buff, buffSize, flags, hkl);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint flags);

        [DllImport("shcore.dll")]
        public static extern int GetDpiForMonitor(IntPtr hmonitor, MONITOR_DPI_TYPE dpiType, out int dpiX, out int dpiY);

        public partial struct RECT
        {
            public System.Drawing.Rectangle ToRectangle() => System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
        }

        [DllImport("user32.dll")]
        public static extern int GetSysColor(int index);

        public static IntPtr CreateIC(string driver, string device, IntPtr output, IntPtr devMode)
            => IsMono ? IntPtr.Zero : NativeCreateICDevice(driver, device, output, devMode);

        [DllImport("gdi32.dll", EntryPoint = "CreateIC", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeCreateICDevice(string driver, string device, IntPtr output, IntPtr devMode);
    }
}
