/*
 * Moves a docking tab between docks, switches it between the pinned (locked) state and the
 * auto-hide (unlocked) state, and scrolls its tab strip. It also drags pages or the whole control,
 * renames tabs in place and computes tab sizes for layout. _setSelectedIndex stores a new
 * selection and then either shows the page in place when locked, or opens or closes the slide
 * panel through _slideShow and _slideHide when unlocked. The _sliding flag keeps the slide methods
 * from re-entering, and the _updatingLayout counter makes InternalLayout return while a layout or
 * page swap is in progress. Handlers for page additions and removals reset the first visible tab,
 * adjust the selection and hide or reshow the control, and closed pages can be kept in a list for
 * lookup by name.
 */
namespace C1.Win.Command
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Layout;
    using C1.Framework;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.Permissions;
    using C1.Win.Command.Docking;
    using C1.Win.Command.Docking.Drawing;
    using C1.Win.Command.Localization;
    using C1.Win.Themes.Shared;


    /// <summary>
    /// Represents a tab control that provides overlaying pages accessible via tabs.
    /// </summary>
    public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IScalableControl, C1.Win.SuperTooltip.ISupportSuperTooltip, C1.Win.Themes.Shared.IC1ThemeControl, C1.Win.Themes.Shared.IC1ThemeControlEx
    {
        /// <summary>
        /// Moves the control back into the dock recorded by MoveToProperDock and clears that
        /// record, so a second call does nothing.
        /// </summary>
        private void RestoreDock()
        {
            if (DockToRestoreTo != null)
            {
                DockToRestoreTo.Controls.Add(this);
                DockToRestoreTo = null;
            }
        }

        /// <summary>
        /// Moves into the proper dock only when currently inside a CalviNixDock. The old dock is
        /// kept in DockToRestoreTo for RestoreDock, and MovingToProperDock is raised only for the
        /// duration of the Add.
        /// </summary>
        private void MoveToProperDock()
        {
            Control newDock = GetProperDock();
            if (newDock != null && newDock != Parent && Parent is CalviNixDock)
            {
                ILayoutable oldDock = (ILayoutable)Parent;
                oldDock.MovingToProperDock = true;
                DockToRestoreTo = (CalviNixDock)Parent;
                newDock.Controls.Add(this);
                oldDock.MovingToProperDock = false;
            }
            else
            {
                // Clearing the record here means a later RestoreDock will not move the control
                // back into a dock it left on an earlier call.
                DockToRestoreTo = null;
            }
        }

        /// <summary>
        /// Switches the tab from pinned to auto-hide mode. It moves to the proper dock, records
        /// bounds, clears _locked, sets the slide depth, unpins every page and lays out again, with
        /// the master dock's layout suspended for the whole sequence.
        /// </summary>
        internal void Unlock()
        {
            MoveToProperDock();

            // with active logic on use Suspend/ResumeLayout layout on container to get correct MDI client layout
            _masterDock?.SuspendLayout();

            // Asks the parent dock to remember the docking tab bounds while the control still has
            // its docked size, before the layout below changes it.
            RememberOldBounds();

            // unlock docking tab
            _locked = false;
            // _locked is already false on this line, so !_locked is true and the whole condition
            // reduces to _canCloseTabs.
            _pages.CloseButton((_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked)));

            // we do not want to change the vertical/horizontal state
            if (Parent is CalviNixDock d && !d.Horizontal)
            {
                // A dock that is not horizontal opens its slide sideways, so the slide depth is
                // the current width; any other parent uses the height.
                _slideSize = this.Width;
            }
            else
            {
                _slideSize = this.Height;
            }

            _pages.Pin(C1DockingTabPage.PinEnum.Off);
            // InternalLayout runs after _locked is cleared, so it takes the LayoutNonLocked branch
            // and measures tabs with _dockVert rather than _vert.
            InternalLayout();

            if (_masterDock != null)
            {
                // The master dock computes the new location while its layout is still suspended,
                // and ResumeLayout then applies the pending layout once.
                Location = _masterDock.NewControlLocation(this);
                _masterDock.ResumeLayout();
            }
        }

        /// <summary>
        /// Toggles between pinned and auto-hide. If a handler of AutoHidingChanging cancels, only
        /// the pin state shown on the pages is reset to match the current mode, and no changed
        /// event is raised.
        /// </summary>
        internal void PinButtonClick()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnAutoHidingChanging(e);
            if (e.Cancel)
            {
                // restore original state and return
                if (_slide.IsVisible || !_locked)
                {
                    _pages.Pin(C1DockingTabPage.PinEnum.Off);
                }
                else
                {
                    _pages.Pin(C1DockingTabPage.PinEnum.On);
                }
                return;
            }

            // The selection is saved because both branches below pass through -1 and then restore
            // it.
            int oldIndex = SelectedIndex;
            // An open slide or an unlocked tab means the user is pinning; otherwise the tab is
            // pinned and the click unpins it.
            if (_slide.IsVisible || !_locked)
            {
                _slide.BeginMinimize();
                // Forcing -1 while still unlocked runs _slideHide, which puts the page back into
                // this control before Lock runs.
                _setSelectedIndex(-1, true, false, false);
                Lock();
                _pages.Pin(C1DockingTabPage.PinEnum.On);
                if (oldIndex < 0)
                {
                    // With no previous selection the first page is requested; _validatePageIndex
                    // may still move it to a later visible tab.
                    oldIndex = 0;
                }
                _setSelectedIndex(oldIndex, true, false, false);
                _slide.EndMinimize();
                _focusOnSelectedTab(false);
            }
            else
            {
                // Unpinning: after Unlock the old index is forced in, which opens the slide
                // without animation. Selecting -1 with animation and events then closes it, so the
                // tab ends collapsed with no selection.
                Unlock();
                _setSelectedIndex(oldIndex, true, false, false);
                _setSelectedIndex(-1, false, true, true);
            }

            OnAutoHidingChanged(EventArgs.Empty);
        }

        private void RememberOldBounds()
        {
            if (Parent is CalviNixDock dock)
            {
                dock.RememberDockingTabBounds();
            }
        }

        /// <summary>
        /// Also written by _slide_SizeChanged, which copies the slide size into it when the master
        /// dock holds one control.
        /// </summary>
        internal Rectangle OldBounds
        {
            get
            {
                return _oldBounds;
            }
            set
            {
                _oldBounds = value;
            }
        }

        /// <summary>
        /// Starts a drag of either the selected page alone, moved into a dummy form, or the whole
        /// control. A page drag becomes a whole-control drag when a floating or dummy tab holds a
        /// single page, so that page is not pulled out on its own.
        /// </summary>
        internal void Drag(MouseEventArgs e)
        {
            bool dragPage = _dragPage;
            if (dragPage && _floating && _pages.Count == 1)
            {
                dragPage = false;
            }
            if (_dummy && _pages.Count == 1)
            {
                dragPage = false;
            }
            // DragEnd clears _dragPage and _dragAll, which is why _dragPage was copied into a
            // local first.
            DragEnd();
            ClearMouseOverTab();

            if (dragPage)
            {
                // can/t start drag any page that is disabled
                C1DockingTabPage page = SelectedTab;
                // A disabled page, or no selection, starts no drag at all on this path.
                if (page != null && page.Enabled)
                {
                    Dictionary<Control, Point> dict = new Dictionary<Control, Point>();
                    // The page's entries are stored as control-to-point pairs before the page is
                    // removed, and RestoreLabels puts them back after StartDrag returns.
                    page.SaveLabels(dict);

                    // remove page
                    _pages.Remove(page);

                    // hide if not visible
                    if (!HasVisibleTabs && !_floating)
                    {
                        // The parent is read before hiding so it can be repainted once the last
                        // visible tab of a docked control is gone.
                        Control parent = Parent;
                        this.Visible = false;
                        parent.Refresh();
                    }

                    // create new form for drag
                    DockingTabDragger dragger = new DockingTabDragger(CreateDummyForm(page), _masterDock, this, Location);
                    // The dragger gets this control and its current Location as the start point,
                    // and the page has already left this control when StartDrag runs.
                    dragger.StartDrag(e);

                    page.RestoreLabels(dict);
                }
            }
            else
            {
                // Whole-control drag: the dragger moves this control itself.
                DockingTabDragger dragger = new DockingTabDragger(this, _masterDock, this, Location);
                dragger.StartDrag(e);
            }
        }

        /// <summary>
        /// Clears both drag flags, moves a control lying wholly outside its parent's client area
        /// back to the origin, and reselects page 0 (forced, with events) when nothing is selected.
        /// </summary>
        internal void DragEnd()
        {
            _dragAll = false;
            _dragPage = false;
            if (Parent != null)
            {
                // this control may be floating
                if (!Parent.ClientRectangle.IntersectsWith(Bounds))
                {
                    // Example: with a parent client area of 200x100 and Bounds at (300, 10), the
                    // rectangles do not intersect, so Location becomes (0, 0).
                    Location = new Point(0, 0);
                }
            }

            if (this.SelectedTab == null)
            {
                // _validatePageIndex moves 0 forward to the first visible tab, or returns -1 when
                // no tab is visible.
                _setSelectedIndex(0, true, false, true);
            }
        }

        /// <summary>
        /// Follows CreatorDockingTab links up to the root, so a tab created from an auto-created
        /// tab records the root rather than its immediate creator. The root then raises
        /// AutoCreatedDockingTab for this control.
        /// </summary>
        internal void SetCreator(C1DockingTab creator)
        {
            while (creator.CreatorDockingTab != null)
            {
                creator = creator.CreatorDockingTab;
            }
            this._creator = creator;
            creator.OnAutoCreatedDockingTab(new AutoCreatedDockingTabEventArgs(this));
        }

        /// <summary>
        /// True as soon as one page has TabVisible set; false for an empty collection.
        /// </summary>
        internal bool HasVisibleTabs
        {
            get
            {
                foreach (C1DockingTabPage p in TabPages)
                {
                    if (p.TabVisible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Shows the given page and hides every other visible child page, all inside one suspended
        /// layout.
        /// </summary>
        internal void MakePageVisible(C1DockingTabPage page)
        {
            this.SuspendLayout();

            if (page != null)
            {
                if (!page.Visible && Controls.Contains(page))
                {
                    // The child index is read before Visible is set and reapplied afterwards,
                    // keeping the page at its former place in Controls.
                    int idx = Controls.GetChildIndex(page);
                    page.Visible = true;
                    Controls.SetChildIndex(page, idx);
                }
            }
            foreach (C1DockingTabPage p in Controls)
            {
                if (p != page && p.Visible)
                {
                    // Focus moves to the new page before a focused page is hidden; with a null
                    // page no focus call is made.
                    if (p.ContainsFocus)
                    {
                        page?.Focus();
                    }
                    p.Visible = false;
                }
            }

            this.ResumeLayout();
        }

        internal void SlideHide(bool animate, bool force)
        {
            // In the unlocked state -1 closes the slide. force lets the call proceed even when
            // _selectedIndex is already -1, which would otherwise return early.
            _setSelectedIndex(-1, force, animate, true);
        }

        internal bool PrevActive()
        {
            // Scrolling back is possible while the first shown tab is not tab 0.
            return _firstVisible > 0;
        }

        internal bool NextActive()
        {
            // Needs a laid-out strip (_lastVisible not -1) and either tabs after the last visible
            // one or _lastNotFit set. Example: 5 pages, _lastVisible 4 and _lastNotFit false give
            // false.
            return _lastVisible >= 0 && (_lastVisible < _pages.Count - 1 || _lastNotFit);
        }

        internal StringFormat GetStringFormat()
        {
            StringFormat sf = null;
            // For Default, text follows the strip: _vert when locked, _dockVert when unlocked.
            // Both vertical directions share one format, and a value outside these cases returns
            // null.
            switch (_textDirection)
            {
                case TabTextDirectionEnum.Default:
                    if (_locked)
                    {
                        sf = _vert ? DockingTabRenderer.s_tabFormatVert : DockingTabRenderer.s_tabFormatHorz;
                    }
                    else
                    {
                        sf = _dockVert ? DockingTabRenderer.s_tabFormatVert : DockingTabRenderer.s_tabFormatHorz;
                    }
                    break;

                case TabTextDirectionEnum.Horizontal:
                    sf = DockingTabRenderer.s_tabFormatHorz;
                    break;

                case TabTextDirectionEnum.VerticalLeft:
                case TabTextDirectionEnum.VerticalRight:
                    sf = DockingTabRenderer.s_tabFormatVert;
                    break;
            }
            return sf;
        }

        /// <summary>
        /// Moves the selection to the next tab (or the previous one when fwd is false) that is
        /// visible and enabled, wrapping at the ends. At most TabCount steps are tried, so a strip
        /// with no such tab keeps its selection.
        /// </summary>
        internal void OnCtrlTabKey(bool fwd)
        {
            // find the next visible tab page
            int newIdx = SelectedIndex;
            // Example: 4 tabs, tab 3 selected, fwd, tab 0 hidden and tab 1 usable: _nextIdx gives
            // 0, which is skipped, then 1, which is chosen. With no selection, -1 steps to 0
            // forward or to the last tab backward.
            bool foundNewIdx = false;
            for (int i = 0; i < TabCount && !foundNewIdx; i++)
            {
                newIdx = _nextIdx(newIdx, fwd);
                if (newIdx >= 0 && _pages[newIdx].TabVisible && _pages[newIdx].Enabled)
                {
                    foundNewIdx = true;
                }
            }

            // if the index changed, bring the new page in front
            if (foundNewIdx && newIdx != SelectedIndex && newIdx != -1)
            {
                // Focus is read before the switch: focused means focus was anywhere inside the old
                // page, and focusedControl means the page itself held it.
                bool focused = (this.SelectedTab != null && this.SelectedTab.ContainsFocus);
                bool focusedControl = (focused && this.SelectedTab.Focused);
                SelectedIndex = newIdx;
                ScrollToSelectedTab();
                if (this.SelectedTab != null)
                {
                    //focus the tab if it was focused before OR if it was focused and an inner control was focused
                    _focusOnSelectedTab(focused && !focusedControl);
                }
            }
        }

        internal string GetUIString(UIStringsEnum ui)
        {
            // Reads the stored entry for the key and the built-in default. When the stored text
            // equals the default, the result of CalviNixHolder.GetUIString is used instead, and an
            // empty result falls back to the default. Keys outside the five listed cases leave the
            // default empty.
            string s = (string)UIStrings[ui];
            string strDef = string.Empty;
            switch (ui)
            {
                case UIStringsEnum.DockingTabCloseTooltip:
                    strDef = Strings.DockingTabCloseTooltip;
                    break;

                case UIStringsEnum.DockingTabPinTooltip:
                    strDef = Strings.DockingTabPinTooltip;
                    break;

                case UIStringsEnum.DockingTabScrollNextTooltip:
                    strDef = Strings.DockingTabScrollNextTooltip;
                    break;

                case UIStringsEnum.DockingTabScrollPrevTooltip:
                    strDef = Strings.DockingTabScrollPrevTooltip;
                    break;

                case UIStringsEnum.DockingTabListTooltip:
                    strDef = Strings.DockingTabListTooltip;
                    break;
            }
            if (s == strDef)
            {
                s = CalviNixHolder.GetUIString(ui, this);
            }
            if (s == string.Empty)
            {
                s = strDef;
            }

            return s;
        }

        /// <summary>
        /// Compares each kept page's Name with text and returns the first match, or null when
        /// nothing matches or no list exists.
        /// </summary>
        internal C1DockingTabPage FindClosed(string text)
        {
            if (_closedPages != null)
            {
                foreach (object o in _closedPages)
                {
                    if (((C1DockingTabPage)o).Name == text)
                    {
                        return (C1DockingTabPage)o;
                    }
                }
            }
            return null;
        }

        internal void RemoveClosed(C1DockingTabPage page)
        {
            if (_closedPages != null && _closedPages.Contains(page))
            {
                _closedPages.Remove(page);
            }
        }

        /// <summary>
        /// Pages are kept only when KeepClosedPages is set. The list is created on first use, and
        /// nothing prevents the same page from being added twice.
        /// </summary>
        internal void AddClosed(C1DockingTabPage page)
        {
            if (!this.KeepClosedPages)
            {
                return;
            }
            if (_closedPages == null)
            {
                _closedPages = new ArrayList();
            }
            _closedPages.Add(page);
        }

        /// <summary>
        /// Timer tick handler: scrolls one tab per tick in the direction held by _isScrollLeft, and
        /// disposes the timer once no further scrolling is possible.
        /// </summary>
        private void ScrollingLoop(object sender, EventArgs args)
        {
            if (!(_isScrollLeft ? ScrollLeft() : ScrollRight()))
            {
                ReleaseScrollTimer();
            }
        }

        internal bool ScrollLeft()
        {
            // Left and right are screen directions; under right-to-left layout, scrolling left
            // shows the next page.
            return UseRightToLeft ? ScrollToNextPage() : ScrollToPrevPage();
        }

        internal bool ScrollRight()
        {
            return UseRightToLeft ? ScrollToPrevPage() : ScrollToNextPage();
        }

        /// <summary>
        /// Each step moves _firstVisible by one and repaints. The return value tells ScrollingLoop
        /// whether to keep the timer running.
        /// </summary>
        internal bool ScrollToPrevPage()
        {
            if (PrevActive())
            {
                _firstVisible--;
                ClearMouseOverScroll();
                Refresh();
                return true;
            }
            return false;
        }

        internal bool ScrollToNextPage()
        {
            if (NextActive())
            {
                _firstVisible++;
                ClearMouseOverScroll();
                Refresh();
                return true;
            }
            return false;
        }

        private bool ShouldScrollToSelectedTab()
        {
            // True only when a layout has set both ends and the selection lies outside them.
            // Example: _firstVisible 2 and _lastVisible 5 give true for index 7, and false for 5
            // or 3.
            if (_lastVisible >= 0 && _firstVisible >= 0 && (this._selectedIndex > _lastVisible || _selectedIndex < _firstVisible) && _selectedIndex != _lastVisible && _selectedIndex != _firstVisible)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detaches the removed page. Unless the control is being disposed, it then resets
        /// scrolling, fixes the selection and repaints.
        /// </summary>
        private void TabPageRemoved(object sender, TabPageRemovedEventArgs e)
        {
            C1DockingTabPage page = e.TabPage;
            page.RemoveFromActive();
            page.Collection = null;
            if (!IsDisposing)
            {
                ResetFirstVisible();
                if (TabPages.Count == 0)
                {
                    this.SelectedIndex = -1;
                }
                else
                {
                    //default, auto-hide and cm/mdi should select the left item when closing tabs
                    if (_selectedIndex > 0 && _selectedIndex >= e.PageIndex)
                    {
                        // Example: with four pages and index 2 selected, removing page 1 gives
                        // Min(1, 2), which is 1, the old page 2 at its new position. Removing page
                        // 3 leaves the selection as it was.
                        this.SelectedIndex = Math.Min(this.SelectedIndex - 1, TabPages.Count - 1);
                    }
                }
                this.Refresh(!AutoHiding, false);
            }
        }

        /// <summary>
        /// Copies the tab-wide settings onto the new page. Outside initialization it then decides
        /// visibility: with no visible tabs the control hides itself and sets _isAutoHidden,
        /// otherwise a control hidden that way is shown again.
        /// </summary>
        private void TabPageAdded(object sender, TabPageEventArgs e)
        {
            C1DockingTabPage page = e.TabPage;
            page.Collection = (C1DockingTabPages)sender;
            page.CaptionVisible = ShowCaption;
            page.CloseButton = (CanCloseTabs && CloseBox == CloseBoxPositionEnum.Default);
            // The pin is shown as On only for a tab that can auto-hide and is docking; every other
            // page hides its pin button.
            if (CanAutoHide && this.Docking)
            {
                page.PinButton = C1DockingTabPage.PinEnum.On;
            }
            else
            {
                page.PinButton = C1DockingTabPage.PinEnum.Hide;
            }
            page.ListButton = ShowTabList;
            if (!Initializing)
            {
                ResetFirstVisible();
                if (!HasVisibleTabs)
                {
                    if (Visible)
                    {
                        _isAutoHidden = true;
                        this.Visible = false;
                    }
                }
                else
                {
                    if (_isAutoHidden)
                    {
                        this.Visible = true;
                    }
                    if (this.Locked)
                    {
                        // If SelectedTab is null, attempts to select the added page
                        if (this.SelectedTab == null)
                        {
                            // Only a pinned tab selects the new page when nothing is selected; an
                            // unlocked tab does not select it.
                            this.SelectedTab = page;
                        }
                    }
                    this.Refresh(false, false);
                }

                // Reshows a control hidden through InternalSetInvisibleOnTabPageClose; floating
                // tabs are left alone.
                if (HasVisibleTabs && !this.Floating && !this.Visible)
                {
                    //set control visible because add a page again, after removing all pages.
                    InternalSetVisibleOnTabPageAdd();
                }
            }
        }

        /// <summary>
        /// Builds the in-place rename editor: a borderless text box hosted as the only item of a
        /// context menu with no margins, padding or shadow. Text changes resize it, Enter or Tab
        /// closes it, and the Closing handler decides whether the text is committed.
        /// </summary>
        private void InitTabEditTextBox()
        {
            this._tabEditTextBox = new ToolStripTextBox();
            this._tabEditTextBox.BorderStyle = BorderStyle.None;

            this._tabEditCtxMenu = new ContextMenuStrip();
            this._tabEditCtxMenu.Items.Add(this._tabEditTextBox);
            this._tabEditCtxMenu.ShowCheckMargin = false;
            this._tabEditCtxMenu.ShowImageMargin = false;
            this._tabEditCtxMenu.AutoSize = false;
            this._tabEditCtxMenu.Padding = new Padding(0, 0, 0, 0);
            this._tabEditCtxMenu.Margin = new Padding(0, 0, 0, 0);
            this._tabEditCtxMenu.DropShadowEnabled = false;
            this._tabEditCtxMenu.ShowItemToolTips = false;
            this._tabEditCtxMenu.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;

            this._tabEditTextBox.TextChanged += _tabEditTextBox_TextChanged;

            this._tabEditCtxMenu.Closing += _tabEditCtxMenu_Closing;
            this._tabEditTextBox.KeyDown += _tabEditTextBox_KeyDown;
        }

        /// <summary>
        /// Starts renaming the selected tab. The editor is created on first use, filled with the
        /// tab text, sized, and shown at the tab's top-left corner in screen coordinates, with all
        /// its text selected. _renamingTab holds the target until the menu closes.
        /// </summary>
        internal void BeginTabTextEdit()
        {
            if (this.SelectedTab != null)
            {
                _renamingTab = this.SelectedTab;

                if (_tabEditCtxMenu == null)
                {
                    InitTabEditTextBox();
                }

                string tabText = this.SelectedTab.Text;
                _tabEditTextBox.Text = tabText;
                _tabEditTextBox.Font = this.Font;
                // SetTextBoxSize reads _renamingTab.TabBounds, so _renamingTab must be set before
                // this call.
                SetTextBoxSize();

                _tabEditCtxMenu?.Show(
                    this.PointToScreen(_renamingTab.TabBounds.Location));

                _tabEditTextBox.SelectAll();
                _tabEditTextBox.Focus();
            }
        }

        private void _tabEditTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Tab closes the menu through Close(), whose close reason is not Keyboard, so
            // the Closing handler commits the text; the key press is suppressed so the text box
            // never receives it.
            if (e.KeyValue == (int)Keys.Enter || e.KeyValue == (int)Keys.Tab)
            {
                e.SuppressKeyPress = true;
                _tabEditCtxMenu.Close();
                e.Handled = true;
            }
        }

        private void _tabEditCtxMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // A close caused by the keyboard, such as Escape, discards the edit, while other
            // reasons commit it; _renamingTab is cleared in both cases.
            if (e.CloseReason != ToolStripDropDownCloseReason.Keyboard && _renamingTab != null)
            {
                _renamingTab.Text = _tabEditTextBox.Text;
            }
            _renamingTab = null;
        }

        /// <summary>
        /// Sizes the text box to the measured text plus 6 pixels of width, and the menu to that
        /// plus 10 pixels each way, but never smaller than the tab. Example: text measuring 40x15
        /// over a 60x20 tab gives a 46x15 box and a 60x25 menu.
        /// </summary>
        private void SetTextBoxSize()
        {
            Size txtSize = TextRenderer.MeasureText(_tabEditTextBox.Text, this.Font);
            // Measuring an empty string yields zero height, so the font height keeps the box from
            // collapsing while the text is cleared.
            if (txtSize.Height == 0)
            {
                txtSize.Height = this.Font.Height;
            }

            txtSize.Width += 6;
            _tabEditTextBox.Padding = new Padding(0);
            _tabEditTextBox.AutoSize = false;
            if (_tabEditTextBox.TextBox != null)
            {
                _tabEditTextBox.TextBox.ClientSize = txtSize;
            }

            _tabEditCtxMenu.Size = new Size(
                Math.Max(txtSize.Width + 10, _renamingTab.TabBounds.Width),
                Math.Max(txtSize.Height + 10, _renamingTab.TabBounds.Height));

            // The menu is moved only when it is not already at the tab's screen position.
            if (_tabEditCtxMenu.Location != this.PointToScreen(_renamingTab.TabBounds.Location))
            {
                _tabEditCtxMenu.Location = this.PointToScreen(_renamingTab.TabBounds.Location);
            }
        }

        private void _tabEditTextBox_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxSize();
        }

        private void BeginUpdateInvisibleOnTabPageClose()
        {
            _invisibleOnTabPageCloseUpdating = true;
        }

        private void EndUpdateInvisibleOnTabPageClose()
        {
            _invisibleOnTabPageCloseUpdating = false;
        }

        /// <summary>
        /// Hides the control because its pages were closed and records this in
        /// _invisibleOnTabPageClose, so InternalSetVisibleOnTabPageAdd can reshow it.
        /// _invisibleOnTabPageCloseUpdating is true only while Visible is being set.
        /// </summary>
        internal void InternalSetInvisibleOnTabPageClose()
        {
            if (this.Visible)
            {
                _invisibleOnTabPageClose = true;
                BeginUpdateInvisibleOnTabPageClose();
                this.Visible = false;
                EndUpdateInvisibleOnTabPageClose();
            }
        }

        internal void InternalSetVisibleOnTabPageAdd()
        {
            if (_invisibleOnTabPageClose)
            {
                _invisibleOnTabPageClose = false;
                this.Visible = true;
            }
        }

        /// <summary>
        /// Creates the scroll timer on first use and hooks it to ScrollingLoop; ReleaseScrollTimer
        /// unhooks and disposes it, so the next scroll starts with a fresh timer.
        /// </summary>
        private C1AutoTimer GetOrCreateScrollTimer()
        {
            if (_scrollTimer == null)
            {
                _scrollTimer = new C1AutoTimer();
                _scrollTimer.Tick += ScrollingLoop;
            }
            return _scrollTimer;
        }

        private void ReleaseScrollTimer()
        {
            if (_scrollTimer != null)
            {
                _scrollTimer.Tick -= ScrollingLoop;
                _scrollTimer.Dispose();
                _scrollTimer = null;
            }
        }

        /// <summary>
        /// Central selection setter. During initialization it only stores the value in _initActive.
        /// Otherwise an unchanged value is ignored unless forced, and a slide in progress blocks
        /// any change. The index is moved to a visible tab, and a disabled page is refused when
        /// respectEnabled is set. events controls both the changing and changed events.
        /// </summary>
        private void _setSelectedIndex(int value, bool force, bool animate, bool events, bool respectEnabled = true)
        {
            if (_initializing)
            {
                _initActive = value;
                return;
            }
            if (!force && value == _selectedIndex)
            {
                return;
            }
            if (_sliding)
            {
                return;
            }
            value = _validatePageIndex(value);
            if (respectEnabled && value >= 0 && !_pages[value].Enabled)
            {
                return;
            }
            // changing compares the validated value, so a request that lands on the current tab
            // raises no events.
            bool changing = events && !(value == _selectedIndex);
            // When the handler returns true the change stops, unless force is set, in which case
            // it goes ahead anyway.
            if (changing && !_suspendSelectedIndexChanged && OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(value, !force)))
            {
                if (!force)
                {
                    return;
                }
            }
            _selectedIndex = value;
            C1DockingTabPage page = (_selectedIndex != -1) ? _pages[_selectedIndex] : null;
            (this.AccessibilityObject as System.Windows.Forms.Control.ControlAccessibleObject)?.NotifyClients(AccessibleEvents.Focus, _selectedIndex);
            if (_locked)
            {
                // Raising _updatingLayout makes InternalLayout return at once if it runs while
                // pages change visibility; Refresh then repaints with the new page.
                _updatingLayout++;
                MakePageVisible(page);
                _updatingLayout--;
                this.Refresh(false, false);
            }
            else
            {
                // s_timer is stopped and the strip invalidated before the slide opens or closes,
                // and animation is dropped when IsAnimate is false.
                s_timer.Stop();
                this.Invalidate();
                if (!IsAnimate)
                {
                    animate = false;
                }
                if (_selectedIndex != -1)
                {
                    _slideShow(animate);
                }
                else
                {
                    _slideHide(animate, false);
                }
            }
            if (changing && !_suspendSelectedIndexChanged)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
            }
            else
            {
                // When no changed event is raised, _lastSelectedTab is brought up to date here
                // directly.
                _lastSelectedTab = SelectedTab;
            }
            SetText();
        }

        internal void SuspendSelectedIndexChanged()
        {
            _suspendSelectedIndexChanged = true;
        }

        internal void ResumeSelectedIndexChanged()
        {
            _suspendSelectedIndexChanged = false;
        }

        /// <summary>
        /// Closes the open slide and moves its page back into this control. It returns at once
        /// while another slide is moving or when none is shown, and _sliding is cleared in finally
        /// even if an exception occurs.
        /// </summary>
        private void _slideHide(bool animate, bool fromSlideShow)
        {
            Form f = null;
            if (_sliding || !_slide.IsVisible)
            {
                return;
            }
            _sliding = true;
            try
            {
                if (!object.Equals(_slide.Font, this.Font))
                {
                    _slide.Font = this.Font;
                }
                _activeSlideButton = Rectangle.Empty;
                _activeSlideButtonIdx = -1;
                // The current slide depth is saved so the next _slideShow opens at this size: the
                // width for a vertical master dock, otherwise the height.
                _slideSize = !_masterDock.Horizontal ? _slide.Width : _slide.Height;

                // slide closed
                if (animate)
                {
                    _slide.SlideHideAnimate();
                }
                else
                {
                    _slide.SlideHide();
                }
                _masterDock.SuspendLayout();
                C1DockingTabPage page = _slide.GetPage();
                if (page != null)
                {
                    // When _slideShow is swapping pages, focus inside the outgoing page is dropped
                    // from the form.
                    if (fromSlideShow && page.ContainsFocus)
                    {
                        f = FindForm();
                        if (f != null)
                        {
                            f.ActiveControl = null;
                        }
                    }

                    page.Visible = false;
                    _slideParenting = true;
                    bool setFocus = false;
                    // If the form's active control is the page itself, focus is parked on this
                    // control during the reparenting and given back to the page afterwards.
                    if (page.ContainsFocus)
                    {
                        f = FindForm();
                        if (f != null)
                        {
                            if (f.ActiveControl == page)
                            {
                                f.ActiveControl = this;
                                setFocus = true;
                            }
                        }
                    }
                    page.Parent = this;
                    if (setFocus)
                    {
                        f.ActiveControl = page; //restore the focus
                    }
                    _slideParenting = false;
                }
                _slide.Minimize();
                _masterDock.ResumeLayout();
            }
            finally
            {
                _sliding = false;
            }
        }

        /// <summary>
        /// Needs a CalviNixDock parent on a non-minimized form. Reselecting the page already shown
        /// does nothing; any other slide open on the form is closed first, so only one panel is
        /// open at a time.
        /// </summary>
        private void _slideShow(bool animate)
        {
            if (_sliding)
            {
                return;
            }
            CalviNixDock dock = Parent as CalviNixDock;
            Form f = dock?.FindForm();
            if (f == null || f.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            C1DockingTabPage page = TabPages[_selectedIndex];

            //slide may have hidden but internal state may not be updated
            if (_slide.IsVisible && _slide.Controls.Count == 0)
            {
                _slide.SlideHide();
            }
            if (_slide.IsVisible)
            {
                //is the page the same ?
                if (_slide.Controls[0] == page)
                {
                    return;
                }
                _slideHide(animate, true);
            }
            TabSlide hideSlide = FindAnyVisibleSlide(f);
            if (hideSlide != null)
            {
                hideSlide.SlideClose(false);
            }
            _sliding = true;
            try
            {
                if (!object.Equals(_slide.Font, page.Font))
                {
                    _slide.Font = page.Font;
                }
                // The selected tab's rectangle and index mark the active slide button while the
                // panel is open; _slideHide resets them to empty and -1.
                _activeSlideButton = page.TabRect;
                _activeSlideButtonIdx = _selectedIndex;
                Size sz = Size.Empty;
                Point pt = Point.Empty;
                // Position is computed in screen coordinates, with rDockScreen as this tab inside
                // the dock and rParentScreen as the dock itself. Example for Left: the strip's
                // right edge at x 120 and the dock top at y 50 give a slide _slideSize wide and as
                // tall as the dock, starting at (120, 50).
                Rectangle rDockScreen = dock.RectangleToScreen(Bounds);
                Rectangle rParentScreen = dock.Parent.RectangleToScreen(dock.Bounds);
                switch (dock.Dock)
                {
                    case DockStyle.Left:
                        sz = new Size(_slideSize, dock.Height);
                        pt = new Point(rDockScreen.Right, rParentScreen.Top);
                        break;

                    // Fill is placed the same way as Top.
                    case DockStyle.Top:
                    case DockStyle.Fill:
                        sz = new Size(dock.Width, _slideSize);
                        pt = new Point(rParentScreen.Left, rDockScreen.Bottom);
                        break;

                    case DockStyle.Right:
                        sz = new Size(_slideSize, dock.Height);
                        // For Right and Bottom the slide starts _slideSize before the strip, so it
                        // ends at the strip's edge.
                        pt = new Point(rDockScreen.Left - _slideSize, rParentScreen.Top);
                        break;

                    case DockStyle.Bottom:
                        sz = new Size(dock.Width, _slideSize);
                        pt = new Point(rParentScreen.Left, rDockScreen.Top - _slideSize);
                        break;
                }
                pt = dock.Parent.PointToClient(pt);
                // The slide is hosted by the dock's parent, the same container whose client
                // coordinates pt was just converted to.
                if (_slide.Parent != dock.Parent)
                {
                    _slide.Parent = dock.Parent;
                }
                _slide.Prepare(pt, sz);
                _slide.Size = sz;
                _slide.BackColor = this.BackColor;

                _slideParenting = true;
                // Adding the page to the slide takes it out of this control's Controls;
                // _slideParenting is true only during the move, as in _slideHide.
                _slide.Controls.Add(page);
                _slideParenting = false;
                page.Visible = true;
                page.PinButton = C1DockingTabPage.PinEnum.Off;

                // slide open
                if (animate)
                {
                    _slide.SlideShowAnimate();
                }
                else
                {
                    _slide.SlideShow();
                }
            }
            finally
            {
                _sliding = false;
            }
        }

        /// <summary>
        /// Called to see if there's any visible popups attached to a form or Sub control
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private TabSlide FindAnyVisibleSlide(Control parent)
        {
            // Searches depth-first in Controls order and returns the first visible slide it finds,
            // or null.
            TabSlide foundSlide = null;
            foreach (Control c in parent.Controls)
            {
                if (c is TabSlide ts && ts.IsVisible)
                {
                    return ts;
                }
                //Not a MDI CONTAINER
                //Additional recursive calls for controls with children controls
                if (!(c is MdiClient) && c.Controls.Count > 0)
                {
                    foundSlide = FindAnyVisibleSlide(c);
                }
                if (foundSlide != null)
                {
                    return foundSlide;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops the image list reference; CalcMaxTabSize then starts from s_maxImage instead of
        /// the list's image width.
        /// </summary>
        private void DetachImageList(object sender, EventArgs e)
        {
            _imageList = null;
        }

        internal bool UseRatio
        {
            get; set;
        }

        private void _slide_SizeChanged(object sender, EventArgs e)
        {
            // Only when the master dock holds a single control is the new slide size copied into
            // _oldBounds.
            if (!_slide.Size.IsEmpty && _masterDock.Controls.Count == 1)
            {
                _oldBounds.Size = _slide.Size;
            }
        }

        /// <summary>
        /// Clamps idx into -1 to Count-1, then steps forward to the next visible tab, or back one
        /// step when already at the last page. The loop runs at most Count times and returns -1 if
        /// no visible tab is reached. Example: pages hidden, visible, hidden with idx 0 return 1.
        /// </summary>
        private int _validatePageIndex(int idx)
        {
            for (int loop = 0; loop < _pages.Count; loop++)
            {
                if (idx < -1)
                {
                    idx = -1;
                }
                else if (idx >= _pages.Count)
                {
                    idx = _pages.Count - 1;
                }

                if (idx == -1)
                {
                    return idx;
                }
                else if (_pages[idx].TabVisible)
                {
                    return idx;
                }
                else if ((idx + 1) < _pages.Count)
                {
                    idx++;
                }
                else
                {
                    idx--;
                }
            }
            return -1;
        }

        internal void _focusOnSelectedTab(bool focusOnControl)
        {
            C1DockingTabPage page = SelectedTab;
            if (page == null)
            {
                return;
            }
            // Focuses the first selectable control inside the page when focusOnControl is set or
            // the tab itself cannot take focus; if none is found, or neither condition holds, the
            // page itself gets focus.
            if (focusOnControl || !_tabsCanFocus || !page.TabStop)
            {
                if (this.SelectNextControl(page, true, true, true, true))
                {
                    return;
                }
            }
            page.Focus();
        }

        /// <summary>
        /// Steps one index with wrap-around. Example with 5 tabs: 4 forward gives 0, 0 backward
        /// gives 4, and -1 forward gives 0.
        /// </summary>
        private int _nextIdx(int idx, bool fwd)
        {
            if (fwd)
            {
                idx += 1;
                if (idx >= TabCount)
                {
                    idx = 0;
                }
            }
            else
            {
                idx -= 1;
                if (idx < 0)
                {
                    idx = TabCount - 1;
                }
            }
            return idx;
        }

        /// <summary>
        /// Recomputes tab sizes, inner rectangles, tab positions, scroll buttons and page size, in
        /// that order. It is skipped during initialization, during disposal or when already
        /// running, and _updatingLayout is raised for the duration. The locked branch picks a
        /// right-to-left or normal layout.
        /// </summary>
        private void InternalLayout()
        {
            if (_initializing || this._updatingLayout > 0 || this._disposing)
            {
                return;
            }
            _updatingLayout++;
            System.Drawing.Graphics g = this.CreateGraphics();
            if (g != null)
            {
                CalcMaxTabSize(g);
                CalcInnerRects();
                if (_locked)
                {
                    if (UseRightToLeft)
                    {
                        LayoutLockedRight();
                    }
                    else
                    {
                        LayoutLocked();
                    }
                }
                else
                {
                    LayoutNonLocked();
                }
                CalcScrollRects();
                SetPageSize();
                g.Dispose();
            }
            _updatingLayout--;
        }

        /// <summary>
        /// Makes three passes over the pages. The first grows _maxImage to the largest image extent
        /// across the strip. The second measures each page, resets its TabRect and keeps the
        /// largest extent as _tabHeight. The third gives every tab that height plus the renderer's
        /// two margins along the strip.
        /// </summary>
        private void CalcMaxTabSize(Graphics g)
        {
            _tabHeight = 0;

            //define size of images and size of tabs
            if (_imageList != null)
            {
                _maxImage = _imageList.ImageSize.Width;
            }
            else
            {
                _maxImage = s_maxImage;
            }

            // image2Height marks a vertical strip, where a tab's width is its extent across the
            // strip, so width and height swap roles in all three passes.
            bool image2Height = (_locked && _vert) || (!_locked && _dockVert);
            foreach (C1DockingTabPage page in _pages)
            {
                Size size = new Size(_maxImage, _maxImage);
                if (page.Image != null)
                {
                    size = page.Image.Size;
                }
                if (image2Height)
                {
                    if (size.Width > _maxImage)
                    {
                        _maxImage = size.Width;
                    }
                }
                else
                {
                    if (size.Height > _maxImage)
                    {
                        _maxImage = size.Height;
                    }
                }
            }
            foreach (C1DockingTabPage page in _pages)
            {
                Size size = this.MeasureTabPage(g, page);
                page.TabRect = new Rectangle(0, 0, size.Width, size.Height);
                int height = image2Height ? size.Width : size.Height;
                if (height > _tabHeight)
                {
                    _tabHeight = height;
                }
            }
            // A positive _itemSize height replaces the measured maximum, even when it is smaller.
            if (this._itemSize.Height > 0)
            {
                _tabHeight = this._itemSize.Height;
            }

            // Example for a horizontal strip: a page measured 50 wide with margins X 4 and Y 6
            // gets a TabRect of 60 by _tabHeight.
            var toAdd = Renderer.GetTabMargin(_tabHeight);
            foreach (C1DockingTabPage page in _pages)
            {
                if (image2Height)
                {
                    page.TabRect = new Rectangle(0, 0, _tabHeight, page.TabRect.Height + toAdd.X + toAdd.Y);
                }
                else
                {
                    page.TabRect = new Rectangle(0, 0, page.TabRect.Width + toAdd.X + toAdd.Y, _tabHeight);
                }
            }
        }
    }
}
