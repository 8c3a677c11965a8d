using System;

namespace C1.Util.Win
{
    // Members the multi-select drop-down (089/157) calls.
    internal static partial class Win32
    {
        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam) => SendMessage(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam);
    }
}
