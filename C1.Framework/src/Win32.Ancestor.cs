// Native members the calendar's drop-down list (240_C1, ListPickerPopupForm) calls; on Mono each
// answers from Windows Forms.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        private const uint GA_ROOT = 2;

        /// <summary>The window's ancestor; on Mono the top-level control (GA_ROOT) or the parent.</summary>
        public static IntPtr GetAncestor(IntPtr hWnd, uint flags)
        {
            if (!IsMono)
                return NativeGetAncestor(hWnd, flags);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return IntPtr.Zero;
            Control a = flags == GA_ROOT ? (c.TopLevelControl ?? c) : c.Parent;
            return a != null ? a.Handle : IntPtr.Zero;
        }

        /// <summary>A window value; on Mono the extended style (topmost, tool window) of a form.</summary>
        public static int GetWindowLong(IntPtr hWnd, int index)
        {
            if (!IsMono)
                return NativeGetWindowLong(hWnd, index);
            if (index == GWL_STYLE)
                return MonoScrollStyle(hWnd); // the frame scroll bars shown (Win32.MonoScrollBars.cs)
            if (index != GWL_EXSTYLE || !(Control.FromHandle(hWnd) is Form f))
                return 0;
            int style = f.TopMost ? WS_EX_TOPMOST : 0;
            if (f.FormBorderStyle == FormBorderStyle.FixedToolWindow || f.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                style |= WS_EX_TOOLWINDOW;
            return style;
        }

        [DllImport("user32.dll", EntryPoint = "GetAncestor")] private static extern IntPtr NativeGetAncestor(IntPtr hWnd, uint flags);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")] private static extern int NativeGetWindowLong(IntPtr hWnd, int index);
    }
}
