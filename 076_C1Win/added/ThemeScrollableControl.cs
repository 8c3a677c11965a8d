// The rest of ThemeScrollableControl (src/SplitContainer/ScrollableControl.cs.cs), which no part holds:
// the frame of BorderStyle.FixedSingle, the routing of the frame paint and scroll messages to the
// theme scroll bars, and the release of the frame's device context.
using System;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.SplitContainer
{
    public abstract partial class ThemeScrollableControl
    {
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                if (_borderStyle == BorderStyle.FixedSingle)
                    cp.Style |= Win32.WS_BORDER;
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case Win32.WM_NCPAINT:
                    if (ThemeScrollBars != null)
                    {
                        NcPaint(ref m);
                        return;
                    }
                    break;
                case Win32.WM_HSCROLL:
                case Win32.WM_VSCROLL:
                    if (UseThemeScrollBars)
                    {
                        HandleScrollMessage(m);
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        private void ReleaseHdc(ref Message m, IntPtr hdc)
        {
            if (hdc != IntPtr.Zero)
                Win32.ReleaseDC(m.HWnd, hdc);
        }
    }
}
