using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    // Members the expression editor's text box (225) calls. On Mono (no user32) the character under
    // a point is found from the text box's own character positions, and a format range reports the
    // whole range as fitting.
    internal static partial class Win32
    {
        public const int EM_CHARFROMPOS = 0x00D7;
        public const int EM_FORMATRANGE = 0x0400 + 57;
        public const int SC_KEYMENU = 0xF100;

        public partial struct POINT
        {
            public POINT(Point pt) { x = pt.X; y = pt.Y; }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CHARRANGE { public int cpMin; public int cpMax; }

        [StructLayout(LayoutKind.Sequential)]
        public struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref POINT lParam)
        {
            if (!IsMono)
                return NativeSendMessagePoint(hWnd, msg, (IntPtr)wParam, ref lParam);
            if (msg != EM_CHARFROMPOS || !(Control.FromHandle(hWnd) is TextBoxBase tb))
                return IntPtr.Zero;
            // The nearest character: the last one on the point's line that starts left of the point.
            string text = tb.Text;
            int line = -1, best = 0;
            for (int i = 0; i < text.Length; i++)
            {
                Point p = tb.GetPositionFromCharIndex(i);
                if (p.Y > lParam.y)
                    break;
                if (p.Y != line) { line = p.Y; best = i; }
                if (p.X <= lParam.x) best = i;
            }
            return (IntPtr)best;
        }

        /// <summary>Formats the range for the given device (EM_FORMATRANGE); returns the index after the last character that fits.</summary>
        public static int FormatRange(IntPtr hWnd, ref FORMATRANGE fr)
        {
            if (IsMono)
                return fr.chrg.cpMax;
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(fr));
            try
            {
                Marshal.StructureToPtr(fr, p, false);
                int result = (int)NativeSendMessage(hWnd, EM_FORMATRANGE, (IntPtr)1, p);
                NativeSendMessage(hWnd, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")] private static extern IntPtr NativeSendMessagePoint(IntPtr hWnd, int msg, IntPtr wParam, ref POINT lParam);
    }
}
