/*
 * A borderless form kept out of the taskbar that does not become active when clicked and draws a
 * light gray frame around its client area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal partial class NonActivatingBorderForm : Form
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_NOACTIVATE = 3;

        private bool _noActivate;
        private bool _showWithoutActivation;

        public NonActivatingBorderForm(bool noActivate)
        {
            this._noActivate = noActivate;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
        }

        public bool NoActivate
        {
            get { return this._noActivate; }
            set { this._noActivate = value; }
        }

        public bool ShowInactive
        {
            get { return this._showWithoutActivation; }
            set { this._showWithoutActivation = value; }
        }

        protected override void WndProc(ref Message m)
        {
            // Answering WM_MOUSEACTIVATE with MA_NOACTIVATE keeps a mouse click from activating
            // the form; every other message gets default handling.
            if (m.Msg == WM_MOUSEACTIVATE)
                m.Result = (IntPtr)MA_NOACTIVATE;
            else
                base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The frame is drawn after the base paint, so it sits on top of whatever Paint
            // handlers drew.
            Pen pen = new Pen(Color.FromArgb(205, 205, 205));
            e.Graphics.DrawRectangle(pen, base.ClientRectangle);
            pen.Dispose();
        }
    }
}
