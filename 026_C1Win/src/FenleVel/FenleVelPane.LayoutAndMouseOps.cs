/*
 * Lays out the preview pane's grid of page descriptors and runs its mouse operations. Points are
 * mapped between client pixels and page-view units by removing the PreviewRectangle origin,
 * dividing by ZoomFactor and subtracting the scroll position and the centering offset
 * _pagesOffset; _documentToClient and _pageViewToClient map back. _updatePreviewLayout rebuilds
 * descriptors, zoom, offset and scroll sizes in a fixed order, because each step reads what the
 * one before produced. Pan, select, rubber-band zoom and margin resize are started elsewhere,
 * advanced by _mouseTimer_Tick while _mouseOpInProgress is set, and ended by _finishMouseOp. These
 * methods share _pageDescs, _scrollPosition, _pagesOffset and the visible-row window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;

using C1.FenleVel;
using C1.Win.FenleVel.Design;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the associated document. To add functionality, 
	/// other <see cref="FenleVel"/> components can be connected to this control. 
	/// </summary>
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		#region Tools/Ruler/preview pane integration

		/// <summary>
		/// Gets a value that indicates whether external preview tools are attached to the pane or not.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool IntegrateExternalTools
		{
			get
			{
				return _toolsIntegrator != null;
			}
			// The setter acts only when the value differs from the current state. Turning it on
			// creates an integrator and attaches it to this pane. Turning it off detaches the
			// tools and clears the integrator's back-reference before dropping it.
			set
			{
				if (value != (_toolsIntegrator != null))
				{
					if (value)
					{
						_toolsIntegrator = new FenleVelToolsIntegrator();
						_toolsIntegrator.AttachTools(this);
					}
					else
					{
						_toolsIntegrator.DetachTools();
						_toolsIntegrator.PreviewPane = null;
						_toolsIntegrator = null;
					}
				}
			}
		}

		internal bool IsDesignMode { get { return this.DesignMode; } }

		/// <summary>
		/// Reserves a 22-pixel band for each ruler that is shown: the horizontal ruler adds height
		/// and the vertical ruler adds width. Both rulers are given the same combined size.
		/// </summary>
		private void _resetToolsAreaSize()
		{
			int toolsWidth = 0;
			int toolsHeight = 0;
			if ((this.ShowRulers & ShowRulersFlags.Horizontal) != 0)
			{
				toolsHeight = 22;
			}
			if ((this.ShowRulers & ShowRulersFlags.Vertical) != 0)
			{
				toolsWidth = 22;
			}
			_toolsArea = new Size(toolsWidth, toolsHeight);
			this._horzRuler.Size = _toolsArea; this._vertRuler.Size = _toolsArea;
		}
		#endregion

		#region rulers integration

		/// <summary>
		/// Centers the pages inside the preview, in unzoomed page units. For example, with a
		/// preview 800 wide, zoom 0.5 and _maxSize.Width 1000, the zoomed width 500 is less than
		/// 800, so X = (1600 - 1000) / 2 = 300. When the zoomed pages are wider than the preview, X
		/// stays 0.
		/// </summary>
		private void _calcPagesOffset()
		{
			this._pagesOffset = Point.Empty;
			Rectangle pv = this.PreviewRectangle;
			if ((this._maxSize.Width * this.ZoomFactor) < pv.Width)
			{
				this._pagesOffset.X = (int)Math.Round((pv.Width / this.ZoomFactor - this._maxSize.Width) / 2);
			}
			// Vertical centering is applied only in non-continuous mode. There, the showable rows
			// plus the top and bottom padding are centered when they are shorter than the preview.
			if (!this.Continuous)
			{
				int dummy1, pagesHeight;
				this._calcShowableRowsTopHeight(out dummy1, out pagesHeight);
				double topOffset = pv.Height / this.ZoomFactor - pagesHeight - this.SidesPadding.Height * 2;
				if (topOffset > 0)
				{
					this._pagesOffset.Y = (int)Math.Round(topOffset / 2);
				}
			}
		}

		/// <summary>
		/// In continuous mode, any valid page index counts as showable. Otherwise only pages inside
		/// the row window that starts at the row holding StartPageIdx count.
		/// </summary>
		bool _isPageShowable(int pageIdx)
		{
			if (this.Continuous)
			{
				return pageIdx >= 0 && pageIdx < this.Pages.Count;
			}
			int r0, rn;
			this._getNonContShowableRows(out r0, out rn);
			for (int r = r0; r < r0 + rn; r++)
			{
				for (int c = 0; c < _pageDescs.GetLength(1); c++)
				{
					PageDesc pd = this._pageDescs[r, c];
					if (pd != null && pd.PageIdx == pageIdx)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Continuous mode shows every row of _pageDescs. Non-continuous mode shows the window
		/// found by _getNonContShowableRows.
		/// </summary>
		private void _getShowableRows(out int from, out int n)
		{
			if (this.Continuous)
			{
				from = 0;
				n = _pageDescs.GetLength(0); // or PreviewPages.Count
				return;
			}

			_getNonContShowableRows(out from, out n);
		}

		/// <summary>
		/// Finds the first row that holds StartPageIdx and caps the window at Rows rows. For
		/// example, with 10 rows, the start page in row 8 and Rows = 3, the window is 8 and 2. If
		/// the start page is missing, the result is -1 and 0.
		/// </summary>
		private void _getNonContShowableRows(out int fromrow, out int nrows)
		{
			Debug.Assert(!this.Continuous);
			fromrow = -1;
			nrows = _pageDescs.GetLength(0);
			int colCount = _pageDescs.GetLength(1);
			for (int r = 0; r < nrows && fromrow == -1; r++)
				for (int c = 0; c < colCount && fromrow == -1; c++)
				{
					PageDesc pd = _pageDescs[r, c];
					if (pd != null && pd.PageIdx == this.StartPageIdx)
					{
						fromrow = r;
					}
				}

			if (fromrow != -1)
			{
				nrows = Math.Min(this.Rows, _pageDescs.GetLength(0) - fromrow);
			}
			else
			{
				nrows = 0;
			}
		}

		/// <summary>
		/// Starts from a guessed row, pageIdx / colCount, clamped to the last row. It scans forward
		/// until it finds the page or a higher index, then scans back from the row above the guess
		/// until it finds a lower index. For example, with 2 columns and page 5, the search begins
		/// at row 2. On success, row and col hold the cell, because return leaves the loops before
		/// they increment. On failure both are -1.
		/// </summary>
		private bool _pageDescByPageIdx(int pageIdx, out int row, out int col)
		{
			int visibleRowCount = _pageDescs.GetLength(0);
			if (visibleRowCount != 0)
			{
				int colCount = _pageDescs.GetLength(1);
				if (colCount != 0)
				{
					int gueswork = Math.Min(pageIdx / colCount, visibleRowCount - 1);
					bool passed = false;
					// search upwards
					for (row = gueswork; row < visibleRowCount && !passed; ++row)
						for (col = 0; col < colCount && !passed; ++col)
							if (_pageDescs[row, col] != null)
							{
								if (_pageDescs[row, col].PageIdx == pageIdx)
								{
									return true;
								}
								else if (_pageDescs[row, col].PageIdx > pageIdx)
								{
									passed = true;
								}
							}
					// search downwards
					passed = false;
					for (row = gueswork - 1; row >= 0 && !passed; --row)
						for (col = colCount - 1; col >= 0 && !passed; --col)
							if (_pageDescs[row, col] != null)
							{
								if (_pageDescs[row, col].PageIdx == pageIdx)
								{
									return true;
								}
								else if (_pageDescs[row, col].PageIdx < pageIdx)
								{
									passed = true;
								}
							}
				}
			}
			row = col = -1;
			return false;
		}

		private PageDesc _pageDescByPageIdx(int pageIdx)
		{
			int r, c;
			if (_pageDescByPageIdx(pageIdx, out r, out c))
			{
				return _pageDescs[r, c];
			}
			return null;
		}

		/// <summary>
		/// Unlike _pageDescByPageIdx, this only looks at rows _visibleRowIdx through _visibleRowIdx
		/// + _visibleRowCount - 1.
		/// </summary>
		private PageDesc _pageDescOfVisiblePage(int pageIdx)
		{
			// only the visible region of _pageDescs is searched
			for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; row++)
				for (int col = 0; col < _pageDescs.GetLength(1); col++)
					if (_pageDescs[row, col] != null)
					{
						if (_pageDescs[row, col].PageIdx == pageIdx)
						{
							return _pageDescs[row, col];
						}
					}
			return null;
		}

		/// <summary>
		/// Map the specified client area point to the coordinates within the page,
		/// taking the zoom factor in account.
		/// </summary>
		private PointF _clientToPageView(PointF p)
		{
			p.X = p.X - this.PreviewRectangle.X;
			p.Y = p.Y - this.PreviewRectangle.Y;
			p.X = (float)(p.X / this.ZoomFactor - _scrollPosition.X - _pagesOffset.X);
			p.Y = (float)(p.Y / this.ZoomFactor - _scrollPosition.Y - _pagesOffset.Y);
			return p;
		}

		private Point _clientToPageView(Point p)
		{
			return Point.Round(_clientToPageView(new PointF(p.X, p.Y)));
		}

		/// <summary>
		/// Map the specified point within the page, taking the zoom factor in account,
		/// to the client area.
		/// </summary>
		private Point _pageViewToClient(PointF pv)
		{
			Point p = Point.Empty;
			p.X = (int)Math.Round((double)(this.ZoomFactor * (pv.X + _pagesOffset.X + _scrollPosition.X)));
			p.Y = (int)Math.Round((double)(this.ZoomFactor * (pv.Y + _pagesOffset.Y + _scrollPosition.Y)));
			p.X = p.X + this.PreviewRectangle.X;
			p.Y = p.Y + this.PreviewRectangle.Y;
			return p;
		}

		/// <summary>
		/// Maps both corners separately, so the resulting rectangle size follows pixel rounding
		/// instead of scaling the size directly.
		/// </summary>
		private Rectangle _pageViewToClient(RectangleF rv)
		{
			Point p1 = _pageViewToClient(rv.Location);
			Point p2 = _pageViewToClient(new PointF(rv.Right, rv.Bottom));
			return Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// Returns true with the cell whose PreviewRect contains the point. Otherwise it returns
		/// false with the last visible page whose top lies above the point; this is row 0, col -1
		/// if there is none. After each row, the scan stops once the point lies above colTopMargin,
		/// which is the minimum of 0 and the tops of that row's pages after the first column.
		/// </summary>
		private bool _pageDescByClientCoords(Point clientPt, out int row, out int col)
		{
			row = col = -1;
			if (_pageDescs.GetLength(0) == 0 || _pageDescs.GetLength(1) == 0)
			{
				return false;
			}
			// map to the transformed coordinates (inside the page)
			clientPt = this._clientToPageView(clientPt);
			int lastRow = 0;
			int lastCol = -1;
			int colTopMargin = 0;

			// only the visible region of _pageDescs is searched
			int from = _visibleRowIdx;
			int to = _visibleRowCount;

			for (row = from; row < from + to; row++)
			{
				for (col = 0; col < _pageDescs.GetLength(1); col++)
				{
					PageDesc pd = this._pageDescs[row, col];
					if (pd != null)
					{
						if (pd.PreviewRect.Contains(clientPt))
						{
							return true;
						}
						if (clientPt.Y > pd.PreviewRect.Y)
						{
							lastRow = row;
							lastCol = col;
						}
						colTopMargin = (col == 0) ? colTopMargin : (int)Math.Min(colTopMargin, pd.PreviewRect.Y);
					}
				}
				if (clientPt.Y < colTopMargin)
				{
					break;
				}
				colTopMargin = 0;
			}
			row = lastRow;
			col = lastCol;
			return false;
		}

		/// <summary>
		/// Maps a point in document units on the page pd to client pixels. It scales by the page's
		/// own PageZoom, adds the page's PreviewRect origin, LocInPreview, scroll position and
		/// _pagesOffset, then applies ZoomFactor and the PreviewRectangle origin.
		/// </summary>
		private PointF _documentToClient(PageDesc pd, PointF ptPage)
		{
			ptPage.X = (float)(ptPage.X * pd.PageZoom);
			ptPage.Y = (float)(ptPage.Y * pd.PageZoom);

			ptPage.X += pd.PreviewRect.X;
			ptPage.Y += pd.PreviewRect.Y;
			ptPage.X += (float)pd.LocInPreview.X;
			ptPage.Y += (float)pd.LocInPreview.Y;
			ptPage.X += (float)(_scrollPosition.X) + this._pagesOffset.X;
			ptPage.Y += (float)(_scrollPosition.Y) + this._pagesOffset.Y;

			return new PointF((float)(ptPage.X * ZoomFactor) + this.PreviewRectangle.X, (float)(ptPage.Y * ZoomFactor) + this.PreviewRectangle.Y);
		}

		/// <summary>
		/// Returns the percentage of the page's PreviewRect that lies inside the unzoomed, scrolled
		/// viewport, rounded to 2 decimals. For example, a 100x200 page with a visible 100x50 part
		/// gives 25. Pages that are not showable, and a null pd, give 0, and so does an empty
		/// intersection.
		/// </summary>
		private double _getPageVisibility(PageDesc pd)
		{
			if (pd == null || !_isPageShowable(pd.PageIdx))
			{
				return 0;
			}
			RectangleF r = DrawingUtil.ZoomRect(new RectangleF(PointF.Empty, this.PreviewRectangle.Size), 1 / this.ZoomFactor);
			r.Offset((float)-_scrollPosition.X, (float)-_scrollPosition.Y);
			r.Intersect(pd.PreviewRect);
			var rv = Math.Round(r.Width * r.Height * 100 / (pd.PreviewRect.Width * pd.PreviewRect.Height), 2);
			return rv;
		}

		/// <summary>
		/// Total height of the showable rows, without PagesOffset.Y.
		/// </summary>
		private void _calcShowableRowsTopHeight(out int top, out int height)
		{
			if (this.Continuous)
			{
				top = 0;
				height = this._maxSize.Height;
				return;
			}
			int from, n;
			this._getNonContShowableRows(out from, out n);
			int cc = _pageDescs.GetLength(1);
			top = int.MaxValue;
			height = 0;
			if (from != -1)
			{
				for (int i = from; i < from + n; i++)
				{
					int rowhgt = 0;
					for (int j = 0; j < cc; j++)
						if (_pageDescs[i, j] != null)
						{
							top = (int)Math.Min(top, _pageDescs[i, j].PreviewRect.Y);
							rowhgt = (int)Math.Max(rowhgt, _pageDescs[i, j].PreviewRect.Height);
						}
					height += rowhgt;
				}
				top += this._pagesOffset.Y;
			}
		}

		/// <summary>
		/// Derives the zoom from _zoomMode. ActualSize gives 1 and Custom keeps the current value.
		/// The fit modes need page descriptors, so they are built first if _maxSize is still empty
		/// and no layout is running.
		/// </summary>
		private void _updateZoomFactor()
		{
			double zoom = this.ZoomFactor;
			float textShift = 0;
			switch (this._zoomMode)
			{
				case ZoomModeEnum.ActualSize:
					zoom = 1.0;
					break;
				case ZoomModeEnum.PageWidth:
				case ZoomModeEnum.WholePage:
				case ZoomModeEnum.TextWidth:
					if (this._maxSize.IsEmpty && _inPageLayout == 0)
					{
						this._updatePageDescs();
					}
					if (this.Pages.Count == 0)
					{
						break;
					}
					if (this.StartPageIdx >= 0 || this.StartPageIdx < this.Pages.Count)
					{
						// TextWidth fits the printable width plus 2% on each side. For example,
						// with a preview 800 wide and text 600 wide, the padding is 12 and zoom =
						// 800 / 624 ≈ 1.282. textShift then moves left by 12 so the padding shows
						// on the left.
						if (this._zoomMode == ZoomModeEnum.TextWidth && !this._hidingVertMargins)
						{
							float textWidth = _findTextWidth(out textShift);

							// adjust the text width to allow for text off by a little
							float adjustWidth = textWidth * .02F;

							// set to fit text
							zoom = (double)this.PreviewRectangle.Width / (double)(textWidth + (adjustWidth * 2));
							textShift -= adjustWidth;
						}
						else
						{
							zoom = (double)this.PreviewRectangle.Width / (double)this._maxSize.Width;
							// WholePage also fits the height: two side paddings, the gaps between
							// Rows rows, and the page height times the number of rows. The smaller
							// of the width and height zooms wins.
							if (this._zoomMode == ZoomModeEnum.WholePage)
							{
								double h = this.SidesPadding.Height * 2 + (Continuous ? 0 : this.PagesPaddingCurr.Height * (Rows - 1));
								PageDesc pd = _pageDescByPageIdx(StartPageIdx);
								if (pd != null)
								{
									h += pd.PreviewRect.Height * (Continuous ? 1 : Rows);
								}
								zoom = Math.Min(zoom, this.PreviewRectangle.Height / h);
							}
						}
					}
					break;
				case ZoomModeEnum.Custom:
				default:
					break;
			}
			// The zoom is reassigned only when it differs at 3 decimals. _inPageLayout is raised
			// around the assignment, so code that checks it, such as
			// _printOptions_PropertyChanged, does not start a nested relayout.
			if (Math.Round(zoom - this.ZoomFactor, 3) != 0)
			{
				_inPageLayout++;
				this.ZoomFactor = zoom;
				_inPageLayout--;
			}
			// adjust the horizontal scroll offset (with text width mode)
			if (textShift != 0)
			{
				_setScrollSize(true);
				this._calcPagesOffset();
				this._updateScrollPosition(-textShift, _scrollPosition.Y, true);
			}
		}

		/// <summary>
		/// Runs in order because each step depends on the one before: the descriptors give
		/// _maxSize, zoom uses _maxSize, the offset uses zoom, and the scroll sizes use both.
		/// </summary>
		private void _updatePreviewLayout(bool updatePageDescs, bool append)
		{
			if (updatePageDescs)
			{
				this._updatePageDescs(append);
			}
			double prevZoom = this.ZoomFactor;
			this._updateZoomFactor();
			this._calcPagesOffset();
			this._adjustVertScrollPos();
			bool zoomChanged = prevZoom != ZoomFactor;
			this._setScrollSize(zoomChanged);
			if (!zoomChanged)
			{
				// override changes in vertical scroll made by _updatePageDescs():
				// keep the position unchanged
				this._updateScrollPosition(this._scrollPosition.X, this._scrollPosition.Y, true);
			}
			this.Invalidate();
		}

		private void _updatePreviewLayout()
		{
			this._updatePreviewLayout(true, false);
		}

		/// <summary>
		/// Invalidates only when the single page was updated in place and its row lies in the
		/// visible window. If the in-place update fails, the whole layout is rebuilt.
		/// </summary>
		private void _updateSinglePagePreview(int pageIdx)
		{
			if (this._updateSinglePageDesc(pageIdx))
			{
				int row, col;
				if (this._pageDescByPageIdx(pageIdx, out row, out col) && row >= this._visibleRowIdx && row < this._visibleRowIdx + this._visibleRowCount)
				{
					this.Invalidate();
				}
			}
			else
			{
				this._updatePreviewLayout(true, false);
			}
		}

		/// <summary>
		/// For each column, takes the first page found in the visible rows. left comes from the
		/// lowest such column (page left plus its left margin), and right from the highest (scaled
		/// page width minus its right margin). offset receives left. With no pages, both the width
		/// and offset are 0.
		/// </summary>
		private float _findTextWidth(out float offset)
		{
			bool[] eval = new bool[Cols];
			// initial values
			float left = 0;
			float right = 0;
			int mincol = int.MaxValue;
			int maxcol = int.MinValue;

			for (int rv = this._visibleRowIdx; rv < this._visibleRowIdx + this._visibleRowCount; rv++)
				for (int c = 0; c < this.Cols; c++)
				{
					if (!eval[c])
					{
						if (_pageDescs[rv, c] != null)
						{
							eval[c] = true;

							PageDesc pd = _pageDescs[rv, c];
							if (mincol > c)
							{
								left = pd.PreviewRect.Left + pd.LocInPreview.X + pd.Margins.Left;
								mincol = c;
							}
							if (maxcol < c)
							{
								right = (float)(pd.PreviewRect.Left + pd.LocInPreview.X + pd.PageSize.Width * pd.PageZoom - pd.Margins.Right);
								maxcol = c;
							}
						}
					}
				}
			offset = left;
			return right - left;
		}

		private bool _hidingHorzMargins
		{
			get { return (_hideMarginsState & HideMarginsFlags.Horizontal) != 0; }
		}

		private bool _hidingVertMargins
		{
			get { return (_hideMarginsState & HideMarginsFlags.Vertical) != 0; }
		}

		/// <summary>
		/// A mouse operation in progress decides the cursor; otherwise the mouse mode does. For a
		/// pan with no direction yet, the marker shows the axes that can scroll. If neither
		/// scrollbar is enabled, the cursor is left as it is.
		/// </summary>
		private void _setCursor()
		{
			bool set = false;
			switch (_mouseOpInProgress)
			{
				case MouseOpEnum.Pan:
					switch (_panWorldDir)
					{
						case WorldDirectionFlags.None:
							if (_hscrollbar.Enabled && _vscrollbar.Enabled)
							{
								this.Cursor = _cursors.PanMarker;
							}
							else if (_hscrollbar.Enabled)
							{
								this.Cursor = _cursors.PanMarkerEW;
							}
							else if (_vscrollbar.Enabled)
							{
								this.Cursor = _cursors.PanMarkerNS;
							}
							break;
						case WorldDirectionFlags.North:
							this.Cursor = _cursors.PanMarkerN;
							break;
						case WorldDirectionFlags.NorthEast:
							this.Cursor = _cursors.PanMarkerNE;
							break;
						case WorldDirectionFlags.East:
							this.Cursor = _cursors.PanMarkerE;
							break;
						case WorldDirectionFlags.SouthEast:
							this.Cursor = _cursors.PanMarkerSE;
							break;
						case WorldDirectionFlags.South:
							this.Cursor = _cursors.PanMarkerS;
							break;
						case WorldDirectionFlags.SouthWest:
							this.Cursor = _cursors.PanMarkerSW;
							break;
						case WorldDirectionFlags.West:
							this.Cursor = _cursors.PanMarkerW;
							break;
						case WorldDirectionFlags.NorthWest:
							this.Cursor = _cursors.PanMarkerNW;
							break;
					}
					set = true;
					break;
				case MouseOpEnum.Drag:
					this.Cursor = _cursors.HandGrab;
					set = true;
					break;
			}
			if (!set)
			{
				switch (_mouseMode)
				{
					case MouseModeEnum.Hand:
						this.Cursor = _cursors.HandHover;
						break;
					case MouseModeEnum.Select:
						this.Cursor = Cursors.IBeam;
						break;
					case MouseModeEnum.Zoom:
						this.Cursor = _cursors.ZoomIn;
						break;
					case MouseModeEnum.ZoomOut:
						this.Cursor = _cursors.ZoomOut;
						break;
					default:
						this.Cursor = Cursors.Default;
						break;
				}
			}
		}

		/// <summary>
		/// Does nothing while busy. The LayoutSection groups the zoom and the scroll under the
		/// ZoomFactor history action.
		/// </summary>
		private void _zoomToRect(Rectangle zr, bool zoomIn)
		{
			if (BusyInternal)
			{
				return;
			}
			using (new FenleVelPane.LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
			{
				Rectangle clientRect = this.PreviewRectangle;
				double currZoom = this.ZoomFactor;

				// This is the rectangle center relative to the preview center, converted to page
				// units without the centering offset.
				double centerX = zr.X + zr.Width / 2 - clientRect.X - clientRect.Width / 2;
				double centerY = zr.Y + zr.Height / 2 - clientRect.Y - clientRect.Height / 2;
				centerX /= this.ZoomFactor;
				centerY /= this.ZoomFactor;
				centerX -= _pagesOffset.X;
				centerY -= _pagesOffset.Y;

				this.ZoomMode = ZoomModeEnum.Custom;
				// Zooming in scales by the smaller fit ratio. For example, a client area of
				// 800x600 and a rectangle of 200x100 give min(4, 6) = 4. A click with no area
				// moves to the next zoom step. Zooming out divides by the same ratio, or by 1.2
				// for a click.
				if (zoomIn)
				{
					if (zr.Width == 0 || zr.Height == 0)
					{
						this.ZoomFactor = _nextZoomFactor(zoomIn);
					}
					else
					{
						this.ZoomFactor *= Math.Min((double)Math.Abs(clientRect.Width) / (double)Math.Abs(zr.Width),
							(double)Math.Abs(clientRect.Height) / (double)Math.Abs(zr.Height));
					}
				}
				else
				{
					if (zr.Width == 0 || zr.Height == 0)
					{
						this.ZoomFactor /= 1.2;
					}
					else
					{
						this.ZoomFactor /= Math.Min((double)Math.Abs(clientRect.Width) / (double)Math.Abs(zr.Width),
							(double)Math.Abs(clientRect.Height) / (double)Math.Abs(zr.Height));
					}
				}

				// Corrects the center for the changed viewport size in page units, so the selected
				// area ends up centered after the scroll.
				centerX += (int)Math.Round((clientRect.Width * (this.ZoomFactor / currZoom) - clientRect.Width) / 2 / this.ZoomFactor);
				centerY += (int)Math.Round((clientRect.Height * (this.ZoomFactor / currZoom) - clientRect.Height) / 2 / this.ZoomFactor);

				this._updateScrollPosition(-centerX, -centerY, false);
			}
		}

		/// <summary>
		/// Clears _mouseOpInProgress before cleanup, so re-entrant calls see no operation and
		/// return false. When not cancelled, a zoom rectangle is applied and a margin drop is kept.
		/// </summary>
		private bool _finishMouseOp(bool cancel)
		{
			if (_mouseOpInProgress == MouseOpEnum.None)
			{
				return false;
			}
			MouseOpEnum opOld = _mouseOpInProgress;
			_mouseOpInProgress = MouseOpEnum.None;
			MarginIndexEnum iMarginDrop = MarginIndexEnum.None;
			float marginValueDrop = 0f;

			_mouseTimer.Stop();
			switch (opOld)
			{
				case MouseOpEnum.Drag:
					this.UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Pan:
					this.Invalidate(_panMarkerRect);
					_panMarkerRect = Rectangle.Empty;
					this.UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Select:
					_selection.Stop();
					this.UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.ZoomIn:
				case MouseOpEnum.ZoomOut:
					{
						_drawZoomRect(RubberDrawOp.End);
						if (!cancel)
						{
							Rectangle zr = DrawingUtil.RectFromCorners(_mouseOpStartPos, _mouseOpCurrPos);
							this._zoomToRect(zr, opOld == MouseOpEnum.ZoomIn);
						}
					}
					break;
				case MouseOpEnum.MarginResize:
					_drawMarginResizeLine(RubberDrawOp.End);

					if (!cancel)
					{
						iMarginDrop = _marginResizer.MarginIndex;
						marginValueDrop = _marginResizer.MarginValue;
					}
					_marginResizer = null;
					break;
			}

			// Pan direction, anchor points and alt mode are reset before the cursor is recomputed.
			// The margin change is applied last, and only when not busy.
			_panWorldDir = WorldDirectionFlags.None;
			this._mouseOpStartPos = this._mouseOpCurrPos = Point.Empty;
			this._mouseOpAltMode = false;
			this._setCursor();

			if (!this.BusyInternal && iMarginDrop != MarginIndexEnum.None)
			{
				this._setPageMargin(iMarginDrop, marginValueDrop);
			}
			return true;
		}

		/// <summary>
		/// _mouseTimerBlock stops re-entry while one tick is still running. Outside design mode,
		/// losing focus cancels the operation in progress.
		/// </summary>
		private void _mouseTimer_Tick(object sender, EventArgs e)
		{
			if (_mouseTimerBlock)
			{
				return;
			}
			_mouseTimerBlock = true;

			if (!this.Focused && !this.DesignMode)
			{
				_finishMouseOp(true);
			}
			else
			{
				int scrollX = 0;
				int scrollY = 0;
				PointF prevScrollPos;
				WorldDirectionFlags dirOld;
				switch (_mouseOpInProgress)
				{
					case MouseOpEnum.None:
						break;
					case MouseOpEnum.Pan:
						dirOld = _panWorldDir;
						_panWorldDir = WorldDirectionFlags.None;
						// The pan speed is half the distance from the anchor, with a dead zone of
						// c_mouseMarkerRadius around it. For example, moving 40 pixels right of
						// the anchor and beyond the radius scrolls by 20 each tick and adds East
						// to the direction.
						if (this._vscrollbar.Enabled)
						{
							scrollY = (_mouseOpCurrPos.Y - _mouseOpStartPos.Y) / 2;
							if (_mouseOpCurrPos.Y < (this._mouseOpStartPos.Y - c_mouseMarkerRadius))
							{
								this._panWorldDir = WorldDirectionFlags.North;
							}
							else if (_mouseOpCurrPos.Y > (this._mouseOpStartPos.Y + c_mouseMarkerRadius))
							{
								this._panWorldDir = WorldDirectionFlags.South;
							}
							else
							{
								scrollY = 0;
							}
						}
						if (this._hscrollbar.Enabled)
						{
							scrollX = (_mouseOpCurrPos.X - _mouseOpStartPos.X) / 2;
							if (_mouseOpCurrPos.X < (this._mouseOpStartPos.X - c_mouseMarkerRadius))
							{
								this._panWorldDir |= WorldDirectionFlags.West;
							}
							else if (_mouseOpCurrPos.X > (this._mouseOpStartPos.X + c_mouseMarkerRadius))
							{
								this._panWorldDir |= WorldDirectionFlags.East;
							}
							else
							{
								scrollX = 0;
							}
						}
						if (_panWorldDir != dirOld)
						{
							_setCursor();
						}

						_scroll(scrollX, scrollY, true);
						_drawPanMarker();
						break;
					// While selecting, the view auto-scrolls when the mouse leaves the area and
					// the selection follows the pointer.
					case MouseOpEnum.Select:
						this._scrollToOutsideMouse(_mouseOpCurrPos, true);
						this._extendSelectionToPoint(_mouseOpCurrPos);
						break;
					case MouseOpEnum.ZoomIn:
					case MouseOpEnum.ZoomOut:
						// The rubber rectangle is erased before the auto-scroll. Its start point
						// is then shifted by the scrolled pixels, so it stays anchored to the same
						// content before it is redrawn.
						this._drawZoomRect(RubberDrawOp.Erase);
						prevScrollPos = this._scrollPosition;
						this._scrollToOutsideMouse(_mouseOpCurrPos, false);
						scrollX = (int)Math.Round((this._scrollPosition.X - prevScrollPos.X) * this.ZoomFactor);
						scrollY = (int)Math.Round((this._scrollPosition.Y - prevScrollPos.Y) * this.ZoomFactor);
						this._mouseOpStartPos.Offset(scrollX, scrollY);
						this._drawZoomRect(RubberDrawOp.Draw);
						break;
					case MouseOpEnum.MarginResize:
						this._drawMarginResizeLine(RubberDrawOp.Erase);
						prevScrollPos = this._scrollPosition;
						Point p;
						// Only the axis being resized follows the mouse; the other coordinate is
						// pinned to the preview edge so that axis does not scroll. The resizer is
						// shifted by whichever scroll delta is nonzero.
						if (this._marginResizer.TopBottom)
						{
							p = new Point(this.PreviewRectangle.X, this._mouseOpCurrPos.Y);
						}
						else
						{
							p = new Point(this._mouseOpCurrPos.X, this.PreviewRectangle.Y);
						}
						this._scrollToOutsideMouse(p, false);
						scrollX = (int)Math.Round((this._scrollPosition.X - prevScrollPos.X) * this.ZoomFactor);
						scrollY = (int)Math.Round((this._scrollPosition.Y - prevScrollPos.Y) * this.ZoomFactor);
						this._mouseOpStartPos.Offset(scrollX, scrollY);
						this._marginResizer.Offset(scrollX == 0 ? scrollY : scrollX);
						this._mouseOpAltMode = (Control.ModifierKeys == Keys.Alt);
						this._drawMarginResizeLine(RubberDrawOp.Draw);
						break;
				}
			}
			_mouseTimerBlock = false;
		}

		/// <summary>
		/// The 6-pixel hit threshold is converted to page units and truncated, so zoom 2 gives 3.
		/// Each gap band narrower than this is widened around its center. If a visible row, or any
		/// column, has no page at all, the result is None.
		/// </summary>
		private HideMarginsFlags _testClientPointInGap(Point p, HideMarginsFlags test)
		{
			int gapThresh = (int)(6 / this.ZoomFactor);
			HideMarginsFlags rv = HideMarginsFlags.None;

			if (!this.PreviewRectangle.Contains(p))
			{
				return rv;
			}
			// map to the transformed coordinates (inside the page)
			p = this._clientToPageView(p);

			// only the visible region of _pageDescs is searched
			int rvOverlap = Math.Min(_visibleRowIdx + _visibleRowCount, _pageDescs.GetLength(0));

			// Horizontal gaps are the bands above each visible row, starting from the previous
			// row's bottom. After the last visible row, an unbounded band below is added. Each
			// band spans the full width plus both offsets.
			if ((test & HideMarginsFlags.Horizontal) != 0)
			{
				float top = _visibleRowIdx == 0 ? -this._pagesOffset.Y : 0;
				for (int row = _visibleRowIdx; row < rvOverlap; row++)
				{
					PageDesc row0 = null;
					for (int c = 0; c < _pageDescs.GetLength(1); c++)
					{
						row0 = _pageDescs[row, c];
						if (row0 != null)
						{
							break;
						}
					}
					if (row0 == null)
					{
						return HideMarginsFlags.None;
					}

					RectangleF gapRowNs = new RectangleF(-this._pagesOffset.X, top, this._maxSize.Width + this._pagesOffset.X * 2, row0.PreviewRect.Top - top);
					if (gapRowNs.Height < gapThresh)
					{
						// increase the area if too small
						gapRowNs.Inflate(0, gapThresh / 2);
					}
					if (gapRowNs.Contains(p))
					{
						rv |= HideMarginsFlags.Horizontal;
						break;
					}
					top = row0.PreviewRect.Bottom;
					if (row + 1 == rvOverlap)
					{
						gapRowNs = new RectangleF(-this._pagesOffset.X, row0.PreviewRect.Bottom, this._maxSize.Width + this._pagesOffset.X * 2, 1073741824f);
						if (gapRowNs.Height < gapThresh)
						{
							// increase the area if too small
							gapRowNs.Inflate(0, gapThresh / 2);
						}
						if (gapRowNs.Contains(p))
						{
							rv |= HideMarginsFlags.Horizontal;
							break;
						}
					}
				}
			}
			// Vertical gaps are the bands to the left of each column's first page. After the last
			// column, an unbounded band to the right is added.
			if ((test & HideMarginsFlags.Vertical) != 0)
			{
				int top = _visibleRowIdx == 0 ? this._pagesOffset.Y : 0;
				float left = -this._pagesOffset.X;
				for (int c = 0; c < _pageDescs.GetLength(1); c++)
				{
					PageDesc col0 = null;
					for (int row = 0; row < _pageDescs.GetLength(0); row++)
					{
						col0 = _pageDescs[row, c];
						if (col0 != null)
						{
							break;
						}
					}
					if (col0 == null)
					{
						return HideMarginsFlags.None;
					}

					RectangleF gapColEw = new RectangleF(left, -top, col0.PreviewRect.Left - left, this._maxSize.Height + top * 2);
					if (gapColEw.Width < gapThresh)
					{
						// increase the area if too small
						gapColEw.Inflate(gapThresh / 2, 0);
					}
					if (gapColEw.Contains(p))
					{
						rv |= HideMarginsFlags.Vertical;
						break;
					}
					left = col0.PreviewRect.Right;
					if (c + 1 == _pageDescs.GetLength(1))
					{
						gapColEw = new RectangleF(col0.PreviewRect.Right, -top, 1073741824f, this._maxSize.Height + top * 2);
						if (gapColEw.Width < gapThresh)
						{
							// increase the area if too small
							gapColEw.Inflate(gapThresh / 2, 0);
						}
						if (gapColEw.Contains(p))
						{
							rv |= HideMarginsFlags.Vertical;
							break;
						}
					}
				}
			}
			return rv;
		}

		private void _drawZoomRect(RubberDrawOp rdo)
		{
			Point p1 = this.PointToScreen(this._mouseOpStartPos);
			Point p2 = this.PointToScreen(this._mouseOpCurrPos);


			// In reversible mode, the corners are normalized and the four edges are clipped to the
			// preview and XOR-drawn. Drawing the same rectangle again erases it, so every
			// RubberDrawOp does the same thing here.
			if (_useReversibleDraw)
			{
				if (p1.X > p2.X)
				{
					int tmp = p1.X;
					p1.X = p2.X;
					p2.X = tmp;
				}
				if (p1.Y > p2.Y)
				{
					int tmp = p1.Y;
					p1.Y = p2.Y;
					p2.Y = tmp;
				}

				Rectangle v1 = new Rectangle(p1.X, p1.Y, p2.X - p1.X, 0);
				Rectangle v2 = new Rectangle(p2.X, p1.Y, 0, p2.Y - p1.Y);
				Rectangle v3 = new Rectangle(p1.X, p1.Y, 0, p2.Y - p1.Y);
				Rectangle v4 = new Rectangle(p1.X, p2.Y, p2.X - p1.X, 0);

				Rectangle clientRect = this.RectangleToScreen(this.PreviewRectangle);
				v1.Intersect(clientRect);
				v2.Intersect(clientRect);
				v3.Intersect(clientRect);
				v4.Intersect(clientRect);

				ControlPaint.DrawReversibleLine(v1.Location, new Point(v1.Right, v1.Y), c_invertColor);
				ControlPaint.DrawReversibleLine(v2.Location, new Point(v2.X, v2.Bottom), c_invertColor);
				ControlPaint.DrawReversibleLine(v3.Location, new Point(v3.X, v3.Bottom), c_invertColor);
				ControlPaint.DrawReversibleLine(v4.Location, new Point(v4.Right, v4.Y), c_invertColor);
			}
			else
			{
				// Otherwise a RubberPainter is created on the first Begin or Draw and disposed on
				// End. Erase does nothing in this branch.
				if (rdo == RubberDrawOp.Begin || rdo == RubberDrawOp.Draw)
				{
					if (_rubberPainter == null)
					{
						_rubberPainter = new Util.RubberPainter();
						_rubberPainter.DrawBegin(this.RectangleToScreen(this.PreviewRectangle));
					}
					_rubberPainter.DrawRectangle(p1, p2);
				}
				else if (rdo == RubberDrawOp.End)
				{
					if (_rubberPainter != null)
					{
						_rubberPainter.Dispose();
						_rubberPainter = null;
					}
				}
			}
		}

		/// <summary>
		/// The scan treats ZoomSteps as ascending: prev is the last step below the current zoom and
		/// next is the first step above it. Equal steps are skipped. For example, with steps 0.5,
		/// 1, 2 and zoom 1, it returns 0.5 or 2. With no step beyond the current zoom, the current
		/// zoom is returned.
		/// </summary>
		private double _nextZoomFactor(bool zoomIn)
		{
			if (this.ZoomSteps != null)
			{
				// get the current and surrounding zoom steps
				double curr = this.ZoomFactor;
				double prev = curr;
				double next = curr;
				foreach (float r in this.ZoomSteps)
				{
					double step = (double)r;
					if (curr > step)
					{
						prev = step;
						continue;
					}
					else if (curr < step)
					{
						next = step;
						break;
					}
				}

				if (!zoomIn)
				{
					return prev;
				}

				return next;
			}

			// Without steps, the zoom changes by 10% and is clamped to MinZoomFactor and
			// MaxZoomFactor.
			return Math.Min(Math.Max(ZoomFactor * (zoomIn ? 1.1 : 0.9), MinZoomFactor), MaxZoomFactor);
		}

		private void _historyOptions_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged("HistoryOptions");
		}

		#endregion

		#region PropertyChange handlers

		/// <summary>
		/// A layout already running rebuilds with the new options itself, so a nested rebuild is
		/// skipped.
		/// </summary>
		private void _printOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this._inPageLayout == 0)
			{
				this._updatePreviewLayout();
			}
		}

		#endregion
	}
}
