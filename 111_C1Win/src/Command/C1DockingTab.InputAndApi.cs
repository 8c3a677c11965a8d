#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using C1.Framework;
using C1.Win.Command;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.SuperTooltip;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using Microsoft.Win32;
using C1.Util.Win;
using C1.Win.Command.Localization;
using C1.Win.Command.Design;
using System.Threading;
using C1.Win;

namespace C1.Win.Command
{
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, C1.Win.Command.Docking.Drawing.IDockingTab, ITabScrollButtons, IFontOwner, IScalableControl, ISupportSuperTooltip, IC1ThemeControl, IC1ThemeControlEx
	{
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is taken first so that focus-based validation of the active page sees this
			// control as the focus owner.
			base.Focus();

			// Clears the cached drag permission so GetCanDrag asks the docking manager again for
			// this press.
			_canDrag = null;

			SaveLastMousePosition(e.Location);
			base.OnMouseDown(e);

			_mouseWasDown = true;
			SetHotCloseBoxes(e.Location);
			if (e.Button == MouseButtons.Left)
			{
				// Sets the mouse button state
				_mouseIsDown = true;

				if (this._locked)
				{
					int pageIdx = PageIndexAtPoint(e.X, e.Y);
					if (pageIdx >= 0)
					{
						_elementPressed = true;

						if (DesignMode)
						{
							DesignerHelper.GetDesigner<IDockingTabDesigner>(this)?.OnMouseDownLeft(pageIdx);
						}
						else
						{
							// The selection only changes once the current page validates; if it
							// fails, _mouseWasDown is cleared so a later move cannot start a tab
							// rearrange.
							if (ValidateActivePage())
							{
								_oldIndex = pageIdx;
								_setSelectedIndex(pageIdx, false, true, true, true);
								if (_locked)
								{
									if (_docking || _floating)
									{
										_startDragPoint = new Point(e.X, e.Y);

										if (_pages[pageIdx].Enabled)
										{
											_dragPage = true;
										}
									}
								}

								_focusOnSelectedTab(false);
							}
							else
								_mouseWasDown = false;
						}
					}
					else if (_hotLeftArrow)
					{
						_isScrollLeft = true;
						// captures the mouse
						base.Capture = true;
						GetOrCreateScrollTimer().Start();
					}
					else if (_hotRightArrow)
					{
						_isScrollLeft = false;
						// captures the mouse
						base.Capture = true;
						GetOrCreateScrollTimer().Start();
					}
					else if (_hotClose && !(DesignMode))
					{
						// hot close clicked - close
					}
					else if (_hotList && !(DesignMode))
					{
						_hotList = false;

						if (ValidateActivePage())
						{
							_tabPageList.ShowList(_listRect);
						}
					}
					else if (DesignMode)
					{
						DesignerHelper.GetDesigner<IDockingTabDesigner>(this)?.OnMouseDownLeft(pageIdx);
					}
					else if (_direction != AnchorStyles.None)
					{
						StartResizing();
					}

					if (!(DesignMode))
					{
						// design mode doesn't support hot close button.
						// block all clicks (we don't want close button or scroll arrows to be rendered)
						CloseHotPage();
					}
				}
				else
				{
					int pageIdx = PageIndexAtPoint(e.X, e.Y);
					if (pageIdx >= 0)
					{
						if (ValidateActivePage())
						{
							// In VS2012 style, clicking the already selected tab of an auto-hidden
							// strip deselects it (index -1), which hides the slid-out page instead
							// of reselecting it.
							if (_masterDock != null && SelectedIndex == pageIdx && !_locked && _masterDock.DockingStyle == DockingStyle.VS2012)
							{
								_setSelectedIndex(-1, false, true, true, true);
							}
							else
							{
								_setSelectedIndex(pageIdx, false, true, true, true);
							}
							_focusOnSelectedTab(false);
							Invalidate();
						}
						else
							_mouseWasDown = false;
					}
					else
					{
						_activeSlideButton = Rectangle.Empty;
						_activeSlideButtonIdx = -1;
					}
				}
			}
		}
		internal void RaiseMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.KeyData == Keys.F2)
			{
				BeginTabTextEdit();
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			if (CanRenameCurrentTab && CurrentTabContainsMouse)
			{
				BeginTabTextEdit();
			}
		}

		bool? _canDrag = null;

		/// <summary>
		/// The answer is cached in _canDrag until the next mouse down, so the docking manager is
		/// asked at most once per press.
		/// </summary>
		internal bool GetCanDrag()
		{
			if (!_canDrag.HasValue)
			{
				_canDrag = DockingManagers.For(this).CanDrag(this, null);
			}
			return _canDrag.Value;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			SaveLastMousePosition(e.Location);

			base.OnMouseMove(e);

			// Displays the resizing cursor where necessary
			switch (_direction)
			{
				case AnchorStyles.Bottom:
				case AnchorStyles.Top:
					Cursor.Current = Cursors.HSplit;
					break;
				case AnchorStyles.Right:
				case AnchorStyles.Left:
					Cursor.Current = Cursors.VSplit;
					break;
				default:
					Cursor.Current = this.Cursor;
					break;
			}

			// Gets the location and changes the hot close box
			int index = PageIndexAtPoint(e.X, e.Y);
			// index may be -1 when the mouse is over no tab. The page lookup is made before any
			// range check, so the indexer must tolerate out-of-range values.
			C1DockingTabPage page = TabPages[index];
			if (page != _hotPage)
			{
				_elementPressed = false;
				if (_locked)
				{
					Invalidate(_tabsArea);
				}
				else
				{
					Invalidate();
				}
			}

			// calculates the area to invalidate
			if (index != _hotPageIdx && this._elementPressed)
			{
				_elementPressed = false;
				Invalidate(_tabsArea);
			}
			else if (index != _hotPageIdx)
			{
				_elementPressed = false;
				if (index >= 0 && index < TabPages.Count)
				{
					Invalidate(TabPages[index].TabRect);
				}
				if (_hotPageIdx >= 0 && _hotPageIdx < TabPages.Count)
				{
					Invalidate(TabPages[_hotPageIdx].TabRect);
				}
			}

			// Sets the new hot page
			var oldHotPageIdx = _hotPageIdx;
			_hotPage = page;
			_hotPageIdx = index;
			SetHotCloseBoxes(e.Location);

			// Handles the tooltip and pageposition
			if (_locked && index >= 0)
			{
				if (index != oldHotPageIdx && _hotTrack)
				{
					if (oldHotPageIdx >= 0 && oldHotPageIdx < _pages.Count) Invalidate(_pages[oldHotPageIdx].TabRect);
					Invalidate(_pages[_hotPageIdx].TabRect);
					if (_selectedIndex >= 0 && _selectedIndex < _pages.Count) Invalidate(_pages[_selectedIndex].TabRect);
				}

				if (_showToolTips)
				{
					C1DockingTabPage currentPage = _pages[index];
					CommandToolTip.ShowTooltipWindow(this, currentPage, currentPage.ToolTipText);
				}

				// rearranging tabpages
				if (e.Button == MouseButtons.Left && _canMoveTabs && !_multiline && _mouseWasDown &&
					SelectedIndex != index &&
					!this._deadSpace.Contains(e.X, e.Y) && _pages[index].Enabled)
				{
					if (!OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(index, true)))
					{
						Rectangle r1 = Rectangle.Empty;
						if (SelectedTab != null)
						{
							r1 = SelectedTab.TabRect;
						}
						_pages.MoveTo(SelectedTab, index);
						// Capture is taken here so that releasing it in OnMouseUp reaches
						// OnMouseCaptureChanged, which raises TabPageMoved once for the whole
						// drag, using _oldIndex from the mouse down.
						base.Capture = true;
						_tabPageMoving = true;
						this._setSelectedIndex(index, false, true, false, true);
						OnSelectedIndexChanged(EventArgs.Empty);
						Rectangle r2 = Rectangle.Empty;
						if (SelectedTab != null)
						{
							r2 = SelectedTab.TabRect;
						}
						// The tab rectangles from before and after the move are passed to
						// CalcSpaceBetweenRects, which works out the gap between them.
						CalcSpaceBetweenRects(r1, r2);
					}
				}
				// In normal mode with the mouse over a tab, scroll-arrow hot state, drag start and
				// slide handling below are skipped.
				return;
			}

			// Activates the appropriate scrolling button
			if (_locked)
			{
				CheckMouseOverScroll(e.X, e.Y);
			}

			// Starts dragging if necessary
			if ((_dragAll && AllowFloat) || (_dragPage && (AllowFloat || (CanMoveTabs && TabPages.VisibleCount > 1))))
			{
				if (e.Button != MouseButtons.Left || !_canMoveTabs)
				{
					_dragAll = _dragPage = false;
					return;
				}
				else
				{
					// Dragging starts only after the mouse has moved more than 10 pixels in
					// Manhattan distance; for example, dx=6 and dy=5 gives 11 and starts a drag.
					if (
						(Math.Abs(_startDragPoint.X - e.X) + Math.Abs(_startDragPoint.Y - e.Y) > 10)
						&&
						GetCanDrag()
						)
					{
						Drag(e);
						return;
					}
				}
			}

			// Activates slide button
			bool isVS2012 = true;
			if (_masterDock != null)
			{
				isVS2012 = _masterDock.DockingStyle != DockingStyle.VS2012;
			}

			if (!_locked)
			{
				if (_slide == null || !_slide.IsVisible)
				{
					// No hover-slide starts while CalviNixStack holds anything, for example an
					// open menu.
					if ((index >= 0 && CalviNixStack.CurrentStack.IsEmpty) && isVS2012)
					{
						_activeSlideButton = _pages[index].TabRect;
						_activeSlideButtonIdx = index;
						StartTimer(this, index);
					}
					else
					{
						_activeSlideButton = Rectangle.Empty;
						_activeSlideButtonIdx = -1;
					}
				}
			}

			ClearMouseOverTab();
		}
		internal void RaiseMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The scroll timer and capture are released before anything else. Releasing capture
			// here triggers the TabPageMoved notification for a finished rearrange.
			ReleaseScrollTimer();
			base.Capture = false;

			SaveLastMousePosition(e.Location);
			base.OnMouseUp(e);

			_mouseWasDown = false;
			_mouseIsDown = false;
			if (_dragAll || _dragPage)
			{
				DragEnd();
			}
			ClearMouseOverTab();
			_elementPressed = false;
		}
		internal void RaiseMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);

			// The move event fires only if a rearrange actually changed the index. _tabPageMoving
			// is always reset afterwards, so later capture changes stay silent.
			if (_selectedIndex != _oldIndex && _tabPageMoving)
			{
				TabPageMovedEventArgs exe = new TabPageMovedEventArgs(SelectedTab, _oldIndex, _selectedIndex);
				DockingManagers dockingManager = DockingManagers.For(this);
				if(dockingManager != null)
					dockingManager.OnTabPageMoved(exe);
				OnTabPageMoved(exe);
			}
			_tabPageMoving = false;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Cursor.Current = Cursor;

			CommandToolTip.HideTooltipWindow(this);

			ClearMouseOverScroll();
			ClearMouseOverTab();
			SetHotCloseBoxes(Point.Empty);
			_hotPageIdx = -1;
			_hotPage = null;
			_elementPressed = false;
			_mouseIsDown = false;

			Invalidate(_tabsArea);
		}
		internal void RaiseMouseLeave(System.EventArgs e)
		{
			OnMouseLeave(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool ctrlTab = keyData == (Keys.Tab | Keys.Control);
			bool ctrlShiftTab = keyData == (Keys.Tab | Keys.Control | Keys.Shift);
			// Alt without Ctrl is treated as a mnemonic key, so AltGr combinations (which also set
			// Control) are not taken as navigation.
			bool navigateChar = (keyData & Keys.Alt) == Keys.Alt && !((keyData & Keys.Control) == Keys.Control);

			// CTRL-TAB to navigate through windows
			if (_acceptsCtrlTab && (ctrlTab || ctrlShiftTab))
			{
				OnCtrlTabKey(ctrlTab);
				return true;
			}

			// keyboard navigation 
			if (navigateChar)
			{
				char c = MessageHandler.GetKeyDownChar(ref msg);
				if (c != 0)
				{
					if (NavigateChar(c))
					{
						// The key is consumed only when a page matched; otherwise normal
						// command-key processing continues.
						return true; //RETURN!!!
					}
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		internal void SuspendLayoutParent()
		{
			_suspendLayoutParent = true;
		}

		internal void ResumeLayoutParent()
		{
			_suspendLayoutParent = false;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			C1DockingTabPage page = e.Control as C1DockingTabPage;
			if (page != null)
			{
				// Every page added is subscribed here and unsubscribed on removal, so the
				// control's text follows the caption of the selected page.
				page.CaptionTextChanged += new EventHandler(PageCaptionTextChanged);
			}

			SetText();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// The hot page is cleared before removal so mouse handling never points at a page that
			// is no longer in the collection.
			this._hotPage = null;
			_hotPageIdx = -1;

			base.OnControlRemoved(e);

			C1DockingTabPage page = e.Control as C1DockingTabPage;
			if (page != null)
			{
				page.CaptionTextChanged -= new EventHandler(PageCaptionTextChanged);
			}

			SetText();
		}

		void PageCaptionTextChanged(object sender, EventArgs e)
		{
			SetText();
		}

		protected override void OnResize(EventArgs e)
		{
			// Layout is skipped while disposing and when the height is 0, for example while
			// minimized, so the scroll state is not reset to a degenerate size.
			if (_disposing)
			{
				return;
			}

			if (Height == 0)
			{
				return;
			}

			int oldFirstVisible = _firstVisible;
			// Records whether the selected tab was in the visible range before the range is reset.
			// If it was, it is scrolled back into view; if not, the old first visible tab is
			// restored instead.
			bool needToScroll = _selectedIndex >= _firstVisible && _selectedIndex <= _lastVisible;

			_firstVisible = 0;
			_lastVisible = _pages.Count - 1;

			// Allow resizing a docking tab created directly on the form
			if (_docking &&
				Resizing && _updatingLayout == 0 && !_suspendLayoutParent && _masterDock != null && !((ILayoutable)_masterDock).Resizing)
			{
				Resizing = false;

				++_updatingLayout;
				_masterDock.UpdateLayout(this, Location);
				--_updatingLayout;
			}

			Refresh(false, false);

			// scroll to selected tab again
			if (needToScroll)
			{
				ScrollToSelectedTab();
			}
			else
			{
				// Scrolls forward until the old first visible index is reached again, or no more
				// scrolling is possible.
				while (oldFirstVisible != _firstVisible && ScrollToNextPage())
					;
			}

			Invalidate();
			base.OnResize(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Refresh(false, false);
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			if (_disposing)
			{
				return;
			}

			Refresh(false, false);
			base.OnRightToLeftChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// A new bold font is built from Font every time it changes; the previous one is not
			// disposed here.
			_boldfont = new Font(Font, FontStyle.Bold);
			if (_slide != null)
			{
				this._slide.Font = this.Font;
			}

			Refresh(false, false);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			if (_styleDescriptor != null)
			{
				_styleDescriptor.Reset();
			}
			Invalidate();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			if (_styleDescriptor != null)
			{
				_styleDescriptor.Reset();
			}

			base.OnBackColorChanged(e);
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			this._styleDescriptor.Reset();
			Invalidate();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			// Label positions are saved before CheckMasterDock and restored afterwards, because
			// re-parenting can move them.
			Dictionary<Control, Point> savedLocations = SaveLabels();
			CheckMasterDock();
			RestoreLabels(savedLocations);
			InternalLayout();

			base.OnParentChanged(e);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			this._styleDescriptor.Reset();
			this.Invalidate();
		}

		#region Hit test and captured window procedure
		/// <summary>
		/// Reads signed coordinates from lParam, so points on monitors left of or above the primary
		/// screen stay negative instead of wrapping.
		/// </summary>
		internal static Point GetPointFromLParam(IntPtr lparam)
		{
			int x, y;

			x = C1.Util.Win.Win32.GET_X_LPARAM(lparam);
			y = C1.Util.Win.Win32.GET_Y_LPARAM(lparam);

			return new Point(x, y);
		}

		/// <summary>
		/// Gets the resizing direction for the given point coordinates.
		/// </summary>
		/// <param name="p">The point.</param>
		/// <returns></returns>
		internal AnchorStyles GetResizingDirection(Point p)
		{
			AnchorStyles direction = AnchorStyles.None;
			if (!_locked || !_docking || DesignMode)
				return direction;

			Point pt = this.PointToClient(p);
			Rectangle r = this.ClientRectangle;

			if (r.Contains(pt))
			{
				Rectangle r1 = r;
				r1.Inflate(-_splitterWidth, -_splitterWidth);

				if (!r1.Contains(pt))
				{
					if ((pt.Y + _splitterWidth >= r.Bottom) && (pt.Y <= r.Bottom))
					{
						if ((this.EdgesCoincide(AnchorStyles.Bottom) == CanResize.Incapable)
							|| (this.EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
							)
						{
							ResizingEventArgs rea = new ResizingEventArgs(this, AnchorStyles.Bottom);
							if (DockingManagers.For(this).OnResizing(rea))
							{
								direction = AnchorStyles.Bottom;
								return direction;
							}
						}
					}

					if ((pt.Y - _splitterWidth <= r.Top) && (pt.Y >= r.Top))
					{
						if ((this.EdgesCoincide(AnchorStyles.Top) == CanResize.Incapable)
							|| (this.EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
							)
						{
							ResizingEventArgs rea = new ResizingEventArgs(this, AnchorStyles.Top);
							if (DockingManagers.For(this).OnResizing(rea))
							{
								direction = AnchorStyles.Top;
								return direction;
							}
						}
					}

					if ((pt.X + _splitterWidth >= r.Right) && (pt.X <= r.Right))
					{
						if ((this.EdgesCoincide(AnchorStyles.Right) == CanResize.Incapable)
							|| (this.EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
							)
						{
							ResizingEventArgs rea = new ResizingEventArgs(this, AnchorStyles.Right);
							if (DockingManagers.For(this).OnResizing(rea))
							{
								direction = AnchorStyles.Right;
								return direction;
							}
						}
					}

					if ((pt.X - _splitterWidth <= r.Left) && (pt.X >= r.Left))
					{
						if ((this.EdgesCoincide(AnchorStyles.Left) == CanResize.Incapable)
							|| (this.EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
							)
						{
							ResizingEventArgs rea = new ResizingEventArgs(this, AnchorStyles.Left);
							if (DockingManagers.For(this).OnResizing(rea))
							{
								direction = AnchorStyles.Left;
							}
						}
					}
				}
			}
			return direction;
		}
		#endregion
		#region Window message processing

		protected override void WndProc(ref Message m)
		{
			const int WM_THEMECHANGED = 0x031A;

			switch (m.Msg)
			{
				case C1.Util.Win.Win32.WM_NCHITTEST:
					base.WndProc(ref m);
					// The hit-test result is left as it is; this only records the edge under the
					// cursor, which OnMouseMove uses for the cursor and OnMouseDown uses to start
					// resizing.
					_direction = GetResizingDirection(GetPointFromLParam(m.LParam));
					break;

				case WM_THEMECHANGED:
				case 0x031B:
					// reset metrics, recalculate rectangles and take appropriate action
					((IC1StyledControl)this).RecreateStyleDescriptor();
					base.WndProc(ref m);
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		#endregion

		#region API
		/// <summary>
		/// Gets a value indicating whether the specified <see cref="C1DockingTabPage"/> is visible and hot (mouse is hovering).
		/// </summary>
		/// <param name="page">
		/// The <see cref="C1DockingTabPage"/> to check.
		/// </param>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot(C1DockingTabPage page)
		{
			return page.IsHot;
		}

		/// <summary>
		/// Calls nest through _updatingLayout, and each one must be paired with EndUpdate, which
		/// also refreshes the control.
		/// </summary>
		public void BeginUpdate()
		{
			_updatingLayout++;
			SuspendLayout();
		}
		public void EndUpdate()
		{
			_updatingLayout--;
			ResumeLayout(false);
			Refresh();
		}

		/// <summary>
		/// Closes the given <see cref="C1DockingTabPage"/>.
		/// </summary>
		/// <param name="page">
		/// The <see cref="C1DockingTabPage"/> to close.
		/// </param>
		public void Close(C1DockingTabPage page)
		{
			if (page == null || _pages.IndexOf(page) == -1)
			{
				return;
			}

			CancelEventArgs eCancel = new CancelEventArgs();
			TabPageCancelEventArgs e = new TabPageCancelEventArgs(page);
			page.OnClosing(eCancel);

			if (eCancel.Cancel || !OnTabPageClosing(e) || !DockingManagers.For(this).OnTabPageClosing(e))
			{
				return;
			}

			if (!_locked)
			{
				SlideHide(false, true);

				if (TabPages.Count == 1)
				{
					Lock();
				}
			}

			_pages.Remove(page);

			page.OnClosed(new EventArgs());
			TabPageEventArgs ee = new TabPageEventArgs(page);
			DockingManagers.For(this).OnTabPageClosed(ee);
			OnTabPageClosed(ee);

			RootCreator.AddClosed(page);

			if (!DesignMode)
			{
				if (!HasVisibleTabs || _floating)
				{
					// The form to reactivate is chosen before hiding or disposing, because focus
					// may be lost while that happens.
					Form activeForm = Form.ActiveForm;
					if (_masterDock != null)
					{
						activeForm = _masterDock.FindForm();
					}

					Control pc = this.Parent;
					pc.SuspendLayout();
					bool hasNoMoreVisibleTabs = !HasVisibleTabs;
					if (!(pc is DockingTabDragger))
					{
						InternalSetInvisibleOnTabPageClose();
					}
					else if (hasNoMoreVisibleTabs)
					{
						// _disposing is set first so OnResize and OnRightToLeftChanged return
						// early during disposal.
						_disposing = true;
						Dispose();
					}

					pc.ResumeLayout();
					if (pc is DockingTabDragger && hasNoMoreVisibleTabs)
					{
						// The dragger is disposed only after ResumeLayout, because it is still
						// needed until then.
						pc.Dispose();
					}
					else
					{
						pc.Refresh();
					}

					if (activeForm != null)
					{
						activeForm.Activate();
					}
				}
			}
		}

		public void SlideHidePage()
		{
			if (!_locked)
			{
				// _slide is used without a null check, so this must only be called once the slide
				// window exists for an unlocked tab.
				if (_slide.IsVisible)
				{
					SlideHide(true, false);
				}
			}
		}

		public void SlideShowPage(C1DockingTabPage page)
		{
			SlideShowPage(_pages.IndexOf(page));
		}
		public void SlideShowPage(int pageIndex)
		{
			this._setSelectedIndex(pageIndex, false, true, true, true);
		}

		/// <summary>
		/// Returns the index of the first page whose Text matches exactly (ordinal, case-sensitive,
		/// '&amp;' included), or -1.
		/// </summary>
		public int FindPage(string text)
		{
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].Text == text)
				{
					return i;
				}
			}
			return -1;
		}

		public void ScrollToSelectedTab()
		{
			if (_selectedIndex >= 0 && _locked)
			{
				// Scrolls to the requested page
				while (ShouldScrollToSelectedTab())
				{
					if (_selectedIndex < _firstVisible)
					{
						if (!ScrollToPrevPage())
						{
							break;
						}
					}
					else if (_selectedIndex <= _lastVisible || !ScrollToNextPage())
					{
						break;
					}
				}

				// This part scrolls once to the right if we are on the last visible
				// tab (which is never completely visible
				if (_selectedIndex == _lastVisible)
				{
					ScrollToNextPage();
				}
			}
		}

		public C1DockingTab[] GetCreatedDockingTabs()
		{
			List<C1DockingTab> list = new List<C1DockingTab>();
			Control p = MiscHelper.MasterParent(this);
			if (p != null)
			{
				this.FindAllDockingTabs(p, list);
			}
			return list.ToArray();
		}
		#endregion

		#region protected event routers
		/// <summary>
		/// Raises the <see cref="TabClick"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTabClick(EventArgs e)
		{
			if (TabClick != null)
			{
				TabClick(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanging"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		/// <returns></returns>
		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			if (SelectedIndexChanging != null)
			{
				SelectedIndexChanging(this, e);
			}
			// Returns true when a handler cancelled, which is the opposite of OnTabPageClosing
			// below.
			return e.Cancel;
		}

		/// <summary>
		/// Raises the <see cref="SelectedTabChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnSelectedTabChanged(EventArgs e)
		{
			if (SelectedTabChanged != null)
			{
				SelectedTabChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, e);
			}

			SetText();

			this.RaiseSelectedTabChanged();
		}

		/// <summary>
		/// Raises the <see cref="PaddingChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnPaddingChanged(EventArgs e)
		{
			if (PaddingChanged != null)
			{
				PaddingChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="AlignmentChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnAlignmentChanged(EventArgs e)
		{
			if (AlignmentChanged != null)
			{
				AlignmentChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TabSizeModeChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTabSizeModeChanged(EventArgs e)
		{
			if (TabSizeModeChanged != null)
			{
				TabSizeModeChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="CanMoveTabsChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnCanMoveTabsChanged(EventArgs e)
		{
			if (CanMoveTabsChanged != null)
			{
				CanMoveTabsChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="HotTrackChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnHotTrackChanged(EventArgs e)
		{
			if (HotTrackChanged != null)
			{
				HotTrackChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="MultiLineChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnMultiLineChanged(EventArgs e)
		{
			if (MultiLineChanged != null)
			{
				MultiLineChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="IndentChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnIndentChanged(EventArgs e)
		{
			if (IndentChanged != null)
			{
				IndentChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemSizeChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemSizeChanged(EventArgs e)
		{
			if (ItemSizeChanged != null)
			{
				ItemSizeChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TabLookChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTabLookChanged(EventArgs e)
		{
			if (TabLookChanged != null)
			{
				TabLookChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TabLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTabLayoutChanged(EventArgs e)
		{
			if (TabLayoutChanged != null)
			{
				TabLayoutChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="AlignTabsChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnAlignTabsChanged(EventArgs e)
		{
			if (AlignTabsChanged != null)
			{
				AlignTabsChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ShowSingleTabChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnShowSingleTabChanged(EventArgs e)
		{
			if (ShowSingleTabChanged != null)
			{
				ShowSingleTabChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ShowCaptionChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnShowCaptionChanged(EventArgs e)
		{
			if (ShowCaptionChanged != null)
			{
				ShowCaptionChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="CanCloseTabsChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnCanCloseTabsChanged(EventArgs e)
		{
			if (CanCloseTabsChanged != null)
			{
				CanCloseTabsChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ShowTabsChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnShowTabsChanged(EventArgs e)
		{
			if (ShowTabsChanged != null)
			{
				ShowTabsChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ShowTablistChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnShowTabListChanged(EventArgs e)
		{
			if (ShowTablistChanged != null)
			{
				ShowTablistChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="CanAutoHideChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnCanAutoHideChanged(EventArgs e)
		{
			if (CanAutoHideChanged != null)
			{
				CanAutoHideChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="AutoHidingChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnAutoHidingChanged(EventArgs e)
		{
			if (AutoHidingChanged != null)
			{
				AutoHidingChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RightToLeftLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			if (RightToLeftLayoutChanged != null)
			{
				RightToLeftLayoutChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="FloatingChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnFloatingChanged(EventArgs e)
		{
			if (FloatingChanged != null)
			{
				FloatingChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TabPageClosing"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
		{
			if (TabPageClosing != null)
			{
				TabPageClosing(this, e);
			}
			// Returns true when closing may go ahead.
			return !e.Cancel;
		}

		/// <summary>
		/// Raises the <see cref="TabPageClosed"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			if (TabPageClosed != null)
			{
				TabPageClosed(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TabStyleChanged"/> event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnTabStyleChanged(EventArgs e)
		{
			if (TabStyleChanged != null)
			{
				TabStyleChanged(this, e);
			}
		}

		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			if (AutoCreatedDockingTab != null)
				AutoCreatedDockingTab(this, e);
		}

		protected virtual void OnMeasureTab(MeasureTabEventArgs e)
		{
			if (MeasureTab != null)
				MeasureTab(this, e);
		}

		protected virtual void OnTabPageMoved(TabPageMovedEventArgs e)
		{
			if (TabPageMoved != null)
				TabPageMoved(this, e);
		}

		#endregion
		#region implementation
		internal Dictionary<Control, Point> SaveLabels()
		{
			Dictionary<Control, Point> locations = new Dictionary<Control, Point>();
			if (Parent != null)
			{
				foreach (object o in TabPages)
				{
					C1DockingTabPage dtp = (C1DockingTabPage)o;
					dtp.SaveLabels(locations);
				}
			}
			return locations;
		}

		internal void RestoreLabels(Dictionary<Control, Point> labels)
		{
			if (Parent != null)
			{
				foreach (KeyValuePair<Control, Point> kvp in labels)
				{
					kvp.Key.Location = kvp.Value;
				}
			}
		}

		internal void HidePage()
		{
			if (!_locked)
			{
				if (_slide.IsVisible)
				{
					SlideHide(false, false);
				}
			}
		}

		internal void ShowPage(int pageIndex)
		{
			this._setSelectedIndex(pageIndex, false, false, false, true);
		}

		/// <summary>
		/// Finds the visible page whose text has a mnemonic (a single '&amp;' before a letter)
		/// matching c, compared upper-cased in the invariant culture. A doubled "&amp;&amp;" is a
		/// literal ampersand and is skipped, and a trailing '&amp;' ends the scan. If several pages
		/// match, the last one in tab order wins, because the outer loop keeps running after a hit.
		/// </summary>
		internal bool NavigateChar(char c)
		{
			c = Char.ToUpper(c, CultureInfo.InvariantCulture);
			C1DockingTabPage page = null;
			foreach (C1DockingTabPage p in TabPages)
			{
				if (p.TabVisible)
				{
					string t = p.Text;
					while (t.Length > 0)
					{
						int n = t.IndexOf('&');
						if (n < 0 || n + 1 >= t.Length)
						{
							break;
						}
						if (t[n + 1] == '&')
						{
							// Skip both characters of "&&" so the second '&' is not read as a
							// mnemonic marker.
							t = t.Substring(n + 2);
						}
						else
						{
							if (Char.ToUpper(t[n + 1], CultureInfo.InvariantCulture) == c)
							{
								page = p;
								break;
							}
							// Drop only up to the '&', so an unmatched mnemonic such as "&a&b"
							// still reaches "&b" on the next pass.
							t = t.Substring(n + 1);
						}
					}
				}
			}
			if (page != null)
			{
				SelectedTab = page;
				return true;
			}
			return false;
		}

		internal C1DockingTabPage PageAtPoint(int x, int y)
		{
			int pageIdx = PageIndexAtPoint(x, y);
			if (pageIdx >= 0)
			{
				return _pages[pageIdx];
			}
			return null;
		}

		internal void ResetFirstVisible()
		{
			_firstVisible = 0;
		}

		/// <summary>
		/// Runs the non-public Control.NotifyValidating on every control, depth first; the first
		/// control that cancels validation gets focus and the walk stops with false. If the method
		/// can't be found by reflection, nothing is validated and the result is true.
		/// </summary>
		internal static bool ValidateControls(Control.ControlCollection ctls)
		{
			// this is a private method in MS's System.Windows.Form.ContainerControl.
			// we add it to our custom control.
			MethodInfo mi = typeof(Control).GetMethod("NotifyValidating", BindingFlags.NonPublic | BindingFlags.Instance);
			if (mi != null)
			{
				foreach (Control c in ctls)
				{
					// A true result from NotifyValidating means validation was cancelled for this
					// control.
					bool b = (bool)mi.Invoke(c, null);
					if (b)
					{
						c.Focus();
						return false;
					}
					if (!ValidateControls(c.Controls))
					{
						return false;
					}
				}
			}
			return true;
		}

		private bool ControlContainsFocus(Control control)
		{
			if (control.Focused)
			{
				return true;
			}
			foreach (Control ctl in control.Controls)
			{
				if (ControlContainsFocus(ctl))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Validates the selected page only when focus is somewhere inside it, so switching tabs
		/// while focus is elsewhere never triggers validation. With no selection (index -1) this
		/// returns true.
		/// </summary>
		internal bool ValidateActivePage()
		{
			bool validated = true;
			if (SelectedIndex >= 0)
			{
				C1DockingTabPage c = _pages[SelectedIndex];
				if (ControlContainsFocus(c))
				{
					validated = c.Validate();
				}
			}
			return validated;
		}

		/// <summary>
		/// Pins an auto-hidden tab back into its dock. _locked is set before the close-box flag is
		/// computed, so the "|| !_locked" part is always false at that point. The old bounds are
		/// restored with the ratio in use during UpdateLayout, and _updatingLayout is raised so
		/// OnResize does not start a second layout. _masterDock must not be null here.
		/// </summary>
		internal void Lock()
		{
			RestoreDock();

			_updatingLayout++;
			_masterDock.SuspendLayout();

			_locked = true;
			_pages.CloseButton(_canCloseTabs && ((CloseBox == CloseBoxPositionEnum.Default) || !_locked));
			UseRatio = true;
			Bounds = OldBounds;
			_masterDock.UpdateLayout();

			--_updatingLayout;
			_masterDock.ResumeLayout();

			UseRatio = false;

			MakePageVisible(SelectedTab);
		}

		/// <summary>
		/// Looks at the siblings of Parent that come after it in z-order (searched from the end
		/// down to Parent) for a non-empty CalviNixDock that accepts docking tabs. It returns one
		/// with the same Dock value, or a Top dock when Parent is Fill or None.
		/// </summary>
		internal Control GetProperDock()
		{
			if (Parent == null || Parent.Parent == null)
			{
				return null;
			}

			Control outerContainer = Parent.Parent;
			for (int i = outerContainer.Controls.Count - 1; i >= 0; i--)
			{
				Control ctl = outerContainer.Controls[i];

				if (ctl == Parent)
				{
					break;
				}

				if (ctl.Controls.Count > 0 && ctl is CalviNixDock && ((CalviNixDock)ctl).AllowsDockingTabs)
				{
					if ((ctl.Dock == Parent.Dock)
						|| (ctl.Dock == DockStyle.Top && (Parent.Dock == DockStyle.Fill || Parent.Dock == DockStyle.None))
						)
					{
						return ctl;
					}
				}
			}
			return null;
		}
		#endregion
	}
}
