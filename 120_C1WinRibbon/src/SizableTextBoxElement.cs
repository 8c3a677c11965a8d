/*
 * Ribbon text box element hosting a single-line native TextBox, sized from a configurable
 * text-area width, with a cue banner and a read-only flag that takes effect only while the owner
 * is enabled. The nested AeroTextBox reports mouse enter and leave to the ribbon control. When the
 * owner is a numeric box, AeroTextBox diverts clipboard messages to it. The cue banner is sent
 * through EM_SETCUEBANNER once a handle exists; until then it is flagged dirty for ApplyStyle to
 * send, and recreating the handle flags it again. ApplyStyle also copies enabled state, colors and
 * font onto the native control.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
    internal partial class SizableTextBoxElement : C1.Framework.TextBoxElement, IRibbonAccessibleElement
    {
        private ITextBoxHolder _owner;
        private ElementAccessibleObject _accObject;
        /// <summary>
        /// Text-area width in logical units; Layout converts it to device units and uses it instead
        /// of the measured text width.
        /// </summary>
        private int _textAreaWidth = 80;
        private string _cueBanner = string.Empty;
        /// <summary>
        /// Layout keeps only the height of this sample's measurement; the width is replaced by the
        /// text-area width.
        /// </summary>
        private static readonly string _measuringString = "00000000";

        internal SizableTextBoxElement(ITextBoxHolder owner)
        {
            _owner = owner;

            TextBox c = this.Control as TextBox;
            // Keeps the hosted box to one line of at most 250 characters, out of the tab order,
            // and not consuming Enter or Tab.
            c.MaxLength = 250;
            c.Multiline = false;
            c.AcceptsReturn = false;
            c.AcceptsTab = false;
            c.TabStop = false;

            this.HitTestable = true;
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new AeroTextBox();
        }

        private partial class AeroTextBox : C1.Framework.TextBoxElement.TextBoxWithTabHandling
        {
            /// <summary>
            /// Resolves the owner through Tag and returns null when Tag is not a
            /// SizableTextBoxElement, so each handler below must tolerate null.
            /// </summary>
            private ITextBoxHolder Owner
            {
                get
                {
                    SizableTextBoxElement el = this.Tag as SizableTextBoxElement;
                    if (el == null)
                        return null;
                    return el._owner;
                }
            }

            /// <summary>
            /// Handle creation runs under the shared ribbon lock. A freshly created native handle
            /// carries no cue banner, so the element is flagged for ApplyStyle to resend it.
            /// </summary>
            protected override void CreateHandle()
            {
                RibbonUtil.B(15);
                lock (RibbonUtil.RibbonLock)
                {
                    RibbonUtil.E(15);
                    base.CreateHandle();
                }
                RibbonUtil.A(15);

                SizableTextBoxElement el = this.Tag as SizableTextBoxElement;
                if (el != null)
                    el.SetCueBannerDirty();
            }

            /// <summary>
            /// Lets the ribbon control track the pointer entering the hosted native box; nothing
            /// happens if the owner is not an XRibbonElement or has no ribbon control.
            /// </summary>
            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                XRibbonElement xe = Owner as XRibbonElement;
                if (xe != null)
                {
                    IRibbonControl root = xe.RibbonItem.RibbonControl;
                    if (root != null)
                    {
                        root.EnsureMouseEntered();
                    }
                }
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                XRibbonElement xe = Owner as XRibbonElement;
                if (xe != null)
                {
                    IRibbonControl root = xe.RibbonItem.RibbonControl;
                    if (root != null)
                    {
                        root.EnsureMouseLeaved();
                    }
                }
            }


            /// <summary>
            /// Clipboard messages taken by a numeric-box owner return without reaching the default
            /// handler. WM_SETFOCUS goes to WmSetFocus and then still falls through to
            /// base.WndProc.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case Win32.WM_SETFOCUS:
                        WmSetFocus(ref m);
                        break;
                    case Win32.WM_PASTE:
                        if (HandlePaste())
                            return;
                        break;
                    case Win32.WM_CLEAR:
                        if (HandleClear())
                            return;
                        break;
                    case Win32.WM_CUT:
                        if (HandleCut())
                            return;
                        break;
                    case Win32.WM_COPY:
                        if (HandleCopy())
                            return;
                        break;
                }
                base.WndProc(ref m);
            }

            /// <summary>
            /// Paste, clear and cut change the text, so they are diverted only when the box is not
            /// read-only. Copy (HandleCopy) is diverted even when the box is read-only.
            /// </summary>
            bool HandlePaste()
            {
                XRibbonNumericBox nb = Owner as XRibbonNumericBox;
                if (nb != null && !ReadOnly)
                {
                    nb.Paste();
                    return true;
                }
                return false;
            }

            bool HandleClear()
            {
                XRibbonNumericBox nb = Owner as XRibbonNumericBox;
                if (nb != null && !ReadOnly)
                {
                    nb.ClearSelection();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Cut is done as a copy of the selection followed by clearing it on the numeric box.
            /// </summary>
            bool HandleCut()
            {
                XRibbonNumericBox nb = Owner as XRibbonNumericBox;
                if (nb != null && !ReadOnly)
                {
                    nb.CopySelection();
                    nb.ClearSelection();
                    return true;
                }
                return false;
            }

            bool HandleCopy()
            {
                XRibbonNumericBox nb = Owner as XRibbonNumericBox;
                if (nb != null)
                {
                    nb.CopySelection();
                    return true;
                }
                return false;
            }
        }

        #region IRibbonAccessibleElement Members

        C1.Framework.Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }

        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get 
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.Text; }
        }

        string IRibbonAccessibleElement.Name
        {
            get { return ((IRibbonAccessibleElement)_owner).Name; }
        }

        string IRibbonAccessibleElement.Value
        {
            get 
            {
                return ((IRibbonAccessibleElement)_owner).Value;
            }
            set 
            {
                ((IRibbonAccessibleElement)_owner).Value = value;
            }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return ((IRibbonAccessibleElement)_owner).State | AccessibleStates.Focusable; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get { return null; }
        }

        string IRibbonAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }

        void IRibbonAccessibleElement.DoDefaultAction()
        {
        }

        /// <summary>
        /// Only an enabled, visible element takes focus; all text is then selected so typing
        /// replaces it.
        /// </summary>
        void IRibbonAccessibleElement.Focus()
        {
            if (IsEnabled && IsVisible)
                FocusAndSelectAll();
        }
        #endregion

        internal ITextBoxHolder Owner
        {
            get { return _owner; }
        }

        internal string CueBanner
        {
            get { return _cueBanner; }
            // Setting the same value does nothing. A change is sent at once when the native handle
            // exists; otherwise it is flagged so ApplyStyle sends it after the handle appears.
            set 
            {
                if (_cueBanner != value)
                {
                    _cueBanner = value;
                    Control c = this.Control;
                    if (c != null && c.IsHandleCreated)
                        Win32.SendMessage(
                            c.Handle, Win32.EM_SETCUEBANNER, 
                            IntPtr.Zero, _cueBanner);
                    else
                        _cueBannerDirty = true;
                }
            }
        }

        /// <summary>
        /// Set when the banner could not be sent yet or the handle was recreated; ApplyStyle clears
        /// it after sending.
        /// </summary>
        private bool _cueBannerDirty;
        internal void SetCueBannerDirty()
        {
            _cueBannerDirty = true;
        }

        internal int TextAreaWidth
        {
            get
            {
                return _textAreaWidth;
            }
            set
            {
                // Zero or negative widths are ignored. A real change marks the element dirty so
                // the next Layout resizes it.
                if (_textAreaWidth != value && value > 0)
                {
                    _textAreaWidth = value;
                    SetDirty();
                }
            }
        }

        private bool _deferredReadOnly;
        /// <summary>
        /// Requested read-only value, pushed to the TextBox only while the owner is enabled. While
        /// the owner is disabled, ApplyStyle keeps the box read-only regardless and restores this
        /// value once it is enabled again. A non-null owner must be an XRibbonElement for the cast
        /// to succeed.
        /// </summary>
        internal bool ReadOnly
        {
            get { return _deferredReadOnly; }
            set
            {
                if (_deferredReadOnly != value)
                {
                    _deferredReadOnly = value;
                    if (_owner == null || ((XRibbonElement)_owner).IsEnabled)
                        TextBox.ReadOnly = value;
                }
            }
        }

        internal void SelectAll()
        {
            if (Visible)
                TextBox.SelectAll();
        }

        internal void FocusAndSelectAll()
        {
            // Focus is requested only if the box lacks it; the text is selected in both cases.
            if (Visible)
            {
                if (!this.TextBox.Focused)
                    this.TextBox.Focus();
                TextBox.SelectAll();
            }
        }

        /// <summary>
        /// Height comes from measuring the sample string in the render style. Width is the
        /// text-area width in device units, and style.Inflate then grows the rectangle before the
        /// size is set. Without AutoSize the size is left alone, but the dirty flag is still
        /// cleared.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if (AutoSize)
                {
                    Style style = this.RenderStyle;
                    Rectangle bounds = Rectangle.Empty;
                    bounds.Size = Measure(style, g, _measuringString, -1);
                    bounds.Width = _owner.RibbonItem.LogicalToDeviceUnits(_textAreaWidth);
                    bounds = style.Inflate(bounds);
                    SetSize(bounds.Size);
                }
                SetDirty(false);
            }
        }

        /// <summary>
        /// If the owner holds focus and the base update has just given the native control a parent,
        /// focus is moved into it.
        /// </summary>
        public override void UpdateControlBounds()
        {
            bool noParent = this.Control.Parent == null;
            base.UpdateControlBounds();

            if (_owner.Focused && noParent && this.Control.Parent != null)
                this.Control.Focus();
        }

        /// <summary>
        /// Does nothing without an owner or a TextBox. Disabling while the box is focused first
        /// moves focus to the owning view control.
        /// </summary>
        public override void ApplyStyle()
        {
            TextBox edit = TextBox;
            if (_owner != null && edit != null)
            {
                bool enabled = ((XRibbonElement)_owner).IsEnabled;
                if (!enabled && edit.Focused)
                {
                    if (((IRibbonItem)_owner.RibbonItem).RibbonControl is XView view)
                    {
                        view.Focus(null);
                        ((Control)view).Focus();
                    }
                }
                edit.ReadOnly = !enabled || _deferredReadOnly;
                // Alpha is forced to 255 because TextBox.BackColor does not accept transparent
                // colors.
                edit.ForeColor = Color.FromArgb(255, GetForeColor(this, false));
                edit.BackColor = Color.FromArgb(255, GetBackColor(this));
                // Prevents a nested ApplyStyle call during the font assignment from setting the
                // font again.
                if (!SettingFont)
                {
                    SettingFont = true;
                    edit.Font = GetFont(this);
                    SettingFont = false;
                }
                if (_cueBannerDirty && edit.IsHandleCreated)
                {
                    Win32.SendMessage(
                        edit.Handle, Win32.EM_SETCUEBANNER,
                        IntPtr.Zero, _cueBanner);
                    _cueBannerDirty = false;
                }
                UpdateAlignment();
            }
        }

        /// <summary>
        /// Empty overrides, so focus changes of the hosted box do not run the base element
        /// handling.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
        }

        public override void OnLostFocus(EventArgs e)
        {
        }

        /// <summary>
        /// Only clears the hot flag; the base handler is not run.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            IsHot = false;
        }
    }
}
