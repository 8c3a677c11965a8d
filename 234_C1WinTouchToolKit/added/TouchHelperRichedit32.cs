namespace C1.Win.TouchToolKit {
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Rich edit messages and structures used to render a RichTextBox's text into a device context
    /// (Windows rich edit control only).
    /// </summary>
    internal static class TouchHelperRichedit32 {
        public const int EM_FORMATRANGE = 0x0439;   // WM_USER + 57
        public const int EM_GETSCROLLPOS = 0x04DD;  // WM_USER + 221

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT {
            public int Left, Top, Right, Bottom;

            public RECT(int left, int top, int right, int bottom) {
                Left = left; Top = top; Right = right; Bottom = bottom;
            }

            public RECT(Rectangle r) : this(r.Left, r.Top, r.Right, r.Bottom) {
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CHARRANGE {
            public int cpMin, cpMax;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FORMATRANGE {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, ref Point lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, ref FORMATRANGE lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
