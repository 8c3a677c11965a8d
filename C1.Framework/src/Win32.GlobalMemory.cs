// Win32 members the FlexViewer pane (065_C1, C1.Win.FlexViewer) calls: the global memory of a printer's DEVMODE
// (PrinterSettings.GetHdevmode), which it reads to make the print job's print ticket.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalFree(IntPtr hMem);
    }
}
