/*
 * Pop-up form built on DropDownForm that closes itself on Escape or on losing activation, unless a
 * subclass overrides CanClose to return false. ShowDialogInternal shows the form and, when
 * DoEvents is true, pumps messages until it is hidden. It then returns focus to the owner and
 * returns DialogResult.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class PanelForm : DropDownForm
    {
        private readonly Control _owner;

        internal PanelForm(): this(null)
        {
        }

        private bool _doEvents = true;
        internal PanelForm(Control owner)
        {
            _owner = owner;
            KeyPreview = true;
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            // The header caption comes from the owner's text, cleaned by SetCaption.
            if (owner != null)
                SetCaption(owner.Text);
        }

        public bool DoEvents
        {
            get { return _doEvents; }
            set { _doEvents = value; }
        }

        protected bool InForm
        {
            get
            {
                // Location of this top-level form is in screen coordinates, so it is compared
                // directly with the screen-based MousePosition.
                Rectangle r = new Rectangle(Location, Size);
                return r.Contains(MousePosition);
            }
        }

        protected virtual bool CanClose
        {
            get { return true; }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape && CanClose)
                Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (CanClose)
            {
                Close();
            }
        }

        protected DialogResult ShowDialogInternal()
        {
            Show();
            if (DoEvents)
            {
                while (Visible)
                {
                    Application.DoEvents();
                }
            }
            if (_owner != null)
                _owner.Focus();
            return DialogResult;
        }
    }
}
