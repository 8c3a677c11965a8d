/*
 * Shows a top-level popup holding a MultiSelectList below or above its owner C1MultiSelect. It
 * closes when the owner raises Leave, when the owner's outermost form deactivates, moves or
 * resizes, or when a mouse button goes down outside both the popup and the owner's button element.
 * Show subscribes to those events, detaches the window from any parent, sizes and places it, shows
 * it natively and then registers it as an application message filter; Hide undoes each of these
 * steps. While the popup is visible, the filter resends navigation keys and Enter to the list's
 * inner tree control and swallows them.
 */
using C1.Util.Win;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input
{
    /// <summary>
    /// Once Show adds it as an IMessageFilter, it sees the messages of the whole application thread
    /// before they are dispatched, not only its own.
    /// </summary>
    internal class C1MultiSelectDropDown : Control, IMessageFilter
    {
        public const int DEFAULT_HEIGHT = 200;
        /// <summary>
        /// Starting height in CalculateHeight. It is the result only when the list has no items and
        /// no select-all entry and the owner's DropDownHeight is not serialized.
        /// </summary>
        public const int DEFAULT_HEIGHT_WITHOUT_ITEMS = 15;

        private C1MultiSelect _ownerControl;
        /// <summary>
        /// Outermost form found by Show. It is kept so that Hide removes the handlers from that
        /// same instance, and it is null again after Hide.
        /// </summary>
        private Form _ownerForm;

        public C1MultiSelectDropDown(C1MultiSelect ownerControl)
        {
            _ownerControl = ownerControl;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Visible = false;
            TabStop = false;
            CheckList = new MultiSelectList();
            CheckList.Dock = DockStyle.Fill;
            Controls.Add(CheckList);
        }

        public MultiSelectList CheckList { get; private set; }

        public C1MultiSelect OwnerControl
        {
            get { return _ownerControl; }
            set
            {
                if (_ownerControl != value)
                {
                    _ownerControl = value;
                }
            }
        }

        #region Protected Members

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= NativeMethods.CS_SAVEBITS;

                // WinMe, WinXP?
                if (IsWinXPOrBetter)
                {
                    cp.ClassStyle |= NativeMethods.CS_DROPSHADOW;
                }

                // WS_EX_NOACTIVATE keeps a click on the popup from activating it, so the owner
                // form stays active and OwnerForm_Deactivate does not close the popup.
                cp.ExStyle |= NativeMethods.WS_EX_TOOLWINDOW | NativeMethods.WS_EX_TOPMOST | NativeMethods.WS_EX_NOACTIVATE | NativeMethods.WS_EX_COMPOSITED;

                // make sure to drop this guy into NULL
                cp.Parent = IntPtr.Zero;
                // Mono: a child window without a parent stays in a hidden holder window (SetParent to none does not
                // lift it to the desktop there), so the popup is made a top-level popup window.
                if (Win32.IsMono)
                    cp.Style = cp.Style & ~Win32.WS_CHILD | Win32.WS_POPUP;

                return cp;
            }
        }

        #endregion Protected Members

        #region Public Methods

        // hide the drop down
        public new void Hide()
        {
            // The filter is removed first, so later clicks no longer pass through this popup,
            // since Hide is also reached from PreFilterMessage itself.
            DetachMessageFilter();
            if (_ownerControl != null)
            {
                // Hide can run several times in a row (Leave, Deactivate, a click). Removing an
                // event handler that is not subscribed does nothing, so repeated calls only repeat
                // the removals.
                _ownerControl.Leave -= OwnerControl_Leave;

                if (_ownerForm != null)
                {
                    _ownerForm.Deactivate -= OwnerForm_Deactivate;
                    _ownerForm.LocationChanged -= OwnerForm_LocationChanged;
                    _ownerForm.SizeChanged -= OwnerForm_SizeChanged;
                }

                // Cleared so that the next Show looks up the outermost form again.
                _ownerForm = null;
            }
            base.Hide();
        }

        // show the drop down
        public new void Show()
        {
            // SetParent and ShowWindow need a window handle, so the handle is created here on the
            // first Show.
            if (!IsHandleCreated)
                CreateControl();

            if (_ownerControl != null)
            {
                _ownerControl.Leave += OwnerControl_Leave;
                // FindTopOwnerForm climbs past forms that have a parent, so the events subscribed
                // below are those of the form at the top of that chain.
                _ownerForm = FindTopOwnerForm();
                if (_ownerForm != null)
                {
                    _ownerForm.Deactivate += OwnerForm_Deactivate;
                    _ownerForm.LocationChanged += OwnerForm_LocationChanged;
                    _ownerForm.SizeChanged += OwnerForm_SizeChanged;
                }
            }

            //need to keep "popup" window an "owned" window
            Win32.SetParent(Handle, IntPtr.Zero);

            // Bounds are set before the window is shown, so it appears at its final place and
            // size.
            UpdateDropDownBounds();
            Win32.ShowWindow(Handle, NativeMethods.SW_SHOWNORMAL);

            // The filter is attached last, after the popup is on screen.
            this.AttachMessageFilter();
        }
        #endregion Public Methods

        #region IMessageFilter interface
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // Returning true drops the message before it reaches its target; every path that does
            // not return true lets the message through.
            switch (m.Msg)
            {
                case NativeMethods.WM_KEYDOWN:
                    if (CheckList != null && Visible)
                    {
                        // The virtual-key code in WParam is combined with the modifiers held now.
                        // Shift+Down becomes Keys.Down | Keys.Shift, matches none of the cases and
                        // passes through, while a plain Down matches Keys.Down.
                        Keys keyData = (int)m.WParam != (int)Control.ModifierKeys ? (Keys)((int)m.WParam | (int)Control.ModifierKeys) : (Keys)(int)m.WParam;
                        // First child of the check list, which is the same control that
                        // MultiSelectList.TreeView returns.
                        Control tv = CheckList.Controls[0];

                        switch (keyData)
                        {
                            case Keys.PageUp:
                            case Keys.PageDown:
                            case Keys.End:
                            case Keys.Home:
                            case Keys.Up:
                            case Keys.Down:
                            case Keys.F4:
                                // The key is resent straight to the tree's window and the original
                                // is swallowed, so the control that has keyboard focus never sees
                                // it.
                                Win32.SendMessage(tv.Handle, NativeMethods.WM_KEYDOWN, (int)keyData, 0);
                                return true;
                            case Keys.Return:
                                // Enter is taken over only when a node or the header has focus in
                                // the list; otherwise it reaches the focused control unchanged.
                                if (CheckList.GetFocusedNode() != null || CheckList.IsHeaderFocused)
                                {
                                    if (_ownerControl.IsEditing)
                                    {
                                        // If the owner can turn its current edit text into a tag,
                                        // Enter is left to the owner. Otherwise editing is
                                        // finished first, and then Enter goes to the tree.
                                        if (_ownerControl.CanPlaceEditingTag())
                                            return false;
                                        _ownerControl.FinishEditing();
                                    }
                                    Win32.SendMessage(tv.Handle, NativeMethods.WM_KEYDOWN, (int)keyData, 0);
                                    return true;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                    break;

                case NativeMethods.WM_NCLBUTTONDOWN:
                case NativeMethods.WM_NCLBUTTONDBLCLK:
                case NativeMethods.WM_LBUTTONDOWN:
                case NativeMethods.WM_LBUTTONDBLCLK:
                case NativeMethods.WM_RBUTTONDOWN:
                    // Cursor position in screen coordinates, the same space as this parentless
                    // window's Bounds.
                    Point pos = Control.MousePosition;
                    bool overidedButton = false;
                    // A click inside the owner's drop-down button does not hide the popup here;
                    // that click is left to the owner.
                    var buttonElement = _ownerControl?.MultiSelectElement?.ButtonElement;
                    var formOwner = _ownerForm;

                    if (buttonElement != null && formOwner != null)
                    {
                        var buttonBounds = buttonElement.Bounds;
                        // The button bounds are relative to the owner control; offsetting by its
                        // screen origin gives screen coordinates, compared with the click.
                        buttonBounds.Offset(_ownerControl.PointToScreen(Point.Empty));
                        overidedButton = buttonBounds.Contains(pos);
                    }

                    // The click is never swallowed, so after hiding, the message still reaches
                    // whatever was clicked.
                    if (!Bounds.Contains(pos) && !overidedButton)
                        Hide();
                    break;
            }

            return false;
        }
        #endregion IMessageFilter interface

        #region Private Methods
        private static bool IsWinXPOrBetter
        {
            get
            {
                Version version = Environment.OSVersion.Version;
                // A major version above 5 passes. For major version 5, both minor ≥ 1 and
                // MajorRevision ≥ 1 are needed, so 5.0, and 5.1 with MajorRevision 0, give false.
                return (version.Major > 5) || ((version.Major == 5) && (version.Minor >= 1) && (version.MajorRevision >= 1));
            }
        }

        /// <summary>
        /// Uses the owner's DropDownHeight when the list has items or a select-all entry, or when
        /// that height is serialized. It then shrinks to the tree's laid-out height plus twice the
        /// integer border style when the tree is shorter. For example, DropDownHeight 200, tree
        /// height 60 and a border style worth 1 give 62.
        /// </summary>
        private int CalculateHeight()
        {
            // An empty Size means the popup was never sized. The list is undocked while measuring
            // so that Fill does not tie it to the empty bounds, and Fill is restored before
            // returning.
            bool haveToRestoreDockStyle = Size.IsEmpty;
            if (haveToRestoreDockStyle)
            {
                CheckList.Dock = DockStyle.None;
            }

            int height = DEFAULT_HEIGHT_WITHOUT_ITEMS;

            bool setupDropDownHeight = CheckList.ShowSelectAll || CheckList.Items.Count > 0;
            if (_ownerControl != null)
            {
                if (setupDropDownHeight || _ownerControl.ShouldSerializeDropDownHeight())
                {
                    height = _ownerControl.DropDownHeight;
                }
            }

            if (CheckList?.Controls.Count > 0)
            {
                var treeView = CheckList?.Controls[0] as C1.Framework.IView;
                if (treeView != null)
                {
                    var treeElement = treeView.Element;
                    if (treeElement != null)
                    {
                        treeElement.Layout();
                        int treeHeight = treeElement.Height + 2 * (int)CheckList.BorderStyle;
                        // The tree height can only lower the value, never raise it past
                        // DropDownHeight, and it is ignored when the list is empty and has no
                        // select-all entry.
                        if (setupDropDownHeight && treeHeight < height)
                        {
                            height = treeHeight;
                        }
                    }
                }
            }

            if (haveToRestoreDockStyle)
            {
                CheckList.Dock = DockStyle.Fill;
            }

            return height;
        }

        /// <summary>
        /// Climbs while the form found so far has a parent, such as an MDI child or a hosted form,
        /// and returns the last form reached. It returns null when the owner sits on no form.
        /// </summary>
        private Form FindTopOwnerForm()
        {
            var formOwner = _ownerControl.FindForm();
            if (formOwner != null)
            {
                var parent = formOwner.Parent;
                while (parent != null)
                {
                    formOwner = parent.FindForm();
                    parent = formOwner.Parent;
                }

                return formOwner;
            }

            return formOwner;
        }

        private void OwnerControl_Leave(object sender, EventArgs e)
        {
            Hide();
        }

        private void OwnerForm_Deactivate(object sender, EventArgs e)
        {
            Hide();
        }

        private void OwnerForm_LocationChanged(object sender, EventArgs e)
        {
            Hide();
        }

        private void OwnerForm_SizeChanged(object sender, EventArgs e)
        {
            Hide();
        }

        private void UpdateDropDownBounds()
        {
            if (_ownerControl != null)
            {
                // The popup is at least as wide as the owner, or wider when DropDownWidth is
                // larger.
                int displayWidth = Math.Max(_ownerControl.Width, _ownerControl.DropDownWidth);
                int displayHeight = CalculateHeight();
                int locationX = 0;
                int locationY = 0;

                Form ownerForm = _ownerForm;
                if (ownerForm != null)
                {
                    // The owner's bounds are in its parent's client coordinates, so the parent
                    // converts them to screen coordinates; this needs the owner to have a parent.
                    Rectangle ownerControlBounds = _ownerControl.Parent.RectangleToScreen(_ownerControl.Bounds);
                    locationX = ownerControlBounds.X;
                    locationY = ownerControlBounds.Y + ownerControlBounds.Height;
                    Screen currentScreen = Screen.FromPoint(ownerForm.Location);
                    if (currentScreen != null)
                    {
                        int workingAreaTop = currentScreen.WorkingArea.Top;
                        int workingAreaBottom = currentScreen.WorkingArea.Bottom;
                        // Below the owner if the popup ends above the working-area bottom,
                        // otherwise above it if that stays below the top, otherwise still below.
                        // For example, with the owner spanning 880–900, height 200 and bottom
                        // 1040: 1100 is not under 1040, so y becomes 680.
                        if (ownerControlBounds.Y + ownerControlBounds.Height + displayHeight < workingAreaBottom)
                        {
                            locationY = ownerControlBounds.Y + ownerControlBounds.Height;
                        }
                        else if (workingAreaTop < ownerControlBounds.Y - displayHeight)
                        {
                            locationY = ownerControlBounds.Y - displayHeight;
                        }
                    }

                    Location = new Point(locationX, locationY);
                }
                else
                {
                    // Without a form, the popup goes right below the owner with no screen check.
                    Rectangle ownerControlBounds = _ownerControl.Parent.RectangleToScreen(_ownerControl.Bounds);
                    locationX = ownerControlBounds.X;
                    locationY = ownerControlBounds.Y + ownerControlBounds.Height;
                    Location = new Point(locationX, locationY);
                }

                Size = new Size(displayWidth, displayHeight);
            }
        }

        private void AttachMessageFilter()
        {
            Application.AddMessageFilter(this);
        }

        private void DetachMessageFilter()
        {
            Application.RemoveMessageFilter(this);
        }
        #endregion Private Methods
    }
}
