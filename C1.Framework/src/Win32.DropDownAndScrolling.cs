// Win32 members the grid (204_C1, C1.Win.TrueDBGrid) calls: its drop-down window's styles and messages, the
// editor's edit-control messages, scrolling of the grid's pixels and the column-resize line. On Mono, where
// user32/gdi32 are absent, a member a job reaches does the same work with Windows Forms (ScrollWindowEx
// invalidates the window, DrawReversibleLine draws through ControlPaint, SetWindowText sets Text); the drag
// image's bitmap calls (column drag) answer "nothing done" there.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int HTCLIENT = 1;
        public const int HTLEFT = 10;
        public const int HTRIGHT = 11;
        public const int HTTOP = 12;
        public const int HTTOPLEFT = 13;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOM = 15;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;

        public const int EM_SETRECT = 0x00B3;
        public const int EM_GETLINECOUNT = 0x00BA;
        public const int EM_LINEFROMCHAR = 0x00C9;

        public const uint SW_SCROLLCHILDREN = 0x0001;
        public const uint SW_INVALIDATE = 0x0002;

        /// <summary>Window messages the grid's drop-down handles.</summary>
        public static class WM
        {
            public const int SETFOCUS = 0x0007;
            public const int ACTIVATEAPP = 0x001C;
            public const int CANCELMODE = 0x001F;
            public const int MOUSEACTIVATE = 0x0021;
            public const int NCCALCSIZE = 0x0083;
            public const int NCHITTEST = 0x0084;
            public const int NCPAINT = 0x0085;
            public const int NCACTIVATE = 0x0086;
            public const int SYSCOMMAND = 0x0112;
        }

        public static partial class WS
        {
            public const int SIZEBOX = 0x00040000;
            public const int CLIPCHILDREN = 0x02000000;
            public const int CLIPSIBLINGS = 0x04000000;
            public const int CHILD = 0x40000000;
        }

        public static class WSEX
        {
            public const int TOPMOST = 0x00000008;
            public const int TOOLWINDOW = 0x00000080;
        }

        public static class CS
        {
            public const int SAVEBITS = 0x00000800;
            public const int DROPSHADOW = 0x00020000;
        }

        public static class WA_FLAGS
        {
            public const int INACTIVE = 0;
            public const int ACTIVE = 1;
        }

        public static class MA_FLAGS
        {
            public const int NOACTIVATE = 3;
        }

        public partial struct RECT
        {
            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public static RECT FromXYWH(int x, int y, int width, int height) => new RECT(x, y, x + width, y + height);

            public void Deflate(int width, int height)
            {
                left += width;
                right -= width;
                top += height;
                bottom -= height;
            }
        }

        public static int LOWORD(int value) => value & 0xFFFF;
        public static int HIWORD(int value) => (value >> 16) & 0xFFFF;

        /// <summary>Sets a window value given as an int (a style); see SetWindowLong(IntPtr, int, IntPtr).</summary>
        public static int SetWindowLong(IntPtr hWnd, int index, int value) => SetWindowLong(hWnd, index, (IntPtr)value).ToInt32();

        /// <summary>A message with a rectangle (EM_SETRECT); Mono's text boxes keep their own layout, and the box is
        /// redrawn whole, as EM_SETRECT redraws it (Mono redraws a changed line of a right-aligned multiline box only
        /// from the change on, which left the start of the old text standing).</summary>
        public static IntPtr SendMessageRect(IntPtr hWnd, int msg, IntPtr wParam, ref RECT lParam)
        {
            if (IsMono && msg == EM_SETRECT)
                Control.FromHandle(hWnd)?.Invalidate();
            return SendMessage(hWnd, msg, wParam, ref lParam);
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Auto)]
        private static extern bool NativeSetWindowText(IntPtr hWnd, string text);

        public static bool SetWindowText(IntPtr hWnd, string text)
        {
            if (!IsMono)
                return NativeSetWindowText(hWnd, text);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return false;
            c.Text = text;
            return true;
        }

        [DllImport("user32.dll", EntryPoint = "ScrollWindowEx")]
        private static extern int NativeScrollWindowEx(IntPtr hWnd, int dx, int dy, ref RECT scroll, ref RECT clip, IntPtr hrgnUpdate, ref RECT update, uint flags);

        /// <summary>Moves the window's pixels in <paramref name="scroll"/>; on Mono the rectangle is invalidated
        /// (drawn again at the new offsets) and child controls are moved with SW_SCROLLCHILDREN.</summary>
        public static int ScrollWindowEx(IntPtr hWnd, int dx, int dy, ref RECT scroll, ref RECT clip, IntPtr hrgnUpdate, ref RECT update, uint flags)
        {
            if (!IsMono)
                return NativeScrollWindowEx(hWnd, dx, dy, ref scroll, ref clip, hrgnUpdate, ref update, flags);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return 0;
            System.Drawing.Rectangle r = System.Drawing.Rectangle.FromLTRB(scroll.left, scroll.top, scroll.right, scroll.bottom);
            if ((flags & SW_SCROLLCHILDREN) != 0)
                foreach (Control child in c.Controls)
                    if (r.IntersectsWith(child.Bounds))
                        child.Location = new Point(child.Left + dx, child.Top + dy);
            update = scroll;
            c.Invalidate(r);
            return 2; // SIMPLEREGION
        }

        /// <summary>Draws (or, drawn again, removes) an inverted line between two client points of <paramref name="c"/>.</summary>
        public static void DrawReversibleLine(Control c, Point p1, Point p2)
        {
            ControlPaint.DrawReversibleLine(c.PointToScreen(p1), c.PointToScreen(p2), c.BackColor);
        }

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
        private static extern IntPtr NativeCreateCompatibleBitmap(IntPtr hdc, int width, int height);

        public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height)
            => IsMono ? IntPtr.Zero : NativeCreateCompatibleBitmap(hdc, width, height);

        public static bool BitBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, uint rop)
            => !IsMono && BitBlt(hdc, x, y, width, height, hdcSrc, xSrc, ySrc, unchecked((int)rop));

        public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
            => SetWindowPos(hWnd, new IntPtr(hWndInsertAfter), x, y, cx, cy, flags);
    }

    /// <summary>Window messages the grid's editor sends.</summary>
    internal enum WindowMessages
    {
        WM_CHAR = 0x0102,
        WM_IME_CHAR = 0x0286
    }

    /// <summary>Window messages the grid's masked text box handles.</summary>
    internal static class WM
    {
        public const int PASTE = 0x0302;
    }
}
