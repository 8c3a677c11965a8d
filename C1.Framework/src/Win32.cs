// The shared native-methods class. Each member is the user32/gdi32 call on Windows; on Mono, where
// those libraries are absent, a member that a job reaches does the same work with Windows Forms and
// System.Drawing. Other parts add their members in Win32.<Part>.cs beside this file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>True on Mono, where user32 and gdi32 are not there.</summary>
        internal static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        public const int WM_NCPAINT = 0x0085;
        public const int WM_HSCROLL = 0x0114;
        public const int WM_VSCROLL = 0x0115;

        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;
        public const int SB_PAGEUP = 2;
        public const int SB_PAGEDOWN = 3;
        public const int SB_THUMBPOSITION = 4;
        public const int SB_THUMBTRACK = 5;
        public const int SB_TOP = 6;
        public const int SB_BOTTOM = 7;

        public const int DCX_WINDOW = 0x0001;
        public const int LWA_COLORKEY = 0x0001;
        public const int LWA_ALPHA = 0x0002;

        [StructLayout(LayoutKind.Sequential)]
        public partial struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        // Reached only from WM_CTLCOLORLISTBOX, which Windows sends and Mono's Windows Forms does not.
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool NativeSetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        // Mono: the window's control takes the position, size, topmost state and visibility asked for
        // (the layout control's drag cues raise themselves as topmost windows; tooltips show and hide).
        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            if (!IsMono)
                return NativeSetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return false;
            if ((flags & SWP_NOMOVE) == 0)
                c.Location = new Point(x, y);
            if ((flags & SWP_NOSIZE) == 0)
                c.Size = new Size(cx, cy);
            if ((flags & SWP_NOZORDER) == 0)
            {
                if (c is Form f && (hWndInsertAfter == HWND_TOPMOST || hWndInsertAfter == new IntPtr(-2)))
                    f.TopMost = hWndInsertAfter == HWND_TOPMOST; // HWND_TOPMOST / HWND_NOTOPMOST
                else if (hWndInsertAfter == IntPtr.Zero)
                    c.BringToFront(); // HWND_TOP
            }
            if ((flags & SWP_SHOWWINDOW) != 0)
                c.Visible = true;
            else if ((flags & SWP_HIDEWINDOW) != 0)
                c.Visible = false;
            return true;
        }

        #region window device contexts

        // Mono: device contexts handed out, each with the Graphics it belongs to.
        private static readonly Dictionary<IntPtr, Graphics> s_monoDCs = new Dictionary<IntPtr, Graphics>();

        public static IntPtr GetWindowDC(IntPtr hWnd)
            => IsMono ? MonoGetDC(hWnd, true) : NativeGetWindowDC(hWnd);

        public static IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, int flags)
            => IsMono ? MonoGetDC(hWnd, (flags & DCX_WINDOW) != 0) : NativeGetDCEx(hWnd, hrgnClip, flags);

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            if (!IsMono)
                return NativeReleaseDC(hWnd, hDC);
            Graphics g;
            lock (s_monoDCs)
            {
                if (!s_monoDCs.TryGetValue(hDC, out g))
                    return 0;
                s_monoDCs.Remove(hDC);
            }
            g.ReleaseHdc(hDC);
            g.Dispose();
            return 1;
        }

        // A DC of the window (with its frame) or of its client area: Graphics.FromHdc draws on it as on the native one.
        private static IntPtr MonoGetDC(IntPtr hWnd, bool window)
        {
            if (hWnd == IntPtr.Zero)
                return IntPtr.Zero;
            Graphics g = Graphics.FromHwnd(window ? MonoWholeWindow(hWnd) : hWnd);
            IntPtr hdc = g.GetHdc();
            lock (s_monoDCs)
                s_monoDCs[hdc] = g;
            return hdc;
        }

        // Mono's window handle is the client window; the frame is drawn on its whole (outer) window.
        private static IntPtr MonoWholeWindow(IntPtr hWnd)
        {
            Type t = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            object hwnd = t?.GetMethod("ObjectFromHandle", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                ?.Invoke(null, new object[] { hWnd });
            object whole = hwnd == null ? null : t.GetProperty("WholeWindow", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(hwnd);
            return whole is IntPtr p && p != IntPtr.Zero ? p : hWnd;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern IntPtr NativeGetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetDCEx")]
        private static extern IntPtr NativeGetDCEx(IntPtr hWnd, IntPtr hrgnClip, int flags);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hDC);

        #endregion

        #region layered windows

        /// <summary>Sets the opacity (LWA_ALPHA) and/or the transparent color (LWA_COLORKEY) of a layered window.</summary>
        public static bool SetLayeredWindowAttributes(IntPtr hwnd, int crKey, byte bAlpha, int dwFlags)
        {
            if (!IsMono)
                return NativeSetLayeredWindowAttributes(hwnd, crKey, bAlpha, dwFlags);
            // Mono: the window opacity Form.Opacity sets (_NET_WM_WINDOW_OPACITY on X11).
            MethodInfo set = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                ?.GetMethod("SetWindowTransparency", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (set == null || hwnd == IntPtr.Zero)
                return false;
            double opacity = (dwFlags & LWA_ALPHA) != 0 ? bAlpha / 255.0 : 1.0;
            Color key = (dwFlags & LWA_COLORKEY) != 0 ? ColorTranslator.FromWin32(crKey) : Color.Empty;
            set.Invoke(null, new object[] { hwnd, opacity, key });
            return true;
        }

        [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes")]
        private static extern bool NativeSetLayeredWindowAttributes(IntPtr hwnd, int crKey, byte bAlpha, int dwFlags);

        #endregion
    }
}
