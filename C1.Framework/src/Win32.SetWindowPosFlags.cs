// SetWindowPos flags and insert-after handles named by the layout control's drag cues (094_C1).
using System;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOACTIVATE = 0x0010;
        public const uint SWP_SHOWWINDOW = 0x0040;

        public static class SWP_HWND
        {
            public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        }
    }
}
