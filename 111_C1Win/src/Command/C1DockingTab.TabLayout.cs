/*
 * Computes the geometry of the docking tab control: the content frame, the band that holds the
 * tabs, each tab's position and row, and the image, text and close-box rectangles inside each tab.
 * CalcInnerRects trims the client area for resize strips and reserves a band on the aligned side
 * whose thickness depends on the row count. LayoutLocked places measured tabs forward from the
 * near end of the band, and LayoutLockedRight places them backward from the far end; both wrap
 * into rows or cut off at the scroll buttons. When the row count changes they recompute the inner
 * rectangles, and in multiline mode they restart if the band moved. LayoutNonLocked lines tabs up
 * along the docking side and resizes the control to enclose them, and every layout finishes with
 * CalcPageRects on each page.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.Command.Docking;
using C1.Win.Localization;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Themes.Shared;
using Font = System.Drawing.Font;

namespace C1.Win.Command
{
	/// <summary>
	/// Window docking tab control.
	/// </summary>
	public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, IC1StyledControl, IDocking
	{
		#region Private methods

		/// <summary>
		/// Derives _frameRect and _tabsArea from the client rectangle. The locked layouts read
		/// these fields, and they call this method again whenever _rowCount changes, because the
		/// band's thickness depends on it.
		/// </summary>
		private void CalcInnerRects()
		{
			Rectangle tmpFrame = ClientRectangle;
			Rectangle tmpTabs = Rectangle.Empty;

			// calc resizing strips
			if (_docking)
			{
				// A side loses _splitterWidth when EdgesCoincide returns 0 or CanResizeWholeSide
				// for it. Left and top move the origin and shrink the frame, while right and
				// bottom only shrink it. For example, a 200x100 client with a 4 px splitter on
				// every side gives a frame of (4,4,192,92).
				if (EdgesCoincide(AnchorStyles.Left) == 0 ||
					EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
				{
					tmpFrame.X += _splitterWidth;
					tmpFrame.Width -= _splitterWidth;
				}
				if (EdgesCoincide(AnchorStyles.Top) == 0 ||
					EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
				{
					tmpFrame.Y += _splitterWidth;
					tmpFrame.Height -= _splitterWidth;
				}
				if (EdgesCoincide(AnchorStyles.Right) == 0 ||
					EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
				{
					tmpFrame.Width -= _splitterWidth;
				}
				if (EdgesCoincide(AnchorStyles.Bottom) == 0 ||
					EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
				{
					tmpFrame.Height -= _splitterWidth;
				}
			}

			// A tab band is reserved only when tabs are shown, the tab height is positive and
			// there is at least one page. Otherwise _tabsArea stays empty and the layouts return
			// at once.
			if ( ShowTabs && _tabHeight > 0 && _pages.Count > 0)
			{
				// A locked control with a single visible page gets no band unless _showSingleTab
				// is set. An unlocked control always gets one.
				if (_pages.VisibleCount > 1 || _showSingleTab || !_locked)
				{
					// The band thickness covers every row plus the outer spacing. For example, a
					// 20 px tab height with 2 rows and 3 px spacing gives 43. The rectangle starts
					// as a square and the switch below stretches its other side to the frame's
					// width or height.
					int spacing = _tabHeight * _rowCount + _tabAreaSpacing;

                    // calc tabs rect
                    tmpTabs = new Rectangle(tmpFrame.X, tmpFrame.Y, spacing, spacing);
                    switch (_alignment) // align tabs top/bottom/left/right
                    {
                        case TabAlignment.Top:
                            tmpFrame.Height -= spacing;
                            tmpFrame.Y += spacing;
                            tmpTabs.Width = tmpFrame.Width;
                            break;
                        // For Bottom the frame is shrunk first, so tmpFrame.Bottom is where the
                        // band starts, directly below the content.
                        case TabAlignment.Bottom:
                            tmpFrame.Height -= spacing;
                            tmpTabs.Y = tmpFrame.Bottom;
                            tmpTabs.Width = tmpFrame.Width;
                            break;
                        case TabAlignment.Left:
                            tmpFrame.Width -= spacing;
                            tmpFrame.X += spacing;
                            tmpTabs.Height = tmpFrame.Height;
                            break;
                        // For Right the frame is narrowed first, so tmpFrame.Right is the band's
                        // left edge.
                        case TabAlignment.Right:
                            tmpFrame.Width -= spacing;
                            tmpTabs.X = tmpFrame.Right;
                            tmpTabs.Height = tmpFrame.Height;
                            break;
                    }
                }
			}

			// Assigned together at the end. The multiline layouts compare _tabsArea.Location
			// before and after a recalculation to detect that the band moved.
			_frameRect = tmpFrame;
			_tabsArea = tmpTabs;
		}

		/// <summary>
		/// Lays out the tabs starting from the left or top of the tab area.
		/// </summary>
		private void LayoutLocked()
		{
			// A band with no width or height places nothing, and existing TabRects are left as
			// they are.
			if (_tabsArea.Width == 0 || _tabsArea.Height == 0)
			{
				return;
			}
			int row = 1;
			int row2 = 1;
			//
			// by left top
			//
			_visiblePageCount = 0;
			Point p = _tabsArea.Location;
			// Each indent grows by 2 px when the tab area has a border, keeping the tabs clear of
			// it.
			int startInd = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
			int endInd = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
			int spacing = TabsSpacing;

            if (_vert)
			{
				p.Y += startInd; 
			}
			else
			{
				p.X += startInd;
            }
			// For Top and Left the band begins at the outer edge, so the tabs are pushed inward
			// past _tabAreaSpacing. For Bottom and Right they start at the band's inner edge, and
			// the spacing is left at the outer side.
			if (_alignment == TabAlignment.Top)
			{
				p.Y += _tabAreaSpacing;
			}
			else if (_alignment == TabAlignment.Left)
			{
				p.X += _tabAreaSpacing;
			}

			Point pstart = p;
			// _lastVisible starts at the last page and is lowered only when a tab is cut off at
			// the end of a single line.
			_lastVisible = _pages.Count-1;
			// Resets the scroll start when pages were removed and it now points past the end.
			if (_firstVisible > _pages.Count-1)
			{
				_firstVisible = 0;
			}
			_lastNotFit = false;
			_rows.Clear();
			int startRow = 0;

			// Tabs scrolled out before _firstVisible get empty rectangles, so CalcPageRects clears
			// their inner rectangles as well.
			for (int i = 0; i < _firstVisible; i++)
			{
				_pages[i].TabRect = Rectangle.Empty;
			}
			for (int i = _firstVisible; i < _pages.Count; i++)
			{
				if (_pages[i] == null)
				{
					continue;
				}
				C1DockingTabPage page = _pages[i];
				if (!page.TabVisible)
				{
					page.TabRect = Rectangle.Empty;
					continue;
				}
				// The size comes from the rectangle already on the page. A page with an empty size
				// is skipped without moving p or counting it.
				Size sz = page.TabRect.Size;
				if (sz.IsEmpty)
				{
					continue;
				}
				// This is the space reserved at the end of the line. Only the end indent is
				// reserved when this is the last page and nothing is scrolled, or in multiline
				// mode (the ?: binds after the ||). Otherwise room for two scroll buttons is
				// reserved; a 16 px _scrollW reserves 32.
				int addSize = i == _pages.Count-1 && _firstVisible==0 || _multiline ? endInd : _scrollW*2;
				// When the caption is hidden, the close button and (outside multiline) the
				// tab-list button each take another _scrollW at the end of the band.
				if (_canCloseTabs && !_showCaption)
				{
					addSize += _scrollW;
				}
				if (_showTabList && !_showCaption && !_multiline)
				{
					addSize += _scrollW;
				}
				// The tab overflows when its far edge would pass the band extent minus the
				// reserved space. In single-line Fit mode an overflow is ignored, and every tab is
				// placed before FitTabs squeezes them.
				if ((_vert ? p.Y + sz.Height > _tabsArea.Height - addSize : p.X + sz.Width > _tabsArea.Width - addSize)
					&& (_multiline || _sizeMode != TabSizeModeEnum.Fit))
				{
					// Multiline closes the current row and puts tab i first on the next one. For
					// example, if pages 0..3 fill row 1 and page 4 overflows, TabRow(0,3) is
					// stored, p drops by one tab height, and page 4 gets Row 2.
					if (_multiline)
					{
						//
						// only check extra (nonmultiline) space at row end and fill with tabs if needed
						//
						if (_sizeMode == TabSizeModeEnum.FillToEnd)
						{
							FillTabsToEnd(startRow, i - 1, pstart, p);
						}
						//
						// store row indexes
						//
						p = pstart;
						if (_vert)
						{
							p.X += _tabHeight * row;
						}
						else
						{
							p.Y += _tabHeight * row;
						}
						TabRow newRow = new TabRow(startRow, i - 1);
						_rows.Add(newRow);
						startRow = i;
						row++;
					}
					else
					{
						// In single-line mode the reserve for the cut-off tab is recomputed:
						// scroll buttons whenever there is more than one page, otherwise just the
						// end indent.
						addSize = _pages.Count > 1 ? _scrollW * 2 : endInd;
						if (_canCloseTabs && !_showCaption)
						{
							addSize += _scrollW;
						}
						if (_showTabList && !_showCaption)
						{
							addSize += _scrollW;
						}
						// rest is the space left between the current position and the reserved end
						// area.
						int rest = _vert ? _tabsArea.Height - addSize - p.Y : _tabsArea.Width - addSize - p.X;
						// The tab is shrunk into the remainder if that exceeds its smaller side,
						// or if it is page 0 and rest exceeds the reserve. For example, with rest
						// 50 and a tab of 80x20, the minimum is 20, so the tab becomes 50 wide.
						if (rest > Math.Min(sz.Height, sz.Width) || (i == 0 && rest > addSize))
						{
							// add last tab with rest size
							if (_vert)
								sz.Height = rest;
							else
								sz.Width = rest;
							_pages[i].TabRect = new Rectangle(p, sz);
							_visiblePageCount++;
							_lastVisible = i;
							// The loop always stops after a shrunk tab. _lastNotFit is set only
							// when that tab is the final page and the strip is scrolled so it
							// starts before it.
							if (!(i == _pages.Count - 1 && _firstVisible < i))
								break;
							_lastNotFit = true;
						}
						else
						{
							// With no usable room, the previous tab becomes the last visible one,
							// and this page and all later pages get empty rectangles.
							_lastVisible = i - 1;
						}
						break;
					}
				}
				// The fitting tab is moved to p and keeps its measured size. row2 records which
				// row holds the selected tab, for MoveSelectedTabToLastRow.
				_visiblePageCount++;
				_pages[i].SetLocation(p);
				_pages[i].Row = row;
				if (i == _selectedIndex)
				{
					row2 = row;
				}
				// p advances by the tab length plus TabsSpacing along the band.
				int sp = _pages[i].TabVisible ? spacing : 0;
				if (!_vert)
				{
					p.X += sz.Width + sp;
				}
				else
				{
					p.Y += sz.Height + sp;
				}
			}
			// Pages after the cut-off point get empty rectangles.
			for (int i = _lastVisible + 1; i < _pages.Count; i++)
			{
				_pages[i].TabRect = Rectangle.Empty;
			}
			// Scrolling counts as active only with two or more pages and when PrevActive or
			// NextActive reports true. This decides the fill and align steps below.
			_scrollActive = _pages.Count > 1 && (PrevActive() || NextActive());
			//
			// store last row indexes
			//
			TabRow tabRow = new TabRow(startRow, _pages.Count - 1);
			_rows.Add(tabRow);

			//
			// set row count, recalc if changed
			//
			bool changed = _rowCount != row;
			_rowCount = row;
			Point pOld = _tabsArea.Location;
			if (changed)
			{
				CalcInnerRects();
			}
			//
			// if multiline and tabs moved down
			//
			if (_multiline)
			{
				// For Bottom and Right alignment, a thicker band moves its location, and every tab
				// placed above is at stale coordinates. Layout therefore restarts from the new
				// origin.
				if (!pOld.Equals(_tabsArea.Location))
				{
                    // repeat from top
                    LayoutLocked();
                    return;
				}
                // The last row is filled here, since the loop fills a row only when the next one
                // begins.
                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    FillTabsToEnd(startRow, _pages.Count - 1, pstart, p);
                }
				// Passes the row that holds the selected tab, as recorded during placement.
				MoveSelectedTabToLastRow(row2);
            }
			//
			// if fit tabs to width and at least 2 visible tabs and multiline not checked
			//
			else if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
			{
				// FitTabs receives the end position reached by the last placed tab.
				FitTabs(p);
			}
            else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
            {
                // Without scrolling, FillTabsToEnd stretches the whole range of pages to the
                // band's end.
                FillTabsToEnd(0, _pages.Count - 1, pstart, p);
            }

            // The tabs are shifted for Center or Far only in single-line mode, without scrolling
            // and when FillToEnd has not already used the space.
            if (!_multiline && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
            {
                ApplyTabsAlign();
            }

			// Runs for every page. Pages whose tab rectangle is empty just get their image and
			// text rectangles cleared.
			for (int i = 0; i < _pages.Count; i++)
			{
				CalcPageRects(_pages[i]);
			}
		}

		/// <summary>
		/// Mirrors LayoutLocked but fills from the far end of the band. p marks the right or bottom
		/// edge of the next tab, and it is moved back by the tab size before the tab is placed.
		/// </summary>
		private void LayoutLockedRight()
		{
			// An empty band places nothing.
			if (_tabsArea.IsEmpty)
			{
				return;
			}
			//
			// by right bottom
			//
			Point p = _tabsArea.Location;
			// The start point is the band's far end along the tab direction.
			if (_vert)
			{
				p.Y += _tabsArea.Height;
			}
			else
			{
				p.X += _tabsArea.Width;
			}
			int startInd = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
			int endInd = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
			int spacing = TabsSpacing;
			if (_vert)
			{
				p.Y -= startInd; 
			}
			else
			{
				p.X -= startInd;
			}
			// The same outer-spacing offset as the forward layout, applied across the band.
			if (_alignment == TabAlignment.Top)
			{
				p.Y += _tabAreaSpacing;
			}
			else if (_alignment == TabAlignment.Left)
			{
				p.X += _tabAreaSpacing;
			}
			Point pstart = p;
			int row = 1;
			int row2 = 1;
			_visiblePageCount = 0;
			_lastVisible = _pages.Count-1;
			if (_firstVisible > _pages.Count-1)
			{
				_firstVisible = 0;
			}
			_lastNotFit = false;
			_rows.Clear();
			int startRow = 0;

			for (int i = 0; i < _firstVisible; i++)
			{
				_pages[i].TabRect = Rectangle.Empty;
			}
			for (int i = _firstVisible; i < _pages.Count; i++)
			{
				if (_pages[i] == null)
				{
					continue;
				}
				C1DockingTabPage page = _pages[i];
				// A page with an empty measured size is skipped without moving p.
				Size sz = page.TabRect.Size;
				if (sz.IsEmpty)
				{
					continue;
				}
				int addSize = i == _pages.Count-1 && _firstVisible==0 || _multiline ? endInd : _scrollW*2;
				if (_canCloseTabs && !_showCaption)
				{
					addSize += _scrollW;
				}
				if (_showTabList && !_showCaption && !_multiline)
				{
					addSize += _scrollW;
				}
				// Going backward, the tab overflows when its near edge would cross the reserved
				// space counted from coordinate 0.
				if ((_vert ? p.Y - sz.Height < addSize : p.X - sz.Width < addSize)
					&& (_multiline || _sizeMode != TabSizeModeEnum.Fit))
				{
					// 
					// tabs does not fit
					//
					if (_multiline)
					{
						//
						// only check extra (nonmultiline) space at row end and fill with tabs if needed
						//
						if (_sizeMode == TabSizeModeEnum.FillToEnd)
						{
							FillTabsToEnd(startRow, i - 1, pstart, p);
						}
						//
						// store row indexes
						//
						p = pstart;
						// New rows step across the band by one tab height per row, the same as the
						// forward layout.
						if (!_vert)
						{
							p.Y += _tabHeight * row;
						}
						else
						{
							p.X += _tabHeight * row;
						}
						TabRow newRow = new TabRow(startRow, i - 1);
						_rows.Add(newRow);
						startRow = i;
						row++;
					}
					else
					{
						addSize = _pages.Count > 1 ? _scrollW * 2 : endInd;
						if (_canCloseTabs && !_showCaption)
						{
							addSize += _scrollW;
						}
						if (_showTabList && !_showCaption)
						{
							addSize += _scrollW;
						}
						// rest is measured back from p. For example, p.X of 70 with addSize 32
						// leaves 38, so an 80x20 tab shrinks to 38 wide at X 32 and ends exactly
						// at p.
						int rest = _vert ? p.Y - addSize : p.X - addSize;
						if (rest > Math.Min(sz.Height, sz.Width) || (i == 0 && rest > addSize))
						{
							// add last tab with rest size
							if (!_vert)
							{
								sz.Width = rest;
								_pages[i].TabRect = new Rectangle(p.X - sz.Width, p.Y, sz.Width, sz.Height);
							}
							else
							{
								sz.Height = rest;
								_pages[i].TabRect = new Rectangle(p.X, p.Y - sz.Height, sz.Width, sz.Height);
							}
							_visiblePageCount++;
							_lastVisible = i;
							// The loop breaks after a shrunk tab in every case. _lastNotFit is set
							// only for the final page when the strip is scrolled.
							if (!(i == _pages.Count - 1 && _firstVisible < i))
								break;
							_lastNotFit = true;
                            break;
						}
						else
						{
							_lastVisible = i-1;
							break;
						}
					}
				}
                // tab fits in
                _visiblePageCount++;
                // p is moved back first, so the tab's far edge lines up with where the previous
                // tab (or the start indent) ended.
                if (!_vert)
                {
                    p.X -= sz.Width;
                }
                else
                {
                    p.Y -= sz.Height;
                }
                _pages[i].SetLocation(p);
                _pages[i].Row = row;
                if (i == _selectedIndex)
                {
                    row2 = row;
                }
                // The gap is subtracted after placement, leaving TabsSpacing before the next tab's
                // far edge.
                if (!_vert)
                {
                    p.X -= spacing;
                }
                else
                {
                    p.Y -= spacing;
                }
			}
			// Pages after the cut-off point get empty rectangles.
			for (int i = _lastVisible + 1; i < _pages.Count; i++)
			{
				_pages[i].TabRect = Rectangle.Empty;
			}
			_scrollActive = _pages.Count > 1 && (PrevActive() || NextActive());
			//
			// store last row indexes
			//
			TabRow tabRow = new TabRow(startRow, _pages.Count - 1);
			_rows.Add(tabRow);

			//
			// set row count, recalc if changed
			//
			bool c = _rowCount != row;
			_rowCount = row;
			Point pOld = _tabsArea.Location;
			if (c)
			{
				CalcInnerRects();
			}
			//
			// if multiline and tabs moved down
			//
			if (_multiline)
			{
				// If the band moved, the whole backward layout restarts from its new far corner.
				if (!pOld.Equals(_tabsArea.Location))
				{
					// repeat from bottom
					LayoutLockedRight();
					return;
				}
                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    FillTabsToEnd(startRow, _pages.Count - 1, pstart, p);
                }
				MoveSelectedTabToLastRow(row2);
			}
			//
			// if fit tabs to width and at least 2 visible tabs and multiline not checked
			//
			else if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
			{
				FitTabs(p);
			}
			else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
			{
                FillTabsToEnd(0, _pages.Count - 1, pstart, p);
			}

            // Alignment shifting applies under the same conditions as in the forward layout.
            if (!_multiline && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
            {
                ApplyTabsAlign();
            }

			for (int i = 0; i < _pages.Count; i++)
			{
				CalcPageRects(_pages[i]);
			}
		}

		/// <summary>
		/// A fixed 2 px margin that the non-locked layout leaves around the row of tabs.
		/// </summary>
		internal int NonLockedSpacing 
		{ 
			get { return 2; } 
		}

		/// <summary>
		/// Used when the control is not locked: tabs are lined up along the docking side from a
		/// small margin, and the control is sized to wrap them. It is limited by the space the
		/// master dock reports as available.
		/// </summary>
		private void LayoutNonLocked()
		{
			if (!_docking || TabCount == 0)
				return;

			// get size we can occupy
			Size availableSize = _masterDock.GetAvaliableSize();

			// max is the length available along the docking direction, either height or width.
			int max = _dockVert ? availableSize.Height : availableSize.Width;

			// place tab as in docking column - width = height imaginarily
			Point pt = Point.Empty;
			// The start margin depends on the dock side. Left offsets only along Y, Top and Fill
			// only along X, and Right and Bottom along both.
			switch (((Control) _masterDock).Dock)
			{
				case DockStyle.Left:
					pt = new Point(0, NonLockedSpacing);
					break;
				case DockStyle.Bottom:
				case DockStyle.Right:
					pt = new Point(NonLockedSpacing, NonLockedSpacing);
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					pt = new Point(NonLockedSpacing, 0);
					break;
			}
			C1DockingTabPage lastVisible = null;
			// Every page gets CalcPageRects. Only visible pages with a measured size advance pt,
			// and they are placed edge to edge with no spacing.
			for (int i = 0; i < TabCount; i++)
			{
				Size sz = _pages[i].TabRect.Size;

				if (!sz.IsEmpty && _pages[i].TabVisible)
				{
					lastVisible = _pages[i];
					_pages[i].SetLocation(pt);

					if (!_dockVert)
						pt.X += sz.Width;
					else
						pt.Y += sz.Height;
				}

				CalcPageRects(_pages[i]);
			}
			// resize tab to enclose all tabs
			if (lastVisible != null)
			{
				// The control's size reaches the last visible tab's right and bottom edges, plus
				// the margin on the sides the dock style leaves open. For example, with Dock Top a
				// last tab ending at (150,24) gives 152x26.
				Size sz = Size.Empty;

				switch (((Control) _masterDock).Dock)
				{
					case DockStyle.Top:
					case DockStyle.Left:
					case DockStyle.Fill:
						sz = new Size(lastVisible.TabRect.Right + NonLockedSpacing,
							lastVisible.TabRect.Bottom + NonLockedSpacing);
						break;
					case DockStyle.Right:
						sz = new Size(lastVisible.TabRect.Right, lastVisible.TabRect.Bottom + NonLockedSpacing);
						break;
					case DockStyle.Bottom:
						sz = new Size(lastVisible.TabRect.Right + NonLockedSpacing, lastVisible.TabRect.Bottom);
						break;
				}

				// fit buttons if tab size exceeds available size
				if (_dockVert ? sz.Height > max : sz.Width > max)
				{
					if (_dockVert)
						sz.Height = max;
					else
						sz.Width = max;

					FitButtons(sz);
				}
				// Size is set only when it differs, so an unchanged layout does not assign a new
				// size.
				if (sz.Width != base.Width || sz.Height != base.Height)
				{
					base.Size = sz;
				}
			}
		}

		/// <summary>
		/// A null text is measured as an empty string, with a wrap width of 1024. Each dimension
		/// gets 1 px added and is then rounded; for example, 57.3x13.6 becomes 58x15.
		/// </summary>
		internal Size MeasureText(string text, Graphics g, StringFormat f)
		{
			if (text == null)
			{
				text = "";
			}
			// The bold font is used for every tab whenever _selectedTabBold is set, so a tab's
			// measured size does not depend on which tab is selected.
			Font font = _selectedTabBold ? _boldfont : Font;
			SizeF sizeF = g.MeasureString(text, font, 1024, f);
			return new Size((int)Math.Round(sizeF.Width + 1), (int)Math.Round(sizeF.Height + 1));
		}

		/// <summary>
		/// Sets text to selected page or first page caption text
		/// </summary>
		private void SetText()
		{
			string txt = string.Empty;
			// A negative selection index falls back to page 0. An index at or beyond the page
			// count leaves the text empty.
			int ind = _selectedIndex >= 0 ? _selectedIndex : 0;
			// With exactly one page, its caption is used whatever the selection index.
			if (_pages.Count == 1)
			{
				txt = _pages[0].CaptionText;
			}
			else if (ind < _pages.Count)
			{
				txt = _pages[ind].CaptionText;
			}
			base.Text = txt;
		}

        /// <summary>
        /// Measure tab size
        /// </summary>
        private Size MeasureTabPage(Graphics g, C1DockingTabPage page)
        {
            Size sz = Size.Empty;
            // A hidden tab measures as Size.Empty, which the layouts treat as a tab to skip.
            if (!page.TabVisible)
            {
                return sz;
            }

            StringFormat format = GetStringFormat();
            Size szText = MeasureText(page.Text, g, format);
            Size szImg = page.Image != null ? new Size(_maxImage, _maxImage) : Size.Empty;

            // A locked control takes its orientation from _vert (the tab alignment); an unlocked
            // one takes it from _dockVert (the docking side).
            bool vert = (_locked && _vert) || (!_locked && _dockVert);
            // Text runs horizontally in a horizontal strip unless a vertical direction is chosen,
            // and in a vertical strip only when Horizontal is chosen explicitly.
            bool horz = (!vert && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.Default)) || (vert && _textDirection == TabTextDirectionEnum.Horizontal);

            switch (_tabLook)  // select look
            {
                case ButtonLookFlags.Default: // both text and image
                case ButtonLookFlags.TextAndImage:
                    // The gap between image and text is added only when the page has an image, and
                    // the image slot is always a square of _maxImage.
                    int imageGap = szImg.IsEmpty ? 0 : _padding.X;
                    bool isTextAndImage = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.TextOnRight;
                    // Side-by-side layouts add widths and stacked ones add heights. When the text
                    // is rotated, the X and Y padding swap axes. For example, 60x15 text, a 16 px
                    // image and padding (4,2) side by side give 60+4+16+8=88 by max(15,16)+4=20.
                    if (isTextAndImage && horz)
                    {
                        sz = new Size(szText.Width + imageGap + szImg.Width + _padding.X * 2,
                            Math.Max(szText.Height, szImg.Height) + _padding.Y * 2);
                    }
                    else if (!isTextAndImage && horz)
                    {
                        sz = new Size(Math.Max(szText.Width, szImg.Width) + _padding.X * 2,
                            szText.Height + imageGap + szImg.Height + _padding.Y * 2);
                    }
                    else if (isTextAndImage)
                    {
                        sz = new Size(Math.Max(szText.Width, szImg.Width) + _padding.Y * 2,
                            szText.Height + imageGap + szImg.Height + _padding.X * 2);
                    }
                    else
                    {
                        sz = new Size(szText.Width + imageGap + szImg.Width + _padding.Y * 2,
                            Math.Max(szText.Height, szImg.Height) + _padding.X * 2);
                    }
                    break;
                // The image-only size is based on _maxImage whether or not the page has an image.
                case ButtonLookFlags.Image: // image only
                    if (vert)
                    {
                        sz = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
                    }
                    else
                    {
                        sz = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
                    }
                    break;
                case ButtonLookFlags.Text: // text only
                    if (horz)
                    {
                        sz = new Size(szText.Width + _padding.X * 2, szText.Height + _padding.Y * 2);
                    }
                    else
                    {
                        sz = new Size(szText.Width + _padding.Y * 2, szText.Height + _padding.X * 2);
                    }
                    break;
            }
            // if (all tabs have close boxes and can close all) or (active tab only and this tab is activeone)
            if (CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected || CloseBox == CloseBoxPositionEnum.AllPages)
            {
                if (CanCloseTabs && _locked)
                {
                    if (vert)
                    {
                        sz.Height += _scrollW;
                    }
                    else
                    {
                        sz.Width += _scrollW;
                    }
                }
            }
            //
            // if tab width is set, set it
            //
            if (_itemSize.Width > 0)
            {
                if (vert)
                {
                    sz.Height = _itemSize.Width;
                }
                else
                {
                    sz.Width = _itemSize.Width;
                }
            }
            //
            // user-defined size
            //
            if (_sizeMode == TabSizeModeEnum.User && _locked)
            {
                MeasureTabEventArgs e = new MeasureTabEventArgs(g, page, vert ? sz.Height : sz.Width);
                OnMeasureTab(e);
                if (vert)
                {
                    sz.Height = e.Width;
                }
                else
                {
                    sz.Width = e.Width;
                }
            }
            return sz;
        }

        /// <summary>
        /// Calculate image and text rects and all other rects including close button from tab rect.
        /// </summary>
        private void CalcPageRects(C1DockingTabPage page)
        {
            // The inner rectangles are cleared first, so a page with an empty tab ends up with no
            // image or text area.
            page.ImgRect = Rectangle.Empty;
            page.TxtRect = Rectangle.Empty;

            if (page.TabRect.IsEmpty)
            {
                // excess tab
                return;
            }
            Rectangle rc = page.TabRect;

            // The renderer's margins trim the tab along its length: X at the leading end and Y at
            // the trailing end, except for Left alignment, which starts with Y.
            Point tabMargin = Renderer.GetTabMargin(_tabHeight);

            bool vert = (_locked && _vert) || (!_locked && _dockVert);

            if (_locked)
            {
                if (_alignment == TabAlignment.Left)
                {
                    rc.Y += tabMargin.Y;
                    rc.Height -= (tabMargin.X + tabMargin.Y);
                }
                else if (_alignment == TabAlignment.Right)
                {
                    rc.Y += tabMargin.X;
                    rc.Height -= (tabMargin.X + tabMargin.Y);
                }
                else
                {
                    rc.X += tabMargin.X;
                    rc.Width -= (tabMargin.X + tabMargin.Y);
                }
            }

            // Text is laid out vertically in a vertical strip unless Horizontal is chosen, and in
            // a horizontal strip when VerticalLeft or VerticalRight is chosen.
            bool vertText = ((vert && _textDirection != TabTextDirectionEnum.Horizontal) || (!vert && (_textDirection == TabTextDirectionEnum.VerticalLeft || _textDirection == TabTextDirectionEnum.VerticalRight)));

            // For rotated text the padding axes swap, matching how MeasureTabPage sized the tab.
            if (vertText)
            {
                // padding inflater
                rc.Inflate(-_padding.Y, -_padding.X);
            }
            else
            {
                rc.Inflate(-_padding.X, -_padding.Y);
            }
            // Negative sizes after inflating are clamped to 0, so the tiny tabs left by truncation
            // yield zero-size areas.
            if (rc.Width < 0)
            {
                rc.Width = 0;
            }
            if (rc.Height < 0)
            {
                rc.Height = 0;
            }

            // imageGap is the space the image takes along the text direction, including the
            // padding gap. It is 0 without an image.
            int imageGap = page.Image != null ? _maxImage + _padding.X : 0;
            // The image is kept square and never larger than the padded tab in either dimension.
            int imageHeight = Math.Min(_maxImage, Math.Min(rc.Width, rc.Height));
            bool drawText = true;

            // Text is dropped when too little length remains beside the image: under 10 px extra
            // for vertical text or under 4 px for horizontal. For example, a 20 px wide area with
            // a 20 px imageGap draws no text.
            int textOffset = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.Default ? imageGap : _padding.X;
            if (vertText && rc.Height < textOffset + 10)
            {
                drawText = false;
            }
            else if (!vertText && rc.Width < textOffset + 4)
            {
                drawText = false;
            }

            // calc close rect
            if (page.HasCloseBox && _locked)
            {
                if (vert)
                {
                    if (Alignment == TabAlignment.Left)
                    {
                        page.CloseRectTab = new Rectangle(rc.Left, rc.Top, _scrollW, _scrollW);
                        rc = new Rectangle(rc.Left, rc.Top + _scrollW, rc.Width, rc.Height - _scrollW);
                    }
                    else
                    {
                        page.CloseRectTab = new Rectangle(rc.Left, rc.Bottom - _scrollW, _scrollW, _scrollW);
                        rc = new Rectangle(rc.Left, rc.Top, rc.Width, rc.Height - _scrollW);
                    }
                }
                else
                {
                    // close box
                    page.CloseRectTab = new Rectangle(rc.Right - _scrollW, rc.Top,
                        _scrollW, rc.Height);
                    rc = new Rectangle(rc.Left, rc.Top, rc.Width - page.CloseRectTab.Width, rc.Height);
                }
            }

            switch (_tabLook)  // select look
            {
                case ButtonLookFlags.Default: // both text and image
                case ButtonLookFlags.TextAndImage:  // both text and image
                    switch (TabLayoutInternal)  // select layout
                    {
                        case ButtonLayoutEnum.TextOnLeft: // text on left
                            if (vertText)
                            {
                                // vert text, image at the top
                                if (_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Default || _textDirection == TabTextDirectionEnum.VerticalLeft)
                                {
                                    // image right
                                    if (page.Image != null && imageHeight > 0)
                                    {
                                        page.ImgRect = new Rectangle(rc.Left, rc.Top, rc.Width, imageHeight);
                                    }
                                    if (drawText)
                                    {
                                        // text below
                                        page.TxtRect = new Rectangle(rc.Left, rc.Top + imageGap, rc.Width, rc.Height - imageGap);
                                    }
                                }
                                else
                                {
                                    // image left
                                    if (page.Image != null && imageHeight > 0)
                                    {
                                        page.ImgRect = new Rectangle(rc.Left, rc.Bottom - imageGap, rc.Width, imageHeight);
                                    }
                                    if (drawText)
                                    {
                                        // text above
                                        page.TxtRect = new Rectangle(rc.Left, rc.Top, rc.Width, rc.Height - imageGap);
                                    }
                                }
                            }
                            else
                            {
                                // horz text, image at the right
                                if (page.Image != null && imageHeight > 0)
                                {
                                    page.ImgRect = new Rectangle(rc.Right - imageGap, rc.Top, imageHeight, rc.Height);
                                }
                                if (drawText)
                                {
                                    // text at the left
                                    page.TxtRect = new Rectangle(rc.Left, rc.Top, rc.Width - imageGap, rc.Height);
                                }
                            }
                            break;
                        case ButtonLayoutEnum.TextOnRight:  // text on right
                            if (vertText)
                            {
                                // vert text, image at the bottom
                                if (_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Default || _textDirection == TabTextDirectionEnum.VerticalLeft)
                                {
                                    // image right
                                    if (page.Image != null && imageHeight > 0)
                                    {
                                        page.ImgRect = new Rectangle(rc.Left, rc.Bottom - imageGap, rc.Width, imageHeight);
                                    }
                                    if (drawText)
                                    {
                                        // text above
                                        page.TxtRect = new Rectangle(rc.Left, rc.Top, rc.Width, rc.Height - imageGap);
                                    }
                                }
                                else
                                {
                                    // image left
                                    if (page.Image != null && imageHeight > 0)
                                    {
                                        page.ImgRect = new Rectangle(rc.Left, rc.Top, rc.Width, imageHeight);
                                    }
                                    if (drawText)
                                    {
                                        // text below
                                        page.TxtRect = new Rectangle(rc.Left, rc.Top + imageGap, rc.Width, rc.Height - imageGap);
                                    }
                                }
                            }
                            else
                            {
                                // horz text, image at the left
                                if (page.Image != null && imageHeight > 0)
                                {
                                    page.ImgRect = new Rectangle(rc.Left, rc.Top, imageHeight, rc.Height);
                                }
                                if (drawText)
                                {
                                    // text at the right
                                    page.TxtRect = new Rectangle(rc.Left + imageGap, rc.Top, rc.Width - imageGap, rc.Height);
                                }
                            }
                            break;
                        case ButtonLayoutEnum.TextAbove:    // text above
                            if (vertText)
                            {
                                // text on left, image on right
                                if (page.Image != null && imageHeight > 0)
                                {
                                    // With rotated text, TextAbove puts a square image at the
                                    // right edge, centred vertically.
                                    page.ImgRect = new Rectangle(rc.Right - imageHeight, rc.Top + (rc.Height - imageHeight) / 2, imageHeight, imageHeight);
                                }
                                if (drawText)
                                {
                                    // text left
                                    page.TxtRect = new Rectangle(rc.Left, rc.Top, rc.Width - imageGap, rc.Height);
                                }
                            }
                            else
                            {
                                // text top, image bottom
                                if (page.Image != null && imageHeight > 0)
                                {
                                    // The image is centred horizontally and rests on the bottom
                                    // edge of the padded area.
                                    page.ImgRect = new Rectangle(rc.Left + (rc.Width - imageHeight) / 2, rc.Bottom - (imageHeight), imageHeight, imageHeight);
                                }
                                if (drawText)
                                {
                                    // text above
                                    page.TxtRect = new Rectangle(rc.Left, rc.Top, rc.Width, rc.Height - imageGap);
                                }
                            }
                            break;
                        case ButtonLayoutEnum.TextBelow:    // text below
                            if (vertText)
                            {
                                // image on left, text on right
                                if (page.Image != null && imageHeight > 0)
                                {
                                    // With rotated text, TextBelow puts the image at the left
                                    // edge, centred vertically, with the text to its right.
                                    page.ImgRect = new Rectangle(rc.Left, rc.Top + (rc.Height - imageHeight) / 2, imageHeight, imageHeight);
                                }
                                if (drawText)
                                {
                                    // text right
                                    page.TxtRect = new Rectangle(rc.Left + imageGap, rc.Top, rc.Width - imageGap, rc.Height);
                                }
                            }
                            else
                            {
                                // image top, text bottom
                                if (page.Image != null && imageHeight > 0)
                                {
                                    page.ImgRect = new Rectangle(rc.Left + (rc.Width - imageHeight) / 2, rc.Top, imageHeight, imageHeight);
                                }
                                if (drawText)
                                {
                                    // text below
                                    page.TxtRect = new Rectangle(rc.Left, rc.Top + imageGap, rc.Width, rc.Height - imageGap);
                                }
                            }
                            break;
                    }
                    break;
                case ButtonLookFlags.Image: // image only
                    // Image-only and text-only looks give the whole padded area, minus any close
                    // box, to the single element.
                    page.ImgRect = rc;
                    break;
                case ButtonLookFlags.Text:// text only
                    page.TxtRect = rc;
                    break;
            }
        }
		
		/// <summary>
		/// Scans backward and returns the last page whose tab is visible, or null when none is.
		/// </summary>
		private C1DockingTabPage GetLastVisibleTab()
		{
			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				if (_pages[i].TabVisible)
				{
					return _pages[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Shifts already placed tab rectangles for Center or Far alignment. Its callers then run
		/// CalcPageRects, so the inner rectangles follow the moved tabs.
		/// </summary>
		private void ApplyTabsAlign()
		{
			if (AlignTabs == StringAlignment.Near || _pages.Count == 0)
			{
				return;
			}
			int offset;
			C1DockingTabPage lastVisibleTab = GetLastVisibleTab();
			if (lastVisibleTab == null)
			{
				return;
			}
			// offset is the free space between the last visible tab and the band's end. With
			// right-to-left it is measured from the band's start instead.
			if (_vert)
			{
				offset = UseRightToLeft ? lastVisibleTab.TabRect.Top - _tabsArea.Top : _tabsArea.Bottom - lastVisibleTab.TabRect.Bottom;
			}
			else
			{
				offset = UseRightToLeft ? lastVisibleTab.TabRect.Left - _tabsArea.Left : _tabsArea.Right - lastVisibleTab.TabRect.Right;
			}
			int startInd = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
			int endInd = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
			if (_canCloseTabs && !_showCaption)
			{
				endInd += _scrollW;
			}
			if (_showTabList && !_showCaption && !_multiline)
			{
				endInd += _scrollW;
			}
			// Far shifts by the free space minus the end reserve, and Center by half of what
			// remains after both indents. For example, 150 free with 4 px indents gives 146 for
			// Far or (150-8)/2=71 for Center.
			if (AlignTabs == StringAlignment.Far)
			{
				offset -= endInd;
			}
			else
			{
				offset = (offset - startInd - endInd) / 2;
			}
			
			// Every non-empty tab rectangle moves by the same offset, subtracted under
			// right-to-left. Empty rectangles stay empty.
			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				Rectangle rc = _pages[i].TabRect;
				if (!rc.IsEmpty)
				{
					if (_vert)
					{
						rc.Y = UseRightToLeft ?  rc.Y - offset :  rc.Y + offset;
                    }
					else
					{
						rc.X = UseRightToLeft ?  rc.X - offset : rc.X + offset;
                    }
					_pages[i].TabRect = rc;
				}
			}
		}

		#endregion
	}
}
