/*
 * Lays out a main menu bar as one or more horizontal rows docked at the top of its form, paints
 * its items and tracks the hot item under the mouse. OnLayout drives the work: LayoutItems
 * measures each visible link and places it left to right, either starting a new row (recording
 * where it starts in _menuWraps) or, when wrapping is off, stopping at the first link that does
 * not fit and putting the extension link in its place. ManageExtension then copies the remaining
 * links into the extension menu, and ApplyLayout evens out heights, mirrors rows for right-to-left
 * and publishes the placed links to VisibleLinks. The shared _updatingLayout counter is raised
 * during these steps so painting is skipped and OnLayout does not start a nested layout.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Command
{
    internal class MainMenuAddIn : BarAddIn		
	{
        // members
        private CalviNixLink _extensionCl;
        /// <summary>
        /// Set by a LayoutItems pass that ran out of room while wrapping is off.
        /// </summary>
        private bool _showMore;
        /// <summary>
        /// When true, OnLayout skips its second, full pass unless a change is detected; it is
        /// cleared at the end of every OnLayout run.
        /// </summary>
        private bool _formLayout;
        private bool _wrappable = true;
        /// <summary>
        /// Overflow start from the previous OnLayout; it begins at -2 so the first comparison with
        /// _startMore (never below -1) differs and forces a full pass.
        /// </summary>
        private int _oldMore = -2;
        /// <summary>
        /// Index into the bar's CommandLinks of the first link moved into the extension menu, or -1
        /// when everything fits.
        /// </summary>
        private int _startMore = -1;

        /// <summary>
        /// Positions in _testLinks where a new row begins, pushed by LayoutItems and read by
        /// OnLayout and RightToLeftLayout.
        /// </summary>
        private C1Stack _menuWraps = new C1Stack();
        /// <summary>
        /// Links placed by the latest LayoutItems pass in row order, including the extension link
        /// when present; ApplyLayout copies it into VisibleLinks.
        /// </summary>
        private ArrayList _testLinks = new ArrayList();


        // ctor
        public MainMenuAddIn(IBarInternal bar) : base(bar)
        {
            _showMore = false;
        }

        public void StyleDescriptorChanged()
        {
            // Nothing is forwarded until the first layout has created the extension link.
            if (_extensionCl != null)
                ((IC1StyledControl)_extensionCl.Command).StyleDescriptorChanged();
        }
        // public

        // wrap on new column button allowed ? by default - Wrappable = true
        public bool Wrappable
        {
            get { return _wrappable; }
            set { _wrappable = value; }
        }

        public C1VisibleLinks MoreLinks
        {
            get
            {
                // Null until ManageExtension has created the extension link.
                if (_extensionCl != null)
                    return ((CalviNixMenu)_extensionCl.Command).VisibleLinks;
                return null;
            }
        }

        public bool InFormLayout
        {
            get { return _formLayout; }
            set { _formLayout = value; }
        }

        // get text format for paint text
        public override StringFormat TextFormat 
        {
            get { return s_mainMenuFormat; }
        }


        // called after EndInit
        public override void OnInitLayout() 
        {
            // OnLayout returns early while the command holder is still initializing outside design
            // mode, so the first real layout happens here.
            OnLayout();
        }

        // unchangeable
        public override bool Horizontal
        {
            get { return true; }
            // Values are ignored; the main menu is always laid out horizontally.
            set { }
        }

        // protected

        // make layout on bar.
        public override void OnLayout()
        {
            // No layout without a parent, while the master form is minimized, or before the
            // command holder is ready (except in the designer).
            if (((IC1StyledControl)_bar).Control.Parent == null) 
                return;
            if ((_bar.MasterForm != null) && (_bar.MasterForm.WindowState == FormWindowState.Minimized))
                return;
            if ((_bar.CommandHolder == null || _bar.CommandHolder.Initializing) && !_bar.DesignMode)
                return;

            // Runs only when no other layout step is active; raising the counter also makes
            // OnPaint skip until the layout is done.
            if (_updatingLayout == 0) 
            {
                ++_updatingLayout;
                if (((IC1StyledControl)_bar).Control.Dock != DockStyle.Top) 
                {
                    ((IC1StyledControl)_bar).Control.Dock = DockStyle.Top;
                    ((IC1StyledControl)_bar).Control.Location = new Point(0, 0);
                }

                // Snapshot of the previous row starts, compared below to detect a changed wrap
                // pattern.
                int[] oldWraps = (int[])_menuWraps.ToArray(typeof(int));
                // Makes sure the extension link exists before LayoutItems, which may substitute it
                // for an overflowing link; a negative position copies no items into its menu.
                ManageExtension(-1); //clear compact menu, if needed compact later, because there is not available new sizes for items.
                int newHeight = LayoutItems();

                // Right-to-left always counts as needing a resize, so in that mode every OnLayout
                // takes the full second pass.
                bool needResize = (((IC1StyledControl)_bar).Control.Height != newHeight)
                    || this.Bar.RightToLeft != System.Windows.Forms.RightToLeft.No;
                // A changed height, overflow start, link state or row count forces the full pass;
                // with equal row counts the starts are compared one by one below.
                bool needReLayout = needResize || _oldMore != _startMore || _bar.CommandLinks.MustLayout() || !(oldWraps.Length == _menuWraps.Length);
                if (!needReLayout)
                {
                    for (int i = 0; i < oldWraps.Length; ++i)
                    {
                        if (oldWraps[i] != (int)_menuWraps[i])
                        {
                            needReLayout = true;
                            break;
                        }
                    }
                }

                if (needReLayout || !_formLayout)
                {
                    // The extension menu is emptied and the bar's command links restored before
                    // measuring again; only then are the links from _startMore onward cloned into
                    // the extension menu.
                    ClearExtension();
                    newHeight = LayoutItems();
                    if (_startMore >= 0)
                        ManageExtension(_startMore);
                    _bar.CommandLinks.SetMeasureFlag(true);
                }

                // Kept so the next OnLayout can tell whether the overflow point moved.
                _oldMore = _startMore;

                if (needReLayout || !_formLayout)
                {
                    // With force, the placed links replace VisibleLinks and are told their new
                    // locations; the height is written only when it changed.
                    ApplyLayout(true);
                    if (needResize)
                         ((IC1StyledControl)_bar).Control.Height = newHeight;
                    _bar.Invalidate();
                }

                // InFormLayout is one-shot: it affects only the layout that follows it.
                _formLayout = false;
                --_updatingLayout;
            }
        }	
		
        // popup show time, save stack manager
        public override void OnPopUp(IBarInternal master, CalviNixLink cl) 
        {
            base.OnPopUp(master, cl);
            // Registers this bar as an open popup level; OnMouseMove keeps tracking the mouse
            // while the bar is in this stack.
            CalviNixStack.CurrentStack.Push(_bar);
		}

        // popup hide time, update stack manager and stop all timers.
        public override void OnPopDown(bool restoreActive) 
        {
            // Timers are stopped and the stack popped before the current item is cleared and the
            // base class hides the popup.
            TimerStop();
            CalviNixStack.CurrentStack.Pop();
            SetCurrentItem(null);
            base.OnPopDown(restoreActive);
        }

        // paint bar, separators, button text, etc
        public override void OnPaint(PaintEventArgs e)
        {
            // Skipped while bounds are half-updated; a full OnLayout pass invalidates the bar when
            // it finishes.
            if (_updatingLayout > 0)
                return;

            if (e.ClipRectangle.IntersectsWith(((IC1StyledControl)_bar).Control.ClientRectangle))
            {
                bool handleDraw = false;
                // A DrawBar handler can set Done to take over the background; otherwise the
                // renderer fills it.
                DrawBarEventArgs de = new DrawBarEventArgs(e.Graphics, ((IC1StyledControl)_bar).Control.ClientRectangle, null, handleDraw);
                _bar.OnDrawBar(_bar, de);
                handleDraw = de.Done;
                if (!handleDraw)
                {
                    ((ICalviNixBar)_bar).Renderer.FillMainMenuRegion((C1MainMenu)_bar, ((IC1StyledControl)_bar).Control.ClientRectangle, e.Graphics);
                }
            }

            // Draw buttons
            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if (cl != null && cl.Command != null && cl.Command.Visible)
                {
                    // The current item draws Pressed while its submenu is open and Hot otherwise;
                    // every other item resets to Normal, or Dragged while it is being moved.
                    if (cl == _currentCommandLink)
                    {
                        cl.SetState(cl.SubmenuOpened ? ItemStateEnum.Pressed : ItemStateEnum.Hot);
                        DrawItem(cl, e.Graphics);
                        continue;
                    }

                    cl.SetState(ItemStateEnum.Normal);
                    if (cl.MovedLink)
                        cl.SetState(ItemStateEnum.Dragged);
                    DrawItem(cl, e.Graphics);
                }
            }
        }

        // mouse move, check mouse position for item detecting
        // please don't change commands collection in handler
        public override void OnMouseMove(MouseEventArgs e)
        {
            // Ignores moves that did not change position and moves while the current link holds
            // keyboard focus.
            if (!IsRealMouseMove()) return;
            if (CurrentLinkHasInputFocus) return;

            // Tracks only when the owning form has focus and no popup is open, or when this bar is
            // part of the open popup chain.
            if ((_bar.MasterParent != null && _bar.MasterParent.FindForm().ContainsFocus && (CalviNixStack.CurrentStack.IsEmpty)) ||
               CalviNixStack.CurrentStack.Contains(_bar))
            {
                CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);

                // A parked bar keeps its current item when the pointer leaves all items.
                if (cl != null || !BarIsParked)
                    SetCurrentItem(cl);

                ShowTooltipWindow(cl, true);
            }
        }

        // special for m.menu and toolbar
        public override void DragLinkBegin(CalviNixLink cl, int x, int y)
        {
            base.DragLinkBegin(cl, x, y);
            // The extension link is never handed to the designer drag.
            if (cl == _extensionCl) return;

            if (_bar.DesignMode)
                ToolbarDragControl.CreateDrag(cl);
        }


        public override Point ScreenPointToClient(int x, int y)
        {
            return (_bar as Control).PointToClient(new Point(x, y));
        }

        public override Rectangle Bounds
        {
            get { return ((Control)_bar).Bounds; }
        }

        public override void DrawItem(CalviNixLink cl, Graphics g)
        {
            cl.DrawCommandLink(g, _bar);
        }

        public override CalviNixLink CommandLinkAtPoint(int x, int y)
        {
            // Returns the first visible command in VisibleLinks order whose bounds contain the
            // point.
            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if (cl.Command.Visible)
                    if (cl.Bounds.Contains(x, y))
                        return cl;
            }
            return null; //No link in given coord
        }

        // private
        // method make layout and send commands to compact menu
        private int LayoutItems() {
            // Returns the height the bar needs for all rows.
            ++_updatingLayout;
            Graphics g = null;

            try {
                g = ((IC1StyledControl)_bar).Control.CreateGraphics();
            } catch {
                --_updatingLayout;
                return _itemSize;
            }

            CalcPadding(g);

            // Width kept free at the right edge for the extension arrow.
            int measureMore = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();

            _bar.QueryCommandsStatus();
            Point pt = new Point(1, 0);
            Control master = _bar.MasterParent;
            int sysWidth = ((C1MainMenu)_bar).SysWidth;
            // Usable width is the parent's client width minus SysWidth, or 2048 when there is no
            // parent or its width is zero.
            int masterWidth = ((master == null || master.ClientSize.Width <= 0)? 2048 : master.ClientSize.Width - sysWidth);

            CalviNixLink lastLink = null;
            // Reset each pass; _itemSize is not reset, so the item height can only grow.
            _showMore = false;
            _startMore = -1;
            _testLinks.Clear();
            _menuWraps.Clear();

            bool firstLine = true;

            for (int idx = 0; idx < _bar.CommandLinks.Count; ++idx) {
                CalviNixLink cl = _bar.CommandLinks[idx];
                // Hidden links get empty bounds and take no place in the rows.
                if (!CalviNixLink.CanBeVisible(cl)) {
                    if (cl != null)
                        cl.SetBounds(Rectangle.Empty);
                    continue;
                }

                Size sz = cl.MeasureButton(g, _bar);

                // The last link needs no room left for the arrow. Example: masterWidth 500,
                // measureMore 12, pt.X 450, width 50: 500 > 488, so the link wraps or overflows.
                int menuExW = idx == _bar.CommandLinks.Count - 1 ? 0 : measureMore;

                // NewColumn starts a row only when wrapping is allowed and this is not the first
                // visible link; running out of width applies in both modes.
                bool needWrap = (_wrappable && cl.NewColumn && !firstLine) || ((pt.X + sz.Width) > (masterWidth - menuExW));
                firstLine = false;
                // lastLink is null for the first visible link, so it is never moved even when
                // wider than the bar.
                if (lastLink != null && needWrap) {
                    if (_wrappable)
                    {
                        if (idx > 0)
                        {
                            // The new row starts at the left padding, one item height below the
                            // previous link's top; _menuWraps records this link's position in
                            // _testLinks.
                            pt.X = _paddingH;
                            pt.Y = _itemSize + lastLink.Bounds.Top;
                            _menuWraps.Push(_testLinks.Count);
                        }
                    }
                    else
                    {
                        // With wrapping off, this link and all after it go to the extension menu;
                        // the extension link takes this slot at arrow width and the loop ends once
                        // it is placed.
                        _showMore = true;
                        _startMore = idx;
                        cl = _extensionCl;
                        sz.Width = measureMore;
                        pt.X = pt.X + 1;
                    }
                }

                // The row height becomes the tallest item measured so far.
                _itemSize = Math.Max(_itemSize, sz.Height);

                cl.SetBounds(new Rectangle(pt, sz));
                _testLinks.Add(cl);

                pt.X += sz.Width;
                lastLink = cl;
                if (_showMore)
                    break;
            }

            g.Dispose();
            ApplyLayout(false);

            --_updatingLayout;
            // The bottom of the last placed link covers all rows; _itemSize is used when nothing
            // was placed.
            return lastLink == null ? _itemSize : lastLink.Bounds.Bottom;
        }

        // Main Menu Bar make layout, update internal rectangles, other..
        private void ApplyLayout(bool force)
        {
            // Without force only heights are set; with force, links are also notified and
            // VisibleLinks may be replaced.
            ++_updatingLayout;
            for (int idx = 0; idx < _bar.CommandLinks.Count; ++idx)
            {
                CalviNixLink cl = _bar.CommandLinks[idx];
                if (CalviNixLink.CanBeVisible(cl))
                {
                    // Processing stops at the first overflowed link, so later links are left as
                    // they are; with force that link is first given an empty location.
                    if (_showMore && idx == _startMore)
                    {
                        if (!force)
                            break;
                        cl.LinkLocationChanged(Rectangle.Empty); //Hide more button.
                        break;
                    }
                    // Each placed link keeps its width but takes the common row height.
                    Size sz = new Size(cl.Bounds.Width, _itemSize);

                    cl.SetBoundsSize(sz.Width, sz.Height);
                }
                else if (cl != null)
                {
                    cl.SetBounds(Rectangle.Empty);
                    if (force)
                        cl.LinkLocationChanged(Rectangle.Empty);
                }
            }

            if (_bar.RightToLeft != System.Windows.Forms.RightToLeft.No)
            {
                this.RightToLeftLayout();
            }

            //special for Visible links (hotspot and toolbox clients)
            if (force && !_bar.VisibleLinks.Compare(_testLinks))
            {
                _bar.VisibleLinks.ClearBase();
                _bar.VisibleLinks.AddRange(_testLinks);

                for (int j = 0; j < _bar.VisibleLinks.Count; j++)
                {
                    CalviNixLink cl = _bar.VisibleLinks[j] as CalviNixLink;
                    cl.CalcInternalRects(_bar);
                    cl.LinkLocationChanged(cl.Bounds);
                }
            }
            --_updatingLayout; //end set location
        }

        private void RightToLeftLayout()
        {
            // With no parent or zero width, the left-to-right positions stay.
            Control master = this._bar.MasterParent;
            if (master == null ||
                master.ClientSize.Width == 0)
            {
                return;
            }

            int sysWidth = ((C1MainMenu)_bar).SysWidth;
            int masterWidth = master.ClientSize.Width - sysWidth;

            int x = masterWidth;

            // Each row is filled from the right edge leftwards, and x resets at every row start in
            // _menuWraps. Example: masterWidth 400, widths 60 and 80 give x 340, then 260.
            for (int i = 0; i < _testLinks.Count; ++i)
            {
                CalviNixLink cl = _testLinks[i] as CalviNixLink;
                for (int w = 0; w < _menuWraps.Length; ++w)
                {
                    if (i == (int)_menuWraps[w])
                    {
                        x = masterWidth;
                        break;
                    }
                }
                x -= cl.Bounds.Width;
                cl.SetBoundsLocation(x, cl.Bounds.Y);
            }
        }

        internal void ClearExtension()
        {
            // Does nothing when the extension link was never created.
            ++_updatingLayout;
            if (_extensionCl != null) {
                _bar.VisibleLinks.ClearBase();
                CalviNixMenu menu = _extensionCl.Command as CalviNixMenu;
                if (menu != null)
                    menu.CommandLinks.ClearAll();
                _bar.CommandLinks.RestoreOldCommands();
            }
            --_updatingLayout;
        }

        private void ManageExtension(int pos)
        {
            ++_updatingLayout;
            CalviNixMenu cmdMenu = null;
            // The first call builds the extension link and its menu, titles it from the UIStrings
            // More entry, subscribes to later string changes and copies the bar's style and
            // tooltip setting.
            if (_extensionCl == null)
            {
                _extensionCl = new CalviNixLink();
                cmdMenu = new CalviNixMenu();
                cmdMenu.HideNonRecentLinks = false;
                if (_bar.CommandHolder != null)
                {
                    cmdMenu.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
                    _bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
                }
                cmdMenu.CopyStyleDescriptor(((IC1StyledControl)_bar).StyleDescriptor);
                cmdMenu.ServiceFlag = ServiceFlagEnum.ServiceCommand;
                cmdMenu.ShowToolTips = _bar.ShowToolTips;
                _extensionCl.Command = cmdMenu;
            }
            else
                cmdMenu = _extensionCl.Command as CalviNixMenu;

            // Fills only an empty menu, so repeated calls add no duplicates until ClearExtension
            // empties it. Example: 7 links and pos 5 clone links 5 and 6, with no visibility
            // check.
            if (pos >= 0 && cmdMenu.CommandLinks.Count == 0)
            {
                cmdMenu.CloseOnItemClick =((C1MainMenu)_bar).CloseMoreOnItemClick;
                cmdMenu.CommandLinks.BeginUpdate();
                for (int i = pos; i < _bar.CommandLinks.Count; i++)
                {
                    CalviNixLink cl = _bar.CommandLinks[i].CloneForMerge(true);
                    cmdMenu.CommandLinks.Add(cl);
                }
                cmdMenu.CommandLinks.EndUpdate();
            }
            --_updatingLayout;
        }

        private void _UIStringsChanged(object sender, EventArgs e)
        {
            // Keeps the extension menu's title in step with the UIStrings collection.
            if (_extensionCl != null)
                _extensionCl.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
        }

        private Rectangle BarRectangle(Rectangle bounds)
        {
            // Returns a square of side bounds.Height - 2 shifted right by 1 at the same Y: a
            // height of 20 gives 18 by 18 at X + 1.
            int offset = 1;
            int height = bounds.Height - offset * 2;
            return new Rectangle(bounds.X + offset, bounds.Y, height, height);
        }
    }
}
