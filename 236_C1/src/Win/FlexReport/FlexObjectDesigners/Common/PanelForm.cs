/*
 * Base for drop-down panels: a form without control box or taskbar entry, placed manually near an
 * owner control. It closes on Escape or on losing activation unless a subclass's CanClose says
 * otherwise. ShowDialogInternal shows it modeless and, by default, pumps messages until it is
 * hidden, then returns focus to the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class PanelForm : DropDownForm
    {
        private readonly Control _owner;
        private bool _doEvents = true;

        internal PanelForm()
            : this(null)
        {
        }

        internal PanelForm(Control owner)
        {
            _owner = owner;

            KeyPreview = true;
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;

            if (owner != null)
                SetCaption(owner.Text);
        }

        public bool DoEvents
        {
            get
            {
                return _doEvents;
            }
            set
            {
                _doEvents = value;
            }
        }

        /// <summary>
        /// True when the cursor lies within the form's bounds. Location of a top-level form is in
        /// screen coordinates, which matches Control.MousePosition.
        /// </summary>
        protected bool InForm
        {
            get
            {
                Rectangle r = new Rectangle(Location, Size);
                return r.Contains(Control.MousePosition);
            }
        }

        /// <summary>
        /// Subclasses return false while one of their own child drop-downs is open.
        /// </summary>
        protected virtual bool CanClose
        {
            get
            {
                return true;
            }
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
            if (CanClose) Close();
        }

        protected DialogResult ShowDialogInternal()
        {
            Show();
            // With DoEvents off, the method returns right after Show instead of blocking.
            if (DoEvents)
            {
                while (Visible)
                    Application.DoEvents();
            }
            if (_owner != null)
            {
                _owner.Focus();
            }
            return DialogResult;
        }
    }
}
