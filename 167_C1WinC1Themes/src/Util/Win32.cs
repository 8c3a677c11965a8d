// The three user32 members the theme picker calls (the shared Win32 class is in no project yet).
// They are reached only from WM_CTLCOLORLISTBOX, which Windows sends; Mono's WinForms does not.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static class Win32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
