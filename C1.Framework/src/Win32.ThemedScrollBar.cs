// Win32 members the tile control (104_C1, C1.Win.Tile) calls: display DPI and the visual-styles scroll bar.
// On Mono, where uxtheme is absent, visual styles read as off (IsAppThemed false), so the scroll bar is
// drawn by the control's own code and the theme calls are not reached; they answer "no theme" there.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int LOGPIXELSX = 88;
        public const int LOGPIXELSY = 90;
        public const int WM_ERASEBKGND = 0x0014;

        public partial struct RECT
        {
            public RECT(Rectangle r)
            {
                left = r.Left;
                top = r.Top;
                right = r.Right;
                bottom = r.Bottom;
            }
        }

        internal enum SCROLLBAR
        {
            ARROWBTN = 1, THUMBBTNHORZ = 2, THUMBBTNVERT = 3, LOWERTRACKHORZ = 4, UPPERTRACKHORZ = 5,
            LOWERTRACKVERT = 6, UPPERTRACKVERT = 7, GRIPPERHORZ = 8, GRIPPERVERT = 9, SIZEBOX = 10,
            // The arrow buttons of a horizontal/vertical bar and the horizontal/vertical thumb, as the tile control names them.
            HORZ = ARROWBTN, VERT = ARROWBTN, THUMBRIGHTVERT = THUMBBTNHORZ, THUMBBOTTOMHORZ = THUMBBTNVERT,
        }
        internal enum SCROLLBAR_UPARROW_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }
        internal enum SCROLLBAR_DOWNARROW_STATES { NORMAL = 5, HOT = 6, PRESSED = 7, DISABLED = 8 }
        internal enum SCROLLBAR_LEFTARROW_STATES { NORMAL = 9, HOT = 10, PRESSED = 11, DISABLED = 12 }
        internal enum SCROLLBAR_RIGHTARROW_STATES { NORMAL = 13, HOT = 14, PRESSED = 15, DISABLED = 16 }
        internal enum SCROLLBAR_THUMB_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }
        internal enum SCROLLBAR_LOWERTRACKHORZ_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }
        internal enum SCROLLBAR_UPPERTRACKHORZ_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }
        internal enum SCROLLBAR_LOWERTRACKVERT_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }
        internal enum SCROLLBAR_UPPERTRACKVERT_STATES { NORMAL = 1, HOT = 2, PRESSED = 3, DISABLED = 4 }

        public static bool IsAppThemed() => !IsMono && NativeIsAppThemed();
        public static bool IsThemeActive() => !IsMono && NativeIsThemeActive();
        public static IntPtr OpenThemeData(IntPtr hwnd, string classList)
            => IsMono ? IntPtr.Zero : NativeOpenThemeData(hwnd, classList);
        public static int CloseThemeData(IntPtr hTheme) => IsMono ? 0 : NativeCloseThemeData(hTheme);
        public static int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, IntPtr clipRect)
            => IsMono ? 0 : NativeDrawThemeBackground(hTheme, hdc, partId, stateId, ref rect, clipRect);

        [DllImport("uxtheme.dll", EntryPoint = "IsAppThemed")] private static extern bool NativeIsAppThemed();
        [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")] private static extern bool NativeIsThemeActive();
        [DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode)] private static extern IntPtr NativeOpenThemeData(IntPtr hwnd, string classList);
        [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")] private static extern int NativeCloseThemeData(IntPtr hTheme);
        [DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground")] private static extern int NativeDrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, IntPtr clipRect);
    }
}
