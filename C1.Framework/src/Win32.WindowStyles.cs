// Win32 members the theme designer's preview forms and preview message filter (080_GardeRel) call: the window
// styles of the filter's hint window, the mouse-leave message it handles, and the window-update lock the preview
// forms take while they rearrange their docks. On Mono, where user32 is absent, no window is locked.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int WM_MOUSELEAVE = 0x02A3;

        [Flags]
        public enum WindowStyles
        {
            WS_POPUP = unchecked((int)0x80000000)
        }

        [Flags]
        public enum WindowStylesEx
        {
            WS_EX_TOPMOST = 0x00000008,
            WS_EX_TOOLWINDOW = 0x00000080
        }

        /// <summary>Locks drawing in the window (IntPtr.Zero unlocks); Mono: nothing is locked, false.</summary>
        public static bool LockWindowUpdate(IntPtr hWndLock)
            => !IsMono && NativeLockWindowUpdate(hWndLock);

        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        private static extern bool NativeLockWindowUpdate(IntPtr hWndLock);
    }
}
