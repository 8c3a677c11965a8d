using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.SplitContainer
{
    internal class SplitterWindow : Control
    {
        private Color _color;
        private byte _alpha;

        public SplitterWindow(Color color, double opacity)
        {
            _color = color;
            _alpha = (byte)Math.Round(opacity * 255);

            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            Visible = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(_color);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var ret = base.CreateParams;
                ret.Style  = unchecked((int)0x80000000); // WS_POPUP
                ret.ExStyle = 0x00080000 | 0x00000008 | 0x08000000; // WS_EX_LAYERED | WS_EX_TOPMOST | WS_EX_NOACTIVATE
                ret.ClassStyle = 0x00000800; // CS_SAVEBITS
                return ret;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Win32.SetLayeredWindowAttributes(Handle, 0, _alpha, 2);
        }

        const int WM_ERASEBKGND = 0x0014;
        protected override void WndProc(ref Message m)
        {
            if ((int)m.Msg == WM_ERASEBKGND)
            {
                m.Result = new IntPtr(1);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
