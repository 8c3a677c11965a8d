// Native calls of the input panel (173): ending a mouse capture, and the context-menu message.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int WM_CONTEXTMENU = 0x007B;

        /// <summary>
        /// Ends the mouse capture of the thread's window. On Mono the toolkit ends a capture itself
        /// when the button is released, so there is nothing to end.
        /// </summary>
        public static bool ReleaseCapture() => IsMono ? true : NativeReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")] private static extern bool NativeReleaseCapture();
    }
}
