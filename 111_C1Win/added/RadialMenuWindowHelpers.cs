// The radial menu's window helpers, in no part: the window messages and window styles its layered popup
// (ShapedWindow) names, the handler it hooks into the application-wide message filter, and the plain
// popup control that shows it on Mono.
using System;
using System.Drawing;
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
        WS_VISIBLE = 0x10000000,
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
        /// it was never mapped there (a popup control shows the popup, below).
        /// </summary>
        public override void DestroyHandle()
        {
            if (C1.Util.Win.Win32.IsMono)
            {
                ReleaseHandle();
                if (_monoPopup != null)
                {
                    _monoPopup.Picture?.Dispose();
                    _monoPopup.Dispose();
                    _monoPopup = null;
                }
            }
            else
                base.DestroyHandle();
        }

        // Mono: the window that shows the popup.
        private MonoPopup _monoPopup;

        /// <summary>
        /// Mono has no layered windows (UpdateLayeredWindow does nothing there) and shows, moves and sizes
        /// only a control's window, so a plain popup control at Bounds paints Redraw's picture. Mono's
        /// windows are rectangles: where the picture is transparent the owner's back colour shows.
        /// </summary>
        private void ShowOnMono(Bitmap picture)
        {
            if (_monoPopup == null)
                _monoPopup = new MonoPopup(this);
            _monoPopup.Picture?.Dispose();
            _monoPopup.Picture = picture;
            _monoPopup.Bounds = Bounds;
            _monoPopup.CreateControl(); // a control without a parent makes its window only when asked
            _monoPopup.Refresh();
        }

        /// <summary>
        /// A top-level popup control (a form would take the focus from the owner when shown) that paints
        /// the picture and hands the mouse to the popup's own window procedure, which reads the pointer's
        /// screen position.
        /// </summary>
        private sealed class MonoPopup : Control
        {
            private readonly ShapedWindow _window;
            public Bitmap Picture;

            public MonoPopup(ShapedWindow window)
            {
                _window = window;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                BackColor = window.Owner != null ? window.Owner.BackColor : SystemColors.Control;
            }

            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams cp = base.CreateParams;
                    cp.Style = unchecked((int)WindowStyles.WS_POPUP) | (cp.Style & (int)WindowStyles.WS_VISIBLE);
                    cp.ExStyle = (int)(WindowStylesEx.WS_EX_NOACTIVATE | WindowStylesEx.WS_EX_TOOLWINDOW |
                        (_window != null && _window.AutoHide ? WindowStylesEx.WS_EX_TOPMOST : 0)); // read by Control's constructor too
                    return cp;
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (Picture != null)
                    e.Graphics.DrawImageUnscaled(Picture, 0, 0);
            }

            protected override void WndProc(ref Message m)
            {
                switch ((WindowsMessages)m.Msg)
                {
                    case WindowsMessages.WM_MOUSEMOVE:
                    case WindowsMessages.WM_LBUTTONDOWN:
                    case WindowsMessages.WM_LBUTTONUP:
                    case WindowsMessages.WM_MOUSELEAVE:
                        _window.WndProc(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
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
                    if (e.Message.HWnd != Handle && (_monoPopup == null || e.Message.HWnd != _monoPopup.Handle))
                        Shutdown();
                    break;
            }
        }
    }
}
