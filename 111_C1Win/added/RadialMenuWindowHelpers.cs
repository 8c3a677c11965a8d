// The radial menu's window helpers, in no part: the window messages and window styles its layered popup
// (ShapedWindow) names, and the handler it hooks into the application-wide message filter.
using System;
using System.Windows.Forms;

namespace C1.Win.Command.RadialMenu
{
    /// <summary>
    /// Window messages the radial menu's popup handles or watches.
    /// </summary>
    internal enum WindowsMessages : int
    {
        WM_ERASEBKGND = 0x0014,
        WM_MOUSEACTIVATE = 0x0021,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCRBUTTONDOWN = 0x00A4,
        WM_NCMBUTTONDOWN = 0x00A7,
        WM_MOUSEMOVE = 0x0200,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_RBUTTONDOWN = 0x0204,
        WM_MBUTTONDOWN = 0x0207,
        WM_MOUSELEAVE = 0x02A3,
    }

    /// <summary>
    /// Window styles (CreateParams.Style) of the popup.
    /// </summary>
    [Flags]
    internal enum WindowStyles : uint
    {
        WS_POPUP = 0x80000000,
    }

    /// <summary>
    /// Extended window styles (CreateParams.ExStyle) of the popup.
    /// </summary>
    [Flags]
    internal enum WindowStylesEx : uint
    {
        WS_EX_TOPMOST = 0x00000008,
        WS_EX_TOOLWINDOW = 0x00000080,
        WS_EX_LAYERED = 0x00080000,
        WS_EX_NOACTIVATE = 0x08000000,
    }

    internal abstract partial class ShapedWindow
    {
        /// <summary>
        /// Mono destroys a window only when it belongs to a control (its X11 driver casts every window it
        /// destroys to a control's), so there the popup's window is released from this object instead;
        /// it was never mapped there, since Mono has no layered windows.
        /// </summary>
        public override void DestroyHandle()
        {
            if (C1.Util.Win.Win32.IsMono)
                ReleaseHandle();
            else
                base.DestroyHandle();
        }

        /// <summary>
        /// Sees every message of the thread before it is dispatched: while AutoHide is on, a mouse button
        /// pressed on any other window closes the popup. The message itself goes on to that window.
        /// </summary>
        private void MessageEventHandler(object sender, MessageHandler.MessageEventArgs e)
        {
            if (!AutoHide || Handle == IntPtr.Zero)
                return;

            switch ((WindowsMessages)e.Message.Msg)
            {
                case WindowsMessages.WM_LBUTTONDOWN:
                case WindowsMessages.WM_RBUTTONDOWN:
                case WindowsMessages.WM_MBUTTONDOWN:
                case WindowsMessages.WM_NCLBUTTONDOWN:
                case WindowsMessages.WM_NCRBUTTONDOWN:
                case WindowsMessages.WM_NCMBUTTONDOWN:
                    if (e.Message.HWnd != Handle)
                        Shutdown();
                    break;
            }
        }
    }
}
