/*
 * Shows an auto-completion list in a borderless popup window that sits below the word being typed
 * and leaves the focus in the editor. The form hosts a ListBoxPanel inside a nested XView, sizes
 * itself to the panel's layout, and passes selection, scrolling and styling calls straight through
 * to the panel. OpenPopup shows the window without activating it and watches the editor's form, so
 * that moving or resizing that form closes the popup; ClosePopupInt undoes what OpenPopup set up.
 * The nested view raises the form's ItemSelected on a double-click over an item and shows a
 * delayed description tooltip for the selected item.
 */
using C1.Framework;
using C1.Util.Win;
using C1.Win.ExpressionEditor.UI;
using C1.Win.ExpressionEditor.Util;
using C1.Win.SuperTooltip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    #region ListBoxPopupForm
    internal class ListBoxPopupForm : Form
    {
        /// <summary>
        /// Form that contains the editor. OpenPopup sets it only while the popup is open, so that
        /// ClosePopupInt can detach the move and resize handlers again.
        /// </summary>
        private Form _mainForm;
        private ListBoxPanel _listBox;
        /// <summary>
        /// Parent form whose TopMost flag OpenPopup cleared; ClosePopupInt sets the flag back and
        /// then forgets the form.
        /// </summary>
        private Form _topMostParentForm;

        //Handle an empty space between the borders of the form and the elements
        private ListBoxPopupXView _xView;
        /// <summary>
        /// Shared by every instance: OpenPopup closes the popup it refers to before showing, and
        /// Dispose clears it when it refers to the form being disposed.
        /// </summary>
        private static ListBoxPopupForm _topForm;
        private IExpressionTextEditor _editor;

        private IntelliAutoCompletion _autoCompletion;
        private EditorThemeProvider _themeProvider;

        public ListBoxPopupForm(IExpressionTextEditor editor, EditorThemeProvider themeProvider, IntelliAutoCompletion autoCompletion)
        {
            _themeProvider = themeProvider;
            _autoCompletion = autoCompletion;
            _editor = editor;
            _listBox = new ListBoxPanel();
            // Theme reads _themeProvider, so the provider must be assigned before this line.
            _listBox.Theme = Theme;

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Opaque skips background painting; UpdateSize makes the view cover the whole client
            // area, so the view paints every pixel.
            SetStyle(ControlStyles.Opaque, true);

            // KeyPreview lets the form see key events before the hosted view does.
            KeyPreview = true;
            StartPosition = FormStartPosition.Manual;

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;

            _xView = new ListBoxPopupXView(this, themeProvider, _listBox);
            _xView.BorderStyle = BorderStyle.None;
            _xView.Cursor = Cursors.Default;
            _xView.ScrollBars = ScrollBars.None;
            // The view renders the list box as its element; Dispose detaches it again.
            _xView.Element = _listBox;

            _xView.Dock = DockStyle.None;
            _xView.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

            // Text rendering and font are copied only when the list box's host is an XView;
            // otherwise the view keeps its own defaults.
            XView xview = _listBox.HostControl as XView;
            if (xview != null)
            {
                _xView.TextRenderingHint = xview.TextRenderingHint;
                _xView.Font = xview.Font;
            }

            this.Controls.Add(_xView);
        }
        /// <summary>
        /// Clears the shared popup reference when it points here and detaches the list box from the
        /// view before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_topForm == this)
                {
                    _topForm = null;
                }

                if (_xView != null && _xView.Element != null)
                {
                    _xView.Element = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised through OnItemSelected, which the nested view calls on a double-click over an
        /// item.
        /// </summary>
        public event EventHandler ItemSelected;

        private ExpressionEditorTheme Theme
        {
            get { return _themeProvider.CurrentTheme; }
        }

        public void UpdateTooltipStyle()
        {
            _xView.UpdateTooltipStyle();
        }

        public void UpdatePopupStyle()
        {
            // The style is created on first use so that the theme has an object to write into.
            if (_listBox.Style == null)
            {
                _listBox.Style = new C1.Framework.Style();
            }

            Theme.Popup.ApplyToStyle(_listBox.Style);
        }

        public void UpdatePopupItemStyle()
        {
            _listBox.UpdatePopupItemsStyle();
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void OnItemSelected(EventArgs e)
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, e);
            }
        }

        public ListBoxItem SelectedItem
        {
            get
            {
                return _listBox.SelectedItem;
            }
        }

        public void ScrollToNextItem()
        {
            _listBox.ScrollToNextItem();
        }

        public void ScrollToPrevItem()
        {
            _listBox.ScrollToPrevItem();
        }

        public void SelectItemByCurrentString(string pattern)
        {
            _listBox.SelectItemByCurrentString(pattern);
        }

        public void ScrollToSelectedItem()
        {
            _listBox.ScrollToSelectedItem();
        }

        public ListBoxPanel ListBoxPanel
        {
            get
            {
                return _listBox;
            }
        }

        public void UpdateItems(List<ListBoxItem> items)
        {
            _listBox.UpdateItems(items);
        }

        /// <summary>
        /// Returns without showing anything when the list box has no host control or the host is
        /// not on a form.
        /// </summary>
        public void OpenPopup()
        {
            Form parent = GetParentForm();
            if (parent == null)
            {
                return;
            }

            if (_topForm != null)
            {
                _topForm.ClosePopupInt();
            }

            // A topmost parent would stay above the popup, so its flag is cleared while the popup
            // is open and restored by ClosePopupInt.
            if (parent.TopMost == true)
            {
                _topMostParentForm = parent;
                parent.TopMost = false;
            }

            // Resets the dialog result and window state left over from an earlier showing.
            DialogResult = DialogResult.None;
            WindowState = FormWindowState.Normal;

            // Moving or resizing the editor's form closes the popup, because its screen position
            // would no longer match the text.
            _mainForm = _editor.FindForm();
            if (_mainForm != null)
            {
                _mainForm.LocationChanged += new EventHandler(MainForm_LocationChanged);
                _mainForm.SizeChanged += new EventHandler(MainForm_SizeChanged);
            }

            // Shown through Win32 rather than Show(), so the editor keeps the focus.
            ShowInactiveTopmost(this);
        }

        /// <summary>
        /// Recomputes the size while keeping the current location.
        /// </summary>
        public void UpdateSize()
        {
            UpdateSize(Location);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);

            // Mirrors the form's RightToLeft setting into the panel as a bool.
            _listBox.RightToLeft = this.RightToLeft == RightToLeft.Yes ? true : false;
        }

        /// <summary>
        /// Window styles used when the handle is created; the drop shadow is requested only when
        /// IsWinXPOrBetter holds.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var result = base.CreateParams;
                result.ClassStyle |= 0x0800;

                if (IsWinXPOrBetter)
                {
                    result.ClassStyle = result.ClassStyle | 0x00020000; // CS_DROPSHADOW
                }
                result.Style |= 0x04000000; // WS_CLIPSIBLINGS
                result.ExStyle |= 0x80;
                return result;
            }
        }

        /// <summary>
        /// Hiding stops any pending or shown tooltip; showing anchors the popup below the start of
        /// the word left of the caret.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible == false)
            {
                _xView.HideStopToolTip();
            }
            else
            {
                int pos = 0;
                // The popup lines up with the start of the word being typed rather than with the
                // caret itself.
                pos = TextHelper.GetLeftWordPosition(_editor.Text, _editor.SelectionStart);

                var p = _editor.GetBottomCharPosition(pos);                

                // GetBottomCharPosition is taken relative to the editor, so the editor's own
                // conversion gives screen coordinates.
                p = _editor.PointToScreen(p);

                // UpdateSize moves the form to p and sizes it to the list's layout in one step.
                UpdateSize(p);
                // In right-to-left layout the anchor becomes the right edge: with an anchor X of
                // 500 and a width of 200, the form moves to X 300.
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    Location = new Point(Location.X - this.Width, Location.Y);
                }
            }
        }

        /// <summary>
        /// System move and keyboard-menu commands are swallowed before the base handler sees them;
        /// every other message goes to the base first, and two results are then overridden.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEACTIVATE = 0x0021;
            const int MA_NOACTIVATE = 3;
            const int HTCLIENT = 1;
            int msg = m.Msg;
            if (msg == Win32.WM_SYSCOMMAND)
            {
                int ni = m.WParam.ToInt32();
                if (ni == Win32.SC_MOVE || ni == Win32.SC_KEYMENU)
                {
                    //handle SC_MOVE. The popup must be moved with the owner form
                    if (ni == Win32.SC_MOVE)
                    {
                        Form parent = GetParentForm();
                        if (parent != null)
                        {
                            // A move request on the popup is handed to the owner form, so the
                            // owner is dragged instead of the popup.
                            Win32.SendMessage(parent.Handle, m.Msg, m.WParam, IntPtr.Zero);
                        }
                    }
                    m.Result = IntPtr.Zero;
                    return;
                }
            }

            base.WndProc(ref m);

            // Read again after the base call, which receives m by reference.
            msg = m.Msg;

            switch (msg)
            {
                case WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)MA_NOACTIVATE; // prevent activating the popup form
                    return;
                // Reporting every point as client area keeps the borderless window from being
                // treated as a caption or sizing edge.
                case Win32.WM_NCHITTEST:
                    m.Result = (IntPtr)HTCLIENT;
                    return;
            }
        }

        /// <summary>
        /// Either change closes the popup; see OpenPopup.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            ClosePopupInt();
        }

        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            ClosePopupInt();
        }

        private void ShowInactiveTopmost(Form frm)
        {
            // SW_SHOWNOACTIVATE
            Win32.ShowWindow(frm.Handle, 0x0004);
            // Passes the form's current bounds, so the position and size set by UpdateSize are
            // kept.
            Win32.SetWindowPos(frm.Handle, (IntPtr)(-1), frm.Left, frm.Top, frm.Width, frm.Height, 0x0010);
        }        

        /// <summary>
        /// Major 6 or higher gives true; major 5 also needs minor at least 1 and MajorRevision at
        /// least 1, so 5.0 gives false. &amp;&amp; binds before ||.
        /// </summary>
        private static bool IsWinXPOrBetter
        {
            get
            {
                Version os = Environment.OSVersion.Version;
                return os.Major > 5 || os.Major == 5 && os.Minor >= 1 && os.MajorRevision >= 1;
            }
        }

        /// <summary>
        /// Undoes OpenPopup: detaches the form handlers, hides the popup and restores the parent's
        /// TopMost flag.
        /// </summary>
        private void ClosePopupInt()
        {
            if (_mainForm != null)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                _mainForm.LocationChanged -= new EventHandler(MainForm_LocationChanged);
                _mainForm.SizeChanged -= new EventHandler(MainForm_SizeChanged);
            }
            _mainForm = null;
            Visible = false;
            // The flag is set back only while the parent's window still exists.
            if (_topMostParentForm != null && _topMostParentForm.IsHandleCreated == true)
            {
                _topMostParentForm.TopMost = true;
            }
            _topMostParentForm = null;
        }

        /// <summary>
        /// Null when the list box is not hosted or its host is not on a form.
        /// </summary>
        private Form GetParentForm()
        {
            Control cnt;
            cnt = _listBox.HostControl;
            if (cnt == null)
            {
                return null;
            }
            return cnt.FindForm();
        }

        /// <summary>
        /// Lays out the panel with a temporary Graphics from the view, then sizes both the form and
        /// the view to the panel's default width and visual height, with the form placed at loc.
        /// </summary>
        private void UpdateSize(Point loc)
        {
            Graphics gr = _xView.CreateGraphics();
            _listBox.Layout(gr);
            // Graphics from CreateGraphics must be disposed once layout is done.
            gr.Dispose();            

            var w = _listBox.DefaultWidth;
            var h = _listBox.GetVisualHeight();

            this.SetBounds(loc.X, loc.Y, w, h);

            // The view sits at the client origin and fills the form, which the Opaque style
            // depends on.
            _xView.SetBounds(0, 0, w, h);            
            UpdateBounds();

            // Refreshes the hover state, since a different item may now lie under the pointer.
            _xView.CheckHover();
        }

        /// <summary>
        /// Class for handle an empty space between the borders of the form and the elements
        /// </summary>
        internal class ListBoxPopupXView : XView
        {
            private ListBoxPopupForm _form;
            private ListBoxPanel _listBox;
            /// <summary>
            /// Delays the description tooltip; started when the selection changes and stopped when
            /// it fires or when the tooltip is hidden.
            /// </summary>
            private Timer _timerToolTip;

            private EditorThemeProvider _themeProvider;

            public ListBoxPopupXView(ListBoxPopupForm form, EditorThemeProvider themeProvider, ListBoxPanel listBox)
            {
                _themeProvider = themeProvider;
                base.SuperTooltip = new SuperTooltipElement();
                _listBox = listBox;
                _form = form;
                this.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
                this.ScrollBars = ScrollBars.None;

                _listBox.ItemSelected += new EventHandler(ListBox_ItemSelected);
                _timerToolTip = new Timer();
                // The tooltip appears after 600 ms with no new selection, because each selection
                // restarts the wait through HideStopToolTip and then Start.
                _timerToolTip.Interval = 600;
                _timerToolTip.Enabled = false;
                _timerToolTip.Tick += TimerToolTip_Tick;
            }

            /// <summary>
            /// Unsubscribes from the list box and the timer, so the view is no longer called back
            /// after disposal.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing == true)
                {
                    _listBox.ItemSelected -= new EventHandler(ListBox_ItemSelected);
                    _timerToolTip.Tick -= TimerToolTip_Tick;
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// Scrolls the selection into view first so that its bounds are on screen, then shows
            /// the tooltip just right of the view, level with the item's top.
            /// </summary>
            private void TimerToolTip_Tick(object sender, EventArgs e)
            {
                _form.ScrollToSelectedItem();
                var it = _listBox.SelectedItem;

                Rectangle rc = this.GetBounds(it);
                Point p = new Point(rc.X + this.Width, rc.Y);

                // Keeps Y inside the view: with Location.Y 0, Height 200 and an item height of 20,
                // an item at Y 190 puts the tooltip at Y 180, and an item at Y -10 puts it at 0.
                if (p.Y < this.Location.Y)
                {
                    p.Y = this.Location.Y;
                }
                if (p.Y > this.Location.Y + this.Height - rc.Height)
                {
                    p.Y = this.Location.Y + this.Height - rc.Height;
                }

                SuperTooltip.Show(ToolTipHelper.GetDescriptionToolTip(it.Item, Theme.SyntaxStyles), this, p);
                // One-shot: the timer runs again only after the next selection.
                _timerToolTip.Stop();
            }            

            private void ListBox_ItemSelected(object sender, EventArgs e)
            {
                this.HideStopToolTip();
                // No tooltip is scheduled when the selection has been cleared.
                if (_listBox.SelectedItem != null)
                {
                    _timerToolTip.Start();
                }
            }

            private ExpressionEditorTheme Theme
            {
                get { return _themeProvider.CurrentTheme; }
            }

            /// <summary>
            /// Builds a fresh style from the current theme on each call; the cast depends on the
            /// constructor having set a SuperTooltipElement.
            /// </summary>
            public void UpdateTooltipStyle()
            {
                C1.Framework.Style st = new C1.Framework.Style();
                Theme.Tooltip.ApplyToStyle(st);
                ((SuperTooltipElement)this.SuperTooltip).ApplyStyle(st);
            }

            public void HideStopToolTip()
            {
                this.HideToolTip();
                _timerToolTip.Stop();
            }

            /// <summary>
            /// Passes the press straight to the element and bypasses the base handler.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                this.Element.OnMouseDown(e);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);

                // Hides the tooltip so it is not left beside an item that has scrolled away.
                this.SuperTooltip.Hide();
            }

            /// <summary>
            /// Double-clicks outside an item are ignored; on an item the base handler runs, the
            /// pending tooltip is cancelled and the form's ItemSelected is raised.
            /// </summary>
            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                Element el = this.HitTest(e.Location);
                if (_listBox.IsItem(el) == true)
                {
                    base.OnMouseDoubleClick(e);

                    _timerToolTip.Stop();
                    _form.OnItemSelected(EventArgs.Empty);
                }
            }
        }

    }
    #endregion //ListBoxPopupForm
}
