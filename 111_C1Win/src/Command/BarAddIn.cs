/*
 * Drives one menu, submenu or toolbar: it turns mouse, keyboard and delayed hover input into a hot
 * link and then into opened submenus or invoked commands. Most input goes through SetCurrentItem,
 * which moves the Hot state, or through InvokeCommandLink, which either calls OpenSubMenu or runs
 * the command and closes popups. Open bars live on the shared CalviNixStack.CurrentStack, whose
 * top is the innermost open bar, so every instance reads and pops the same stack. A static
 * constructor builds shared StringFormat presets and a single static timer. That timer lets a
 * hover act only if the mouse is still on the same link 200 ms later.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;

namespace C1.Win.Command
{
    #region BarAddIn
    /// <summary>
    /// Per-bar controller for menus, submenus and toolbars. It tracks the hot link, keyboard
    /// navigation and submenu opening. Popup state is shared through CalviNixStack.CurrentStack,
    /// and the delay timer is shared by all instances through static fields.
    /// </summary>
    internal abstract class BarAddIn
    {
        #region StringFormat presets

        //-----------------------------------------------------------------------------------
        private readonly string _text4width = Localization.Strings.TextForHorzMenuPadding;
        /// <summary>
        /// Only the measured size of these two localized samples matters: CalcPadding uses the
        /// height of this one and the width of the one above to derive item size and padding.
        /// </summary>
        private readonly string _text4height = Localization.Strings.TextForVertMenuPadding;

        /// <summary>
        /// The presets are built once by the static constructor and shared by every instance;
        /// derived bars return one of them from TextFormat, and MeasureText measures with it.
        /// </summary>
        public static StringFormat s_mainMenuFormat;			// static format for figuring out padding and controlling layout of main menu
        public static StringFormat s_subMenuFormat;			// static format for figuring out padding and controlling layout of sub menus
        public static StringFormat s_toolBarFormat;			// static format for figuring out padding and controlling layout of the toolbar
        /// <summary>
        /// Same settings as the sub menu preset but aligned Far, for text placed against the far
        /// edge of its rectangle.
        /// </summary>
        public static StringFormat s_subMenuFormatR;			// static format for figuring out padding and controlling layout of sub menus
        /// <summary>
        /// Starts from the sub menu preset with DirectionRightToLeft added, so Near places text at
        /// the right edge; the R copy below uses Far and so lands on the left edge.
        /// </summary>
        public static StringFormat s_menuShortcutFormat;		// static format for controlling layout of main menu shortcuts
        public static StringFormat s_menuShortcutFormatR;		// static format for controlling layout of main menu shortcuts

        /// <summary>
        /// Chosen by each derived bar; because MeasureText uses it, the choice changes the padding
        /// and item size that CalcPadding computes.
        /// </summary>
        abstract public StringFormat TextFormat { get; }
        //-----------------------------------------------------------------------------------
        static BarAddIn ()
        {
            //-----------------------------------------------------------------------------------
            s_mainMenuFormat = StringFormat.GenericDefault.Clone () as StringFormat;
            // Show draws the character after a single '&' underlined and hides the '&'; the
            // toolbar preset uses Hide, which removes the '&' without underlining anything.
            s_mainMenuFormat.HotkeyPrefix = HotkeyPrefix.Show;
            s_mainMenuFormat.Trimming = StringTrimming.None;
            // NoWrap keeps a caption on one line and NoClip lets it draw past its rectangle
            // instead of being cut off; with trimming set to None no ellipsis is added either.
            s_mainMenuFormat.FormatFlags |= StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
            s_mainMenuFormat.Alignment = StringAlignment.Center;
            s_mainMenuFormat.LineAlignment = StringAlignment.Center;

            s_subMenuFormat = StringFormat.GenericDefault.Clone () as StringFormat;
            s_subMenuFormat.HotkeyPrefix = HotkeyPrefix.Show;
            s_subMenuFormat.Trimming = StringTrimming.None;
            s_subMenuFormat.FormatFlags |= StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
            s_subMenuFormat.Alignment = StringAlignment.Near;
            s_subMenuFormat.LineAlignment = StringAlignment.Center;
            // The copy constructor gives an independent object, so setting Far below leaves the
            // Near alignment of s_subMenuFormat unchanged.
            s_subMenuFormatR = new StringFormat(s_subMenuFormat);
            s_subMenuFormatR.Alignment = StringAlignment.Far;

            s_toolBarFormat = StringFormat.GenericDefault.Clone () as StringFormat;
            // Hide removes the '&' from toolbar captions without underlining the next letter.
            s_toolBarFormat.HotkeyPrefix = HotkeyPrefix.Hide;
            s_toolBarFormat.Trimming = StringTrimming.None;
            s_toolBarFormat.FormatFlags |= StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
            s_toolBarFormat.Alignment = StringAlignment.Center;
            s_toolBarFormat.LineAlignment = StringAlignment.Center;

            // Cloned only after the sub menu preset is complete, so it inherits Show, NoClip,
            // NoWrap and center line alignment.
            s_menuShortcutFormat = s_subMenuFormat.Clone () as StringFormat;
            s_menuShortcutFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            s_menuShortcutFormat.Alignment = StringAlignment.Near;
            s_menuShortcutFormatR = new StringFormat(s_menuShortcutFormat);
            s_menuShortcutFormatR.Alignment = StringAlignment.Far;

            //-----------------------------------------------------------------------------------
            s_timer = new C1Timer();
            // One timer serves all bars; the interval is set again after each tick, because menu
            // scrolling shortens it to 20 ms.
            s_timer.Interval = c_timerInterval;
            s_timer.Tick += new EventHandler(TimerEventHandler);
        }
        #endregion

        #region Constructor
        protected IBarInternal _bar;                            // reference to bar that this BarAddIn is for
        /// <summary>
        /// Changed only through SetCurrentItem, which returns the old link to Normal, marks the new
        /// one Hot and repaints both bounds.
        /// </summary>
        protected CalviNixLink _currentCommandLink;            // Command mouse is over, or null

        /// <summary>
        /// Read by OnMouseDown: while set, a click on a link never invokes it, and a left click
        /// starts a drag.
        /// </summary>
        protected bool _custMode;				// True when bar's command links are being edited
        /// <summary>
        /// Remembered by OnPopUp and given focus back by OnPopDown; it is cleared at the end of
        /// each pop-down.
        /// </summary>
        private Control _activeControl;			// active control on bar's master form
        /// <summary>
        /// Set to true around form activation and focus moves started here; each caller saves the
        /// old value and restores it, so nested calls keep the outer setting.
        /// </summary>
        protected bool _changingActiveState;			// TRUE when modifying "active" status of this BarAddIn's master form
        /// <summary>
        /// Set by ParkOnBar on a mouse press; while set, OnMouseEnter and OnMouseLeave do nothing.
        /// OnPopDown clears it, and so does SetCurrentItem when a toolbar button without a submenu
        /// becomes hot.
        /// </summary>
        private bool _barIsParked;
        /// <summary>
        /// While true, making a parent link hot in SetCurrentItem opens its submenu at once, so
        /// moving across a main menu keeps dropdowns open.
        /// </summary>
        private bool _openSubmenu;				// true if a submenu is open or opening

        //-----------------------------------------------------------------------------------
        abstract public bool Horizontal { get; set; }
        /// <summary>
        /// The add-in keeps no links of its own; links, font, renderer, master form and stack
        /// operations are all reached through this bar.
        /// </summary>
        public BarAddIn (IBarInternal bar) { _bar = bar; }
        public IBarInternal Bar { get { return _bar; } }
        //-----------------------------------------------------------------------------------
        #endregion

        #region Layout-related methods and fields

        protected int _paddingH;
        /// <summary>
        /// Set only by CalcPadding; the renderer and derived layout code read them through the
        /// properties below.
        /// </summary>
        protected int _paddingV;
        protected int _itemSize;
        //-----------------------------------------------------------------------------------
        abstract public void OnInitLayout ();
        abstract public void OnLayout ();
        //-----------------------------------------------------------------------------------
        protected int _updatingLayout;
        /// <summary>
        /// Nesting counter; each BeginUpdate needs a matching EndUpdate so the count returns to
        /// zero.
        /// </summary>
        public void BeginUpdate () { _updatingLayout++; }
        public void EndUpdate () { _updatingLayout--; }
        /// <summary>
        /// Lets other code tell when an activation or focus change was started by this add-in and
        /// not by the user.
        /// </summary>
        public bool ChangingActiveState
        {
            get { return _changingActiveState; }
        }
        //-----------------------------------------------------------------------------------
        public virtual bool CustMode
        {
            get { return _custMode; }
            set { _custMode = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual Size MeasureText (string text, Graphics g)
        {
            // The 1024 px width limit does not wrap text, since the presets set NoWrap; both sizes
            // are floored, so 37.8 x 15.6 becomes 37 x 15.
            SizeF sz = g.MeasureString(text, _bar.Font, 1024, TextFormat);
            return new Size((int)Math.Floor(sz.Width), (int)Math.Floor(sz.Height));
        }
        public int PaddingH { get { return _paddingH; } }
        public int PaddingV { get { return _paddingV; } }
        public int ItemSize { get { return _itemSize; } }
        //-----------------------------------------------------------------------------------
        public virtual void CalcPadding (Graphics g)
        {
            // Worked example: a sample height of 15 and a renderer item size of 22 give vertical
            // padding (22 - 15) / 2 = 3, because integer division drops the half; a sample width
            // of 9 gives horizontal padding 4.
            int cy = this.MeasureText(_text4height, g).Height;

            _itemSize = _bar.Renderer.GetItemSize(_bar, cy);
            _paddingV = (_itemSize - cy)/2;
            int cx = this.MeasureText(_text4width, g).Width;

            _paddingH = cx / 2;
        }
        #endregion

        #region Control events

        #region Overridables
        public virtual void OnParentChanged (EventArgs e)
        {}
        //-----------------------------------------------------------------------------------
        abstract public void OnPaint (PaintEventArgs e);
        //-----------------------------------------------------------------------------------
        abstract public Point ScreenPointToClient (int x, int y);

        //-----------------------------------------------------------------------------------
        abstract public Rectangle Bounds { get; }

        //-----------------------------------------------------------------------------------
        abstract public void DrawItem (CalviNixLink cl, Graphics g);

        //-----------------------------------------------------------------------------------
        public virtual void OnPopUp (IBarInternal master, CalviNixLink cl)
        {
            // Stores the master form's focused control so OnPopDown can return focus to it; a
            // control whose parent is itself a bar is skipped, so focus does not go back into a
            // bar.
            if (_bar.MasterForm != null)
            {
                Control ac = _bar.MasterForm.ActiveControl;
                if (ac != null && !(ac.Parent is IBarInternal))
                    _activeControl = ac;
            }
        }

        //-----------------------------------------------------------------------------------
        public virtual void OnPopDown (bool restoreActive)
        {
            // All focus restoring sits in a try with an empty catch; any exception is dropped, and
            // the three fields below are still reset.
            try
            {
                // The tooltip is hidden only if the cursor moved since the last check; the call
                // also stores the new position.
                if (BarAddIn.IsRealMouseMove())
                    CommandToolTip.HideTooltipWindow(_bar);

                // Focus goes back only when the caller asks, a control was stored, and the master
                // form is the active form or an MDI child of the active form; a hidden or disabled
                // stored control clears ActiveControl instead.
                if (restoreActive && _activeControl != null && _bar.MasterForm != null)
                {
                    Form af = Form.ActiveForm;
                    if (af != null &&
                        (_bar.MasterForm == af || (_bar.MasterForm.IsMdiChild && _bar.MasterForm.MdiParent == af)))
                    {
                        if (_activeControl.Visible && _activeControl.Enabled)
                        {
                            if (_bar.MasterForm.ActiveControl != _activeControl)
                                _bar.MasterForm.ActiveControl = _activeControl;
                        }
                        else
                            _bar.MasterForm.ActiveControl = null;
                    }
                }

                // If the bar still holds focus after this, focus is cleared from the master form
                // so keys do not keep going to a closed bar.
                if (_bar.MasterForm != null && _bar.Control != null && _bar.Control.ContainsFocus)
                    _bar.MasterForm.ActiveControl = null;
            }
            catch { }

            // Runs after every pop-down, so the next popup starts with no stored control, an
            // unparked bar and no pending submenu opening.
            _activeControl = null;
            _barIsParked = false;
            _openSubmenu = false;
        }

        #region implicit drag implementation (one link per bar)
        /// <summary>
        /// True when the link hosts a control and the cursor is over that link; enter and leave
        /// events caused by moving onto the hosted control are then ignored.
        /// </summary>
        private bool _mouseInNestedControl (CalviNixLink cl)
        {
            return (cl != null && cl.Command is CalviNixControl && cl == CommandLinkAtScreenPoint(Cursor.Position)); ;
        }
        //-----------------------------------------------------------------------------------
        public virtual void DragLinkBegin (CalviNixLink cl, int x, int y)
        {
            // The base version only ends any drag in progress; derived bars override it to start
            // moving the link.
            ToolbarDragControl.DisposeDrag();
        }
        #endregion

        /// <summary>
        /// Entering the bar clears the hot link, unless the cursor is on a hosted control or the
        /// bar is parked after a click.
        /// </summary>
        public void OnMouseEnter (EventArgs e)
        {
            if (_mouseInNestedControl(_currentCommandLink))
                return;
            if (_barIsParked)
                return;

            SetCurrentItem(null);
        }

        public virtual void OnMouseLeave (EventArgs e)
        {
            if (_mouseInNestedControl(_currentCommandLink))
                return;
            if (_barIsParked)
                return;

            // Leaving a root bar that is the only bar on the stack closes everything and restores
            // focus; context menus and bars inside the stack just lose their hot link.
            CommandToolTip.HideTooltipWindow(_bar);

            if (CalviNixStack.CurrentStack.Count == 1		// only a root-level bar
                && CalviNixStack.CurrentStack.RootBar == _bar
                && !(_bar is C1ContextMenu))
            {
                BarAddIn.PopDownAll(true);
            }
            else
                SetCurrentItem(null);
        }

        /// <summary>
        /// Shared by all bars; OnMouseUp resets it to Point.Empty, so the next check reports a move
        /// unless the cursor sits at screen origin.
        /// </summary>
        protected static Point s_lastMousePos = Point.Empty;
        public static bool IsRealMouseMove ()
        {
            // Compares the cursor with the stored position and stores the new one, so a second
            // call at the same spot returns false.
            if (s_lastMousePos != Cursor.Position)
            {
                s_lastMousePos = Cursor.Position;
                return true;
            }
            return false;
        }

        public void OnMouseHover (EventArgs e)
        {
        }

        /// <summary>
        /// Set by OpenSubMenu when a press opens a submenu; InvokeCommandLink reads it so the
        /// release that follows does not close that menu again.
        /// </summary>
        protected static bool s_mouseDownOpenedMenu = false;			// used to eat the subsequent MouseUp if MouseDown opened a submenu
        public virtual void OnMouseDown (MouseEventArgs e)
        {
            // close any drag and drop operations
            ToolbarDragControl.DisposeDrag();

            // Cleared at each press so a flag from an earlier click cannot stop a later release
            // from closing menus.
            s_mouseDownOpenedMenu = false;
            // Read before PopDownAllChildren, because closing the children changes the stack and
            // IsDropDown would then be false.
            bool wasDropDown = IsDropDown;
            PopDownAllChildren();

            // hit-test
            CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);

            // The hot link is changed with _changingActiveState raised, and the caller's value is
            // restored afterwards.
            bool cas = _changingActiveState;
            _changingActiveState = true;
            SetCurrentItem(cl);
            _changingActiveState = cas;

            // drag the item around?
            if (cl != null && CustMode)
            {	// just left button down
                // In customization mode clicks never invoke; only the left button begins a drag,
                // and other buttons do nothing further.
                if (e.Button == MouseButtons.Left)
                    DragLinkBegin(cl, e.X, e.Y);
                return;
            }

            // display context menus attached to individual items
            if (cl != null && e.Button == MouseButtons.Right && cl.Command.C1ContextMenu != null)
            {
                // A right click on a link with its own context menu shows it over the main menu
                // control or the menu popup; if neither host is found, the click falls through to
                // normal handling.
                Control cp = null;
                if (cl.Bar is C1MainMenu)
                    cp = (C1MainMenu)cl.Bar;
                else if (this is MenuCommandAddIn)
                    cp = ((MenuCommandAddIn)this).MenuPopup;
                if (cp != null)
                {
                    cl.Command.C1ContextMenu.ShowContextMenu(cp, new Point(e.X, e.Y));
                    return;
                }
            }

            // Clicking a main menu title whose dropdown was open does not reopen it: the children
            // were already closed above, so the click toggles the dropdown shut.
            bool doInvoke = true;
            if (cl != null && cl.Command is CalviNixMenu && cl.Bar is C1MainMenu)
                doInvoke &= !wasDropDown;

            // Parking makes OnMouseEnter and OnMouseLeave ignore the bar until the next pop-down.
            ParkOnBar();

            // A press opens submenus but never runs a command, because InvokeCommandLink runs
            // commands only for key and mouse-up sources.
            if (e.Button == MouseButtons.Left && doInvoke)
                InvokeCommandLink(cl, InvokedBy.MouseDown);
        }

        public void OnMouseWheel (MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp (MouseEventArgs e)
        {
            // hit-test
            CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);

            // A release invokes unless it is a right-button release over a link; a release over no
            // link reaches InvokeCommandLink with null, which closes all popups unless the press
            // just opened a menu.
            if (cl == null || e.Button != MouseButtons.Right)
                InvokeCommandLink(cl, InvokedBy.MouseUp);

            s_mouseDownOpenedMenu = false;
            // Cleared so the first IsRealMouseMove check after the click counts as a real move.
            s_lastMousePos = Point.Empty;
        }

        //-----------------------------------------------------------------------------------
        abstract public void OnMouseMove (MouseEventArgs e);

        public void ParkOnBar ()
        {
            _barIsParked = true;
        }

        public bool CurrentLinkHasInputFocus
        {
            // True when the hot link's command, such as a hosted control, holds keyboard focus;
            // SetCurrentItem uses this to pull focus back to the bar before changing the hot link.
            get { return _currentCommandLink != null && _currentCommandLink.Command.HasInputFocus; }
        }
        public bool BarIsParked
        {
            get { return _barIsParked; }
        }
        public void OnKeyDown (KeyEventArgs e)
        {
        }
        #endregion
        #endregion

        #region Navigation

        // Navigates to a command by character. Continually cycles through menu
        // items that start with the same character.  Returns bool to indicate
        // whether a command with a matching char was found
        public bool NavigateChar (char c)
        {
            // Must always have a parent to navigate
            if (_bar.Control != null && !_bar.Control.Enabled) return false;

            // Handle accelerator keys case-insensitively!
            c = char.ToUpper(c, CultureInfo.InvariantCulture);

            // Scans each visible link for its first single '&' mnemonic ("&&" is skipped as a
            // literal) and counts matches in nth. The result is the first match after the hot
            // link, or the first match before it when none follows, or the hot link itself.
            // Example: "&File", "&Format", "&Edit" with File hot and F pressed gives nth 2, so
            // Format becomes hot without being invoked.
            CalviNixLink match = null;
            CalviNixLink candidate = null;
            bool past = false;
            bool again = true;
            int nth = 0;
            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if (cl.Command.Visible)
                {
                    String text = cl.Text;
                    while (text.Length > 0)
                    {
                        int amp = text.IndexOf('&');
                        // A '&' at the very end of the text has no letter after it, so scanning
                        // stops.
                        if (amp < 0 || amp + 1 >= text.Length)
                            break;
                        // "&&" stands for a literal ampersand, so both characters are skipped and
                        // the search continues after them.
                        if (text[amp + 1] == '&')
                            text = text.Substring(amp + 2);
                        else
                        {
                            if (Char.ToUpper(text[amp + 1], CultureInfo.InvariantCulture) == c)
                            {
                                nth += 1;
                                if (cl == CurrentCL)
                                {
                                    // The hot link matching counts only as a last resort, chosen
                                    // when no other link matches.
                                    past = true;
                                    candidate = cl;
                                }
                                else if (match == null || (past && !again))
                                {
                                    match = cl;
                                    again = past;
                                }
                                break;
                            }
                            // Not the wanted letter: only the text after this '&' is searched
                            // further, but a link is counted at most once.
                            text = text.Substring(amp + 1);
                        }
                    }
                }
            }
            if (match == null && candidate != null)
                match = candidate;
            if (match != null)
            {
                SetCurrentItem(match);
                // A single matching link is invoked at once, opening its submenu or running it;
                // with several matches the key only cycles the hot link.
                if (nth == 1)
                    InvokeCommandLink(match, InvokedBy.KeyDown);
                return true;
            }
            return false;
        }
        //-----------------------------------------------------------------------------------
        public void NavigateToFirstItem ()
        {
            // Going through CurrentCL sets the Hot state, repaints and raises the change events.
            CurrentCL = _bar.VisibleLinks.First();
        }

        //-----------------------------------------------------------------------------------
        public virtual void NavigateKeyDown ()
        {
            // On a horizontal bar Down opens the hot parent's submenu; otherwise it moves the hot
            // link to the next visible link.
            if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
                InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
            else
                CurrentCL = _bar.VisibleLinks.Next(CurrentCL);
        }
        //-----------------------------------------------------------------------------------
        public virtual void NavigateKeyUp ()
        {
            // Up also opens the hot parent's submenu on a horizontal bar; only on other bars does
            // it move backwards.
            if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
                InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
            else
                CurrentCL = _bar.VisibleLinks.Prev(CurrentCL);
        }
        //-----------------------------------------------------------------------------------
        public void NavigateKeyRight ()
        {
            // In a vertical submenu on a link with no submenu, Right moves the root bar to its
            // next item when the root is horizontal; the root's SetCurrentItem then closes this
            // dropdown and, since one was open, opens the next item's submenu if it has one.
            if (Horizontal)
                CurrentCL = _bar.VisibleLinks.Next(CurrentCL);								// just go right
            else if (CurrentCL != null && CurrentCL.IsEnabledParent)
                InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);		// open sub-menu
            else
            {									// move right and pass-thru to root bar if possible
                IBarInternal root = CalviNixStack.CurrentStack.RootBar;
                if (root.BarAddIn.Horizontal)
                    root.BarAddIn.CurrentCL = root.VisibleLinks.Next(root.BarAddIn.CurrentCL);
            }
        }
        //-----------------------------------------------------------------------------------
        public void NavigateKeyLeft ()
        {										// move left and pass-thru to root bar if possible
            // With no parent bar Left moves backwards; a cascading submenu closes itself; a
            // dropdown of a horizontal bar moves that bar's hot link backwards instead. Other
            // cases do nothing.
            IBarInternal parent = _bar.ParentBar;
            if (parent == null)
                CurrentCL = _bar.VisibleLinks.Prev(CurrentCL);
            else if (parent is CalviNixMenu)
                _bar.PopDown(false);
            else if (parent.BarAddIn.Horizontal)
                parent.BarAddIn.CurrentCL = parent.VisibleLinks.Prev(parent.BarAddIn.CurrentCL);
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink DesignNavigateKeyDown ()
        {
            //n.b. this is in the designer version
            if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
            {
                // Designer variant: a submenu already on the stack is not opened again, only moved
                // to its first item, and the submenu's hot link is returned so the designer can
                // select it.
                CalviNixMenu cm = CurrentCL.Command as CalviNixMenu;
                if (!CalviNixStack.CurrentStack.Contains(cm))
                    InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
                else
                    ((IBarInternal)cm).BarAddIn.NavigateToFirstItem();
                return ((IBarInternal)cm).BarAddIn.CurrentCL;
            }
            else
            {
                CurrentCL = _bar.VisibleLinks.DesignNext(CurrentCL);
                return CurrentCL;
            }
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink DesignNavigateKeyUp ()
        {
            //n.b. this is in the designer version
            if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
            {
                // On a horizontal designer bar Up closes the open dropdowns and returns null,
                // since no link inside them stays selected.
                PopDownAllChildren();
                return null;
            }
            else
            {
                CurrentCL = _bar.VisibleLinks.DesignPrev(CurrentCL);
                return CurrentCL;
            }
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink DesignNavigateKeyRight ()
        {
            //n.b. this is in the designer version
            if (Horizontal)
            {
                // Designer moves use DesignNext and DesignPrev instead of Next and Prev, and each
                // branch returns the link that ends up current, or null when nothing moved.
                CurrentCL = _bar.VisibleLinks.DesignNext(CurrentCL);		// just go right
                return CurrentCL;
            }
            else if (CurrentCL != null && CurrentCL.IsEnabledParent)
            {
                CalviNixMenu cm = CurrentCL.Command as CalviNixMenu;
                if (!CalviNixStack.CurrentStack.Contains(cm))
                    InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
                else
                    ((IBarInternal)cm).BarAddIn.NavigateToFirstItem();
                return ((IBarInternal)cm).BarAddIn.CurrentCL;
            }
            else
            {		// move right and pass-thru to root bar if possible
                IBarInternal root = CalviNixStack.CurrentStack.RootBar;
                if (root.BarAddIn.Horizontal)
                {
                    root.BarAddIn.CurrentCL = root.VisibleLinks.DesignNext(root.BarAddIn.CurrentCL);
                    return root.BarAddIn.CurrentCL;
                }
                else
                    return null;
            }
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink DesignNavigateKeyLeft ()
        {
            //n.b. this is in the designer version
            IBarInternal parent = _bar.ParentBar;
            // Same three cases as NavigateKeyLeft; after closing a cascading submenu the parent's
            // hot link is returned.
            if (parent == null)
            {
                CurrentCL = _bar.VisibleLinks.DesignPrev(CurrentCL);
                return CurrentCL;
            }
            else if (parent is CalviNixMenu)
            {
                _bar.PopDown(false);
                return parent.BarAddIn.CurrentCL;
            }
            else if (parent.BarAddIn.Horizontal)
            {
                parent.BarAddIn.CurrentCL = parent.VisibleLinks.DesignPrev(parent.BarAddIn.CurrentCL);
                return parent.BarAddIn.CurrentCL;
            }
            else
                return null;
        }
        //-----------------------------------------------------------------------------------
        public virtual void NavigateKeyHome ()
        {
            CurrentCL = _bar.VisibleLinks.First();
        }
        //-----------------------------------------------------------------------------------
        public virtual void NavigateKeyEnd ()
        {
            CurrentCL = _bar.VisibleLinks.Last();
        }
        //-----------------------------------------------------------------------------------
        public void NavigateKeyTab ()
        {
            // Walks forward from the hot link over links that host controls. It stops at a link
            // that is not a hosted control, has no control, has TabStop set, or has ControlTabStop
            // set (that control gets focus first). It also stops on coming back to the hot link or
            // on null.
            bool cas = _changingActiveState;
            _changingActiveState = true;

            CalviNixLink cl = CurrentCL;
            while (true)
            {
                cl = _bar.VisibleLinks.Next(cl);
                if (cl == null || cl == CurrentCL || !(cl.Command is CalviNixControl))
                    break;
                CalviNixControl cc = (CalviNixControl)cl.Command;
                if (cc.Control == null)
                    break;
                if (cc.Control.TabStop)
                    break;
                if (cc.Control != null && cc.ControlTabStop)
                {
                    cc.Control.Focus();
                    break;
                }
            }

            // Reaching null changes nothing; only the saved flag is restored.
            if (cl == null)
            {
                _changingActiveState = cas;
                return;
            }

            // The found link becomes hot, the bar control becomes the active control of the
            // activation master, and the link's command is told it received focus, in that order.
            CurrentCL = cl;
            IContainerControl master = _bar.ActivationMaster;
            if (master != null)
                master.ActiveControl = _bar.Control;
            CurrentCL.Command.LinkReceiveFocus(CurrentCL);

            _changingActiveState = cas;
        }
        //-----------------------------------------------------------------------------------
        public void NavigateKeyShiftTab ()
        {
            // Mirror of NavigateKeyTab, walking backwards with Prev under the same stop rules.
            bool cas = _changingActiveState;
            _changingActiveState = true;

            CalviNixLink cl = CurrentCL;
            while (true)
            {
                cl = _bar.VisibleLinks.Prev(cl);
                if (cl == null || cl == CurrentCL || !(cl.Command is CalviNixControl))
                    break;
                CalviNixControl cc = (CalviNixControl)cl.Command;
                if (cc.Control == null)
                    break;
                if (cc.Control.TabStop)
                    break;
                if (cc.Control != null && cc.ControlTabStop)
                {
                    cc.Control.Focus();
                    break;
                }
            }

            if (cl == null)
            {
                _changingActiveState = cas;
                return;
            }

            CurrentCL = cl;
            IContainerControl master = _bar.ActivationMaster;
            if (master != null)
                master.ActiveControl = _bar.Control;
            CurrentCL.Command.LinkReceiveFocus(CurrentCL);
            _changingActiveState = cas;
        }
        //-----------------------------------------------------------------------------------
        public void NavigateKeyEnter ()
        {
            // Enter acts like a key press on the hot link: it opens a submenu or runs the command;
            // with no hot link it closes all popups.
            InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
        }

        #endregion

        #region PopUp

        // n.b. we assume this BarAddIn is the attached BarAddIn
        // if restore is false we never transfer focus back to the previous control
        public static void PopDownAll (bool restoreActive)
        {
            // Pops from the top until the stack is empty, so inner submenus close before their
            // parents; the loop ends only because each PopDown removes that bar from the stack.
            CalviNixStack cs = CalviNixStack.CurrentStack;
            while (!cs.IsEmpty)
                cs.Top.PopDown(restoreActive);
        }
        //-----------------------------------------------------------------------------------
        public void PopDownOne (bool restoreActive)
        {
            CalviNixStack cs = CalviNixStack.CurrentStack;
            if (!cs.IsEmpty)
            {
                // After closing the innermost popup, the bar now on top has _openSubmenu cleared,
                // so moving over its links does not reopen the menu just closed.
                cs.Top.PopDown(restoreActive);
                if (!cs.IsEmpty)
                    cs.Top.BarAddIn._openSubmenu = false;
            }
        }
        //-----------------------------------------------------------------------------------
        // If the bar is a popup, close all submenues.  But do nothing for
        // navigational menus.
        public void PopDownAllChildren ()
        {
            // Pops every bar above this one; if this bar is not on the stack at all, the whole
            // stack is emptied.
            CalviNixStack cs = CalviNixStack.CurrentStack;
            while (!cs.IsEmpty && cs.Top != _bar)
                cs.Top.PopDown(false);
        }
        //-----------------------------------------------------------------------------------
        public bool IsDropDown
        {
            // True when some bar is open above this one, and also when the stack holds bars but
            // this bar is not among them.
            get
            {
                CalviNixStack cs = CalviNixStack.CurrentStack;
                return !cs.IsEmpty && cs.Top != _bar;
            }
        }
        #endregion

        #region Command

        //-----------------------------------------------------------------------------------
        public enum InvokedBy
        {
            /// <summary>
            /// InvokeCommandLink uses the source to choose: mouse-up kinds never open submenus, and
            /// only KeyDown, MouseUp and ToolBarItemMouseUp run commands.
            /// </summary>
            MouseDown,
            MouseUp,
            KeyDown,
            Timer,
            ToolBarDropDownMouseDown,
            ToolBarItemMouseUp,
            Programmatically,
        }
        //-----------------------------------------------------------------------------------
        public void InvokeCommandLink (CalviNixLink cl, InvokedBy invokedBy)
        {
            // Hides the tooltip and drops any pending hover action so the timer cannot act after
            // an explicit invoke.
            CommandToolTip.HideTooltipWindow(_bar);

            TimerStop();

            // make sure our master form is active
            Form masterForm = _bar.MasterForm;
            if (masterForm != null)
            {
                // The master form is activated with _changingActiveState raised, so activation
                // handlers can tell this is not a user change.
                bool cas = _changingActiveState;
                _changingActiveState = true;
                masterForm.Activate();
                _changingActiveState = cas;
            }

            if (cl != null)
            {
                // OnInvoke is raised for any link given, even a disabled one or one whose menu is
                // already open.
                cl.OnInvoke(EventArgs.Empty);
                CalviNix cc = cl.Command;
                // Disabled commands and menus already on the stack go no further, so pressing an
                // open menu does not reopen it.
                if (cc.Enabled && !CalviNixStack.CurrentStack.Contains(cc))
                {
                    // A parent link opens its submenu on a press, key or timer, but not on a
                    // release, so the release after a press neither reopens nor runs it.
                    bool drawOpen = cl.IsEnabledParent && (invokedBy != InvokedBy.ToolBarItemMouseUp && invokedBy != InvokedBy.MouseUp);
                    if (drawOpen)
                        OpenSubMenu(cc as CalviNixMenu, cl, invokedBy);
                    else if (invokedBy == InvokedBy.ToolBarDropDownMouseDown)
                    {
                        // drop-downs send events
                        Control hostControl = (C1ToolBar)cl.Bar;
                        // A toolbar drop-down press reports the link's screen rectangle: with the
                        // toolbar at screen (100,50) and link bounds (24,2,23,22) the rectangle is
                        // (124,52,23,22).
                        if (hostControl != null && hostControl.Parent != null)
                        {
                            Point p = hostControl.Parent.PointToScreen(hostControl.Location);
                            Rectangle rect = new Rectangle(p.X + cl.Bounds.Left, p.Y + cl.Bounds.Top, cl.Bounds.Width, cl.Bounds.Height);
                            cc.OnDropDown(new DropDownEventArgs(cl, rect));
                        }
                    }
                    // Commands run only from key presses and releases; presses and timer ticks
                    // never run them. The stack's ContextInfo is read before PopDownAll, so the
                    // click still gets it after the popups close.
                    if ((invokedBy == InvokedBy.KeyDown || invokedBy == InvokedBy.MouseUp || invokedBy == InvokedBy.ToolBarItemMouseUp) && !drawOpen)
                    {
                        ContextInfo ci = CalviNixStack.CurrentStack.ContextInfo;
                        // For ordinary commands the click count rises and all popups close first,
                        // unless the owning menu has CloseOnItemClick off; service commands run
                        // without closing anything.
                        if (cc.ServiceFlag == ServiceFlagEnum.None)
                        {
                            cl.IncClickCount();
                            bool popdown = true;
                            if (cl.Bar is CalviNixMenu)
                                popdown = ((CalviNixMenu)cl.Bar).CloseOnItemClick;
                            if (popdown)
                                BarAddIn.PopDownAll(true);
                        }
                        cc.Invoke(new ClickEventArgs(ClickSourceEnum.Menu, cl, ci));
                    }
                }
            }
            else if (invokedBy != InvokedBy.MouseDown && !s_mouseDownOpenedMenu)
                BarAddIn.PopDownAll(true);
        }
        internal void OpenSubMenu (CalviNixMenu subMenu, CalviNixLink cl, BarAddIn.InvokedBy invokedBy)
        {
            // The popup event is raised first, before the stack is changed, so handlers can update
            // the submenu's items before it opens.
            subMenu.FirePopupEvent();

            bool cas = _changingActiveState;
            _changingActiveState = true;

            IBarInternal subMenuBar = subMenu;
            CalviNixStack cstack = CalviNixStack.CurrentStack;
            // Pops bars above this one; if the wanted submenu is already open under this bar, a
            // key press only moves to its first item and nothing reopens.
            while (!cstack.IsEmpty)
            {
                if (cstack.Top == subMenuBar && cstack.Top.ParentBar == _bar)
                {
                    if (invokedBy == InvokedBy.KeyDown)
                        subMenuBar.BarAddIn.NavigateToFirstItem();
                    _changingActiveState = cas;
                    return;
                }
                if (cstack.Top == _bar)
                    break;
                cstack.Top.PopDown(false);
            }

            // An empty stack means this bar was not open, so it is pushed as root first; then the
            // link is drawn Open and the submenu pops up with this bar and link as its parent.
            if (subMenuBar != null && cstack.Top != subMenuBar)
            {
                if (cstack.IsEmpty)
                    _bar.PopUp(null, null);
                cl.SetState(ItemStateEnum.Open);
                _bar.Invalidate(cl.Bounds);
                subMenuBar.PopUp(_bar, cl);
                // Remembered only for press sources, so the matching release does not close the
                // submenu it just opened.
                s_mouseDownOpenedMenu = (invokedBy == InvokedBy.MouseDown || invokedBy == InvokedBy.ToolBarDropDownMouseDown);
                if (invokedBy == InvokedBy.KeyDown)
                    subMenuBar.BarAddIn.NavigateToFirstItem();
            }

            _changingActiveState = cas;
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink CurrentCL
        {
            get { return _currentCommandLink; }
            // Setting goes through SetCurrentItem, so states, repaint, parent highlighting and
            // events all follow.
            set { SetCurrentItem(value); }
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink CommandLinkAtPoint (Point p)
        {
            return CommandLinkAtPoint(p.X, p.Y);
        }
        /// <summary>
        /// Returns the first visible link, in VisibleLinks order, whose bounds hold the client
        /// point; links with hidden commands are skipped, and null means empty space.
        /// </summary>
        public virtual CalviNixLink CommandLinkAtPoint (int x, int y)
        {
            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if (cl.Command.Visible)
                {
                    if (cl.Bounds.Contains(x, y))
                        return cl;
                }
            }

            return null;
        }
        //-----------------------------------------------------------------------------------
        public CalviNixLink CommandLinkAtScreenPoint (Point p)
        {
            return CommandLinkAtScreenPoint(p.X, p.Y);
        }
        public CalviNixLink CommandLinkAtScreenPoint (int x, int y)
        {
            // Converts through the derived ScreenPointToClient, so each bar type supplies its own
            // screen mapping.
            return CommandLinkAtPoint(ScreenPointToClient(x, y));
        }
        //-----------------------------------------------------------------------------------
        public void SetCurrentItem (CalviNixLink cl)
        {
            // Any hot-link change cancels a pending hover action; for a real link the parent bar
            // first makes its parent link hot, and this climbs the chain so the whole menu path
            // stays lit.
            TimerStop();
            if (cl != null && _bar.ParentBar != null)
                _bar.ParentBar.BarAddIn.SetCurrentItem(_bar.ParentLink);

            // The stack timestamp is updated even when the link does not change.
            CalviNixStack.CurrentStack.UpdateLastTimestamp();

            // Repeating the same link stops here, so many mouse moves over one link do no repeated
            // work.
            if (cl == _currentCommandLink)
                return;

            // If the old hot link's hosted control has focus, focus returns to the bar control
            // before the link changes.
            if (CurrentLinkHasInputFocus)
            {
                IContainerControl master = _bar.ActivationMaster;
                if (master != null)
                    master.ActiveControl = _bar.Control;
            }

            if (_currentCommandLink != null)
            {
                _currentCommandLink.SetState(ItemStateEnum.Normal);
                _bar.Invalidate(_currentCommandLink.Bounds);
            }
            _currentCommandLink = cl;
            // Clearing the hot link in a submenu reports the parent link instead of null, so
            // listeners still see the item that owns the submenu.
            if (cl == null && _bar.ParentBar != null)
                _bar.OnCurrentLinkChanged(new CommandLinkEventArgs(_bar.ParentLink));
            else
                _bar.OnCurrentLinkChanged(new CommandLinkEventArgs(_currentCommandLink));

            if (_currentCommandLink != null)
            {
                // On a main menu or toolbar a new hot item closes open dropdowns; a stack count
                // above one means one was open, which sets _openSubmenu so the new item opens its
                // own submenu, as when moving from File to Edit while File is dropped.
                if (_bar is C1MainMenu || _bar is C1ToolBar)
                {
                    bool oitd = _openSubmenu || CalviNixStack.CurrentStack.Count > 1;
                    PopDownAllChildren();
                    _openSubmenu = oitd;
                }

                if (_currentCommandLink != null)
                {
                    _currentCommandLink.SetState(ItemStateEnum.Hot);
                    _bar.Invalidate(_currentCommandLink.Bounds);
                    // A hot link on a bar that is not on the stack pushes the bar as root, so
                    // later navigation and closing can find it.
                    if (CalviNixStack.CurrentStack.IsEmpty)
                        _bar.PopUp(null, null);
                    if (_openSubmenu && _currentCommandLink.Command.IsParent)
                        InvokeCommandLink(_currentCommandLink, InvokedBy.KeyDown);
                    // On a toolbar a hot button without a submenu ends open-submenu mode and
                    // unparks the bar.
                    if (_openSubmenu && !_currentCommandLink.Command.IsParent && _bar is C1ToolBar)
                    {
                        _openSubmenu = false;			// click on button leaves submenu closed
                        _barIsParked = false;
                    }
                    cl.Command.PerformSelect();
                }
            }

            // Hook for derived bars, raised after every real change of the hot link; the base does
            // nothing.
            CurrentLinkChanged();
        }
        //-----------------------------------------------------------------------------------
        public void SetCurrentItem (int x, int y)
        {
            SetCurrentItem(CommandLinkAtPoint(x, y));
        }
        public CalviNixLink GetLinkWithControl (Control c)
        {
            // Returns the first visible link whose hosted control is c, or null.
            foreach (CalviNixLink cl in _bar.VisibleLinks)
                if (cl.NestedControl == c)
                    return cl;
            return null;
        }
        //-----------------------------------------------------------------------------------
        public void ShowTooltipWindow (CalviNixLink cl, bool isToolbar)
        {
            // Nothing shows when the bar turns tooltips off, and the same link as the one already
            // shown is not shown again.
            if (!_bar.ShowToolTips)
                return;
            if (CommandToolTip.Cookie != cl)
            {
                string tip = null;
                if (cl != null)
                {
                    CalviNix c = cl.Command;
                    tip = cl.ToolTipText;
                    // On toolbars an empty tooltip falls back to the command text when allowed,
                    // and the shortcut text is added through the localized format.
                    if (isToolbar && tip.Length == 0 && c.ShowTextAsToolTip)
                        tip = c.Text;
                    if (isToolbar && c.ShowShortcut && c.Shortcut != Shortcut.None)
                        tip = String.Format(CultureInfo.CurrentCulture, Localization.Strings.CommandAndShortcutTooltipFmt, tip, ShortcutHelper.GetShortcutText(c));
                }
                CommandToolTip.ShowTooltipWindow(_bar, cl, tip);
            }
        }
        #endregion

        #region Events
        //-----------------------------------------------------------------------------------
        protected virtual void CurrentLinkChanged ()
        { }
        #endregion

        #region Timer

        // BarAddIn may need to be able to delay the execution of operations that arise as a
        // result of the user's actions.
        protected static void TimerStart (BarAddIn timerOwner, CalviNixLink timerCommandLink)
        {
            // Only one delayed action can exist at a time: a new start drops the old one, and it
            // arms only when both owner and link are given.
            TimerStop();
            if (timerOwner != null && timerCommandLink != null)
            {
                s_timerOwner = timerOwner;
                s_timerCommandLink = timerCommandLink;
                s_timer.Start();
            }
        }
        //-----------------------------------------------------------------------------------
        protected static void TimerStop ()
        {
            if (s_timer != null)
                s_timer.Stop();
            // Clearing the owner makes any tick that still arrives do nothing.
            s_timerOwner = null;
            s_timerCommandLink = null;
        }
        //-----------------------------------------------------------------------------------
        private static C1Timer s_timer = null;
        private static BarAddIn s_timerOwner = null;
        private static CalviNixLink s_timerCommandLink = null;
        /// <summary>
        /// Delay in ms before a hover opens a submenu or a scroll starts.
        /// </summary>
        private const int c_timerInterval = 200;	// in ms
        /// <summary>
        /// Guards against reentry, because DoEvents below can dispatch another tick while this one
        /// runs.
        /// </summary>
        private static bool s_inTimerEventHandler = false;

        //-----------------------------------------------------------------------------------
        private static void TimerEventHandler (object sender, EventArgs e)
        {
            if (s_inTimerEventHandler)
                return;
            try
            {
                s_inTimerEventHandler = true;
                // The timer is stopped before DoEvents so it cannot fire again meanwhile, and the
                // interval is set back to 200 ms after any scrolling.
                s_timer.Stop();
                Application.DoEvents();
                s_timer.Interval = c_timerInterval;
                if (s_timerOwner != null)
                {
                    // The shared owner and link are copied and cleared before acting, since the
                    // actions below may start or stop the timer again.
                    BarAddIn barAddIn = s_timerOwner;
                    CalviNixLink timerCommandLink = s_timerCommandLink;
                    s_timerOwner = null;
                    s_timerCommandLink = null;
                    // Acts only if the cursor is still over the same link after the delay;
                    // otherwise the hover is dropped.
                    if (barAddIn.CommandLinkAtScreenPoint(Control.MousePosition) == timerCommandLink)
                    {
                        // A service link scrolls the menu by 2 through the menu add-in and rearms
                        // at 20 ms, so scrolling repeats while the mouse stays on the arrow.
                        if (timerCommandLink.IsServiceLink)
                        {
                            ((MenuCommandAddIn)barAddIn).ScrollMenu(timerCommandLink, 2);
                            s_timer.Interval = 20;
                            TimerStart(barAddIn, timerCommandLink);
                            return;
                        }
                        // A parent link opens its submenu with the Timer source, which opens but
                        // never runs the command.
                        if (timerCommandLink.Command.IsParent)
                        {
                            barAddIn.InvokeCommandLink(timerCommandLink, InvokedBy.Timer);
                            return;
                        }
                        // Any other link closes child submenus and becomes hot.
                        barAddIn.PopDownAllChildren();
                        barAddIn.SetCurrentItem(timerCommandLink);
                    }
                }
            }
            finally
            {
                // The reentry guard is cleared even after an early return or an exception.
                s_inTimerEventHandler = false;
            }
        }
        #endregion

        #region static (inter-bar related code)

        // static fields
        private static bool s_isCustomizerOpen = false;
        /// <summary>
        /// Process-wide flag shared by all bars; nothing in this class changes it except this
        /// setter.
        /// </summary>
        public static bool IsCustomizerOpen
        {
            get { return s_isCustomizerOpen; }
            set { s_isCustomizerOpen = value; }
        }

        //-----------------------------------------------------------------------------------
        // provides a holder for a given control (form, user control)
        // returns a non-null value if the control is related (has a relationship of some kind
        // through the parent chain) to a form or another parent that is in turn attached to
        // a command holder or a form.
        public static CalviNixHolder ProvideHolder (Control c)
        {
            // Finds the master parent of c and returns its holder; a new holder is created only
            // when that parent is a Form, and null comes back for null input, no master parent, or
            // a non-form with no holder.
            if (c != null)
            {
                Control form = MiscHelper.MasterParent(c);
                // done with param checking
                if (form != null)
                {
                    // attempt to find existing holder, if found return it, otherwise create a new one.
                    CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(form);
                    if (holder == null && form is System.Windows.Forms.Form)
                        holder = CalviNixHolder.CreateCommandHolder(form);
                    return holder;
                }
            }
            return null;
        }
        //-----------------------------------------------------------------------------------
        // Determines if one of the commands on the active command holder has input focus
        // (part (or all) of the control input is focused).
        public static bool AnyBarHasInputFocus ()
        {
            // Checks only the active holder's commands; any command holding input focus gives
            // true, and with no active holder the answer is false.
            CalviNixHolder active = CalviNixHolder.FindActiveHolder();
            if (active != null)
            {
                foreach (CalviNix cc in active.Commands)
                    if (cc.HasInputFocus)
                        return true;
            }
            return false;
        }
        #endregion
    }
    #endregion
}
