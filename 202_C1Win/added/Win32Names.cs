// Win32 names the ribbon's status bar and form helpers (C1StatusBar, Util) use outside the Win32 class, in no part;
// written from those callers. They stay in the ribbon's assembly (other parts have their own WindowStyles).
using System;

namespace C1.Util.Win
{
    internal static class Win32Const
    {
        public const int WM_SETREDRAW = 0x000B;
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int HTTRANSPARENT = -1;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;
    }

    [Flags]
    internal enum WindowStyles : uint
    {
        WS_MAXIMIZE = 0x01000000,
        WS_MINIMIZE = 0x20000000,
    }

    [Flags]
    internal enum SWP_Flags : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOACTIVATE = 0x0010,
        SWP_NOOWNERZORDER = 0x0200,
    }

    internal enum GetWindow_Cmd : uint
    {
        GW_HWNDFIRST = 0,
        GW_HWNDLAST = 1,
        GW_HWNDNEXT = 2,
        GW_HWNDPREV = 3,
    }
}
