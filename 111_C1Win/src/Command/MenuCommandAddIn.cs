/*
 * Sizes, lays out, paints and scrolls the items of a popup menu, either as wrapped columns or as
 * one scrolling list with up and down arrow links, and it can hide links below a recent-use
 * threshold. CalcRequiredSize chooses CalcSizeWrap or CalcSizeScroll; these fill _testLinks,
 * _recentLinks, _columns, the scroll range, the arrow flags and _required. LayoutItems then places
 * links from that state and copies _testLinks into the bar's VisibleLinks, which painting and hit
 * testing read. OnPopUp resets the scroll state, creates and shows the popup, and OnPopDown tears
 * it down. Arrow clicks, keys, ScrollMenu and the hover timer change the range or the recent
 * setting, then call RecalcRefresh to size and lay out again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Command
{
	#region MenuCommandAddIn

	/// <summary>
	/// Summary description for MenuCommandAddIn (command link container).
	/// </summary>
	class MenuCommandAddIn : BarAddIn
	{
		// Scrolling Up and Down buttons
		CalviNix		_cmdUp = new CalviNix();
		CalviNix		_cmdDown = new CalviNix();
		/// <summary>
		/// Link wrappers for the two service commands; in scroll mode they are inserted as the
		/// first and last entries of _testLinks.
		/// </summary>
		CalviNixLink	_arrowUp;
		CalviNixLink	_arrowDown;
		/// <summary>
		/// Pixel height of each arrow link; CalcSizeScroll also keeps three of these free when
		/// deciding whether another item fits.
		/// </summary>
		int				_updownHeight = 12;
		/// <summary>
		/// Inclusive index range into _recentLinks shown in scroll mode; IsShownLink tests against
		/// it and the arrow status handlers compare it with the link count.
		/// </summary>
		int				_firstShownLink = 0;
		int				_lastShownLink = 0;
		/// <summary>
		/// Set by CalcSizeScroll when the list is cut; _showUp is set only together with _showDown,
		/// so it marks a list that has both arrows.
		/// </summary>
		bool			_showUp = false;
		bool			_showDown = false;

		// Wrap Large Menus
		internal class MenuColumn
		{
			/// <summary>
			/// Pixel width of the column, arrow bar included, and the number of visible links
			/// placed in it.
			/// </summary>
			public int Width;
			public int Count;
		}
		/// <summary>
		/// One entry per column, built by CalcSizeWrap and walked in the same order by LayoutItems.
		/// </summary>
		ArrayList		_columns = new ArrayList();

		// Separation threshold
		int				_recentThreshold = 100;
		bool			_showAll = true;
		bool			_hideNonRecent = false;

		// Hover timer
		Size			_required = Size.Empty;
		C1Timer			_parentTimer;
		CalviNixLink	_parentTimerLink;
		IBarInternal	_parentTimerBar;
		/// <summary>
		/// Links chosen for display, in layout order, arrow links included; becomes the bar's
		/// VisibleLinks.
		/// </summary>
		ArrayList		_testLinks = new ArrayList();
		/// <summary>
		/// Clone of CommandLinks, sorted by rank in hide mode; the wrap layout walks it.
		/// </summary>
		ArrayList		_recentLinks = new ArrayList();
		int				_lastMaxHeight = 0;
		/// <summary>
		/// Font from the last layout; OnPopUp clears the measure flags when the bar font differs,
		/// so links are measured again.
		/// </summary>
		Font			_lastMeasuredFont = null;
		/// <summary>
		/// Width of the side caption strip, or 0 when the menu has no side caption; item widths are
		/// reduced by it.
		/// </summary>
		int				_sideCaptionOffset;

		protected MenuPopup _popup;

		IComparer _recentComparer = new RecentComparer();
		IComparer _indexComparer = new IndexComparer();

		/// <summary>
		/// Gap kept between an item's own width and its shortcut text.
		/// </summary>
		private int _minTextSpacing { get { return _paddingH * 2; } }

		private int _arrowBarWidth { get { return _itemSize; } }

		/// <summary>
		/// The timer interval is the holder's hover delay in seconds times 1000, or 3000 ms when
		/// the bar has no holder.
		/// </summary>
		public MenuCommandAddIn( IBarInternal bar ) : base(bar)
		{
			DefineUpDownCommands();

			_parentTimer = new C1Timer();
			CalviNixHolder holder = CalviNixHolder.GetHolder( bar );
			if( holder != null )
				_parentTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
			else
				_parentTimer.Interval = 3000;
			_parentTimer.Tick += new EventHandler(ParentTimerEventHandler);
		}

		public MenuPopup MenuPopup { get { return _popup; } }

		public void Invalidate()
		{
			if( _popup != null )
				_popup.Invalidate();
		}

		public void Invalidate(Rectangle r)
		{
			if( _popup != null )
				_popup.Invalidate(r, false);
		}

		#region Misc

		public override StringFormat TextFormat
		{
			get
			{ 
				if( _bar.RightToLeft == RightToLeft.No )
					return s_subMenuFormat; 
				else 
				return s_subMenuFormatR; 
			}
		}

		public override bool CustMode
		{
			get{ return base.CustMode; }
			set
			{
				base.CustMode = value; 
			} 
		}

		#endregion

		#region Bounds calculations

		/// <summary>
		/// Reloads the recent-link settings from the holder before the base padding is computed, so
		/// each sizing pass sees current values.
		/// </summary>
		public override void CalcPadding(Graphics g)
		{
			CalviNixHolder holder = CalviNixHolder.GetHolder( _bar );
			if( holder != null )
			{
				_recentThreshold = holder.RecentLinksThreshold;
				if( holder.RecentLinksRunCount > CalviNixHolder.s_runCount )
					_recentThreshold = 100;
				_showAll = holder.ShowNonRecentLinks;
			}

			base.CalcPadding(g);
		}

		public override void OnInitLayout()
		{
		}

		public override void OnLayout()
		{
		}

		// Popup are always vertical. Switching orientation through the painter does not get here.
		public override bool Horizontal
		{
			get { return false; }
			set { }
		}

		public override void NavigateKeyDown()
		{
			if( !_showUp )
			{
				base.NavigateKeyDown();
				return;
			}
			// Visible links here run [up, items..., down], so Count-2 is the last real item.
			// Example: [up,a,b,c,down] with c current gives index 3 = 5-2, and the list scrolls by
			// one if links remain below.
			if( _bar.VisibleLinks.IndexOf(CurrentCL) == _bar.VisibleLinks.Count-2 &&
				_lastShownLink < _bar.CommandLinks.Count-1 )
			{
				_scrollToLink(_lastShownLink+1);
				SetCurrentItem(_bar.CommandLinks[_lastShownLink]);
				return;
			}
			base.NavigateKeyDown();
		}

		public override void NavigateKeyUp()
		{
			if( !_showUp )
			{
				base.NavigateKeyUp();
				return;
			}
			// Index 1 is the first real item after the up arrow; moving up from it scrolls by one
			// while earlier links exist.
			if( _bar.VisibleLinks.IndexOf(CurrentCL) == 1 && _firstShownLink > 0 )
			{
				_scrollToLink(_firstShownLink-1);
				SetCurrentItem(_bar.CommandLinks[_firstShownLink]);
				return;
			}
			base.NavigateKeyUp();
		}

		#endregion

		#region Layout, Measure and Draw

		// Lays out menu items, based on calculated bounds.
		public Size LayoutItems(Graphics g)
		{
			// Returns _required without placing anything while a sizing or layout pass is running,
			// so nested calls cannot use half-built state.
			Size retsz = _required;
			if( _updatingLayout > 0 )
				return retsz;

			_lastMeasuredFont = _bar.Font;

			_bar.QueryCommandsStatus();
			Point pt = _popup != null ? _popup.ItemsOffset : new Point(0, 0);

			// The side caption takes a strip of _sideCaptionOffset at the left, which shifts items
			// right, or at the right for right-to-left menus.
			if( this._sideCaptionOffset > 0 )
			{
				if( _bar.RightToLeft == RightToLeft.No )
				{
					((CalviNixMenu) _bar).SideCaption.Layout(new Rectangle(pt.X, pt.Y, _sideCaptionOffset, retsz.Height));
					pt.X += _sideCaptionOffset;
				}
				else
					((CalviNixMenu) _bar).SideCaption.Layout(new Rectangle(pt.X + retsz.Width - _sideCaptionOffset, pt.Y, _sideCaptionOffset, retsz.Height));
			}


			// Layout for wrap large menus
			if(((CalviNixMenu) this.Bar).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !this._hideNonRecent)
			{
				// No columns means no wrap sizing has run; the return comes before the counter is
				// raised, so the counter stays balanced.
				if(this._columns.Count == 0) return retsz;
				_updatingLayout++;

				int	i=0, col=0, sy = pt.Y;
				MenuColumn mc = (MenuColumn) this._columns[col];
				// A single column takes the full popup width minus the caption, so items fill a
				// menu widened to the bar's Width.
				int w = this._columns.Count == 1 ? retsz.Width - _sideCaptionOffset : mc.Width;

				for(int rli=0 ; rli<_recentLinks.Count ; rli++)
				{
					CalviNixLink cl = (CalviNixLink) _recentLinks[rli];

					if(CalviNixLink.CanBeVisible(cl))
					{
						// Uses the same order and visibility test as CalcSizeWrap, so the column
						// counts line up. Example: counts 3 and 2 put the fourth visible link at
						// the top of column 1, shifted right by column 0's width.
						if(i >= mc.Count) // if we have enough items in this column, we start the new one
						{
							pt.X += mc.Width;
							pt.Y = sy;
							i = 0;
							col++;
							mc = (MenuColumn) this._columns[col];
							w = mc.Width;
						}

						cl.SetBoundsLocation(pt.X, pt.Y);
						cl.SetBoundsSize(w, cl.Bounds.Height);

						pt.Y += cl.Bounds.Height;
						i++;
					}
					else if(cl != null)
					{
						// Links that cannot be visible get empty bounds, so the hit test and
						// painting never match them.
						cl.SetBounds(Rectangle.Empty);
						cl.CalcInternalRects(_bar);
						cl.LinkLocationChanged(cl.Bounds);
					}
				}
			}
			else
				// Standard layout of scroll menus
			{
				
				_updatingLayout++;

				if(_showUp)
				{
					_arrowUp.SetBoundsLocation(pt.X, pt.Y);
					_arrowUp.SetBoundsSize(retsz.Width - _sideCaptionOffset, _updownHeight);
					pt.Y += _updownHeight;
				}

				// With arrows, _testLinks holds the up arrow at index 0 and the down arrow last,
				// so the loop skips both and they are placed on their own.
				int ist		= _showUp ? 1 : 0;

				int ien = 0;
				ien		= _showDown ? _testLinks.Count-1 : _testLinks.Count;

				for(int i=ist ; i<ien ; i++)
				{
					CalviNixLink cl = (CalviNixLink)_testLinks[i];

					cl.SetBoundsLocation(pt.X, pt.Y);
					cl.SetBoundsSize(retsz.Width - _sideCaptionOffset, cl.Bounds.Height);
					pt.Y += cl.Bounds.Height;
				}
				if(_showDown)
				{
					_arrowDown.SetBoundsLocation(pt.X, pt.Y);
					_arrowDown.SetBoundsSize(retsz.Width - _sideCaptionOffset, _updownHeight);
					pt.Y += _updownHeight;
				}
			}

			// VisibleLinks is rebuilt only when the chosen set differs; the arrow commands are
			// queried again so their Enabled state follows the new range.
			if( !_bar.VisibleLinks.Compare(_testLinks) )
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_testLinks);
				
				//Calculate internal info for up and down links.
				_arrowUp.Command.StateQuery();
				_arrowDown.Command.StateQuery();

				for(int i=0 ; i<_bar.VisibleLinks.Count ; i++)
				{
					CalviNixLink cl = _bar.VisibleLinks[i];
					cl.CalcInternalRects(_bar);
					cl.LinkLocationChanged(cl.Bounds);
				}
			}

			// Matches the increment made in either branch.
			_updatingLayout--;

			return retsz;
		}

		public Size CalcRequiredSize(Graphics g, bool tabVert, Rectangle tabBounds)
		{
			_bar.QueryCommandsStatus();
			CalcPadding(g);
			// Available height is the holder's ScreenRect, or else the working area of the screen
			// at the origin.
			Rectangle r = Screen.GetWorkingArea(Point.Empty);
			CalviNixHolder holder = CalviNixHolder.GetHolder(_bar);
			if( holder != null )
				r = holder.ScreenRect;

			if( tabVert )
			{
				// For a vertical tab, the popup gets the larger gap above or below it. Example:
				// screen 0..1000 and tab 300..330 give max(300, 670) = 670.
				if( tabBounds.Top-r.Top > r.Bottom-tabBounds.Bottom )
					r.Height = tabBounds.Top-r.Top;
				else
					r.Height = r.Bottom-tabBounds.Bottom;
			}

			_lastMaxHeight = r.Height;
			Size retsz = Size.Empty;
			// Hiding applies only outside design mode, below a 100 threshold, with the bar option
			// on and non-recent links not yet expanded; wrap mode is used only when nothing is
			// hidden.
			_hideNonRecent = !_bar.DesignMode && _recentThreshold < 100 && _bar.HideNonRecentLinks && !_showAll;
			if(((CalviNixMenu)this.Bar).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !this._hideNonRecent)
				retsz = this.CalcSizeWrap(g, r.Height);
			else
				retsz = this.CalcSizeScroll(g, r.Height);
			
			return retsz;
		}

		private int AddColumn(int retw, int count)
		{
			MenuColumn newCol = new MenuColumn();
			// Each column is widened by the arrow bar minus one padding. Example: 150 + 24 - 4 =
			// 170.
			retw += this._arrowBarWidth - _paddingH; 
			newCol.Width = retw; 
			newCol.Count = count; 
			this._columns.Add(newCol);
			return retw;
		}

		// Calculates full size necessary for menu using wrap mode.
		private Size CalcSizeWrap(Graphics g, int maxHeight)
		{
			_updatingLayout++;

			Size sz = Size.Empty;

			this._columns.Clear();

			this._firstShownLink = 0;
			int lc = _bar.CommandLinks.Count; this._lastShownLink = lc-1;
			this._showUp = false;
			this._showDown = false;

			// calc max links per column and columns number
			int mc = maxHeight/_itemSize-1;
			int	numcols = (int)Math.Ceiling(lc*1.0/mc);
			mc = Math.Min(mc, (int)Math.Ceiling(lc*1.0/numcols));

			int i = 0;
			numcols = 0;
			int sh = 0;
			int rw = 0;

			_testLinks.Clear();

			_recentLinks.Clear();
			_recentLinks = (ArrayList) _bar.CommandLinks.Clone();

			// True until the first visible link is placed, so a NewColumn flag on that link cannot
			// start an empty leading column.
			bool cnf = true;

			for(int crl=0 ; crl<lc ; crl++)
			{
				CalviNixLink cl = (CalviNixLink)_recentLinks[crl];

				if(CalviNixLink.CanBeVisible(cl))
				{
					Size szcl = cl.MeasureButton(g, _bar);

					// if not enough room, or not enough items, start new column
					if(sh + szcl.Height > maxHeight || i >= mc || (cl.NewColumn && !cnf))
					{
						// calc column width...
						sz.Width += this.AddColumn(rw, i);
						sz.Height = Math.Max(sh, sz.Height);

						// reinit variables
						rw = 0; sh = 0; i = 0; numcols++;
					}
				
					cnf = false; // turn off new column flag

					sh += szcl.Height;

					cl.SetBoundsSize(szcl.Width, szcl.Height);
					this._testLinks.Add(cl);
					i++;

					int w = szcl.Width;
					// A shown shortcut widens the column by its measured text plus the minimum
					// spacing.
					if(cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						string str = ShortcutHelper.GetShortcutText(cl.Command);
						w += this.MeasureText(str, g).Width + this._minTextSpacing;
					}
					rw = Math.Max(rw, w);
				}
			}
			
			sz.Width += this.AddColumn(rw, i);
			sz.Height = Math.Max(sh, sz.Height);

			CalviNixMenu mnu = (CalviNixMenu) this._bar;
			int boundsWidth = mnu.Width;
			// Only a single-column menu is widened to the bar's Width; several columns keep their
			// summed widths.
			if(boundsWidth > 0 && sz.Width < boundsWidth && this._columns.Count == 1)
				sz.Width = boundsWidth;

			this._sideCaptionOffset = 0;
			// Caption width is its own Width, else ImageBarWidth when positive, else ItemSize.
			if(!mnu.SideCaption.IsEmpty())
			{
				int iw = ItemSize, iiw = mnu.ImageBarWidth;
				if(iiw > 0) iw = iiw;
				int w = mnu.SideCaption.Width > 0 ? mnu.SideCaption.Width : iw;
				sz.Width += w;
				_sideCaptionOffset = w;
			}

			_required = sz;

			_updatingLayout--;
			return sz;
		}

		// Calculates full size necessary for menu using scroll mode.
		private Size CalcSizeScroll(Graphics g, int maxHeight)
		{
			_updatingLayout++;

			Size sz = Size.Empty;

			// _firstShownLink is kept so scrolling persists; the arrow flags are not cleared here,
			// so after scrolling to the end they keep the values of the previous pass.
			_lastShownLink = _bar.CommandLinks.Count-1;

			_testLinks.Clear();

			_recentLinks.Clear();
			_recentLinks = (ArrayList) _bar.CommandLinks.Clone();

			// If we only want to show recent links, then sort by rank, otherwise sort by index
			if(_hideNonRecent)
				_recentLinks.Sort(_recentComparer);


			for(int crl=0 ; crl<_recentLinks.Count ; crl++)
			{
				CalviNixLink cl = (CalviNixLink)_recentLinks[crl];

				if(CalviNixLink.CanBeVisible(cl))
				{		
					
					Size szcl = cl.MeasureButton(g, _bar);

					if(this.IsShownLink(crl))
					{
					
						// Stops once items plus three arrow heights exceed the limit. Example:
						// maxHeight 400 with 12-pixel arrows leaves 364 pixels for items.
						if( sz.Height + szcl.Height + _updownHeight*3 > maxHeight )
						{
							_lastShownLink = crl-1;
							_showUp = true;
							_showDown = true;
							break;
						}
						
						// In hide mode the first link under the threshold ends the list and shows
						// only the down arrow, which expands the menu; the first link is always
						// kept.
						if(!_hideNonRecent || cl.Percent >= _recentThreshold || _testLinks.Count == 0)
						{
						
							cl.SetBoundsSize(szcl.Width, szcl.Height);

							this._testLinks.Add(cl);
						
							sz.Height += szcl.Height;

						}else{
							_firstShownLink = 0;
							_lastShownLink = crl-1;
							_showDown = true;
							break; 
						}
					}

					// Width counts every visible link reached, including those scrolled off above,
					// so scrolling up keeps the width of those items.
					int w = szcl.Width;
					if(cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						string str = ShortcutHelper.GetShortcutText(cl.Command);
						w += this.MeasureText(str, g).Width + this._minTextSpacing;
					}

					sz.Width =  Math.Max(sz.Width, w);
				}
			}

			// Rank order chose the links; index order restores menu order for display.
			if(_hideNonRecent)
				_testLinks.Sort(_indexComparer);

			// Arrows are added only when the shown range does not cover every link; otherwise both
			// flags are cleared.
			if(_firstShownLink > 0 || _lastShownLink < _bar.CommandLinks.Count-1)
			{
				if(_showUp)
				{
					_testLinks.Insert(0, _arrowUp);
					sz.Height += _updownHeight;
				}

				if(_showDown)
				{
					_testLinks.Add(_arrowDown);
					sz.Height += _updownHeight;
				}

				
			}
			else
			{
				_showUp = false;
				_showDown = false;
			}
			sz.Width += this._arrowBarWidth - _paddingH;
			
			CalviNixMenu mnu = (CalviNixMenu) this._bar;
			int boundsWidth = mnu.Width;
			if(boundsWidth > 0 && sz.Width < boundsWidth)
				sz.Width = boundsWidth;

			this._sideCaptionOffset = 0;
			if(!mnu.SideCaption.IsEmpty())
			{
				int iw = ItemSize, iiw = mnu.ImageBarWidth;
				if(iiw > 0) iw = iiw;
				int w = mnu.SideCaption.Width > 0 ? mnu.SideCaption.Width : iw;
				sz.Width += w;
				_sideCaptionOffset = w;
			}

			_required = sz;

			_updatingLayout--;
			return sz;
		}

		#endregion

		#region misc


		private void DisposeDrag()
		{
			ToolbarDragControl.DisposeDrag();
		}
		#endregion // misc.

		#region State Switch.

		private bool IsShownLink(int index)
		{
			return index >= _firstShownLink && index <= _lastShownLink;
		}

		public override void OnPopUp(IBarInternal parentBar, CalviNixLink cl)
		{
			// The previous _changingActiveState is restored at the end, so nested pop-ups keep the
			// caller's value.
			bool ocas = _changingActiveState;
			_changingActiveState = true;
			base.OnPopUp(parentBar, cl);

			// Avoid a level-skip bug in relation to child menus
			if(parentBar != null && parentBar.Control != null)
				parentBar.Control.Capture = false;

			((CalviNixMenu)_bar).SetParentLink(cl);
			
			// establish master stack of popups...
			CalviNixStack.CurrentStack.Push(this.Bar);

			ParentTimerStart(parentBar, cl);

			// Each pop-up starts unscrolled at the top.
			_firstShownLink = 0;
			_lastShownLink = 0;
			_showUp = false;
			_showDown = false;

			if(_popup == null)
			{
				// Ranks are computed before measuring, so recent filtering uses fresh percentages.
				Bar.CommandLinks.CalcRecentRank();

				if(!_bar.DesignMode)
					_popup = new MenuPopup(this, cl, Point.Empty);

				if(_popup != null)
				{
					// A screen device context is used for measuring and is disposed right after
					// layout.
					Graphics g = Graphics.FromHwnd((IntPtr)0);
					Bar.VisibleLinks.CommandControlsSetParent();

					if( _lastMeasuredFont == null || !_lastMeasuredFont.Equals(Bar.Font) )
						Bar.CommandLinks.SetMeasureFlag(false);
					this.LayoutItems(g);
					g.Dispose();
					_popup.Show();

					// Make MDI aware of the changed form. We offer our own way of activating forms
					// upon closure of popups, so we have to do this; (otherwise the .NET
					// MDI architecture will not automatically activate the MDI parent form)
					if( _bar.MasterForm != null && 
						_bar.MasterForm.WindowState != FormWindowState.Minimized )
					{
						if( _bar.MasterForm.IsMdiChild && _bar.MasterForm.MdiParent != null )
							_bar.MasterForm.MdiParent.Activate();
						else
							_bar.MasterForm.Activate();
					}
				}
				
				
			}
			ParkOnBar();
			this._changingActiveState = ocas;
		}

		public override void OnPopDown(bool restoreActive)
		{
			// Does nothing when called from a thread other than the popup's.
			if( _popup != null && _popup.InvokeRequired )
				return;

			BarAddIn.TimerStop();

			CalviNixStack.CurrentStack.Pop();


			if( _popup != null )
			{
				// Controls are detached from the end, because removing one shifts the ones after
				// it.
				for(int ci = _popup.Controls.Count-1 ; ci >= 0 ; ci--)
				{
					_popup.Controls[ci].Parent = null;
				}

				_popup.Close();
			}

			Bar.VisibleLinks.ClearBase();
			_popup = null;

			// see OnPopUp for details
			if(_bar.MasterForm != null && _bar.MasterForm.IsMdiChild)
			{
				_ = _bar.MasterForm.MdiParent.ActiveMdiChild;
				_bar.MasterForm.Activate();
			}

			((CalviNixMenu)_bar).SetParentLink(null);
			// Clears the current link so a later pop-up starts with no hot item.
			_currentCommandLink = null;

			base.OnPopDown(restoreActive);
		}

		#endregion

		#region Paint handlers

		public override void OnPaint(PaintEventArgs e)
		{
			// Painting is skipped while a layout pass is running.
			if( _updatingLayout > 0 )
				return;

			if( this._sideCaptionOffset > 0 )
				((CalviNixMenu) this._bar).SideCaption.Draw(e.Graphics); 

			foreach(CalviNixLink cl in _bar.VisibleLinks)
			{
				if( cl == null || !cl.Command.Visible )
					continue;

				if(!e.ClipRectangle.IntersectsWith(cl.Bounds))
					continue;
				// Only links touching the clip are drawn; Hot marks the current link, and Dragged
				// overrides it for a link being moved.
				cl.SetState( (ReferenceEquals(cl, CurrentCL) ? ItemStateEnum.Hot : ItemStateEnum.Normal ));
				// is the link dragged right now?
				if( cl.MovedLink )
					cl.SetState(ItemStateEnum.Dragged);
				this.DrawItem(cl, e.Graphics);
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if(!IsRealMouseMove())
				return;

			if( CurrentLinkHasInputFocus )
				return;

			// if the stack is empty and the master parent has no focus, our popup is no
			// longer active. avoids highlighting items in invisible popup menus.
			if( (_bar.MasterParent == null || !_bar.MasterParent.ContainsFocus) &&
				CalviNixStack.CurrentStack.IsEmpty )
				return;

			CalviNixLink newcl = CommandLinkAtPoint(e.X, e.Y);
			if( newcl != null && newcl.Enabled )
			{
				SetCurrentItem(newcl);
				// Hovering an enabled link makes it current and starts the shared hover timer for
				// it.
				BarAddIn.TimerStart(this, _currentCommandLink);
			}
			else
				SetCurrentItem(null);
			ShowTooltipWindow(newcl, false);
		}

		#endregion

		#region Drag and Drop

		public override void DragLinkBegin(CalviNixLink cl, int x, int y)
		{
			base.DragLinkBegin (cl, x, y);

			// Arrow links are never dragged; a drag control is created only in design mode.
			if( cl == _arrowUp || cl == _arrowDown )
				return;

			if( _bar.DesignMode )
				ToolbarDragControl.CreateDrag(cl);
		}

		#endregion

		public override Point ScreenPointToClient(int x, int y)
		{
			if(_bar.MenuForm != null)
				return _bar.MenuForm.PointToClient( new Point(x, y) );

			// Without a menu form, Point.Empty is returned.
			return Point.Empty;
		}

		public override System.Drawing.Rectangle Bounds
		{
			get{ return _bar.MenuForm.Bounds; }
		}

		public override CalviNixLink CommandLinkAtPoint(int x, int y)
		{
			// Returns the first match in VisibleLinks order, skipping hidden commands; null when
			// nothing is hit.
			foreach(CalviNixLink cl in _bar.VisibleLinks)
			{
				if( cl.Command.Visible && cl.Bounds.Contains(x, y) )
					return cl;
			}

			return null;
		}

		public override void DrawItem(CalviNixLink cl, Graphics g)
		{
			// The last argument is true only for the down arrow.
			cl.DrawMenuLink(g, _bar, cl == _arrowDown);
		}

		#region Up and down arrow buttons support

		public void RecalcRefresh()
		{
			// Closes child popups, sizes the popup again, lays out with a screen device context
			// and repaints; any exception is swallowed.
			try
			{
				PopDownAllChildren();
				_popup.CalcPopupSize(); 
				using(Graphics g = Graphics.FromHwnd((IntPtr)0))
				{
					LayoutItems(g); 
				}
				Invalidate();
			}
			catch
			{ } // can't do much more about this
		}
		
		private void DefineUpDownCommands()
		{
			_cmdUp.Click += new ClickEventHandler(UpArrowClick);
			_cmdUp.CommandStateQuery += new CommandStateQueryEventHandler(UpArrowStatus);
			_cmdDown.Click += new ClickEventHandler(DownArrowClick);
			_cmdDown.CommandStateQuery += new CommandStateQueryEventHandler(DownArrowStatus);
			_arrowUp = new CalviNixLink(_cmdUp);
			_arrowDown = new CalviNixLink(_cmdDown);
			// use the command links provided for these buttons as local service flags.
			// this exempts them from being grouped with regular commands that do the same thing. 
			_cmdUp.ServiceFlag = ServiceFlagEnum.ServiceCommand;
			_cmdDown.ServiceFlag = ServiceFlagEnum.ServiceCommand;
		}

		private void UpArrowClick(Object sender, ClickEventArgs e)
		{
			_scrollToLink(_firstShownLink-1);
		}

		private void DownArrowClick(Object sender, ClickEventArgs e)
		{
			// Without _showUp a down arrow exists only in hide mode, so clicking it shows the
			// non-recent links instead of scrolling.
			if( _showUp )
			{
				_scrollToLink(_lastShownLink+1);
			}
			else // expand menu to include non-recent links...
			{
				CalviNixHolder.GetHolder(_bar).ShowNonRecentLinks = true;
				_bar.CommandLinks.SetMeasureFlag(false);
				RecalcRefresh();
			}
		}

		private void _scrollToLink(int linkIdx)
		{
			// Only _firstShownLink moves; the next sizing pass computes _lastShownLink. Example:
			// range 0..9 and target 11 give first 2. A target already in range does nothing.
			if(linkIdx < _firstShownLink)
				_firstShownLink = linkIdx;
			else if(linkIdx > _lastShownLink)
				_firstShownLink += linkIdx-_lastShownLink;
			else
				return;

			RecalcRefresh();
		}

		public void ScrollMenu(CalviNixLink cl, int lines)
		{
			// Moves by the given number of lines, clamped to 0 and the last link index.
			if( cl == _arrowUp )
				_scrollToLink(Math.Max(_firstShownLink-lines, 0));
			else if( _showUp )
				_scrollToLink(Math.Min(_lastShownLink+lines, _bar.CommandLinks.Count-1));
			else
			{
				CalviNixHolder.GetHolder(_bar).ShowNonRecentLinks = true;
				_bar.CommandLinks.SetMeasureFlag(false);
				RecalcRefresh();
			}
		}

		private void UpArrowStatus(Object sender, CommandStateQueryEventArgs e)
		{
			// The up arrow is enabled only when links are hidden above, the down arrow only when
			// links remain below.
			e.Enabled = _firstShownLink > 0;
		}

		private void DownArrowStatus(Object sender, CommandStateQueryEventArgs e)
		{
			e.Enabled = _lastShownLink < _bar.CommandLinks.Count-1;
		}

		#endregion

		#region
		private void ParentTimerStart(IBarInternal parentBar, CalviNixLink timerCommandLink)
		{
			// Restarting cancels any pending expansion; the interval comes from the parent's
			// holder when its delay is positive.
			ParentTimerStop();
			CalviNixHolder holder = CalviNixHolder.GetHolder( parentBar );
			if( holder != null && holder.ShowNonRecentLinksHoverDelay>0 )
				_parentTimer.Interval = holder.ShowNonRecentLinksHoverDelay*1000;
			else
				_parentTimer.Interval = 3000;
			// The timer runs only with both a parent bar and a parent link.
			if(parentBar != null && timerCommandLink != null)
			{
				_parentTimerLink	= timerCommandLink;
				_parentTimerBar		= parentBar;
				_parentTimer.Start();
			}
		}

		private void ParentTimerStop()
		{
			_parentTimer.Stop();
			_parentTimerLink = null;
			_parentTimerBar = null;
		}

		private void ParentTimerEventHandler(object sender, System.EventArgs e)
		{
			// One-shot: it expands only if hiding is active and the mouse still rests on the same
			// parent link, then clears its targets in every case.
			_parentTimer.Stop();
			try
			{
				if( _recentThreshold < 100 && _parentTimerLink != null && _parentTimerBar != null 
					&& _parentTimerBar.BarAddIn.CommandLinkAtScreenPoint(Control.MousePosition) == _parentTimerLink )
				{
					if( _parentTimerLink.Command.Owner != null )
						_parentTimerLink.Command.Owner.ShowNonRecentLinks = true;
					_parentTimerBar.CommandLinks.SetMeasureFlag(false);
					RecalcRefresh();
				}
			}
			catch
			{ } // don't crash!
			_parentTimerLink = null;
			_parentTimerBar = null;
		}
		#endregion
	}
	#endregion
}
