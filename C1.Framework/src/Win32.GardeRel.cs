// Win32 members the theme designer (080_GardeRel) calls. On Mono, where user32 is absent, they
// take a managed path.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>Mono: a WinForms window has no native parent to change, so nothing is done.</summary>
        public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
            => IsMono ? IntPtr.Zero : NativeSetParent(hWndChild, hWndNewParent);

        /// <summary>Mono: there is no clipboard viewer chain, so the window joins none and gets no WM_DRAWCLIPBOARD.</summary>
        public static IntPtr SetClipboardViewer(IntPtr hWndNewViewer)
            => IsMono ? IntPtr.Zero : NativeSetClipboardViewer(hWndNewViewer);

        /// <summary>Mono: the window joined no clipboard viewer chain, so there is none to leave.</summary>
        public static bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext)
            => IsMono ? true : NativeChangeClipboardChain(hWndRemove, hWndNewNext);

        /// <summary>A DC of the window's client area, or of the screen for IntPtr.Zero; free it with ReleaseDC.</summary>
        public static IntPtr GetDC(IntPtr hWnd)
        {
            if (!IsMono)
                return NativeGetDC(hWnd);
            Graphics g = Graphics.FromHwnd(hWnd);
            IntPtr hdc = g.GetHdc();
            lock (s_monoDCs)
                s_monoDCs[hdc] = g;
            return hdc;
        }

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr NativeSetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "SetClipboardViewer")]
        private static extern IntPtr NativeSetClipboardViewer(IntPtr hWndNewViewer);

        [DllImport("user32.dll", EntryPoint = "ChangeClipboardChain")]
        private static extern bool NativeChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr NativeGetDC(IntPtr hWnd);
    }
}
