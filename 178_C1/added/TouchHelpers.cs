// Small helpers the toolkit's classes call and no part holds, written from their callers: point
// tolerances, the Windows touch keyboard, what the system's touch input supports, the control-chain test
// and the GDI clip-region calls. 234's PointSnap/TouchKeyboardHelper/SystemVersionHelper/CheckControlHelper
// are the earlier editions. On Mono (no user32/gdi32) the system answers "not available".
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal static class PointHelper
    {
        public static bool AreEqual(Point a, Point b) => a == b;

        public static bool IsSamePoint(Point a, Point b) => a == b;

        /// <summary>Within the system's double-click box: two taps there make a double tap.</summary>
        public static bool NearPoint(Point a, Point b)
            => Math.Abs(a.X - b.X) <= SystemInformation.DoubleClickSize.Width && Math.Abs(a.Y - b.Y) <= SystemInformation.DoubleClickSize.Height;

        /// <summary>Within the double-click box: a press that stays there is a hold.</summary>
        public static bool IsNear(Point a, Point b) => NearPoint(a, b);

        /// <summary>Within the system's drag box: a pointer that has not left it has not started a manipulation.</summary>
        public static bool a(Point position, Point start)
            => Math.Abs(position.X - start.X) < SystemInformation.DragSize.Width && Math.Abs(position.Y - start.Y) < SystemInformation.DragSize.Height;
    }

    internal static class TouchKeyboard
    {
        private static IntPtr GetHandle() => Win32.IsMono ? IntPtr.Zero : Win32.FindWindow("IPTip_Main_Window", "");

        /// <summary>True while the touch keyboard window is shown and enabled.</summary>
        public static bool IsAvailable()
        {
            IntPtr hwnd = GetHandle();
            return hwnd != IntPtr.Zero && Win32.IsWindowEnabled(hwnd) && Win32.IsWindowVisible(hwnd);
        }

        /// <summary>The touch keyboard's screen bounds; empty when it is not running.</summary>
        public static Rectangle GetCurrentKeyboardBounds()
        {
            IntPtr hwnd = GetHandle();
            if (hwnd == IntPtr.Zero)
                return Rectangle.Empty;
            Win32.tagRECT rect;
            Win32.GetWindowRect(hwnd, out rect);
            return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
        }
    }

    internal static class TouchSupport
    {
        private static bool IsWindows(int major, int minor)
            => !Win32.IsMono && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(major, minor);

        /// <summary>WM_POINTER input: Windows 8 and later.</summary>
        public static bool IsPointerInputAvailable() => IsWindows(6, 2);

        /// <summary>The touch message filter works on pointer input.</summary>
        public static bool IsEnabled() => IsPointerInputAvailable();

        /// <summary>The magnification API: Windows 7 and later.</summary>
        public static bool IsSupportMagnifier() => IsWindows(6, 1);
    }

    /// <summary>GDI clip-region calls (C1.Util.Win.Win32 keeps a DC's clip itself on Mono).</summary>
    internal static class NativeGdi
    {
        public static IntPtr CreateRectRgn(int left, int top, int right, int bottom) => Win32.CreateRectRgn(left, top, right, bottom);

        /// <summary>1 with a clip region, 0 without, -1 on failure.</summary>
        public static int GetClipRgn(IntPtr hdc, IntPtr region) => Win32.GetClipRgn(hdc, region);

        public static int ExtSelectClipRgn(IntPtr hdc, IntPtr region, int mode) => Win32.ExtSelectClipRgn(hdc, region, mode);
    }
}

namespace C1.Win.TouchToolKit.Common
{
    internal static class CommonHelpers
    {
        /// <summary>True when a descendant of the parent is of the type (or derives from it).</summary>
        internal static bool IsControlInChain(Control parent, Type type)
        {
            if (parent == null)
                return false;
            foreach (Control control in parent.Controls)
            {
                if (type.IsAssignableFrom(control.GetType()))
                    return true;
                if (control.HasChildren && IsControlInChain(control, type))
                    return true;
            }
            return false;
        }
    }
}
