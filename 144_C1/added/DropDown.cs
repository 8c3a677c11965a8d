// The drop-down contracts and the drop-down form base that C1.Win.Input's editors, split button and
// the pickers/column picker of other parts build on; no part holds them. They stay here (not in
// C1.Framework) because ApplyStyle takes the theme layer's BaseStyle, which C1.Framework can't see.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes;

namespace C1.Framework
{
    /// <summary>
    /// Where a drop-down opens relative to its owner.
    /// </summary>
    public enum DropDownAlignment
    {
        /// <summary>Below the owner, left edges aligned (right edges in right-to-left layout); above when there is no room below.</summary>
        Default,
        /// <summary>Left edges aligned.</summary>
        Left,
        /// <summary>Centered under the owner.</summary>
        Center,
        /// <summary>Right edges aligned.</summary>
        Right,
        /// <summary>Below the owner, or above it when there is no room below.</summary>
        BottomOrTop,
    }

    /// <summary>
    /// A control or element that opens a drop-down form.
    /// </summary>
    public interface IDropDownOwner
    {
        int GapHeight { get; }
        DropDownAlignment DropDownAlign { get; }
        Control HostControl { get; }
        bool IsRightToLeft { get; }
        bool IsClosing { get; set; }
        IDropDownForm DropDownForm { get; }
        bool StickDropDownToSideBorder { get; }
        void CloseForm();
        Control GetFocusableControl();
        void HandleDropDownClosed();
        void HandleDropDownOpened();
        void OnPostChanges(Element clickedElement);
    }

    /// <summary>
    /// A drop-down owner drawn as an element inside its host control.
    /// </summary>
    public interface IDropDownOwnerExtended
    {
        Element ContentElement { get; }
    }

    /// <summary>
    /// A drop-down form as its owner sees it.
    /// </summary>
    public interface IDropDownForm
    {
        bool Visible { get; }
        bool IsDisposed { get; }
        bool Focusable { get; }
        void OpenForm();
        void CloseForm();
        void Close();
        void ApplyStyle(BaseStyle style, int dpi);
    }

    /// <summary>
    /// A borderless top-level form shown under (or beside) its owner; it closes on a click outside
    /// it and its owner, on Escape, or when an item is clicked, and tells the owner it opened/closed.
    /// </summary>
    public class DropDownFormBase : Form, IDropDownForm, IMessageFilter
    {
        private const int WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MBUTTONDOWN = 0x0207,
            WM_NCLBUTTONDOWN = 0x00A1, WM_NCRBUTTONDOWN = 0x00A4;

        private Control _control;
        private Form _ownerForm;

        public DropDownFormBase(IDropDownOwner owner)
        {
            DropDownOwner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Text = string.Empty;
        }

        public IDropDownOwner DropDownOwner { get; }

        /// <summary>Whether the form takes keyboard focus when it opens.</summary>
        public bool Focusable { get; set; }

        /// <summary>Whether a click posts changes to the owner even when no element was hit.</summary>
        public bool AlwaysPostChanges { get; set; }

        /// <summary>Whether Enter leaves closing to the derived form.</summary>
        public bool NoPostOnEnter { get; set; }

        /// <summary>Whether Escape leaves closing to the derived form.</summary>
        public bool NoCancelOnEscape { get; set; }

        /// <summary>The control shown in the form.</summary>
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control == value)
                    return;
                if (_control != null)
                    Controls.Remove(_control);
                _control = value;
                if (_control != null)
                {
                    // Not docked: docked Fill it would take this form's default size before the popup's size is read from it.
                    Controls.Add(_control);
                    _control.Visible = true;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_control != null)
                _control.Bounds = ClientRectangle;
        }

        protected override bool ShowWithoutActivation => !Focusable;

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_TOOLWINDOW = 0x80, WS_EX_TOPMOST = 0x8;
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
                return cp;
            }
        }

        public virtual void ApplyStyle(BaseStyle style, int dpi)
        {
        }

        protected virtual Size GetContentSize()
        {
            return _control != null ? _control.Size : Size;
        }

        /// <summary>The owner's bounds in its host control's client coordinates.</summary>
        protected virtual Rectangle GetOwnerBounds()
        {
            var ext = DropDownOwner as IDropDownOwnerExtended;
            if (ext != null && ext.ContentElement != null && ext.ContentElement.HostControl == DropDownOwner.HostControl)
                return ext.ContentElement.GetBounds(null);
            return DropDownOwner.HostControl.ClientRectangle;
        }

        /// <summary>Lets a derived form place/size itself; false cancels opening.</summary>
        protected virtual bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            return true;
        }

        protected virtual void CheckHover()
        {
        }

        protected virtual void OnOwnerDropDownOpened()
        {
            DropDownOwner.HandleDropDownOpened();
        }

        protected virtual void OnOwnerDropDownClosed()
        {
            DropDownOwner.HandleDropDownClosed();
        }

        /// <summary>Shows the form at its place under the owner.</summary>
        public virtual void OpenForm()
        {
            if (Visible)
                return;
            _placed = false;
            Control host = DropDownOwner.HostControl;
            Rectangle ownerBounds = host.RectangleToScreen(GetOwnerBounds());
            int x, y, width, height;
            if (!CalcBounds(ownerBounds, out x, out y, out width, out height))
                return;
            _ownerForm = host.FindForm();
            if (_ownerForm != null)
            {
                _ownerForm.Deactivate += OwnerForm_Changed;
                _ownerForm.Move += OwnerForm_Changed;
            }
            Bounds = new Rectangle(x, y, width, height);
            Application.AddMessageFilter(this);
            if (_ownerForm != null && Owner == null && _ownerForm != this)
                Owner = _ownerForm;
            Show();
            Bounds = new Rectangle(x, y, width, height);
            if (Focusable)
            {
                Activate();
                Control focus = _control != null && _control.CanFocus ? _control : this;
                focus.Focus();
            }
            else if (ContainsFocus)
                // Mono's Show focuses the form's first control whatever ShowWithoutActivation says: the owner keeps the keys.
                DropDownOwner.GetFocusableControl()?.Focus();
            OnOwnerDropDownOpened();
            CheckHover();
        }

        private bool CalcBounds(Rectangle ownerBounds, out int x, out int y, out int width, out int height)
        {
            // An auto-sized control (the colour picker's view, sized unstyled when it joined the form) takes its preferred
            // size in the style applied just before opening, before the size is read from it.
            PerformLayout();
            Size size = GetContentSize();
            width = size.Width;
            height = size.Height;
            x = y = 0;
            if (!PrepareDropDownLocation(ref x, ref y, ref width, ref height, ownerBounds))
                return false;
            // A derived form that placed itself (through ApplyDropDownAlign) keeps its place.
            if (_placed)
                return true;
            ApplyDropDownAlign(ref x, ref y, ref width, ref height, ownerBounds);
            return true;
        }

        private bool _placed;

        /// <summary>The form that holds the owner (a parent drop-down for a nested one).</summary>
        protected Form GetParentForm()
        {
            return DropDownOwner.HostControl?.FindForm();
        }

        /// <summary>Places a form of the given size at the owner per its alignment, flipped above or shifted to stay on the screen.</summary>
        protected void ApplyDropDownAlign(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            _placed = true;
            Rectangle screen = Screen.FromRectangle(ownerBounds).WorkingArea;
            bool rtl = DropDownOwner.IsRightToLeft;
            switch (DropDownOwner.DropDownAlign)
            {
                case DropDownAlignment.Center:
                    x = ownerBounds.Left + (ownerBounds.Width - width) / 2;
                    break;
                case DropDownAlignment.Right:
                    x = ownerBounds.Right - width;
                    break;
                case DropDownAlignment.Left:
                    x = ownerBounds.Left;
                    break;
                default:
                    x = rtl ? ownerBounds.Right - width : ownerBounds.Left;
                    break;
            }
            y = ownerBounds.Bottom + DropDownOwner.GapHeight;
            if (y + height > screen.Bottom && ownerBounds.Top - DropDownOwner.GapHeight - height >= screen.Top)
                y = ownerBounds.Top - DropDownOwner.GapHeight - height;
            if (x + width > screen.Right)
                x = screen.Right - width;
            if (x < screen.Left)
                x = screen.Left;
        }

        /// <summary>Re-measures and re-places the open form.</summary>
        protected virtual void RefreshBounds()
        {
            if (!Visible)
                return;
            _placed = false;
            Rectangle ownerBounds = DropDownOwner.HostControl.RectangleToScreen(GetOwnerBounds());
            int x, y, width, height;
            if (CalcBounds(ownerBounds, out x, out y, out width, out height))
                Bounds = new Rectangle(x, y, width, height);
        }

        /// <summary>Hides the form and tells the owner.</summary>
        public virtual void CloseForm()
        {
            if (!Visible || DropDownOwner.IsClosing)
                return;
            DropDownOwner.IsClosing = true;
            try
            {
                Application.RemoveMessageFilter(this);
                if (_ownerForm != null)
                {
                    _ownerForm.Deactivate -= OwnerForm_Changed;
                    _ownerForm.Move -= OwnerForm_Changed;
                }
                bool hadFocus = ContainsFocus;
                Hide();
                OnOwnerDropDownClosed();
                if (hadFocus)
                    DropDownOwner.GetFocusableControl()?.Focus();
            }
            finally
            {
                DropDownOwner.IsClosing = false;
            }
            _ownerForm = null;
        }

        /// <summary>Closes the form, posting the current choice to the owner first when asked.</summary>
        protected void CloseDropDown(bool postChanges)
        {
            if (postChanges)
                DropDownOwner.OnPostChanges(null);
            DropDownOwner.CloseForm();
            CloseForm();
        }

        /// <summary>Closes this form and the drop-down forms it was opened from.</summary>
        protected void CloseAllForms()
        {
            DropDownOwner.CloseForm();
            CloseForm();
            (DropDownOwner.HostControl?.FindForm() as DropDownFormBase)?.CloseAllForms();
        }

        /// <summary>An item was clicked: posts it to the owner and, unless kept open, closes every level.</summary>
        protected void ItemClicked(Element clickedElement, bool postChanges, bool keepOpen)
        {
            if (postChanges)
                DropDownOwner.OnPostChanges(clickedElement);
            if (!keepOpen)
                CloseAllForms();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && !NoCancelOnEscape)
            {
                CloseDropDown(false);
                return true;
            }
            if (keyData == Keys.Enter && !NoPostOnEnter)
            {
                CloseDropDown(true);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void OwnerForm_Changed(object sender, EventArgs e)
        {
            // An owner form losing activation to this form (or a child drop-down) keeps it open.
            if (sender == _ownerForm && Form.ActiveForm is DropDownFormBase)
                return;
            CloseAllForms();
        }

        /// <summary>A mouse press outside this form, its owner and its child drop-downs closes it.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                case WM_NCLBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                    Control target = Control.FromChildHandle(m.HWnd);
                    if (target == null || !IsOwnClick(target))
                        DropDownOwner.CloseForm();
                    break;
            }
            return false;
        }

        private bool IsOwnClick(Control target)
        {
            Form form = target.FindForm();
            if (form == this || target == this)
                return true;
            // A click in a child drop-down opened from this one.
            for (var dd = form as DropDownFormBase; dd != null; dd = dd.DropDownOwner.HostControl?.FindForm() as DropDownFormBase)
                if (dd == this)
                    return true;
            // A click on the owner toggles the drop-down itself.
            Control host = DropDownOwner.HostControl;
            for (Control c = target; c != null; c = c.Parent)
                if (c == host)
                    return true;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }
    }
}
