// Members the ribbon (part 202) calls on Win32: its form's non-client painting and glass, popups, the system
// menu and DPI settings. As elsewhere in this class, on Mono (no user32/gdi32/dwmapi) the calls do nothing
// and answer as Windows does when the feature is off (no composition, no window info).
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int CS_NOCLOSE = 0x0200;
        public const int GCL_STYLE = -26;
        public const int GWLP_WNDPROC = -4;
        public const int ICON_SMALL = 0;
        public const int EM_SETCUEBANNER = 0x1501;
        public const int VK_MENU = 0x12;
        public const int SRCCOPY = 0x00CC0020;
        public const int PRF_CLIENT = 0x00000004;
        public const uint RDW_INVALIDATE = 0x0001, RDW_FRAME = 0x0400;
        public const uint MF_BYCOMMAND = 0x0000, MF_ENABLED = 0x0000, MF_GRAYED = 0x0001;
        public const int TPM_LEFTBUTTON = 0x0000, TPM_RETURNCMD = 0x0100;
        public const uint TME_CANCEL = 0x80000000, TME_NONCLIENT = 0x00000010;
        public const int SC_CONTEXTHELP = 0xF180;
        public const int SM_CXSIZEFRAME = 32, SM_CXPADDEDBORDER = 92;
        public const int SPI_GETANIMATION = 0x0048, SPI_GETMINMETRICS = 0x002B, SPI_SETMINMETRICS = 0x002C, SPI_SETNONCLIENTMETRICS = 0x002A;
        public const int SW_SHOWNORMAL = 1, SW_SHOWMAXIMIZED = 3, SW_MAXIMIZE = 3, SW_MINIMIZE = 6;
        public const uint SWP_NOZORDER = 0x0004, SWP_FRAMECHANGED = 0x0020, SWP_HIDEWINDOW = 0x0080, SWP_NOOWNERZORDER = 0x0200;
        public const int HTNOWHERE = 0, HTCAPTION = 2, HTSYSMENU = 3, HTMINBUTTON = 8, HTMAXBUTTON = 9, HTCLOSE = 20, HTHELP = 21;
        public const int WS_MAXIMIZE = 0x01000000, WS_MINIMIZE = 0x20000000, WS_EX_TOPMOST = 0x00000008, WS_EX_LAYOUTRTL = 0x00400000;
        public const int WS_ACTIVECAPTION = 0x0001;
        public const int DTT_TEXTCOLOR = 1, DTT_GLOWSIZE = 1 << 11, DTT_COMPOSITED = 1 << 13;

        public const int WM_SIZE = 0x0005, WM_SETREDRAW = 0x000B, WM_SETTEXT = 0x000C, WM_GETTEXT = 0x000D, WM_GETTEXTLENGTH = 0x000E,
            WM_CLOSE = 0x0010, WM_SHOWWINDOW = 0x0018, WM_SETTINGCHANGE = 0x001A, WM_ACTIVATEAPP = 0x001C, WM_SETCURSOR = 0x0020,
            WM_GETICON = 0x007F, WM_SETICON = 0x0080, WM_WINDOWPOSCHANGED = 0x0047, WM_NCUAHDRAWCAPTION = 0x00AE, WM_NCUAHDRAWFRAME = 0x00AF,
            WM_NCRBUTTONUP = 0x00A5, WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_SYSKEYDOWN = 0x0104, WM_SYSKEYUP = 0x0105,
            WM_INITMENUPOPUP = 0x0117, WM_UNINITMENUPOPUP = 0x0125, WM_MDIACTIVATE = 0x0222, WM_ENTERSIZEMOVE = 0x0231,
            WM_EXITSIZEMOVE = 0x0232, WM_DWMCOMPOSITIONCHANGED = 0x031E;

        /// <summary>Hit-test results.</summary>
        public static class HT
        {
            public const int TRANSPARENT = -1, NOWHERE = 0, CLIENT = 1, CAPTION = 2;
        }

        /// <summary>System commands.</summary>
        public static class SC
        {
            public const int MINIMIZE = 0xF020, MAXIMIZE = 0xF030, CLOSE = 0xF060, RESTORE = 0xF120;
        }

        /// <summary>ShowWindow commands.</summary>
        public static class SW
        {
            public const int HIDE = 0, SHOWNORMAL = 1, SHOWNOACTIVATE = 4, SHOW = 5;
        }

        /// <summary>SetWindowPos flags.</summary>
        public static class SWP
        {
            public const uint NOSIZE = 0x0001, NOMOVE = 0x0002, NOZORDER = 0x0004, NOACTIVATE = 0x0010, SHOWWINDOW = 0x0040,
                HIDEWINDOW = 0x0080, NOOWNERZORDER = 0x0200;
        }

        /// <summary>SetLayeredWindowAttributes flags.</summary>
        public static class LWA
        {
            public const int COLORKEY = 0x1, ALPHA = 0x2;
        }

        /// <summary>MapVirtualKey translations.</summary>
        public static class MAPVK
        {
            public const int VK_TO_VSC = 0, VSC_TO_VK = 1, VK_TO_CHAR = 2;
        }

        public static partial class WS
        {
            public const uint POPUP = 0x80000000;

            /// <summary>Extended window styles.</summary>
            public static class EX
            {
                public const int TOPMOST = 0x00000008, TOOLWINDOW = 0x00000080, LAYERED = 0x00080000, NOACTIVATE = 0x08000000;
            }
        }

        [Flags]
        public enum DrawTextFormatFlags
        {
            DT_TOP = 0x0, DT_LEFT = 0x0, DT_CENTER = 0x1, DT_RIGHT = 0x2, DT_VCENTER = 0x4, DT_BOTTOM = 0x8, DT_WORDBREAK = 0x10,
            DT_SINGLELINE = 0x20, DT_NOCLIP = 0x100, DT_NOPREFIX = 0x800, DT_RTLREADING = 0x20000, DT_END_ELLIPSIS = 0x8000,
        }

        [Flags]
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020,
            CAPTUREBLT = 0x40000000,
        }

        public enum DWMWINDOWATTRIBUTE : uint
        {
            DWMWA_NCRENDERING_ENABLED = 1,
            DWMWA_CAPTION_BUTTON_BOUNDS = 5,
            DWMWA_EXTENDED_FRAME_BOUNDS = 9,
        }

        public partial struct SIZE
        {
            public SIZE(int cx, int cy) { this.cx = cx; this.cy = cy; }
        }

        public partial struct TRACKMOUSEEVENT
        {
            /// <summary>A structure with its size set, as TrackMouseEvent wants it.</summary>
            public static TRACKMOUSEEVENT CreateInitialized()
                => new TRACKMOUSEEVENT { cbSize = Marshal.SizeOf(typeof(TRACKMOUSEEVENT)) };
        }

        public partial struct RECT
        {
            /// <summary>Moves each edge inwards by its amount.</summary>
            public void Deflate(int left, int top, int right, int bottom)
            {
                this.left += left;
                this.top += top;
                this.right -= right;
                this.bottom -= bottom;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWINFO
        {
            public int cbSize;
            public RECT rcWindow;
            public RECT rcClient;
            public uint dwStyle;
            public uint dwExStyle;
            public uint dwWindowStatus;
            public uint cxWindowBorders;
            public uint cyWindowBorders;
            public ushort atomWindowType;
            public ushort wCreatorVersion;

            /// <summary>A structure with its size set, as GetWindowInfo wants it.</summary>
            public static WINDOWINFO CreateInitialized() => new WINDOWINFO { cbSize = Marshal.SizeOf(typeof(WINDOWINFO)) };
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x, y, cx, cy;
            public uint flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            public RECT windowNewRect;
            public RECT windowOldRect;
            public RECT clientOldRect;
            public IntPtr lppos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MARGINS
        {
            public int cxLeftWidth, cxRightWidth, cyTopHeight, cyBottomHeight;

            public MARGINS(int left, int right, int top, int bottom)
            {
                cxLeftWidth = left; cxRightWidth = right; cyTopHeight = top; cyBottomHeight = bottom;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ANIMATIONINFO
        {
            public int cbSize;
            public int iMinAnimate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MINIMIZEDMETRICS
        {
            public int cbSize;
            public int iWidth;
            public int iHorzGap;
            public int iVertGap;
            public int iArrange;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public int biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public int biCompression;
            public int biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public int biClrUsed;
            public int biClrImportant;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;
            public int bmiColors;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DTTOPTS
        {
            public int dwSize;
            public int dwFlags;
            public int crText;
            public int crBorder;
            public int crShadow;
            public int iTextShadowType;
            public Point ptShadowOffset;
            public int iBorderSize;
            public int iFontPropId;
            public int iColorPropId;
            public int iStateId;
            public bool fApplyOverlay;
            public int iGlowSize;
            public IntPtr pfnDrawTextCallback;
            public IntPtr lParam;
        }

        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) => SendMessage(hWnd, unchecked((int)msg), wParam, lParam);

        /// <summary>A message with a text parameter (EM_SETCUEBANNER); on Mono nothing is sent.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageString(hWnd, msg, wParam, lParam);

        public static IntPtr CallWindowProc(IntPtr prevWndProc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
            => IsMono ? IntPtr.Zero : NativeCallWindowProc(prevWndProc, hWnd, msg, wParam, lParam);

        public static IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
            => IsMono ? IntPtr.Zero : NativeDefWindowProc(hWnd, msg, wParam, lParam);

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int index, IntPtr newLong)
        {
            if (IsMono)
                return IntPtr.Zero;
            return IntPtr.Size == 8 ? NativeSetWindowLongPtr64(hWnd, index, newLong) : new IntPtr(NativeSetWindowLong32(hWnd, index, newLong.ToInt32()));
        }

        public static int GetClassLong(IntPtr hWnd, int index) => IsMono ? 0 : NativeGetClassLong(hWnd, index);

        public static IntPtr GetWindow(IntPtr hWnd, uint cmd) => IsMono ? IntPtr.Zero : NativeGetWindow(hWnd, cmd);

        public static bool GetWindowInfo(IntPtr hWnd, ref WINDOWINFO info) => !IsMono && NativeGetWindowInfo(hWnd, ref info);

        public static int GetWindowThreadProcessId(IntPtr hWnd, ref int processId)
        {
            if (IsMono)
            {
                processId = System.Diagnostics.Process.GetCurrentProcess().Id;
                return 0;
            }
            return NativeGetWindowThreadProcessId(hWnd, ref processId);
        }

        public static bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
        {
            if (!IsMono)
                return NativeMoveWindow(hWnd, x, y, width, height, repaint);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return false;
            c.SetBounds(x, y, width, height);
            return true;
        }

        public static bool RedrawWindow(IntPtr hWnd, IntPtr rectUpdate, IntPtr regionUpdate, uint flags)
        {
            if (!IsMono)
                return NativeRedrawWindow(hWnd, rectUpdate, regionUpdate, flags);
            Control.FromHandle(hWnd)?.Invalidate();
            return true;
        }

        public static IntPtr SetCapture(IntPtr hWnd)
        {
            if (!IsMono)
                return NativeSetCapture(hWnd);
            Control c = Control.FromHandle(hWnd);
            if (c != null)
                c.Capture = true;
            return IntPtr.Zero;
        }

        public static int EnableMenuItem(IntPtr hMenu, uint idEnableItem, uint enable) => IsMono ? -1 : NativeEnableMenuItem(hMenu, idEnableItem, enable);

        public static int TrackPopupMenu(IntPtr hMenu, uint flags, int x, int y, int reserved, IntPtr hWnd, IntPtr rect)
            => IsMono || hMenu == IntPtr.Zero ? 0 : NativeTrackPopupMenu(hMenu, flags, x, y, reserved, hWnd, rect);

        /// <summary>The character (or scan code) of a virtual key; on Mono the key's own character for letters and digits.</summary>
        public static int MapVirtualKey(int code, int mapType)
        {
            if (!IsMono)
                return (int)NativeMapVirtualKey((uint)code, (uint)mapType);
            if (mapType != MAPVK.VK_TO_CHAR)
                return 0;
            return (code >= (int)Keys.A && code <= (int)Keys.Z) || (code >= (int)Keys.D0 && code <= (int)Keys.D9) ? code : 0;
        }

        public static IntPtr CreateRectRgnIndirect(ref RECT rect) => IsMono ? IntPtr.Zero : NativeCreateRectRgnIndirect(ref rect);

        public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn) => IsMono ? 0 : NativeSelectClipRgn(hdc, hrgn);

        public static IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO info, uint usage, IntPtr bits, IntPtr section, uint offset)
            => IsMono ? IntPtr.Zero : NativeCreateDIBSection(hdc, ref info, usage, bits, section, offset);

        public static bool BitBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, TernaryRasterOperations rop)
            => !IsMono && BitBlt(hdc, x, y, width, height, hdcSrc, xSrc, ySrc, unchecked((int)rop));

        public static bool SystemParametersInfo(int action, int param, ref ANIMATIONINFO info, int winIni)
            => !IsMono && NativeSystemParametersInfoAnimation(action, param, ref info, winIni);

        public static bool SystemParametersInfo(int action, int param, ref MINIMIZEDMETRICS metrics, int winIni)
            => !IsMono && NativeSystemParametersInfoMinimized(action, param, ref metrics, winIni);

        public static int DrawThemeTextEx(IntPtr hTheme, IntPtr hdc, int partId, int stateId, string text, int length, int flags, ref RECT rect, ref DTTOPTS options)
            => IsMono ? 0 : NativeDrawThemeTextEx(hTheme, hdc, partId, stateId, text, length, flags, ref rect, ref options);

        /// <summary>Whether desktop composition (glass) is on; never on Mono.</summary>
        public static bool DwmIsCompositionEnabled()
        {
            if (IsMono || Environment.OSVersion.Version.Major < 6)
                return false;
            try
            {
                return NativeDwmIsCompositionEnabled(out bool enabled) == 0 && enabled;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        public static int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS margins)
            => DwmIsCompositionEnabled() ? NativeDwmExtendFrameIntoClientArea(hWnd, ref margins) : -1;

        public static int DwmGetWindowAttribute(IntPtr hWnd, uint attribute, ref RECT value, int size)
            => DwmIsCompositionEnabled() ? NativeDwmGetWindowAttribute(hWnd, attribute, ref value, size) : -1;

        /// <summary>The hit-test result the desktop window manager gives for its caption buttons; HTNOWHERE where it handles nothing.</summary>
        public static int DwmDefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!DwmIsCompositionEnabled())
                return HTNOWHERE;
            return NativeDwmDefWindowProc(hWnd, msg, wParam, lParam, out IntPtr result) ? result.ToInt32() : HTNOWHERE;
        }

        public static bool DisableProcessWindowsGhosting()
        {
            if (!IsMono)
                NativeDisableProcessWindowsGhosting();
            return !IsMono;
        }

        /// <summary>The text of the last Win32 error, without its trailing line break.</summary>
        public static string GetLastErrorStringTrim()
        {
            int code = Marshal.GetLastWin32Error();
            return new System.ComponentModel.Win32Exception(code).Message.Trim();
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr NativeSendMessageString(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
        [DllImport("user32.dll", EntryPoint = "CallWindowProc")]
        private static extern IntPtr NativeCallWindowProc(IntPtr prevWndProc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "DefWindowProc")]
        private static extern IntPtr NativeDefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr NativeSetWindowLongPtr64(IntPtr hWnd, int index, IntPtr newLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int NativeSetWindowLong32(IntPtr hWnd, int index, int newLong);
        [DllImport("user32.dll", EntryPoint = "GetClassLong")]
        private static extern int NativeGetClassLong(IntPtr hWnd, int index);
        [DllImport("user32.dll", EntryPoint = "GetWindow")]
        private static extern IntPtr NativeGetWindow(IntPtr hWnd, uint cmd);
        [DllImport("user32.dll", EntryPoint = "GetWindowInfo")]
        private static extern bool NativeGetWindowInfo(IntPtr hWnd, ref WINDOWINFO info);
        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern int NativeGetWindowThreadProcessId(IntPtr hWnd, ref int processId);
        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool NativeMoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        private static extern bool NativeRedrawWindow(IntPtr hWnd, IntPtr rectUpdate, IntPtr regionUpdate, uint flags);
        [DllImport("user32.dll", EntryPoint = "SetCapture")]
        private static extern IntPtr NativeSetCapture(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
        private static extern int NativeEnableMenuItem(IntPtr hMenu, uint idEnableItem, uint enable);
        [DllImport("user32.dll", EntryPoint = "TrackPopupMenu")]
        private static extern int NativeTrackPopupMenu(IntPtr hMenu, uint flags, int x, int y, int reserved, IntPtr hWnd, IntPtr rect);
        [DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
        private static extern uint NativeMapVirtualKey(uint code, uint mapType);
        [DllImport("user32.dll", EntryPoint = "DisableProcessWindowsGhosting")]
        private static extern void NativeDisableProcessWindowsGhosting();
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        private static extern bool NativeSystemParametersInfoAnimation(int action, int param, ref ANIMATIONINFO info, int winIni);
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        private static extern bool NativeSystemParametersInfoMinimized(int action, int param, ref MINIMIZEDMETRICS metrics, int winIni);
        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgnIndirect")]
        private static extern IntPtr NativeCreateRectRgnIndirect(ref RECT rect);
        [DllImport("gdi32.dll", EntryPoint = "SelectClipRgn")]
        private static extern int NativeSelectClipRgn(IntPtr hdc, IntPtr hrgn);
        [DllImport("gdi32.dll", EntryPoint = "CreateDIBSection")]
        private static extern IntPtr NativeCreateDIBSection(IntPtr hdc, ref BITMAPINFO info, uint usage, IntPtr bits, IntPtr section, uint offset);
        [DllImport("uxtheme.dll", EntryPoint = "DrawThemeTextEx", CharSet = CharSet.Unicode)]
        private static extern int NativeDrawThemeTextEx(IntPtr hTheme, IntPtr hdc, int partId, int stateId, string text, int length, int flags, ref RECT rect, ref DTTOPTS options);
        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int NativeDwmIsCompositionEnabled(out bool enabled);
        [DllImport("dwmapi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
        private static extern int NativeDwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS margins);
        [DllImport("dwmapi.dll", EntryPoint = "DwmGetWindowAttribute")]
        private static extern int NativeDwmGetWindowAttribute(IntPtr hWnd, uint attribute, ref RECT value, int size);
        [DllImport("dwmapi.dll", EntryPoint = "DwmDefWindowProc")]
        private static extern bool NativeDwmDefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr result);
    }
}
