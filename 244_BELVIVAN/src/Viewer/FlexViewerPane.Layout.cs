#nullable enable

using System;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
	/// <summary>
	/// The FlexViewerPane control provides the core UI for viewing a multi-page
	/// document, and navigating forwards and backwards within the document.
	/// </summary>
	public partial class FlexViewerPane : BELVIVAN.DxToolkit.DxHost, System.ComponentModel.INotifyPropertyChanged
		, BELVIVAN.Document.IC1HighlightingManager
	{
		#region Properties

		/// <summary>
		/// Gets or sets the alignment of the content within the host panel
		/// when the contents don't form distinct pages.
		/// </summary>
		public FlexViewerContentAlignment NonPaginatedContentAlignment
		{
			get { return (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty); }
			set { SetValue(NonPaginatedContentAlignmentProperty, value); }
		}
		private static void OnNonPaginatedContentAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).NonPaginatedContentAlignmentInternal = (FlexViewerContentAlignment)e.NewValue;
		}
		internal FlexViewerContentAlignment NonPaginatedContentAlignmentInternal
		{
			get
			{
				return this._nonPaginatedContentAlignment;
			}
			set
			{
				_nonPaginatedContentAlignment = value;
				// Alignment applies only to non-paginated content. For paginated content the value
				// is only stored.
				if (!_paginated)
					UpdateNonPaginatedAlignment();
				OnPropertyChanged("NonPaginatedContentAlignment");
			}
		}

		/// <summary>
		/// Gets or sets whether and when the control displays scroll bars.
		/// </summary>
		public FlexViewerScrollBars ScrollBars
		{
			get { return (FlexViewerScrollBars)GetValue(ScrollBarsProperty); }
			set { SetValue(ScrollBarsProperty, value); }
		}
		private static void OnScrollBarsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).ScrollBarsInternal = (FlexViewerScrollBars)e.NewValue;
		}
		internal FlexViewerScrollBars ScrollBarsInternal
		{
			get
			{
				return this._scrollBars;
			}
			set
			{
				_scrollBars = value;
				UpdateScrollHosts((DxGridPanel)RootElement.Content);
				OnPropertyChanged("ScrollBars");
			}
		}

		/// <summary>
		/// Gets and sets the area in pixels between the outer bounds of the control and the page area.
		/// </summary>
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}
		private static void OnPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PaddingInternal = (Thickness)e.NewValue;
		}
		internal Thickness PaddingInternal
		{
			get
			{
				return this._padding;
			}
			set
			{
				_padding = value;
				RootElement.Padding.Update((float)value.Left, (float)value.Top, (float)value.Right, (float)value.Bottom);
				OnPropertyChanged("Padding");
			}
		}

		/// <summary>
		/// Gets and sets whether pages are arranged as a continuously scrolling display.
		/// If false, pages are arranged in a grid based on the PageRows and PageColumns properties.
		/// </summary>
		public bool Continuous
		{
			get { return (bool)GetValue(ContinuousProperty); }
			set { SetValue(ContinuousProperty, value); }
		}
		private static void OnContinuousChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).ContinuousInternal = (bool)e.NewValue;
		}
		internal bool ContinuousInternal
		{
			get
			{
				return this._continuous;
			}
			set
			{
				// Without pages, or for non-paginated content, the value is only stored. It takes
				// effect on the next call to UpdatePagesGrid.
				if (!_hasPages || !_paginated)
					_continuous = value;
				else
				{
					_continuous = value;
					UpdatePagesLayout();
				}
				OnPropertyChanged("Continuous");
			}
		}

		/// <summary>
		/// Gets and sets whether pages are arranged in a grid display with unlimited rows, and a single
		/// column of pages, or a grid display with unlimited columns and a single row of pages.
		/// </summary>
		public bool WideLayout
		{
			get { return (bool)GetValue(WideLayoutProperty); }
			set { SetValue(WideLayoutProperty, value); }
		}
		private static void OnWideLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).WideLayoutInternal = (bool)e.NewValue;
		}
		internal bool WideLayoutInternal
		{
			get
			{
				return this._wideLayout;
			}
			set
			{
				// Relayout happens only when the wide-page path would actually be used: there are
				// wide pages, facing pages are off and there is one column.
				if (!_hasWidePages || _facingPages || _cols > 1)
					_wideLayout = value;
				else
				{
					_wideLayout = value;
					UpdatePagesLayout();
				}
				OnPropertyChanged("WideLayout");
			}
		}

		/// <summary>
		/// Gets and sets whether pages are arranged in a side-by-side formation.
		/// </summary>
		public bool FacingPages
		{
			get { return (bool)GetValue(FacingPagesProperty); }
			set { SetValue(FacingPagesProperty, value); }
		}
		private static void OnFacingPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).FacingPagesInternal = (bool)e.NewValue;
		}
		internal bool FacingPagesInternal
		{
			get
			{
				return this._facingPages;
			}
			set
			{
				if (!_hasPages || !_paginated)
					_facingPages = value;
				else
				{
					_facingPages = value;
					UpdatePagesLayout();
				}
				OnPropertyChanged("FacingPages");
			}
		}

		/// <summary>
		/// Gets and sets the number of rows into which pages are arranged.
		/// </summary>
		public int PageRows
		{
			get { return (int)GetValue(PageRowsProperty); }
			set { SetValue(PageRowsProperty, value); }
		}
		private static void OnPageRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageRowsInternal = (int)e.NewValue;
		}
		internal int PageRowsInternal
		{
			get
			{
				return this._rows;
			}
			set
			{
				// Row and column counts divide page indices in the page-set math and must be at
				// least 1.
				if (value < 1)
					throw new ArgumentOutOfRangeException();

				// Rows do not affect a continuous layout, so a change there is only stored.
				if (!_hasPages || _continuous || !_paginated)
					_rows = value;
				else
				{
					_rows = value;
					UpdatePagesLayout();
				}
				OnPropertyChanged("PageRows");
			}
		}

		/// <summary>
		/// Gets and sets the number of columns into which pages are arranged.
		/// </summary>
		public int PageColumns
		{
			get { return (int)GetValue(PageColumnsProperty); }
			set { SetValue(PageColumnsProperty, value); }
		}
		private static void OnPageColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageColumnsInternal = (int)e.NewValue;
		}
		internal int PageColumnsInternal
		{
			get
			{
				return this._cols;
			}
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException();

				if (!_hasPages || !_paginated)
					_cols = value;
				else
				{
					_cols = value;
					UpdatePagesLayout();
				}
				OnPropertyChanged("PageColumns");
			}
		}

		/// <summary>
		/// Gets and sets the zoom mode.
		/// </summary>
		public FlexViewerZoomMode ZoomMode
		{
			get { return (FlexViewerZoomMode)GetValue(ZoomModeProperty); }
			set { SetValue(ZoomModeProperty, value); }
		}
		private static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).ZoomModeInternal = (FlexViewerZoomMode)e.NewValue;
		}
		internal FlexViewerZoomMode ZoomModeInternal
		{
			get
			{
				return this._zoomMode;
			}
			set
			{
				_zoomMode = value;
				_pagePanel.SetDirty();
				OnPropertyChanged("ZoomMode");
			}
		}

		/// <summary>
		/// Gets and sets the zoom factor.
		/// </summary>
		public double ZoomFactor
		{
			get { return (double)GetValue(ZoomFactorProperty); }
			set { SetValue(ZoomFactorProperty, value); }
		}
		private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).ZoomFactorInternal = (float)(double)e.NewValue;
		}
		internal float ZoomFactorInternal
		{
			get
			{
				return _pageViewer.ZoomFactor;
			}
			set
			{
				// The guard keeps a zoom change that the page viewer itself reports from being
				// written back to it.
				if (!_inSetZoomFactor)
					_pageViewer.ZoomFactor = value;
			}
		}

		/// <summary>
		/// Gets and sets the minimum zoom factor.
		/// </summary>
		public double MinZoomFactor
		{
			get { return (double)GetValue(MinZoomFactorProperty); }
			set { SetValue(MinZoomFactorProperty, value); }
		}
		private static void OnMinZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).MinZoomFactorInternal = (float)(double)e.NewValue;
		}
		internal float MinZoomFactorInternal
		{
			get
			{
				return _pageViewer.MinZoomFactor;
			}
			set
			{
				_pageViewer.MinZoomFactor = value;
				OnPropertyChanged("MinZoomFactor");
			}
		}

		/// <summary>
		/// Gets and sets the maximum zoom factor.
		/// </summary>
		public double MaxZoomFactor
		{
			get { return (double)GetValue(MaxZoomFactorProperty); }
			set { SetValue(MaxZoomFactorProperty, value); }
		}
		private static void OnMaxZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).MaxZoomFactorInternal = (float)(double)e.NewValue;
		}
		internal float MaxZoomFactorInternal
		{
			get
			{
				return _pageViewer.MaxZoomFactor;
			}
			set
			{
				_pageViewer.MaxZoomFactor = value;
				OnPropertyChanged("MaxZoomFactor");
			}
		}

		/// <summary>
		/// Gets and sets the overpan value for link highlighting.
		/// </summary>
		public Size LinkOverpan
		{
			get { return (Size)GetValue(LinkOverpanProperty); }
			set { SetValue(LinkOverpanProperty, value); }
		}
		private static void OnLinkOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).LinkOverpanInternal = (Size)e.NewValue;
		}
		internal Size LinkOverpanInternal
		{
			get
			{
				return this._linkOverpan;
			}
			set
			{
				_linkOverpan = value;
				OnPropertyChanged("LinkOverpan");
			}
		}

		/// <summary>
		/// Gets and sets the amount to pan the page when navigating to the next or previous page using the keyboard.
		/// </summary>
		public Size PageOverpan
		{
			get { return (Size)GetValue(PageOverpanProperty); }
			set { SetValue(PageOverpanProperty, value); }
		}
		private static void OnPageOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageOverpanInternal = (Size)e.NewValue;
		}
		internal Size PageOverpanInternal
		{
			get
			{
				return this._pageOverpan;
			}
			set
			{
				_pageOverpan = value;
				OnPropertyChanged("PageOverpan");
			}
		}

		/// <summary>
		/// Gets and sets the spacing between pages, or between columns and rows
		/// of pages, in a grid arrangement of pages.
		/// </summary>
		public Size PageSpacing
		{
			get { return (Size)GetValue(PageSpacingProperty); }
			set { SetValue(PageSpacingProperty, value); }
		}
		private static void OnPageSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageSpacingInternal = (Size)e.NewValue;
		}
		internal Size PageSpacingInternal
		{
			get
			{
				return this._pageSpacing;
			}
			set
			{
				_pageSpacing = value;
				_pagePanel.VerticalSpacing = (float)value.Height;
				_pagePanel.HorizontalSpacing = (float)value.Width;
				OnPropertyChanged("PageSpacing");
			}
		}

		/// <summary>
		/// Gets and sets the padding of the page area.
		/// </summary>
		public Thickness PageAreaPadding
		{
			get { return (Thickness)GetValue(PageAreaPaddingProperty); }
			set { SetValue(PageAreaPaddingProperty, value); }
		}
		private static void OnPageAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageAreaPaddingInternal = (Thickness)e.NewValue;
		}
		internal Thickness PageAreaPaddingInternal
		{
			get
			{
				return this._pageAreaPadding;
			}
			set
			{
				_pageAreaPadding = value;
				_pageViewer.Padding.Update((float)value.Left, (float)value.Top, (float)value.Right, (float)value.Bottom);
				OnPropertyChanged("PageAreaPadding");
			}
		}

		/// <summary>
		/// Gets and sets the default size of a page that is unmeasured or unpainted.
		/// </summary>
		public Size LoadingPageSize
		{
			get { return (Size)GetValue(LoadingPageSizeProperty); }
			set { SetValue(LoadingPageSizeProperty, value); }
		}
		private static void OnLoadingPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).LoadingPageSizeInternal = (Size)e.NewValue;
		}
		internal Size LoadingPageSizeInternal
		{
			get
			{
				return this._loadingPageSize;
			}
			set
			{
				_loadingPageSize = value;
				OnPropertyChanged("LoadingPageSize");
			}
		}

		/// <summary>
		/// Zooms in to the next predefined zoom level.
		/// </summary>
		/// <returns>Returns true if the method successfully zooms in to the next level, otherwise false.</returns>
		public bool DoZoomIn()
		{
			//- test if busy.
			if (BusyOrSettingBusy)
				return true;

			//- switch to Custom zoom mode.
			ZoomMode = FlexViewerZoomMode.Custom;

			//- tell the page viewer to zoom in.
			return _pageViewer.ZoomInOut(true);
		}

		/// <summary>
		/// Zooms out the next predefined zoom level.
		/// </summary>
		/// <returns>True if the method successfully zooms out to the next level, otherwise false.</returns>
		public bool DoZoomOut()
		{
			//- test if busy.
			if (BusyOrSettingBusy)
				return true;

			//- switch to Custom zoom mode.
			ZoomMode = FlexViewerZoomMode.Custom;

			//- tell the page viewer to zoom out.
			return _pageViewer.ZoomInOut(false);
		}

		#endregion

		#region layout stuff

		void CreateLayout()
		{
			_vScrollBar = new DxVScrollBar();
			_vScrollBar.Enabled = false;
			_vScrollBar.Scroll += new EventHandler<BELVIVAN.DxToolkit.DxScrollEventArgs>(vScrollBar_Scroll);

			_hScrollBar = new DxHScrollBar();
			_hScrollBar.Enabled = false;
			_hScrollBar.Scroll += new EventHandler<BELVIVAN.DxToolkit.DxScrollEventArgs>(hScrollBar_Scroll);

			DxRootElement rp = RootElement;
			rp.Padding.Update((float)_padding.Left, (float)_padding.Top, (float)_padding.Right, (float)_padding.Bottom);

			// Cell (0,0) holds the page viewer, the vertical bar sits in column 1 and the
			// horizontal bar in row 1. The scroll bars must exist before UpdateScrollHosts and
			// CreatePagesViewer, which set their visibility and scroll target.
			DxGridPanel hg = new DxGridPanel();
			rp.Content = hg;
			hg.SetColumnWidth(0, -1);
			hg.SetRowHeight(0, -1);
			hg.AddElement(_vScrollBar, 0, 1);
			hg.AddElement(_hScrollBar, 1, 0);

			UpdateScrollHosts(hg);
			CreatePagesViewer(hg);
			CreateThumbsViewer(hg);
		}

		void UpdateScrollHosts(DxGridPanel hg)
		{
			// Without D2D support both bars are always hidden, whatever ScrollBars says.
			if (!SupportsD2D)
			{
				_vScrollBar.Visible = false;
				_hScrollBar.Visible = false;
				return;
			}
			FlexViewerScrollBars sb = _scrollBars;
			if (sb == FlexViewerScrollBars.Both || sb == FlexViewerScrollBars.Vertical)
			{
				_vScrollBar.Visible = true;
				// The bar thickness of 18 is divided by DxConst.DpiK. A hidden bar has its row or
				// column reset, so it takes no space.
				hg.SetColumnWidth(1, 18 / DxConst.DpiK);
			}
			else
			{
				_vScrollBar.Visible = false;
				hg.ResetColumnWidth(1);
			}
			if (sb == FlexViewerScrollBars.Both || sb == FlexViewerScrollBars.Horizontal)
			{
				_hScrollBar.Visible = true;
				hg.SetRowHeight(1, 18 / DxConst.DpiK);
			}
			else
			{
				_hScrollBar.Visible = false;
				hg.ResetRowHeight(1);
			}
		}

		void CreatePagesViewer(DxGridPanel hg)
		{
			_pageViewer = new DxScrollViewer();
			_pageViewer.AllowPanningFeedback = true;
			// GDI compatible rendering is only enabled on versions of Windows before Windows 8.
			if (!TouchProcessor.IsWindows8) _pageViewer.GdiCompatible = true;

			// Paginated content is always centered; otherwise the alignment comes from
			// NonPaginatedContentAlignment.
			if (_paginated)
			{
				_pageViewer.BackColor = new C1.Util.DX.ColorF(this.PageAreaBackColor);
				_pageViewer.HorizontalAlignment = DxAlignment.Center;
			}
			else
			{
				_pageViewer.BackColor = new C1.Util.DX.ColorF(this.PageFillColor);
				UpdateNonPaginatedAlignment();
			}
			_pageViewer.DoubleBuffered = true;
			_pageViewer.ScrollOffsetChanged += new EventHandler(svScrollOffsetChanged);
			_pageViewer.ScrollExtentChanged += new EventHandler(svScrollExtentChanged);
			_pageViewer.ZoomFactorChanged += new EventHandler(svZoomFactorChanged);
			_pageViewer.Padding.Update((float)_pageAreaPadding.Left, (float)_pageAreaPadding.Top, (float)_pageAreaPadding.Right, (float)_pageAreaPadding.Bottom);
			hg.AddElement(_pageViewer, 0, 0);

			_pagePanel = new PageGridPanel(this);
			_pagePanel.VerticalSpacing = (float)_pageSpacing.Height;
			_pagePanel.HorizontalSpacing = (float)_pageSpacing.Width;
			_pageViewer.Content = _pagePanel;

			_vScrollBar.ScrollableElement = _pagePanel;
			_hScrollBar.ScrollableElement = _pagePanel;
		}
		void UpdateNonPaginatedAlignment()
		{
			switch (this._nonPaginatedContentAlignment)
			{
				case FlexViewerContentAlignment.Near:
					_pageViewer.HorizontalAlignment = DxAlignment.Near;
					break;
				case FlexViewerContentAlignment.Far:
					_pageViewer.HorizontalAlignment = DxAlignment.Far;
					break;
				case FlexViewerContentAlignment.Center:
					_pageViewer.HorizontalAlignment = DxAlignment.Center;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Relayout clears history and resets scrolling, because stored targets and offsets belong
		/// to the previous arrangement. PageSetCount is refreshed before the index, so the clamp in
		/// PageSetNumber sees the new count.
		/// </summary>
		void UpdatePagesLayout()
		{
			if (_hasPages)
			{
				ClearHistory();
				_pageViewer.SetScrollOffset(0, 0);
				int newPageSetIndex = UpdatePagesGrid(true);
				PageSetCount = PageSetCountInternal;
				if (_pageSetIndex != newPageSetIndex)
					UpdatePageSetIndex(newPageSetIndex);
			}
		}
		int UpdatePagesGrid(bool forceReflow)
		{
			// The active navigation target wins over the stored page index. The index is clamped
			// into 0.._pageCount-1, so an empty document still gives 0 here.
			int index = _activeTarget != null ? _activeTarget.PageIndex : _pageIndex;
			if (index >= _pageCount)
				index = _pageCount - 1;
			if (index < 0)
				index = 0;

			DxElementCollection elements = _pagePanel.Elements;
			int cols = 1;
			int newPageSetIndex = 0;
			bool paginated = _paginated;

			if (paginated)
			{
				// Facing pages always use two columns and ignore PageColumns. The wide-page path
				// is taken only for a single column, which is the same test WideLayoutInternal
				// uses before relaying out.
				cols = _facingPages ? 2 : _cols;
				if (_hasWidePages && _wideLayout && cols == 1)
					return UpdateGridForWidePages(forceReflow, index);
			}

			int oldMinPage = _viewMinPage;
			int oldMaxPage = _viewMaxPage;

			if (!paginated)
			{
				newPageSetIndex = index;
				_viewMinPage = index;
				_viewMaxPage = index;
			}
			else if (_continuous)
			{
				_viewMinPage = 0;
				_viewMaxPage = _pageCount - 1;
			}
			else
			{
				// In the non-facing case a set holds rows*cols pages. For example, with 2 rows and
				// 3 columns, set 2 shows pages 12..17, and the last set is cut at _pageCount-1.
				newPageSetIndex = GetPageSetIndex(index);
				int pageSetIncrement = _rows * cols;
				if (!_facingPages)
				{
					_viewMinPage = pageSetIncrement * newPageSetIndex;
					_viewMaxPage = _viewMinPage + pageSetIncrement - 1;
				}
				else
				{
					// With facing pages the first set is one page short, so page 0 stands alone on
					// the right. With 1 row, set 0 shows page 0, set 1 shows pages 1-2 and set 2
					// shows pages 3-4.
					if (newPageSetIndex > 0)
					{
						_viewMinPage = newPageSetIndex * pageSetIncrement - 1;
						_viewMaxPage = _viewMinPage + pageSetIncrement - 1;
					}
					else
					{
						_viewMinPage = 0;
						_viewMaxPage = pageSetIncrement - 2;
					}
				}
				if (_viewMaxPage >= _pageCount)
					_viewMaxPage = _pageCount - 1;
			}

			// A full rebuild is needed when the first page moves or the range shrinks. If the
			// range only grows at the end, the branch below appends the new pages and keeps the
			// existing frames.
			if (forceReflow || elements.Count == 0 || _viewMinPage != oldMinPage || _viewMaxPage < oldMaxPage)
			{
				elements.Clear(true);
				for (int page = _viewMinPage; page <= _viewMaxPage; page++)
					elements.Add(new PageFrameElement(_pageHolders[page]));

				_pagePanel.ClearColumns();

				// Numbering starts at i = 1 so that element 0 lands in row 0, column 1, leaving
				// the left cell of the first spread empty. Element 1 goes to row 1, column 0, and
				// so on.
				if (paginated && _facingPages && newPageSetIndex == 0)
				{
					_pagePanel.SetColumnWidth(0, -1);
					_pagePanel.SetColumnWidth(1, -1);
					for (int i = 1; i <= elements.Count; i++)
						_pagePanel.SetCell(elements[i - 1], i / 2, i % 2);
				}
				else if (cols == 1)
				{
					_pagePanel.SetColumnWidth(0, -1);
					for (int i = 0; i < elements.Count; i++)
						_pagePanel.SetCell(elements[i], i, 0);
				}
				else
				{
					// special case is fewer pages than cols on the first pageset
					if (cols > elements.Count && newPageSetIndex == 0)
						cols = elements.Count;
					for (int c = 0; c < cols; c++)
						_pagePanel.SetColumnWidth(c, -1);
					for (int i = 0; i < elements.Count; i++)
						_pagePanel.SetCell(elements[i], i / cols, i % cols);
				}
			}
			else if (oldMaxPage < _viewMaxPage)
			{
				// From here oldMaxPage is the first newly appended page. Offsets into elements are
				// relative to _viewMinPage, which is unchanged in this branch.
				oldMaxPage++;
				for (int page = oldMaxPage; page <= _viewMaxPage; page++)
					elements.Add(new PageFrameElement(_pageHolders[page]));

				if (paginated && _facingPages && newPageSetIndex == 0)
				{
					for (int i = oldMaxPage + 1; i <= elements.Count; i++)
						_pagePanel.SetCell(elements[i - 1], i / 2, i % 2);
				}
				else if (cols == 1)
				{
					for (int i = oldMaxPage - oldMinPage; i < elements.Count; i++)
						_pagePanel.SetCell(elements[i], i, 0);
				}
				else
				{
					// special case is fewer pages than cols on the first pageset
					if (cols > elements.Count && newPageSetIndex == 0)
						cols = elements.Count;
					for (int c = oldMaxPage - oldMinPage; c < cols; c++)
						_pagePanel.SetColumnWidth(c, -1);
					for (int i = oldMaxPage - oldMinPage; i < elements.Count; i++)
						_pagePanel.SetCell(elements[i], i / cols, i % cols);
				}
			}
			return newPageSetIndex;
		}
		/// <summary>
		/// Pages carry their own grid position in page.X and page.Y. A page set is a band of _rows
		/// grid rows, and the band number page.Y / _rows is returned as the page set index. Holders
		/// whose Page is null are skipped.
		/// </summary>
		int UpdateGridForWidePages(bool forceReflow, int index)
		{
			int rowOffset = 0;
			int maxX = 0;

			int oldPageCount = _viewPageCount;
			int oldMinPage = _viewMinPage;
			int oldMaxPage = _viewMaxPage;
			_viewPageCount = 0;
			if (_continuous)
			{
				_viewMinPage = 0;
				_viewMaxPage = _pageCount - 1;
				for (int i = 0; i < _pageCount; i++)
				{
					C1Page page = _pageHolders[i].Page;
					if (page != null)
					{
						_viewPageCount++;
						if (maxX < page.X)
							maxX = page.X;
					}
				}
			}
			else
			{
				int oldIndex = index;

				// find the starting page 
				for (; index > 0; index--)
				{
					C1Page page = _pageHolders[index].Page;
					if (page != null)
					{
						rowOffset = page.Y / _rows;
						_viewPageCount++;
						if (maxX < page.X)
							maxX = page.X;
						index--;
						break;
					}
				}
				// Extend backward while pages stay in the same band. The loop stops one past the
				// band, so the minimum is index + 1.
				for (; index >= 0; index--)
				{
					C1Page page = _pageHolders[index].Page;
					if (page != null)
					{
						if (page.Y / _rows != rowOffset)
							break;
						_viewPageCount++;
						if (maxX < page.X)
							maxX = page.X;
					}
				}
				_viewMinPage = index + 1;

				// find the ending page 
				for (index = oldIndex + 1; index < _pageCount; index++)
				{
					C1Page page = _pageHolders[index].Page;
					if (page != null)
					{
						if (page.Y / _rows != rowOffset)
							break;
						_viewPageCount++;
						if (maxX < page.X)
							maxX = page.X;
					}
				}
				_viewMaxPage = index - 1;
			}

			DxElementCollection elements = _pagePanel.Elements;
			// A change in the number or range of visible pages forces a rebuild. Each page's row is shifted
			// by rowOff so that the band starts at row 0 of the panel.
			if (forceReflow || elements.Count == 0 || _viewPageCount != oldPageCount || _viewMinPage != oldMinPage || _viewMaxPage != oldMaxPage)
			{
				elements.Clear(true);
				_pagePanel.ClearColumns();
				for (int x = 0; x <= maxX; x++)
				{
					_pagePanel.SetColumnWidth(x, -1);
				}
				int rowOff = rowOffset * _rows;
				for (int index2 = _viewMinPage; index2 <= _viewMaxPage; index2++)
				{
					C1PageHolder pageHolder = _pageHolders[index2];
					C1Page page = pageHolder.Page;
					if (page != null)
					{
						_pagePanel.AddElement(new PageFrameElement(pageHolder), page.Y - rowOff, page.X);
					}
				}
			}
			return rowOffset;
		}

		/// <summary>
		/// Gets a value that specifies how many page sets the document has.
		/// </summary>
		public int PageSetCount
		{
			get { return (int)GetValue(PageSetCountProperty); }
			internal set { SetValue(PageSetCountProperty, value); }
		}
		private static void OnPageSetCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).SetPageSetCount((int)e.NewValue);
		}
		void SetPageSetCount(int value)
		{
			// With no page sets the index becomes -1, so PageSetNumber reads 0.
			if (value == 0)
				UpdatePageSetIndex(-1);
			OnPropertyChanged("PageSetCount");
		}
		internal int PageSetCountInternal
		{
			get
			{
				if (_pageCount == 0)
					return 0;

				if (!_paginated)
					return _pageCount;
				// Continuous mode shows every page at once, so there is exactly one set.
				// Non-paginated content treats each page as its own set.
				if (_continuous)
					return 1;
				// For example, 5 pages with 1 row give 5/2 + 1 = 3 sets: {0}, {1,2} and {3,4}.
				// This matches the first set being one page short.
				if (_facingPages)
					return _pageCount / (_rows * 2) + 1;
				// note: facing pages and wide mode cannot be on at the same time
				if (_hasWidePages && _wideLayout && _cols <= 1)
				{
					// find the last page and use its value
					for (int i = _pageHolders.Count - 1; i > 0; i--)
					{
						C1Page page = _pageHolders[i].Page;
						if (page != null)
							return page.Y / _rows + 1;
					}
					return 1;
				}
				// For example, 10 pages in a 2x2 grid give 9/4 + 1 = 3 sets.
				return (_pageCount - 1) / (_cols * _rows) + 1;
			}
		}

		/// <summary>
		/// Gets and sets the current page set number.
		/// </summary>
		public int PageSetNumber
		{
			get { return (int)GetValue(PageSetNumberProperty); }
			set
			{
				// The value is clamped to 1..count, or to 0 when there are no sets.
				// SetPageSetNumber clamps again because the dependency property can be set
				// directly.
				int count = PageSetCountInternal;
				if (count <= 0)
					value = 0;
				else if (value > count)
					value = count;
				else if (value < 1)
					value = 1;
				SetValue(PageSetNumberProperty, value);
			}
		}
		private static void OnPageSetNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).SetPageSetNumber((int)e.NewValue);
		}
		void SetPageSetNumber(int value)
		{
			int pageSetCount = PageSetCountInternal;
			if (pageSetCount > 0)
			{
				if (value > pageSetCount)
				{
					// Reassigning re-enters this handler with the clamped value, which does the
					// work and raises the change. The return stops this out-of-range call from
					// doing it a second time.
					PageSetNumber = pageSetCount;
					return;
				}
				if (value < 1)
				{
					PageSetNumber = 1;
					return;
				}
				// An internal update only reports the new number and must not navigate again.
				if (!_inUpdatePageSetIndex)
				{
					bool ptm = _pageHistoryTracking;
					// Leaving thumbnail view records the stored target in history itself, so this
					// jump is not tracked a second time.
					if (_thumbViewActive)
					{
						ThumbViewMode = false;
						if (_storedTarget != null)
							AddTargetToHistory(_storedTarget);
						ptm = false;
					}
					SetPageSetIndex(value - 1, pageSetCount, ptm);
				}
			}
			OnPropertyChanged("PageSetNumber");
		}
		/// <summary>
		/// The flag is saved and restored rather than cleared, so nested updates keep the outer
		/// state.
		/// </summary>
		void UpdatePageSetIndex(int pageSetIndex)
		{
			_pageSetIndex = pageSetIndex;
			bool inTemp = _inUpdatePageSetIndex;
			_inUpdatePageSetIndex = true;
			PageSetNumber = pageSetIndex + 1;
			_inUpdatePageSetIndex = inTemp;
		}

		/// <summary>
		/// Gets a value that specifies the number of pages the viewer displays for
		/// this document.
		/// </summary>
		public int PageCount
		{
			get { return (int)GetValue(PageCountProperty); }
			internal set { SetValue(PageCountProperty, value); }
		}
		private static void OnPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).SetPageCount((int)e.NewValue);
		}
		void SetPageCount(int value)
		{
			// An empty document sets the index to -1, so PageNumber reads 0.
			if (value == 0)
				UpdatePageIndex(-1);
			OnPropertyChanged("PageCount");
		}

		/// <summary>
		/// Gets and sets the current page number.
		/// </summary>
		public int PageNumber
		{
			get { return (int)GetValue(PageNumberProperty); }
			set
			{
				int count = _pageCount;
				if (count <= 0)
					value = 0;
				else if (value > count)
					value = count;
				else if (value < 1)
					value = 1;
				SetValue(PageNumberProperty, value);
			}
		}
		private static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).SetPageNumber((int)e.NewValue);
		}
		void SetPageNumber(int value)
		{
			int pageCount = _pageCount;
			if (pageCount > 0)
			{
				if (value > pageCount)
				{
					PageNumber = pageCount;
					return;
				}
				if (value < 1)
				{
					PageNumber = 1;
					return;
				}
				// As for page sets, PageNumber is 1-based and the page index is 0-based.
				if (!_inUpdatePageIndex)
				{
					if (!_thumbViewActive)
						NavigateTo(new NavigationTarget(value - 1), _pageHistoryTracking);
					else
					{
						ThumbViewMode = false;
						SetTargetPageIndex(value - 1);
					}
				}
			}
			OnPropertyChanged("PageNumber");
		}
		/// <summary>
		/// The flag is saved and restored rather than cleared, so nested updates keep the outer
		/// state.
		/// </summary>
		void UpdatePageIndex(int pageIndex)
		{
			_pageIndex = pageIndex;
			bool inTemp = _inUpdatePageIndex;
			_inUpdatePageIndex = true;
			PageNumber = pageIndex + 1;
			_inUpdatePageIndex = inTemp;
		}

		/// <summary>
		/// Gets and sets whether history tracking is enabled. Page navigation can
		/// result in history, so that you can revert with
		/// <see cref="NavigateBackward"/>.
		/// </summary>
		public bool PageHistoryTracking
		{
			get { return (bool)GetValue(PageHistoryTrackingProperty); }
			set { SetValue(PageHistoryTrackingProperty, value); }
		}
		private static void OnPageHistoryTrackingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).SetPageHistoryTracking((bool)e.NewValue);
		}
		void SetPageHistoryTracking(bool value)
		{
			_pageHistoryTracking = value;
			OnPropertyChanged("PageHistoryTracking");
		}

		/// <summary>
		/// Gets a value that specifies whether the control has a history that
		/// enables backward navigation.
		/// </summary>
		public bool HasBackwardHistory
		{
			get { return (bool)GetValue(HasBackwardHistoryProperty); }
			internal set { SetValue(HasBackwardHistoryProperty, value); }
		}
		private static void OnHasBackwardHistoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).OnPropertyChanged("HasBackwardHistory");
		}
		internal bool HasBackwardHistoryInternal
		{
			get
			{
				return _backwardHistory.Count > 0;
			}
		}

		/// <summary>
		/// Gets a value that specifies whether the viewer has a history that
		/// enables forward navigation.
		/// </summary>
		public bool HasForwardHistory
		{
			get { return (bool)GetValue(HasForwardHistoryProperty); }
			internal set { SetValue(HasForwardHistoryProperty, value); }
		}
		private static void OnHasForwardHistoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).OnPropertyChanged("HasForwardHistory");
		}
		internal bool HasForwardHistoryInternal
		{
			get
			{
				return _forwardHistory.Count > 0;
			}
		}

		/// <summary>
		/// Navigates backward one level in the navigation history.
		/// </summary>
		public void NavigateBackward()
		{
			if (_hasPages)
			{
				int index = _backwardHistory.Count - 1;
				if (index >= 0)
				{
					NavigationTarget target = _backwardHistory[index];
					// The current view goes onto the forward list before the jump, and NavigateTo
					// is called with false so the jump itself adds no backward entry.
					var current = GetTarget(target.HasLocationOrContext);
					if (current != null) _forwardHistory.Add(current);
					_backwardHistory.RemoveAt(index);
					HasBackwardHistory = index > 0;
					HasForwardHistory = _forwardHistory.Count > 0;
					UpdateNavigationCommands();
					NavigateTo(target, false);
				}
			}
		}

		#endregion
	}
}
