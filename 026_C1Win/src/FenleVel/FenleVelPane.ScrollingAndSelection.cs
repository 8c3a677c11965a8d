/*
 * Provides the scrolling, text-selection, ruler-area and theme parts of the preview pane, plus a
 * group of preview properties that mostly wrap private fields and raise PropertyChanged. Scroll
 * state lives in _scrollPosition, which is zero or negative and in unzoomed units; scrollbar
 * values are that position multiplied by ZoomFactor. In Continuous mode scrolling moves freely
 * over the whole layout; otherwise it is bounded by the currently showable rows and can jump to
 * other rows through _scrollRows. Every scroll path ends in _updateScrollPosition, which clamps
 * the position, syncs both scrollbars, recomputes the visible rows and start page, repaints and
 * records history. Selection changes compute the visible selected region before and after the
 * change and invalidate only their XOR.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using C1.FenleVel;
using C1.Win.C1Themes.Shared;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane: 
        Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged
		, IC1ThemeControl
	{
        #region Rulers

        private static readonly Color c_invertColor = Color.FromArgb(232, 232, 232);

        [Browsable(false)]
		public Rectangle VertRulerArea
		{
			get
			{
				if ((ShowRulers & ShowRulersFlags.Vertical) == 0)
				{
					return Rectangle.Empty;
				}
				// Vertical ruler strip: inset 4 pixels on each side of the tools-area width,
				// starting below the tools-area height and as tall as the preview; for a 30x25
				// tools area this gives Rectangle(4, 25, 22, PreviewRectangle.Height).
				return new Rectangle(4, _toolsArea.Height, _toolsArea.Width - 8, PreviewRectangle.Height);
			}
		}

		[Browsable(false)]
		public Rectangle HorzRulerArea
		{
			get
			{
				if ((ShowRulers & ShowRulersFlags.Horizontal) == 0)
				{
					return Rectangle.Empty;
				}
				// Horizontal counterpart: starts right of the tools area, inset 4 pixels top and
				// bottom within the tools-area height, as wide as the preview.
				return new Rectangle(_toolsArea.Width, 4, PreviewRectangle.Width, _toolsArea.Height - 8);
			}
		}
    #endregion
		[Browsable(false)]
		public bool PagesFitPaper
		{
			// Read by both margin-resizer factories, which return null unless this is true.
			get { return _pagesFitPaper; }
		}

		/// <summary>
		/// Gets <see cref="FenleVelPane"/>'s tooltip.
		/// </summary>
        [C1Description("FenleVelPane.ToolTip", "ToolTip used to display tooltips in the preview. Change this to customize the way preview tooltips look (e.g. change colors etc.).")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PreviewToolTip ToolTip
		{
			get { return _toolTip; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show tooltips.
		/// </summary>
        [C1Description("FenleVelPane.ShowToolTips", "Indicates whether to show tooltips.")]
		[C1Category("Preview")]
		[DefaultValue(true)]
		public bool ShowToolTips
		{
			get { return _toolTip.ShowToolTips; }
			// Raises PropertyChanged on every assignment, even when the value is unchanged.
			set
			{
				_toolTip.ShowToolTips = value;
				OnPropertyChanged("ShowToolTips");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should handle the common print preview keys.
		/// </summary>
		/// <remarks>
		/// When this property is set to <c>false</c> the <see cref="FenleVelPane"/> doesn't support build-in keyboard events handling.
		/// For example,
		/// if you press PageUp/PageDown on the <see cref="FenleVelPane"/>, the pane will have the focus and handle these
		/// pressed keys and switch pages correspondingly. With the <see cref="HandleKeyboard"/> property value set to
		/// <c>false</c>,
		/// the pane will have the focus even after you pressed PageUp/PageDown, and these keys will be just ignored.
		/// </remarks>
        [C1Description("FenleVelPane.HandleKeyboard", "Indicates whether the FenleVelPane should handle the common preview keys.")]
		[C1Category("Preview")]
		[DefaultValue(true)]
		public bool HandleKeyboard
		{
			get { return _handleKeyboard; }
			set
			{
				// Raises PropertyChanged only on an actual change.
				if (_handleKeyboard != value)
				{
					_handleKeyboard = value;
					OnPropertyChanged("HandleKeyboard");
				}
			}
		}


        #region Zoom steps

        /// <summary>
        /// Gets or sets the array of preset zoom factors.
        /// </summary>
        /// <value>
        /// An array of preset zoom factors.
        /// </value>
        [C1Description("FenleVelPane.ZoomSteps", "The array of preset zoom factors.")]
        [C1Category("Preview")]
        public float[] ZoomSteps
        {
            // Returns the stored array itself, so editing its elements changes the pane's steps
            // without raising PropertyChanged.
            get { return _zoomSteps; }
            set
            {
                // Keeps the caller's array reference as is; no copy is taken.
                _zoomSteps = value;
                OnPropertyChanged("ZoomSteps");
            }
        }
        /// <summary>
        /// Determines whether the <see cref="ZoomSteps"/> property
        /// should be persisted in code's initialization section (InitializeComponent method).
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="ZoomSteps"/> should be persisted in code's initialization section,
        /// <c>false</c> otherwise.
        /// </returns>
        protected internal bool ShouldSerializeZoomSteps()
        {
            // Serialization is needed as soon as length or any element differs from the defaults;
            // for example {0.5, 1, 2} has length 3 against 11 and returns true at once.
            if (_zoomSteps.Length != def_zoomSteps.Length) { return true; }
            for (int i = 0; i < _zoomSteps.Length; ++i)
            {
                if (_zoomSteps[i] != def_zoomSteps[i])
                {
                    return true;
                }
            }
            return false;
        }

        public void ResetZoomSteps()
        {
            // Clones the shared static defaults so later edits to ZoomSteps cannot alter
            // def_zoomSteps; unlike the setter, this raises no PropertyChanged.
            _zoomSteps = (float[])def_zoomSteps.Clone();
        }

        #endregion // Zoom steps

		/// <summary>
		/// Gets or sets the string that attached controls interpret as the current status string.
		/// </summary>
		/// <value>
		/// The current status string.
		/// </value>
		[C1Description("FenleVelPane.StatusText", "The string that is interpreted by attached controls as the current status string.")]
		[C1Category("Preview")]
		[DefaultValue("")]
		public string StatusText
		{
			get { return _statusText; }
			set
			{
				_statusText = value;
				OnPropertyChanged("StatusText");
			}
		}

		/// <summary>
		/// Gets a set of cursors used in the preview.
		/// </summary>
		/// <value>
		/// A set of cursors.
		/// </value>
		[C1Description("FenleVelPane.PreviewCursors", "The set of cursors used in the preview.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FenleVelCursors PreviewCursors
		{
			get { return _cursors; }
		}

        /// <summary>
        /// Gets the options controlling the behavior of export modules.
        /// </summary>
        [
        C1Description("FenleVelPane.ExportOptions", "Options controlling the behavior of export modules."),
        C1Category("Preview"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Browsable(true)
	]
        public ExportOptions ExportOptions
        {
            get { return _exportOptions; }
        }

        /// <summary>
        /// Determines whether the <see cref="ExportOptions"/> property
        /// should be persisted in code's initialization section (InitializeComponent method).
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="ExportOptions"/> should be persisted in code's initialization section,
        /// <c>false</c> otherwise.
        /// </returns>
        protected bool ShouldSerializeExportOptions()
        {
            return _exportOptions.ShouldSerialize();
        }

		/// <summary>
		/// Retrieves a reference to the <see cref="C1PrintPreviewControl"/> containing <see cref="FenleVelPane"/>,
		/// or <c>null</c> if the control isn't contained by C1PrintPreviewControl, or if this
		/// <see cref="C1PrintPreviewControl"/> isn't used for preview purposes.
		/// </summary>
        [C1Description("FenleVelPane.PrintPreviewControl", "The print preview control containing the current preview pane, or null.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1PrintPreviewControl PrintPreviewControl
		{
			// Looked up through Util.GetParentPreviewControl on every read; nothing is cached.
			get { return Util.GetParentPreviewControl(this); }
		}

		/// <summary>
		/// Gets a value indicating whether anything is selected in the current preview control.
		/// </summary>
		/// <value>
		/// <c>true</c> if anything is selected in the preview pane, otherwise <c>false</c>.
		/// </value>
        [C1Description("FenleVelPane.HasSelection", "Indicates whether anything is selected in the current preview pane.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasSelection
		{
			get { return !_selection.IsEmpty; }
		}

        /// <summary>
        /// Gets an object which determines compatibility with previous versions of FenleVelPane.
        /// </summary>
        /// <value>A <see cref="CompatibilityOptions"/> object.</value>
        [
        Browsable(true),
        C1Description("FenleVelPane.CompatibilityOptions", "The CompatibilityOptions object which determines compatibility with previous versions of FenleVelPane."),
        C1Category("Preview"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public CompatibilityOptions CompatibilityOptions
        {
            get { return _compatibilityOptions; }
        }

        /// <summary>
        /// Determines whether the <see cref="CompatibilityOptions"/> property
        /// should be persisted in code's initialization section (InitializeComponent method).
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="CompatibilityOptions"/> should be persisted in code's initialization section,
        /// <c>false</c> otherwise.
        /// </returns>
        protected bool ShouldSerializeCompatibilityOptions()
        {
            return _compatibilityOptions.ShouldSerialize();
        }

        /// <summary>
        /// Causes CompatibilityOptions to return to its default state.
        /// </summary>
        protected void ResetCompatibilityOptions()
        {
            _compatibilityOptions.Reset();
        }

        #region Private Methods

		private MarginResizer _makeVertMarginResizer(int y)
		{
			// Hit-tests a client y coordinate against the start page's top and bottom margin
			// lines, giving a resizer tied to the vertical page ruler. Null is returned when
			// horizontal margins are being hidden, no row is visible, zoom is under 0.05, the
			// horizontal ruler flag is off, pages don't fit paper, or the pane isn't Reflowable.
			if (_hidingHorzMargins || _visibleRowIdx == -1 || ZoomFactor < 0.05 || 
				(ShowRulers & ShowRulersFlags.Horizontal) == 0 || !PagesFitPaper || !Reflowable)
			{
				return null;
			}
			PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
			if (pd != null)
			{
				// A hit is any distance under 6 pixels: if the top margin maps to client y 120,
				// then y 125 hits and y 126 does not. Top is tested first, so when both lines are
				// that close, Top wins.
				if (Math.Abs(Point.Round(_documentToClient(pd, new PointF(0, pd.Margins.Top))).Y - y) < 6)
				{
					return new MarginResizer(pd, MarginIndexEnum.Top, VertPageRulerRectangle, ZoomFactor, 
						System.Globalization.RegionInfo.CurrentRegion.IsMetric);
				}
				// The bottom margin line lies at the page height minus the bottom margin, in
				// document units, before mapping to client coordinates.
				if (Math.Abs(Point.Round(_documentToClient(pd, new PointF(0, pd.PreviewRect.Height - pd.Margins.Bottom))).Y - y) < 6)
				{
					return new MarginResizer(pd, MarginIndexEnum.Bottom, VertPageRulerRectangle, ZoomFactor,
						System.Globalization.RegionInfo.CurrentRegion.IsMetric);
				}
			}
			return null;
		}
		
		private MarginResizer _makeHorzMarginResizer(int x)
		{
			// Horizontal counterpart: tests a client x against the left and right margin lines of
			// the start page for a resizer on the horizontal page ruler, under the same conditions
			// with the vertical ruler flag.
			if (_hidingVertMargins || _visibleRowIdx == -1 || ZoomFactor < 0.05 || 
				(ShowRulers & ShowRulersFlags.Vertical) == 0 || !PagesFitPaper || !Reflowable)
			{
				return null;
			}
			PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
			if (pd != null)
			{
				// Same 6-pixel tolerance as the vertical case, with Left taking priority over
				// Right.
				if (Math.Abs(Point.Round(_documentToClient(pd, new PointF(pd.Margins.Left, 0))).X - x) < 6)
				{
					return new MarginResizer(pd, MarginIndexEnum.Left, HorzPageRulerRectangle, ZoomFactor,
						System.Globalization.RegionInfo.CurrentRegion.IsMetric);
				}
				if (Math.Abs(Point.Round(_documentToClient(pd, new PointF(pd.PreviewRect.Width - pd.Margins.Right, 0))).X - x) < 6)
				{
					return new MarginResizer(pd, MarginIndexEnum.Right, HorzPageRulerRectangle, ZoomFactor,
						System.Globalization.RegionInfo.CurrentRegion.IsMetric);
				}
			}
			return null;
		}

		/// <summary>
		/// Adjust _scrollPosition if the last row is shown only partially.
		/// </summary>
		private void _adjustVertScrollPos()
		{
			// Only paged mode is adjusted; Continuous layouts are left alone.
			if (Continuous)
			{
				return;
			}
			int rowIdx, rowHeight;
			_calcShowableRowsTopHeight(out rowIdx, out rowHeight);
			if (rowHeight > 0)
			{
				// Spare vertical space in unzoomed units: a 600-pixel preview at zoom 1 with rows
				// 500 high leaves 100, so the position moves down by 50 to centre the rows.
				// _updateScrollPosition's clamps may reduce that move.
				double vscrollPos = PreviewRectangle.Height / ZoomFactor - rowHeight;
				if (vscrollPos > 0)
				{
					_updateScrollPosition(0, vscrollPos / 2, false);
				}
			}
		}

        private void _setScrollSize(bool adjustScrollPos)
        {
            Rectangle rect = PreviewRectangle;
            // Nothing is sized while the preview area is empty or collapsed.
            if (rect.Width <= 0 || rect.Height <= 0) { return; }
            if (Continuous || !RestrictScrollToPage)
            {
                // When scrolling spans the whole layout, the vertical range is the full layout
                // height zoomed: 2000 units at zoom 0.5 gives 1000.
                int vsize = (int)Math.Round(_maxSize.Height * ZoomFactor);
                s_setScrollSize(_vscrollbar, rect.Height, vsize, c_scrolly);
            }
            else
            {
                int rowIdx, rowH;
                // Restricted paged mode sizes the bar to the showable rows only, with side padding
                // added on top and bottom before zooming: rows 1100 high with padding 18 at zoom
                // 0.5 give (1100 + 36) * 0.5 = 568.
                _calcShowableRowsTopHeight(out rowIdx, out rowH);
                rowH += SidesPadding.Height * 2;
                rowH = (int)Math.Round(rowH * ZoomFactor);
                s_setScrollSize(_vscrollbar, rect.Height, rowH, c_scrolly);
            }
            int hsize = (int)Math.Round(_maxSize.Width * ZoomFactor);
            // Horizontal range always covers the full layout width, with a small step of 4 pixels.
            s_setScrollSize(_hscrollbar, rect.Width, hsize, 4);
            if (adjustScrollPos)
            {
                // Converts the scrollbar values back to unzoomed, negated units and applies them
                // as an absolute position, so it is re-clamped to the new range.
                _updateScrollPosition(-_hscrollbar.Value / ZoomFactor, -_vscrollbar.Value / ZoomFactor, true); // leave in the scrolling area
            }
        }

        /// <summary>
        /// Enables a scrollbar only when the content size (vsize) exceeds the viewport (size).
        /// LargeChange equals the viewport, so the thumb shows the visible fraction.
        /// </summary>
        private static void s_setScrollSize(ScrollBar sb, int size, int vsize, int schange)
        {
            sb.Minimum = 0;
            if (vsize - size > 0)
            {
                if (sb.Maximum != vsize)
                {
                    // Rescales the current value to keep the thumb at the same relative place:
                    // value 200 of maximum 1000 becomes 300 when the maximum grows to 1500.
                    // Setting Maximum before Value keeps the rescaled value within range.
                    int val = sb.Maximum > 0 ? (int)Math.Round((double)sb.Value * vsize / sb.Maximum) : 0;
                    sb.Maximum = vsize;
                    sb.Value = val;
                }
                sb.LargeChange = size;
                sb.SmallChange = schange;
                sb.Enabled = true;
            }
            else
            {
                // Content that fits is shown with a zeroed, disabled bar.
                sb.Maximum = 0;
                sb.Value = 0;
                sb.Enabled = false;
            }
        }

        private void _layoutScrollbars()
        {
            // The horizontal bar runs along the bottom from the right edge of the tools area to
            // the left edge of the vertical bar. The vertical bar runs down the right side from
            // below the tools area to the top of the horizontal bar.
            _hscrollbar.Location = new Point(_toolsArea.Width,
                Height - SystemInformation.HorizontalScrollBarHeight);
            _hscrollbar.Width = Width - SystemInformation.VerticalScrollBarWidth - _toolsArea.Width;
            _vscrollbar.Location = new Point(Width - SystemInformation.VerticalScrollBarWidth, _toolsArea.Height);
            _vscrollbar.Height = Height - SystemInformation.HorizontalScrollBarHeight - _toolsArea.Height;
        }

        private void _hscrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            // While the thumb is dragged, history is locked so the whole drag can be recorded as
            // one Scroll entry. Any other event type unlocks it.
            if (e.Type == ScrollEventType.ThumbTrack && !IsHistoryLocked)
            {
                LockHistory();
            }
            // The pixel delta is converted to unzoomed units; _scrollSimple negates it, so moving
            // the bar right makes _scrollPosition.X more negative.
            _scrollSimple((e.NewValue - e.OldValue) / ZoomFactor, 0);
            if (e.Type != ScrollEventType.ThumbTrack && IsHistoryLocked)
            {
                UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
            }
            // Writes the clamped position back into the event so the bar shows where the view
            // actually ended up.
            e.NewValue = (int)Math.Round(-_scrollPosition.X * ZoomFactor);
        }

        private void _vscrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            // True when the vertical bar maps directly to the whole layout, so its value can be
            // derived from _scrollPosition. This is also passed as allowRowChange, letting step
            // scrolls jump rows in unrestricted paged mode.
            bool convertVscrollPos = Continuous || !RestrictScrollToPage;
            switch (e.Type)
            {
                case ScrollEventType.First:
                    // int.MaxValue and int.MinValue are pushed to the top and bottom limits by the
                    // clamps in _updateScrollPosition, via the row jumps in _setScrollPosition.
                    _setScrollPosition(int.MaxValue, int.MaxValue);
                    break;
                case ScrollEventType.Last:
                    _setScrollPosition(int.MinValue, int.MinValue);
                    break;
                case ScrollEventType.LargeDecrement:
                    _scroll(0, -_vscrollbar.LargeChange / ZoomFactor, convertVscrollPos);
                    break;
                case ScrollEventType.LargeIncrement:
                    _scroll(0, _vscrollbar.LargeChange / ZoomFactor, convertVscrollPos);
                    break;
                case ScrollEventType.SmallDecrement:
                    _scroll(0, -_vscrollbar.SmallChange / ZoomFactor, convertVscrollPos);
                    break;
                case ScrollEventType.SmallIncrement:
                    _scroll(0, _vscrollbar.SmallChange / ZoomFactor, convertVscrollPos);
                    break;
                case ScrollEventType.ThumbPosition:
                    // Continuous or restricted layouts scroll by the drag delta; unrestricted
                    // paged mode instead jumps to the page chosen while tracking.
                    if (Continuous || RestrictScrollToPage)
                    {
                        _scroll(0, (e.NewValue - e.OldValue) / ZoomFactor, convertVscrollPos);
                    }
                    else
                    {
                        _scrollThumbPosition(e);
                    }
                    break;
                case ScrollEventType.ThumbTrack:
                    // Locks history on the first track event so a drag can be recorded as one
                    // Scroll entry.
                    if (!IsHistoryLocked)
                    {
                        LockHistory();
                    }
                    if (Continuous || RestrictScrollToPage)
                    {
                        _scroll(0, (e.NewValue - e.OldValue) / ZoomFactor, convertVscrollPos);
                    }
                    else
                    {
                        // Unrestricted paged mode only previews the target page in a tooltip
                        // during the drag; the view moves on ThumbPosition.
                        _scrollThumbTrack(e);
                    }
                    break;
                case ScrollEventType.EndScroll:
                    break;
            }
            if (e.Type != ScrollEventType.ThumbTrack && IsHistoryLocked)
            {
                UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
            }
            if (convertVscrollPos)
            {
                // In restricted paged mode the value is left alone, because _updateScrollPosition
                // has already set it relative to the showable rows.
                e.NewValue = (int)Math.Round(-_scrollPosition.Y * ZoomFactor);
            }
        }

        /// <summary>
        /// Processes <see cref="ScrollEventType.ThumbTrack"/>.
        /// Shows the ToolTip at a position which corresponds
        /// to a visible column nearest to the current scrolling position.
        /// </summary>
        /// <param name="se"></param>
        private void _scrollThumbTrack(ScrollEventArgs se)
        {
            // Rows are the first dimension of _pageDescs and columns the second; with no rows
            // there is nothing to map to.
            if (Continuous || se.ScrollOrientation != ScrollOrientation.VerticalScroll || _pageDescs.GetLength(0) == 0)
            {
                return;
            }

            // Measured once using the widest likely text, the page count shown against itself, and
            // cached so the tooltip stays put while the numbers change.
            if (_scrollingToolTipWidth == 0)
            {
                string text = string.Format(Strings.PreviewPane.ScrollPageOfPagesFmt, Pages.Count, Pages.Count);
                _scrollingToolTipWidth = _toolTip.FindSize(text).Width;
            }

            // Downward drags use the thumb's bottom edge (NewValue + LargeChange) and upward drags
            // its top edge; an unchanged value keeps OldValue.
            double value = se.OldValue;
            if (se.NewValue > se.OldValue)
            {
                value = se.NewValue + _vscrollbar.LargeChange;
            }
            else if (se.NewValue < se.OldValue)
            {
                value = se.NewValue;
            }

            // Maps the value proportionally onto rows: 10 rows, maximum 5000, a downward move to
            // 1800 with LargeChange 600 gives 10 * 2400 / 5000 = 4.8, rounded to row 5, then
            // clamped to 0..9.
            int rowIdx = (int)Math.Round(_pageDescs.GetLength(0) * value / _vscrollbar.Maximum);
            rowIdx = Math.Max(0, Math.Min(_pageDescs.GetLength(0) - 1, rowIdx));

            int colIdx = -1;
            // The first non-null column of the row is taken; a row with no pages leaves colIdx
            // equal to the column count.
            for (colIdx = 0; colIdx < _pageDescs.GetLength(1); ++colIdx)
            {
                if (_pageDescs[rowIdx, colIdx] != null)
                {
                    break;
                }
            }
            // With an empty row no tooltip is shown and _scrollingToPageIdx keeps its previous
            // value.
            if (rowIdx >= 0 && colIdx >= 0 && colIdx < _pageDescs.GetLength(1))
            {
                // Remembered for _scrollThumbPosition, which scrolls to this page when the drag
                // ends.
                _scrollingToPageIdx = _pageDescs[rowIdx, colIdx].PageIdx;
                string text = string.Format(Strings.PreviewPane.ScrollPageOfPagesFmt, _scrollingToPageIdx + 1, Pages.Count);
                _toolTip.Show(text, this,
                    Width - _scrollingToolTipWidth - SystemInformation.VerticalScrollBarWidth, Height / 2);
            }
            Invalidate();
        }

        /// <summary>
        /// Processes <see cref="ScrollEventType.ThumbPosition"/>.
        /// Quits showing ToolTip and goes to the last hovered row.
        /// </summary>
        /// <param name="se"></param>
        private void _scrollThumbPosition(ScrollEventArgs se)
        {
            _toolTip.Hide(this);
            // Jumps to the page recorded during tracking; if that index has no descriptor, the
            // view does not move.
            PageDesc pd = _pageDescByPageIdx(_scrollingToPageIdx);
            if (pd != null)
            {
                _vscrollToPage(pd);
            }
        }

        /// <summary>
        /// Scroll (set _scrollPosition).
        /// </summary>
        /// <param name="pd"></param>
        private void _vscrollToPage(PageDesc pd)
        {
            // Makes the page the start page before positioning the view on it.
            _setStartPageIdx(pd.PageIdx);
            // Places the page's top at the view top, leaving the smaller of side and current page
            // padding above it: page top 1000, offset 0, paddings 18 and 14 give y = -986. X is
            // kept, and absolute mode clamps the result.
            _updateScrollPosition(_scrollPosition.X, -pd.PreviewRect.Y - _pagesOffset.Y + Math.Min(SidesPadding.Height, PagesPaddingCurr.Height), true);
        }

        private void _scroll(double dx, double dy, bool allowRowChange)
        {
            // In Continuous mode there are no row jumps.
            if (Continuous) // simple scrolling
            {
                _scrollSimple(dx, dy);
                return;
            }
            // _scrollSimple always runs. A row jump is tried only when it reports no real vertical
            // movement (blocked view or under one unit) and row changes are allowed.
            if (!_scrollSimple(dx, dy) & allowRowChange)
            {
                // Jumps a full page of Rows rows in the direction of dy. After an upward jump the
                // view is moved down by the rows' height, so upward scrolling continues from the
                // bottom of the new rows.
                if (dy != 0 && _scrollRows(Math.Sign(dy) * Rows) && dy < 0)
                {
                    int rowIdx, rowHeight;
                    _calcShowableRowsTopHeight(out rowIdx, out rowHeight);
                    _updateScrollPosition(0, -rowHeight, false);
                }
            }
        }

        /// <summary>
        /// Scroll nrows.
        /// </summary>
        /// <param name="nrows"></param>
        /// <returns></returns>
        private bool _scrollRows(int nrows)
        {
            int row, col;
            // Fails when the start page has no descriptor in the layout.
            if (!_pageDescByPageIdx(StartPageIdx, out row, out col))
            {
                return false;
            }
            int newRow = row + nrows;
            // Clamps to the existing rows: row 3 with -2 goes to row 1, and row 1 with -4 goes to
            // row 0. Staying on the same row, as at the first or last row, reports failure.
            newRow = Math.Max(0, Math.Min(newRow, _pageDescs.GetLength(0) - 1));
            if (newRow == row)
            {
                return false;
            }

            PageDesc pd = null;
            // Targets the first non-null page in the new row; a row with no pages fails.
            for (col = 0; col < _pageDescs.GetLength(1); ++col)
            {
                if (_pageDescs[newRow, col] != null)
                {
                    pd = _pageDescs[newRow, col];
                    break;
                }
            }
            if (pd == null)
            {
                return false;
            }
            _vscrollToPage(pd);
            return true;
        }

        private bool _scrollSimple(double dx, double dy)
        {
            // A zero move counts as success and causes no repaint.
            if (dx == 0 && dy == 0) { return true; }

            // Blocked views return false so that _scroll can try a row jump instead.
            if (!_canScrollCurrentView(!(dx == 0), !(dy == 0))) // optimization
            {
                return false;
            }
            bool rv = _updateScrollPosition(-dx, -dy, false);
            Invalidate();
            // Update forces an immediate repaint so drags and auto-scroll redraw without waiting
            // for the message queue.
            Update();
            return rv;
        }

        /// <summary>
        /// Scroll up/down by a row, if appropriate.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void _setScrollPosition(double x, double y)
        {
            if (Continuous)
            {
                _updateScrollPosition(x, y, true);
                return;
            }

            // In paged mode the distance is measured in average row heights: layout height 3000
            // over 3 rows gives 1000. Moving from y -200 to -2500 means dy 2300, so d = 2 rows are
            // jumped before the exact position is set.
            double dy = (_scrollPosition.Y - y);
            double rowHeight = _pageDescs.GetLength(0) > 0 ? _maxSize.Height / _pageDescs.GetLength(0) : 0;
            int d = (int)(Math.Abs(dy) / rowHeight) * Math.Sign(dy);
            if (d != 0)
            {
                _scrollRows(d);
                _updateScrollPosition(x, y, true);
            }
            else
            {
                // this will guarantee that if we are out of startpageidx row,
                // and we get to startpageidx row, layout is called which
                // sets _visibleRowIdx to a proper one
                _scroll(_scrollPosition.X - x, dy, true);
            }
        }

        /// <summary>
        /// Updates scroll positon and conditionally updates visible row index.
        /// If new values are too big, updates the scroll values to the closest ones.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="absolute"></param>
        /// <returns></returns>
        private bool _updateScrollPosition(double x, double y, bool absolute)
        {
            bool updateRow = true;
            int rowIdx = 0;

            // Relative calls add the deltas to the current position before clamping.
            if (!absolute)
            {
                x = _scrollPosition.X + x;
                y = _scrollPosition.Y + y;
            }
            Rectangle rect = PreviewRectangle;

            // Lower x bound keeps the layout's right edge at or beyond the view: a 1000-wide
            // layout in an 800-pixel view at zoom 2 (400 units) gives x >= -600. The upper bound
            // of 0 is applied below.
            if (x < rect.Width / ZoomFactor - _maxSize.Width)
            {
                x = rect.Width / ZoomFactor - _maxSize.Width;
            }
            if (Continuous)
            {
                if (y < rect.Height / ZoomFactor - _maxSize.Height)
                {
                    y = rect.Height / ZoomFactor - _maxSize.Height;
                    // The visible rows are recomputed after a clamp only if the clamped y differs
                    // from the current y once divided by ZoomFactor and rounded.
                    updateRow = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
            }
            else
            {
                int rowHeight;
                // The first out value is used here as a vertical offset of the showable rows, not
                // as a count.
                _calcShowableRowsTopHeight(out rowIdx, out rowHeight);

                int rowOffset = SidesPadding.Height + _pagesOffset.Y;
                // Clamps y between the position showing the top of the showable rows and the one
                // showing their bottom, each with rowOffset taken into account.
                if (y > rowOffset - rowIdx)
                {
                    y = rowOffset - rowIdx;
                    updateRow = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
                else if (y < rect.Height / ZoomFactor - rowIdx - rowHeight - rowOffset)
                {
                    y = rect.Height / ZoomFactor - rowIdx - rowHeight - rowOffset;
                    updateRow = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
            }

            float oldY = _scrollPosition.Y;

            _scrollPosition.X = (float)Math.Min(0, x);
            // Both coordinates are capped at 0, so the position is never positive.
            _scrollPosition.Y = (float)Math.Min(0, y);

            if (_hscrollbar.Enabled)
            {
                // Only enabled bars are synced, and values are clamped to each bar's range so a
                // rounding overshoot cannot throw.
                _hscrollbar.Value = (int)Math.Min(_hscrollbar.Maximum, Math.Max(_hscrollbar.Minimum, Math.Round(-_scrollPosition.X * ZoomFactor)));
            }
            if (_vscrollbar.Enabled)
            {
                float d = -_scrollPosition.Y;
                if (!Continuous && RestrictScrollToPage)
                {
                    // In restricted paged mode the bar covers only the showable rows, so its value
                    // is measured from their top plus side padding.
                    d += -rowIdx + SidesPadding.Height;
                }
                _vscrollbar.Value = (int)Math.Min(_vscrollbar.Maximum, Math.Max(_vscrollbar.Minimum, Math.Round(d * ZoomFactor)));
            }

            if (updateRow) { _updateVisibleRowsInterval(true); }

            Invalidate();
            OnPropertyChanged("PreviewScrollPosition");
            // History is recorded only outside page layout (_inPageLayout == 0), so layout passes
            // don't add scroll entries.
            if (_inPageLayout == 0)
            {
                AddCurrentViewStateToHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll, false);
            }
            // return false if vertical scroll position changed less than one pixel
            return Math.Abs(oldY - _scrollPosition.Y) > 1;
        }

        /// <summary>
        /// Recomputes _visibleRowIdx and _visibleRowCount and makes the most visible page the start
        /// page. For visibilities 0.4 and 0.6 the second page wins; on a tie the current start page
        /// is kept.
        /// </summary>
        private void _updateVisibleRowsInterval(bool resetVisibleRowIdx)
        {
            bool updated = false;
            int tStartPageIdx = StartPageIdx;
            double maxVis = 0;

            if (Continuous)
            {
                if (resetVisibleRowIdx)
                {
                    // Continuous mode scans forward from _visibleRowIdx, or from 0 when reset, and
                    // counts the first run of rows with any visible page.
                    _visibleRowIdx = 0;
                }
                _visibleRowCount = 0;
                for (int i = _visibleRowIdx; i < _pageDescs.GetLength(0); ++i)
                {
                    bool rowIsVisible = false;
                    for (int j = 0; j < _pageDescs.GetLength(1); ++j)
                    {
                        PageDesc pd = _pageDescs[i, j];
                        if (pd != null)
                        {
                            double vis = _getPageVisibility(pd);
                            if (vis == maxVis)
                            {
                                if (pd.PageIdx == StartPageIdx)
                                {
                                    tStartPageIdx = pd.PageIdx;
                                }
                            }
                            else if (vis > maxVis)
                            {
                                maxVis = vis;
                                tStartPageIdx = pd.PageIdx;
                            }
                            rowIsVisible = rowIsVisible || vis > (double)0;
                        }
                    }
                    if (rowIsVisible)
                    {
                        if (!updated)
                        {
                            _visibleRowIdx = i;
                            updated = true;
                        }
                        ++_visibleRowCount;
                    }
                    else if (updated)
                    {
                        // The first invisible row after a visible run ends the scan, so only one
                        // contiguous run is counted.
                        break;
                    }
                }
                _setStartPageIdx(tStartPageIdx);
            }
            else
            {
                if (resetVisibleRowIdx)
                {
                    int row, col;
                    _pageDescByPageIdx(StartPageIdx, out row, out col);
                    // In paged mode the visible row is the start page's row, or 0 when that page
                    // has no descriptor.
                    _visibleRowIdx = row >= 0 ? row : 0;
                }
                // Shows up to Rows rows, fewer near the end: 7 rows with Rows = 3 starting at row
                // 6 gives 1.
                _visibleRowCount = Math.Min(Rows, _pageDescs.GetLength(0) - _visibleRowIdx);
                for (int i = _visibleRowIdx; i < _visibleRowIdx + _visibleRowCount; ++i)
                {
                    for (int j = 0; j < _pageDescs.GetLength(1); ++j)
                    {
                        PageDesc pd = _pageDescs[i, j];
                        if (pd != null)
                        {
                            double vis = _getPageVisibility(pd);
                            if (vis == maxVis)
                            {
                                if (pd.PageIdx == StartPageIdx)
                                {
                                    tStartPageIdx = pd.PageIdx;
                                }
                            }
                            else if (vis > maxVis)
                            {
                                maxVis = vis;
                                tStartPageIdx = pd.PageIdx;
                            }
                        }
                    }
                }
                _setStartPageIdx(tStartPageIdx);
                updated = true;
            }
            // Only Continuous mode can reach this; with no visible row it falls back to treating
            // all rows from 0 as visible.
            if (!updated)
            {
                _visibleRowIdx = 0;
                _visibleRowCount = _pageDescs.GetLength(0);
            }
        }

        /// <summary>
        /// Only scrolling for "infinite" unioned size is checked here.
        /// </summary>
        /// <param name="testX"></param>
        /// <param name="testY"></param>
        /// <returns></returns>
        private bool _canScrollCurrentView(bool testX, bool testY)
        {
            Rectangle rect = PreviewRectangle;
            if (testX)
            {
                // Horizontal scrolling is possible when the zoomed full width plus padding on both
                // sides exceeds the view.
                if (_maxSize.Width * ZoomFactor + SidesPadding.Width * 2 > rect.Width)
                {
                    return true;
                }
            }
            if (testY)
            {
                int rowIdx, rowH;
                _calcShowableRowsTopHeight(out rowIdx, out rowH);
                // Vertical scrolling uses only the showable rows: rows 1000 high at zoom 0.5 plus
                // 36 of padding is 536, which fits a 600-pixel view, so this returns false.
                if (rowH * ZoomFactor + SidesPadding.Height * 2 > rect.Height)
                {
                    return true;
                }
            }
            return false;
        }

        private void _scrollToOutsideMouse(Point mousePos, bool allowRowChange)
        {
            Rectangle rect = PreviewRectangle;
            // Scrolls only when the pointer is outside the preview and the view can scroll in some
            // direction.
            if (rect.Contains(mousePos) || !_canScrollCurrentView(true, true)) { return; }

            int dx = 0;
            // Each offset is the signed pixel distance past the nearest edge: pointer y 650 with
            // bottom 600 gives dy 50, and a pointer inside the span on an axis gives 0. These
            // pixel distances are passed to _scroll unscaled.
            if (mousePos.X < rect.Left)
            {
                dx = mousePos.X - rect.Left;
            }
            else if (mousePos.X > rect.Right)
            {
                dx = mousePos.X - rect.Right;
            }
            int dy = 0;
            if (mousePos.Y < rect.Top)
            {
                dy = mousePos.Y - rect.Top;
            }
            else if (mousePos.Y > rect.Bottom)
            {
                dy = mousePos.Y - rect.Bottom;
            }
            _scroll(dx, dy, allowRowChange);
        }

        /// <summary>
        /// Returns a new Region that the caller must dispose. It is the union, in client
        /// coordinates, of the selected rectangles on selection pages that are at least partly
        /// visible; a null selection gives an empty region.
        /// </summary>
        private Region _selectedVisibleRegion()
        {
            Region rv = new Region();
            rv.MakeEmpty();
            if (_selection == null)
            {
                return rv;
            }
            int firstPageIdx = _selection.FirstPageIdx;
            int pageCount = _selection.PageCount;
            for (int i = firstPageIdx; i < firstPageIdx + pageCount; ++i)
            {
                if (GetPageVisibility(i) > 0)
                {
                    foreach (Rectangle rc in _selection.SelectedRects(i))
                    {
                        rv.Union(DocumentToClient(i, rc));
                    }
                }
            }
            return rv;
        }

        private void _extendSelectionToPoint(Point ptClient)
        {
            // Does nothing unless a selection drag is in progress.
            if (!_selection.Selecting)
            {
                return;
            }

            // XOR of the region before and after adding the point leaves only the changed area,
            // which is all that needs repainting.
            using (Region r0 = _selectedVisibleRegion())
            {
                _selection.Add(ptClient);
                r0.Xor(_selectedVisibleRegion());
                Invalidate(r0, false);
            }
        }

        private void _mouseSelectionStart(Point ptClient)
        {
            // Locks history and marks the mouse operation as a selection before the selection
            // starts.
            LockHistory();
            _mouseOpInProgress = MouseOpEnum.Select;
            // Invalidates the currently visible selection before a new one is started.
            if (!_selection.IsEmpty)
            {
                using (Region r = _selectedVisibleRegion())
                {
                    Invalidate(r, false);
                }
            }
            _selection.Start(ptClient);
            if (_selection.Selecting)
            {
                // The mouse timer runs only when Start left the selection in selecting state.
                _mouseTimer.Start();
            }
        }

        /// <summary>
        /// Draws selection on a page.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pd"></param>
        private void _drawSelection(Graphics g, PageDesc pd)
        {
            if (!_selection.IsEmpty)
            {
                foreach (Rectangle docR in _selection.SelectedRects(pd.PageIdx))
                {
                    // Both corners are mapped separately and rounded, then inverted as one
                    // rectangle; nothing is drawn for an empty selection.
                    PointF p1 = _documentToClient(pd, docR.Location);
                    PointF p2 = _documentToClient(pd, new PointF(docR.Right, docR.Bottom));
                    _invertRect(g, DrawingUtil.RectFromCorners(Point.Round(p1), Point.Round(p2)));
                }
            }
        }

        /// <summary>
        /// Selects all text.
        /// </summary>
        public void SelectAll()
        {
            // Same before/after XOR pattern: only regions whose selection state changed are
            // invalidated.
            using (Region r = _selectedVisibleRegion())
            {
                _selection.SelectAll();
                r.Xor(_selectedVisibleRegion());
                Invalidate(r, false);
                // Only SelectAll raises a PropertyChanged notification, under the name
                // "AllSelected".
                OnPropertyChanged("AllSelected");
            }
        }

        /// <summary>
        /// Selects page.
        /// </summary>
        /// <param name="pageIdx">Index of page to select.</param>
        public void SelectPage(int pageIdx)
        {
            using (Region r = _selectedVisibleRegion())
            {
                _selection.SelectPage(pageIdx);
                r.Xor(_selectedVisibleRegion());
                Invalidate(r, false);
            }
        }

        public void SelectionClear()
        {
            // Both regions are disposed; r1 ends as the XOR, which after clearing is the
            // previously visible selection.
            using (Region r1 = _selectedVisibleRegion())
            {
                _selection.Clear();
                using (Region r2 = _selectedVisibleRegion())
                {
                    r1.Xor(r2);
                    Invalidate(r1, false);
                }
            }
        }

        /// <summary>
        /// Selects word under current mouse position.
        /// </summary>
        /// <param name="ptClient">Mouse position.</param>
        public void SelectWord(Point ptClient)
        {
            using (Region r = _selectedVisibleRegion())
            {
                _selection.SelectWord(ptClient);
                r.Xor(_selectedVisibleRegion());
                Invalidate(r, false);
            }
        }

        public void CopySelectionToClipboard()
        {
            // Does nothing when nothing is selected.
            if (!_selection.IsEmpty)
            {
                SelectionToCopy stc = new SelectionToCopy(_selection);
                DataObject obj = new DataObject();
                // Plain Unicode text is always placed. HTML is added only when
                // ClipboardHtmlSupport is on, by exporting the selected pages to a memory stream
                // and wrapping the result in the clipboard HTML format.
                obj.SetData(DataFormats.UnicodeText, stc.GetText());
                if (this.CompatibilityOptions.ClipboardHtmlSupport)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        new C1.FenleVel.Export.EmfTextToHtmlExporter(stc.GetPages()).Export(ms);
                        // The export leaves the stream at its end, so it is rewound before
                        // reading.
                        ms.Seek(0, SeekOrigin.Begin);
                        string htmlClipboard = C1.FenleVel.Export.ClipboardFormatter.HtmlToClipboard(
                            new StreamReader(ms).ReadToEnd()
                        );
                        obj.SetData(DataFormats.Html, htmlClipboard);
                    }
                }
                
                     
                // Passing true asks Windows Forms to keep the data on the clipboard after the
                // application exits.
                Clipboard.SetDataObject(obj, true);
            }
        }

        public string GetSelectedText()
        {
            // Returns an empty string, never null, when nothing is selected.
            if (!_selection.IsEmpty)
                return new SelectionToCopy(_selection).GetText();
            else
                return string.Empty;
        }

		#endregion // Private methods

		#region Themes

		internal static Color EmptyIfTransparent(Color color)
		{
		    // Turns a transparent theme color into Color.Empty; ThemeChanged passes the pane and
		    // ruler back colors through this, but not PagesFillColor.
		    return color == Color.Transparent ? Color.Empty : color;
		}
	    private static readonly Color def_pagesFillColor = Color.White;
        private static readonly Size def_pagesPadding = new Size(12, 14);
        private static readonly Size def_pagesPaddingSmall = new Size(4, 4);
        private static readonly Size def_sidesPadding = new Size(14, 18);
        /// <summary>
        /// Ascending presets; the smallest, 0.05, matches the zoom below which margin resizers are
        /// not offered.
        /// </summary>
        private static readonly float[] def_zoomSteps = new float[] { 0.05f, 0.25f, 0.5f, 0.75f, 1f, 1.25f, 1.5f, 2f, 4f, 8f, 10f };
        private static PrinterAccessEnum s_printerAccess = PrinterAccessEnum.Default;
        private void ResetTheme()
        {
            // Restores the font, pane back color, page fill color and both rulers' back colors;
            // ThemeChanged uses it when the theme is removed.
            this.ResetFont();
            ResetBackColor();
            ResetPagesFillColor();
			_horzRuler.ResetBackColor();
			_vertRuler.ResetBackColor();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme means the theme was removed, so defaults are restored.
			if (theme == null)
			{
				ResetTheme();
				return;
			}
			C1ThemeProxy proxy = new C1ThemeProxy(theme);
			// Each value is read from the theme by a path key, with the given fallback; both
			// rulers share one back color.
			Font = proxy.GetFont("FenleVel\\FenleVelPane\\Font", DefaultFont);
			BackColor = EmptyIfTransparent(proxy.GetColor("FenleVel\\FenleVelPane\\BackColor", SystemColors.ControlDark));
			Color clrRulersBack = EmptyIfTransparent(proxy.GetColor("FenleVel\\FenleVelPane\\RulersBackColor", SystemColors.ControlDark));
			_horzRuler.BackColor = clrRulersBack;
			_vertRuler.BackColor = clrRulersBack;
			PagesFillColor = proxy.GetColor("FenleVel\\FenleVelPane\\PagesFillColor", Color.White);
		}
        #endregion
    }//FenleVelPane
}//namespace
