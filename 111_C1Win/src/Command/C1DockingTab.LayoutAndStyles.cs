/*
 * Lays out the tab strip of a docking tab control and handles the docking, floating, resizing and
 * layout persistence that depend on that layout. Tab rectangles are first measured elsewhere;
 * FitTabs shrinks them when they overflow, FillTabsToEnd stretches them to fill the strip,
 * FitButtons divides the space equally, and CalcScrollRects places the close, list and scroll
 * buttons at the end of the strip. CheckMasterDock and EdgesCoincide derive floating, docking and
 * resize state from the parent and the master dock. A shared static timer selects a tab after the
 * cursor rests on it. SaveLayout and RestoreLayout serialize every docking tab on a form as XML,
 * and after a restore they hide or dispose the tabs that were not restored.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Command.Docking;
using System.Drawing.Imaging;
using C1.Win.SuperTooltip;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Docking.Drawing;
using System.Collections.Generic;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// C1DockingTab class is an enhanced Tab control.  
	/// </summary>
    public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IScalableControl, ISupportSuperTooltip, IC1ThemeControl, IC1ThemeControlEx
	{
		#region Layout
		/// <summary>
		/// Shrinks tab rectangles when the strip overflows, where p is the end point reached by the
		/// laid-out tabs. Tabs already no wider than the fair share keep their width, and the rest
		/// split what remains. Example: 300 px available and widths 50, 120, 130, 140 give a share
		/// of 75; the 50 tab is set aside, leaving 250 px for 3 tabs, so the share becomes 83 and
		/// the result is 50, 83, 83, 83.
		/// </summary>
		private void FitTabs(Point p)
		{
            bool isRTL = UseRightToLeft;
            // Start and end indents come from the renderer, plus 2 px each when the tab area has a
            // border.
            int indent = Renderer.GetStartIndent(this) + ((_tabAreaBorder) ? 2 : 0);
            int indent2 = Renderer.GetEndIndent(this) + ((_tabAreaBorder) ? 2 : 0);

            // Without a caption and in single-line mode, the close button and the tab list button
            // each take one scroll-button width at the end of the strip.
            if (_canCloseTabs && !_showCaption && !_multiline)
                indent2 += _scrollW;

            if (_showTabList && !_showCaption && !_multiline)
                indent2 += _scrollW;

            int size = (_vert) ? (_tabsArea.Height - indent - indent2) : (_tabsArea.Width - indent - indent2);

            // maxw stays 0 unless the tabs run past the end indent (or before 0 in right-to-left),
            // and a 0 value makes the method return without changing anything.
            int maxw = 0;
            if (_vert)
            {
                if (p.Y > _tabsArea.Height - indent2)
                    maxw = (_tabsArea.Height - indent - indent2) / _visiblePageCount;
            }
            else
            {
                if (p.X > _tabsArea.Width - indent2 || (isRTL && p.X < 0))
                    maxw = (_tabsArea.Width - indent - indent2) / _visiblePageCount;
            }

            int vpc = _visiblePageCount;
            bool found = true;
            // Each pass marks at most one narrow tab with MissIt, takes its width out of the pool
            // and recomputes the share, then starts the scan again, because a smaller share can
            // leave other tabs under it. vpc > 1 keeps the divisor from reaching zero.
            while (found)
            {
                found = false;
                for (int i = 0; i < _pages.Count; i++)
                {
                    Rectangle r = _pages[i].TabRect;
                    if (!r.IsEmpty && r.Height > 0 && r.Width > 0)
                    {
                        int width = (_vert) ? r.Height : r.Width;
                        if (width <= maxw && vpc > 1 && !_pages[i].MissIt)
                        {
                            size -= width;
                            vpc--;
                            _pages[i].MissIt = true;
                            maxw = size / vpc;

                            // When the tab just set aside is the last one, found stays false and
                            // the loop ends.
                            if (i >= _pages.Count - 1)
                                break;

                            found = true;
                            break;
                        }
                    }
                }
            }

            if (maxw == 0)
                return;

            int startTab = 0;
            for (int i = 0; i < _pages.Count; i++)
            {
                C1DockingTabPage p1 = _pages[i];
                Rectangle r = p1.TabRect;

                if (!r.IsEmpty)
                {
                    if (_vert)
                    {
                        if (r.Height > maxw)
                            r.Height = maxw;

                        // The first tab keeps its position; each later tab starts where the
                        // previous one ended, with no spacing between them.
                        if (i > 0)
                            r.Y = startTab;

                        p1.TabRect = r;
                        startTab = p1.TabRect.Bottom;
                    }
                    else
                    {
                        if (r.Width > maxw)
                            r.Width = maxw;

                        if (i > 0)
                            r.X = startTab;
                        else
                            if (isRTL)
                                r.X = _tabsArea.Width - indent - r.Width;

                        p1.TabRect = r;
                        startTab = (isRTL) ? p1.TabRect.Left - r.Width : p1.TabRect.Right;
                    }

                    // MissIt only marks tabs during this call, so it is cleared on every non-empty
                    // tab.
                    p1.MissIt = false;
                }
            }
		}

        /// <summary>
        /// Gives every visible tab an equal share of newsize along the dock direction and lays the
        /// tabs end to end. Example: width 300 and 3 visible pages give 100 px each. Hidden or
        /// empty tabs get Rectangle.Empty, so hit testing and PageIndexAtPoint skip them.
        /// </summary>
        private void FitButtons(Size newsize)
        {
            int maxw;
            if (_dockVert)
                maxw = newsize.Height / _pages.VisibleCount;
            else
                maxw = newsize.Width / _pages.VisibleCount;

            if (maxw == 0)
                return;

            int startTab = 0;
            for (int i = 0; i < TabCount; i++)
            {
                C1DockingTabPage p = _pages[i];
                Rectangle r = p.TabRect;

                if (!r.IsEmpty && p.TabVisible)
                {
                    if (_dockVert)
                    {
                        r.Height = maxw;
                        // startTab is 0 until a tab has been placed, so the first visible tab
                        // keeps its own X or Y.
                        if (startTab > 0)
                            r.Y = startTab;
                    }
                    else
                    {
                        r.Width = maxw;
                        if (startTab > 0)
                            r.X = startTab;
                    }

                    p.TabRect = r;
                    // Page rectangles depend on the tab rectangle, so they are recalculated after
                    // each tab is resized.
                    CalcPageRects(p);

                    if (_dockVert)
                        startTab = p.TabRect.Bottom;
                    else
                        startTab = p.TabRect.Right;
                }
                else
                    p.TabRect = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Scales tabs starti to endi by one factor so that they fill the strip from the first
        /// tab's position to its end, where startp and p are the start and end points of the
        /// current layout, and spacing is added after each tab.
        /// </summary>
        private void FillTabsToEnd(int starti, int endi, Point startp, Point p)
		{
			if (_pages.Count == 0 || starti > endi)
				return;

            int indent = Renderer.GetStartIndent(this) + ((_tabAreaBorder) ? 2 : 0);
            int indent2 = Renderer.GetEndIndent(this) + ((_tabAreaBorder) ? 2 : 0);

            int spacing = TabsSpacing;
			// && binds tighter than ||: only the end indent is reserved when multiline, or when
			// every tab from the first one to the last is on the strip; otherwise room for two
			// scroll arrows is reserved.
			int finalsize = (endi == _pages.Count - 1 && _firstVisible == 0 || _multiline) ? indent2 : _scrollW * 2;

            if (_canCloseTabs && !_showCaption && !_multiline)
				finalsize += _scrollW;

			if (_showTabList && !_showCaption && !_multiline)
				finalsize += _scrollW;

            int nvp = 0;
            foreach (C1DockingTabPage page in _pages)
            {
                if (page.TabVisible)
                    nvp += 1;
            }

			// Gaps are counted over all visible pages, not only over the starti to endi range.
			int spaceForSpaces = spacing * (nvp - 1);
			// realsize is the total tab length between startp and p after the gaps are removed.
			// For a single tab, or when that length is 0, the first tab's own length is used.
			int realsize = (_vert) ? (p.Y - spacing - startp.Y - spaceForSpaces) : (p.X - spacing - startp.X - spaceForSpaces);
			if (realsize == 0 || starti == endi)
				realsize = (_vert) ? _pages[starti].TabRect.Height : _pages[starti].TabRect.Width;

			// Example: a 400 px strip, indent 4, finalsize 4, spacing 2 and three tabs give 4 px
			// of gaps. With startp.X 4 and p.X 206, realsize is 196 and the factor is 388/196,
			// about 1.98, so a 60 px tab becomes 118 px. The int cast truncates, which can leave a
			// few pixels at the end.
			double scaleFactor = (_tabsArea.Width - indent - finalsize - spaceForSpaces) * 1.0 / realsize;
			if (_vert)
				scaleFactor = (_tabsArea.Height - indent - finalsize - spaceForSpaces) * 1.0 / realsize;

            int currentPos = (_vert) ? _pages[starti].TabRect.Location.Y : _pages[starti].TabRect.Location.X;
			for (int i = starti; i <= endi; i++)
			{
				Rectangle r = _pages[i].TabRect;
				if (_vert)
				{
					r.Y = currentPos;
					r.Height = (int)(r.Height * scaleFactor);
                    currentPos += (r.Height + spacing);
				}
				else
				{
					r.X = currentPos;
					r.Width = (int)(r.Width * scaleFactor);
                    currentPos += (r.Width + spacing);
				}

				_pages[i].TabRect = r;
			}
        }

		/// <summary>
		/// Places the close button, the tab list button and the two scroll arrows at the end of the
		/// strip: the bottom when vertical, the right when horizontal, the left in horizontal
		/// right-to-left. indent grows by one _scrollW for each button already placed. Example:
		/// _scrollW 16 and a right edge of 400 with both buttons put the close button at 384, the
		/// list button at 368 and the arrows at 336 and 352.
		/// </summary>
		private void CalcScrollRects()
		{
            int indent = 0;

			// The close button at the strip end is used only with the Default close box position
			// and no caption. A vertical strip puts it at the bottom whether or not right-to-left
			// is on.
			if (_canCloseTabs && !_showCaption && CloseBox == CloseBoxPositionEnum.Default)
			{
                if (_vert)
                    _closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW, _tabsArea.Width, _scrollW);
                else if (UseRightToLeft)
                    _closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Top, _scrollW, _tabsArea.Height);
                else
                    _closeRect = new Rectangle(_tabsArea.Right - _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);

                // Each button rectangle is shrunk by 1 px on every side.
                _closeRect.Inflate(-1, -1);
                indent += _scrollW;
			}
			else
				_closeRect = Rectangle.Empty;

            if (_showTabList && !_showCaption && !_multiline)
            {
                if (_vert)
                    _listRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - indent, _tabsArea.Width, _scrollW);
                else if (UseRightToLeft)
                    _listRect = new Rectangle(_tabsArea.Left + indent, _tabsArea.Top, _scrollW, _tabsArea.Height);
                else
                    _listRect = new Rectangle(_tabsArea.Right - _scrollW - indent, _tabsArea.Top, _scrollW, _tabsArea.Height);

                _listRect.Inflate(-1, -1);
                indent += _scrollW;
            }
            else
                _listRect = Rectangle.Empty;

            // Without active scrolling both arrow rectangles are emptied, which makes them take no
            // hits and draw nothing.
            if (!_scrollActive)
			{
				_leftArrowRect = Rectangle.Empty;
				_rightArrowRect = Rectangle.Empty;
				return;
			}

            if (!UseRightToLeft)
            {
                if (_vert)
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW * 2 - indent, _tabsArea.Width, _scrollW);
                    _rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - indent, _tabsArea.Width, _scrollW);
                }
                else
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Right - _scrollW * 2 - indent, _tabsArea.Top, _scrollW, _tabsArea.Height);
                    _rightArrowRect = new Rectangle(_tabsArea.Right - _scrollW - indent, _tabsArea.Top, _scrollW, _tabsArea.Height);
                }
            }
            else if (_vert)
            {
                _leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + indent, _tabsArea.Width, _scrollW);
                _rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + indent + _scrollW, _tabsArea.Width, _scrollW);
            }
            else
            {
                _leftArrowRect = new Rectangle(_tabsArea.Left + indent, _tabsArea.Top, _scrollW, _tabsArea.Height);
                _rightArrowRect = new Rectangle(_tabsArea.Left + indent + _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);
            }

			_leftArrowRect.Inflate(-1, -1);
			_rightArrowRect.Inflate(-1, -1);
        }

        /// <summary>
        /// Gives every page the control's DisplayRectangle. _updatingLayout is raised while the
        /// bounds are assigned, so code that checks it during the resulting layout events sees an
        /// update in progress.
        /// </summary>
        private void SetPageSize()
		{
            _updatingLayout++;
            Rectangle r = DisplayRectangle;

			foreach(C1DockingTabPage page in _pages)
				page.Bounds = r;

            _updatingLayout--;
        }

        /// <summary>
        /// Stores in _deadSpace the gap between two tab rectangles along the strip axis, or
        /// Rectangle.Empty when they intersect. Example: horizontal r1 spanning 0 to 50 and r2
        /// spanning 54 to 100 give a gap from X 50 to 54, with r1's top and r2's bottom as its
        /// edges.
        /// </summary>
        private void CalcSpaceBetweenRects(Rectangle r1, Rectangle r2)
		{
			if (r1.IntersectsWith(r2) == false)
			{
				if (_vert)
				{
					if (r1.Bottom < r2.Top)
						_deadSpace = Rectangle.FromLTRB(r1.Left, r1.Bottom, r2.Right, r2.Top);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Left, r2.Bottom, r1.Right, r1.Top);
				}
				else
				{
					if (r1.Right < r2.Left)
						_deadSpace = Rectangle.FromLTRB(r1.Right, r1.Top, r2.Left, r2.Bottom);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Right, r2.Top, r1.Left, r1.Bottom);
				}
			}
			else
				_deadSpace = Rectangle.Empty;
		}

		/// <summary>
		/// Clears hover state. The hot index is reset to -1 before the old hot tab is invalidated,
		/// so its repaint draws it as not hot. The selected tab is repainted as well, and range
		/// checks guard against stale indexes after pages were removed.
		/// </summary>
		private void ClearMouseOverTab()
		{
			_deadSpace = Rectangle.Empty;
			if (_hotPageIdx >= 0 && _hotPageIdx < _pages.Count)
			{
				int i = _hotPageIdx;
				_hotPageIdx = -1;

                C1DockingTabPage p = _pages[i];
				if (p != null && _hotTrack)
					if (!p.TabRect.IsEmpty)
						Invalidate(p.TabRect);
			}

            if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
                Invalidate(_pages[_selectedIndex].TabRect);
		}

        /// <summary>
        /// Returns the index of the first visible tab whose rectangle contains the point in client
        /// coordinates, or -1 when tabs are hidden or no tab is hit.
        /// </summary>
        internal int PageIndexAtPoint(int x, int y)
        {
            if (!ShowTabs)
                return -1;

            for (int i = 0; i < _pages.Count; i++)
            {
                C1DockingTabPage p = _pages[i];
                if (p.TabVisible)
                    if (p.TabRect.Contains(x, y))
                        return i;
            }

            return -1;
        }

        /// <summary>
        /// Derives floating, docking and dock orientation from the current parent. Without a parent
        /// it returns at once and the previous state is kept.
        /// </summary>
        private void CheckMasterDock()
        {
            if (Parent == null)
                return;

            bool flag = _floating;
            // A DockingTabDragger or TabDummyForm parent means floating. Close buttons are
            // refreshed and FloatingChanged is raised only when this value changes.
            _floating = (Parent is DockingTabDragger || Parent is TabDummyForm || Parent == null);
            if (_floating != flag)
            {
                // Close buttons appear only when the tab is not floating, tabs can be closed, and
                // the close box is in its Default position or the tab is unlocked.
                _pages.CloseButton(!Floating && _canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked));
                OnFloatingChanged(EventArgs.Empty);
            }

            _docking = (Parent is CalviNixDock);

            // _masterDock and _dockVert are updated only while docked, so they keep their previous
            // values after the tab leaves a CalviNixDock. Left and Right docks count as vertical.
            if (_docking)
            {
                _masterDock = Parent as CalviNixDock;
                _dockVert = (_masterDock != null && (_masterDock.Dock == DockStyle.Left || _masterDock.Dock == DockStyle.Right));
            }

            // Pin buttons appear only for an auto-hide tab hosted in a dock. A locked tab gets the
            // unpin state (On) instead.
            if (_canAutoHide && _docking)
                _pages.Pin((_locked) ? C1DockingTabPage.PinEnum.On : C1DockingTabPage.PinEnum.Off);
            else
                _pages.Pin(C1DockingTabPage.PinEnum.Hide);
        }

        /// <summary>
        /// Configures newtab as a copy of this tab that holds page p inside form f. It copies size,
        /// appearance and behavior settings, UI strings by index, tooltips and theme. The copy is
        /// marked as a dummy, is always locked and shares this tab's master dock.
        /// </summary>
        internal void SetupDummyTab(C1DockingTab newtab, C1DockingTabPage p, Form f)
		{
			Random r = new Random();
			// The name gets a random number from 0 to 9999.
			newtab.Name = "Dummy_" + r.Next(10000).ToString();
            newtab.SetCreator(this);
            newtab.Size = Size;

            f.Size = Size;
            // An unlocked tab with saved bounds sizes the copy and the form from those bounds
            // instead of from its current size.
            if (!_locked && !_oldBounds.IsEmpty)
            {
                newtab.Size = _oldBounds.Size;
                f.Size = _oldBounds.Size;
            }

			newtab._dummy = true;
            newtab._masterDock = this._masterDock;
			newtab._locked = true;
			newtab.Alignment = Alignment;
			newtab.AlignTabs = AlignTabs;
			newtab.Animate = Animate;
            newtab.BackColor = this.BackColor;
            newtab.ForeColor = ForeColor;
            newtab.Font = Font;
			newtab.TabAreaBackColor = TabAreaBackColor;
			newtab.BackgroundImage = BackgroundImage;
			newtab.BorderStyle = BorderStyle;
			newtab.ShowCaption = ShowCaption;
			newtab.ContextMenuStrip = ContextMenuStrip;
			newtab.CanMoveTabs = CanMoveTabs;
			newtab.CanCloseTabs = CanCloseTabs;
			newtab.CloseBox = CloseBox;
			newtab.ShowTabList = ShowTabList;
			newtab.CanAutoHide = CanAutoHide;
			newtab.HotTrack = HotTrack;
			newtab.ImageList = ImageList;
			newtab.ItemSize = ItemSize;
			newtab.Indent = Indent;
			newtab.MultiLine = MultiLine;
			newtab.Padding = Padding;
			newtab.RightToLeft = RightToLeft;
			newtab.RightToLeftLayout = RightToLeftLayout;
            newtab.TabSizeMode = TabSizeMode;
			newtab.SplitterWidth = SplitterWidth;
			newtab.ShowSingleTab = ShowSingleTab;
			newtab.ShowToolTips = ShowToolTips;
			newtab.TabLook = TabLook;
			newtab.TabLayout = TabLayout;
			newtab.TabShape = TabShape;
            newtab.TabsCanFocus = TabsCanFocus;
            newtab.SelectedTabBold = SelectedTabBold;
			newtab.TabAreaBorder = TabAreaBorder;
			newtab.TabAreaSpacing = TabAreaSpacing;
			newtab.TabsSpacing = TabsSpacing;
			newtab.TextDirection = TextDirection;
			newtab.UseWaitCursor = UseWaitCursor;
            newtab.DockPreventModifierKey = DockPreventModifierKey;
            newtab.TabTextAlignment = TabTextAlignment;
            newtab.TabsShowFocusCues = this.TabsShowFocusCues;

			for (int i = 0; i < UIStrings.Count; i++)
				newtab.UIStrings.SetValueAt(i, UIStrings.GetValueAt(i));

			// The page is added and selected before the tab goes into the form, and Dock Fill is
			// set after that, so the tab fills the form.
			newtab.TabPages.Add(p);
			newtab.SelectedIndex = 0;
			f.Controls.Add(newtab);
            newtab.Dock = DockStyle.Fill;

            C1DockingTab.ToolTipHelper.CopyToolTips(this, newtab);

            newtab.CopyThemeFrom(this);
		}

		/// <summary>
		/// Creates a TabDummyForm at this tab's screen position with a new tab holding p. Location
		/// is in parent coordinates, so the parent converts it and must not be null.
		/// </summary>
		private C1DockingTab CreateDummyForm(C1DockingTabPage p)
		{
			TabDummyForm f = new TabDummyForm();
			p.Visible = true;
			f.Location = Parent.PointToScreen(Location);
			C1DockingTab newtab = new C1DockingTab(true);

			SetupDummyTab(newtab, p, f);

			return newtab;
		}

        /// <summary>
        /// Decides how the given side of a docked tab may be resized, from where that edge meets
        /// the master dock. An edge on the dock's outer border allows resizing the whole side only
        /// when the dock is attached on the opposite side; otherwise the edge is fixed. An edge
        /// offset by staticBandsWidth on a same-side or Fill dock is also fixed. When not docking,
        /// the result is always CanResize.
        /// </summary>
        internal static CanResize EdgesCoincide(Control masterDock, Control dockingTab, bool docking, int staticBandsWidth, AnchorStyles d)
        {
            int margin = 2;
            CanResize res = CanResize.CanResize;

            if (!docking)
                return res;

            int bandW = staticBandsWidth;

            DockStyle docking2 = masterDock.Dock;

            switch (d)
            {
                case AnchorStyles.Left:
                    if (dockingTab.Left == 0)
                    {
                        if (docking2 == DockStyle.Right)
                            res = CanResize.CanResizeWholeSide;
                        else
                            res = CanResize.CannotResize;
                    }
                    else
                        if (docking2 == DockStyle.Left || docking2 == DockStyle.Fill)
                    {
                        if (dockingTab.Left == bandW)
                            res = CanResize.CannotResize;
                    }
                    break;
                case AnchorStyles.Top:
                    if (dockingTab.Top == 0)
                    {
                        if (docking2 == DockStyle.Bottom)
                            res = CanResize.CanResizeWholeSide;
                        else
                            res = CanResize.CannotResize;
                    }
                    else
                        if (docking2 == DockStyle.Top || docking2 == DockStyle.Fill)
                    {
                        if (dockingTab.Top == bandW)
                            res = CanResize.CannotResize;
                    }
                    break;
                case AnchorStyles.Right:
                    // Right and bottom edges match within a 2 px margin. Example: a Right dock
                    // with client right 300 and bandW 20, and a tab ending at 281, misses the
                    // outer edge by 19 but is within 1 px of 280, so it is CannotResize. A
                    // zero-width client is always CannotResize.
                    if (Math.Abs(dockingTab.Left + dockingTab.Width - masterDock.ClientRectangle.Right) <= margin)
                    {
                        if (docking2 == DockStyle.Left)
                            res = CanResize.CanResizeWholeSide;
                        else
                            res = CanResize.CannotResize;
                    }
                    else
                        if (docking2 == DockStyle.Right || docking2 == DockStyle.Fill)
                    {
                        if (Math.Abs(dockingTab.Left + dockingTab.Width - (masterDock.ClientRectangle.Right - bandW)) <= margin ||
                            masterDock.ClientRectangle.Width == 0)
                            res = CanResize.CannotResize;
                    }
                    break;
                case AnchorStyles.Bottom:
                    if (Math.Abs(dockingTab.Top + dockingTab.Height - masterDock.ClientRectangle.Bottom) <= margin)
                    {
                        if (docking2 == DockStyle.Top)
                            res = CanResize.CanResizeWholeSide;
                        else
                            res = CanResize.CannotResize;
                    }
                    else
                        if (docking2 == DockStyle.Bottom || docking2 == DockStyle.Fill)
                    {
                        if (Math.Abs(dockingTab.Top + dockingTab.Height - (masterDock.ClientRectangle.Bottom - bandW)) <= margin ||
                            masterDock.ClientRectangle.Height == 0)
                            res = CanResize.CannotResize;
                    }
                    break;
            }

            return res;
        }

        /// <summary>
        /// Uses the master dock's BandWidth, which requires _masterDock to implement ILayoutable.
        /// Without a master dock any side can be resized.
        /// </summary>
        internal CanResize EdgesCoincide(AnchorStyles side)
        {
            if (_masterDock == null)
                return CanResize.CanResize;

            return EdgesCoincide(_masterDock, this, Docking, ((ILayoutable)_masterDock).BandWidth, side);
        }

        /// <summary>
        /// Starts a drag along _direction. When that edge allows resizing the whole side, the
        /// splitter is shown on the master dock and Resizing is left unset; otherwise Resizing is
        /// set and the splitter acts on this tab alone. Directions other than the four sides never
        /// resize the whole side.
        /// </summary>
        private void StartResizing()
        {
            bool resizeSide = false;
            switch (_direction)
            {
                case AnchorStyles.Left:
                    resizeSide = EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide;
                    break;
                case AnchorStyles.Right:
                    resizeSide = EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide;
                    break;
                case AnchorStyles.Top:
                    resizeSide = EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide;
                    break;
                case AnchorStyles.Bottom:
                    resizeSide = EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide;
                    break;
            }

            if (resizeSide)
            {
                TabSplitter.ShowSplitter(_masterDock, _splitterWidth, _direction, true);
                return;
            }

            Resizing = true;
            TabSplitter.ShowSplitter(this, _splitterWidth, _direction, true);
        }

        /// <summary>
        /// Collects into list every other docking tab under parent whose RootCreator is this tab,
        /// recursing into child containers except MdiClient. At Form levels it also checks owned
        /// DockingTabDragger forms that hold exactly one control.
        /// </summary>
        private void FindAllDockingTabs(Control parent, IList list)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is C1DockingTab && c != this && ((C1DockingTab)c).RootCreator == this)
                    list.Add(c);

                if (!(c is MdiClient) && c.Controls.Count > 0)
                    FindAllDockingTabs(c, list);
            }

            if (parent is Form)
            {
                foreach (Form f in ((Form)parent).OwnedForms)
                {
                    if (f is DockingTabDragger && f.Controls.Count == 1)
                    {
                        Control c = f.Controls[0];
                        if (c is C1DockingTab && c != this && ((C1DockingTab)c).RootCreator == this)
                            list.Add(c);
                    }
                }
            }
        }
		#endregion

		#region Other functions
		/// <summary>
		/// Raises SelectedTabChanged only when the selected tab differs from the one last reported.
		/// The stored tab is updated before the event is raised, so a call made again from a
		/// handler does not raise it twice.
		/// </summary>
		private void RaiseSelectedTabChanged()
		{
            if (SelectedTab != _lastSelectedTab)
            {
                _lastSelectedTab = SelectedTab;
                OnSelectedTabChanged(new EventArgs());
            }
		}
		#endregion

		#region Drawing
		internal void InvalidateTabs()
		{
            Invalidate(_tabsArea);
		}
		#endregion

        #region Scaling
        /// <summary>
        /// Holds the scale factor for IScalableControl. ScaleControl records the factor through
        /// DpiService before the base control scales.
        /// </summary>
        float IScalableControl.ScaleFactor { get; set; }
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            DpiService.SetScaleFactor(this, factor);
            base.ScaleControl(factor, specified);
        }
        #endregion

        #region IC1StyledControl Members
        /// <summary>
        /// Disposes the current style descriptor, builds and resets a new one for this control,
        /// then repaints the control and its children.
        /// </summary>
        void IC1StyledControl.RecreateStyleDescriptor()
        {
            if (_styleDescriptor != null)
            {
                _styleDescriptor.Dispose();
            }
            _styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
            _styleDescriptor.Reset();
            this.Invalidate(true);
        }
        Font IC1StyledControl.Font
        {
            get { return this.Font; }
        }

        Color IC1StyledControl.ForeColor
        {
            get { return this.ForeColor; }
        }

        Color IC1StyledControl.BackColor
        {
            get { return this.BackColor; }
        }

        /// <summary>
        /// The highlight colors return the normal fore and back colors.
        /// </summary>
        Color IC1StyledControl.ForeHiColor
        {
            get { return this.ForeColor; }
        }

        Color IC1StyledControl.BackHiColor
        {
            get { return this.BackColor; }
        }

        VisualStyleDescriptor IC1StyledControl.StyleDescriptor
        {
            get { return _styleDescriptor; }
        }

        /// <summary>
        /// Style changes can alter sizes, so layout runs before the repaint.
        /// </summary>
        void IC1StyledControl.StyleDescriptorChanged()
        {
            this.InternalLayout();
            this.Invalidate();
        }

        Control IC1StyledControl.Control
        {
            get { return this; }
        }

        /// <summary>
        /// The tab area back color is reset through its field to Color.Empty instead of through its
        /// property.
        /// </summary>
        private void ResetStyleProperties()
        {
            ResetBackColor();
            ResetForeColor();
            _tabAreaBackColor = Color.Empty;
            BackgroundImage = null;
        }
        #endregion

        #region IControlsChanged
        /// <summary>
        /// A change in child controls can change SelectedTab, so the change event is raised when it
        /// did.
        /// </summary>
        void IControlsChanged.ControlsChanged() { RaiseSelectedTabChanged(); }
        #endregion

        #region IDockingTab
        bool IDockingTab.HasBackgroundImage
        {
            get
            {
                return this.BackgroundImage != null;
            }
        }

        bool IDockingTab.RightToLeft
        {
            get
            {
                // Only RightToLeft.Yes counts; Inherit and No both return false.
                return (this.RightToLeft == RightToLeft.Yes);
            }
        }

        ITabScrollButtons IDockingTab.ScrollButtons
        {
            // The control implements ITabScrollButtons itself, so it serves as its own
            // scroll-button source.
            get { return this; }
        }

        internal IDockingTabStyle Style
        {
            get { return _style; }
        }

        private void UpdateStyle()
        {
            foreach (C1DockingTabPage p in TabPages)
                p.UpdateStyle();
        }

        IDockingTabStyle IDockingTab.Style
        {
            get
            {
                return this.Style;
            }
        }

        IDockingTabPage IDockingTab.HotPage
        {
            get
            {
                return _hotPage;
            }
        }

        bool IDockingTab.ElementPressed
        {
            get
            {
                return _elementPressed;
            }
        }

        bool ITabScrollButtons.PrevEnabled
        {
            get
            {
                return PrevActive();
            }
        }

        bool ITabScrollButtons.NextEnabled
        {
            get
            {
                return NextActive();
            }
        }
        #endregion

        /// <summary>
        /// Returns false when c lies inside any control in s_layoutExclude, so layout restore
        /// leaves those subtrees alone; otherwise it returns true.
        /// </summary>
        internal static bool CheckLayoutExclude(Control c)
        {
            foreach (Control exc in s_layoutExclude)
                if (exc.Contains(c))
                    return false;

            return true;
        }

        /// <summary>
        /// One static timer is shared by all tabs. For the same tab and index a running timer is
        /// left alone, so its interval keeps counting. Any other target stops it, records the new
        /// owner and index, and restarts it so the interval counts from now.
        /// </summary>
        private static void StartTimer(C1DockingTab td, int idx)
        {
            if (s_timerIndex == idx && s_timerOwner == td)
            {
                if (!s_timer.Enabled)
                    s_timer.Start();
            }
            else
            {
                s_timer.Stop();

                s_timerOwner = td;
                s_timerIndex = idx;

                s_timer.Start();
            }
        }

        /// <summary>
        /// Fires once: the timer is stopped and its target cleared first. The tab is then selected
        /// only when the owner is not being disposed and the cursor is still over the same tab
        /// index.
        /// </summary>
        private static void s_timer_Tick(object sender, EventArgs e)
        {
            s_timer.Stop();

            C1DockingTab td = s_timerOwner;
            int idx = s_timerIndex;

            s_timerOwner = null;
            s_timerIndex = -1;

            if (td == null || td.IsDisposing)
                return;

            Point p = td.PointToClient(Cursor.Position);
            if (td.PageIndexAtPoint(p.X, p.Y) == idx)
                td._setSelectedIndex(idx, false, true, true, true);
        }

        #region Serialization

        /// <summary>
        /// Saves the layout for specified form using specific stream
        /// </summary>
        /// <param name="form">Form from which layout will be saved.</param>
        /// <param name="stream">Output stream.</param>
        /// <param name="pageProperties">Page's properties that will be serializing.</param>
        public static void SaveLayout(Form form, System.IO.Stream stream, params string[] pageProperties)
        {
            // The AllDockingTabs snapshot is built under DpiService.DpiLock after the form's
            // device DPI is updated, so the saved sizes use the form's current DPI.
            System.Xml.Serialization.XmlSerializer sr = System.Xml.Serialization.XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0];
            System.IO.TextWriter writer = new System.IO.StreamWriter(stream);
            AllDockingTabs at;
            lock (DpiService.DpiLock)
            {
                DpiService.UpdateDeviceDpi(form);
                at = new AllDockingTabs(form, pageProperties);
            }
            sr.Serialize(writer, at);
        }
        /// <summary>
        /// Saves the layout for specified form using specific file.
        /// </summary>
        /// <param name="form">Form from which layout will be saved.</param>
        /// <param name="filename">Target xml file name.</param>
        /// <param name="pageProperties">Page's properties that will be serializing.</param>
        public static void SaveLayout(Form form, string filename, params string[] pageProperties)
        {
            // Creates or overwrites the file and lets other readers open it while it is being
            // written.
            System.IO.FileStream stream = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
            SaveLayout(form, stream, pageProperties);
            stream.Close();
        }
        /// <summary>
        /// Restores the layout for specified form using specific stream
        /// </summary>
        /// <param name="form">Form to which layout will be restored.</param>
        /// <param name="stream">Input stream.</param>
        public static void RestoreLayout(Form form, System.IO.Stream stream)
        {
            // Restored flags are cleared first so that afterward only the tabs marked during this
            // restore count as restored.
            ClearRestoredFlag(form);

            System.Xml.Serialization.XmlSerializer sr = System.Xml.Serialization.XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0];
            AllDockingTabs at;
            lock (DpiService.DpiLock)
            {
                DpiService.UpdateDeviceDpi(form);
                at = (AllDockingTabs)sr.Deserialize(stream);
            }
            at.Restore(form);
            // Tabs that were not restored are hidden or disposed, and pages that were not restored
            // are closed.
            DeleteNonRestored(form);
        }
        /// <summary>
        /// Restores the layout for specified form using specific file.
        /// </summary>
        /// <param name="form">Form to which layout will be restored.</param>
        /// <param name="filename">Source xml file name.</param>
        public static void RestoreLayout(Form form, string filename)
        {
            System.IO.FileStream stream = new System.IO.FileStream(filename, System.IO.FileMode.Open);
            RestoreLayout(form, stream);
            stream.Close();
        }

        /// <summary>
        /// Resets RestoredXml on every docking tab under form, recursing through containers but not
        /// into MdiClient or into the tabs themselves. An owned DockingTabDragger form with one
        /// control is assumed to hold a C1DockingTab.
        /// </summary>
        private static void ClearRestoredFlag(Control form)
        {
            foreach (Control c in form.Controls)
            {
                if (c is C1DockingTab)
                    ((C1DockingTab)c).RestoredXml = false;
                else if (!(c is MdiClient) && c.Controls.Count > 0)
                    ClearRestoredFlag(c);
            }

            if (form is Form)
            {
                foreach (Form f in ((Form)form).OwnedForms)
                {
                    if (f is DockingTabDragger && f.Controls.Count == 1)
                        ((C1DockingTab)f.Controls[0]).RestoredXml = false;
                }
            }
        }

        /// <summary>
        /// Removes what the restore did not mark as restored. Controls are walked backward because
        /// disposing one removes it from the collection. Non-restored tabs in a CalviNixDock are
        /// disposed when they are dummies and hidden otherwise. Every such tab closes its
        /// non-restored pages, and excluded subtrees are skipped.
        /// </summary>
        private static void DeleteNonRestored(Control form)
        {
            for (int i = form.Controls.Count - 1; i >= 0; i--)
            {
                Control c = form.Controls[i];
                C1DockingTab td = c as C1DockingTab;
                if (td != null && td.Parent is CalviNixDock)
                {
                    if (!td.RestoredXml && CheckLayoutExclude(td))
                    {
                        if (td.Dummy)
                        {
                            td.Dispose();
                        }
                        else
                        {
                            td.Visible = false;
                            td.CloseNonRestoredPages();
                        }
                    }
                    else
                        td.CloseNonRestoredPages();
                }
                else if (!(c is MdiClient) && c.Controls.Count > 0 && CheckLayoutExclude(c))
                    DeleteNonRestored(c);
            }

            if (form is Form)
            {
                // Owned dragger forms are walked backward as well. An empty one is disposed, and
                // one whose first control is not a C1DockingTab throws InvalidOperationException.
                // A non-restored dummy tab is disposed along with its form.
                for (int i = ((Form)form).OwnedForms.Length - 1; i >= 0; i--)
                {
                    Form f = ((Form)form).OwnedForms[i];
                    if (f is DockingTabDragger)
                    {
                        if (f.Controls.Count == 0)
                            f.Dispose();
                        else
                        {
                            C1DockingTab c = (f.Controls[0] as C1DockingTab);
                            if (c == null)
                                throw new InvalidOperationException();

                            if (!c.RestoredXml && c.Dummy && CheckLayoutExclude(c))
                            {
                                c.Dispose();
                                f.Dispose();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
