/*
 * Handles page navigation for the viewer control: it keeps the current page index, decides which
 * range of pages (the page set) is shown in the page grid, turns scroll positions into
 * page-relative navigation targets and back, and keeps backward and forward history lists. Public
 * members such as PageIndex, SetPageSetIndex, NavigateTo and the history methods all go through
 * the internal NavigateTo or SetPageSetIndex. If the target page lies outside
 * _viewMinPage.._viewMaxPage, they store it in _activeTarget and rebuild the grid with
 * UpdatePagesGrid. Otherwise they scroll _pageViewer directly. GetTarget reverses the offset math
 * of NavigateTo. CreateLayout must run first, because it creates _pageViewer, _pagePanel and the
 * scroll bars that every other method uses.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.DxToolkit;
using C1.Win.Document;
using C1.Win.FlexViewer.Localization;
using C1.Util.DX;
using C1.Win.FlexViewer;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Win.Touch;

namespace C1.Win.FlexViewer
{
	public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
	{
		#region public interface
#pragma warning disable 1591 // C1Win.FlexViewer

		#region General
		/// <summary>
		/// Follows the WinForms designer ShouldSerialize/Reset pattern: the padding is written to
		/// designer code only when it differs from def_PageAreaPadding.
		/// </summary>
		protected internal bool ShouldSerializePageAreaPadding()
		{
			return _pageAreaPadding != def_PageAreaPadding;
		}

		public void ResetPageAreaPadding()
		{
			PageAreaPadding = def_PageAreaPadding;
		}

		[C1Description("SelbeVexPane.LoadingPageSize", "The size of a page which is not loaded yet."),
		C1Category("Pages")]
		public Size LoadingPageSize
		{
			get => _loadingPageSize;
			set
			{
				// The change notification is raised only when the size really changes, so setting
				// the same value again is silent.
				if (_loadingPageSize != value)
				{
					_loadingPageSize = value;

					OnPropertyChanged(nameof(LoadingPageSize));
				}
			}
		}

		protected internal bool ShouldSerializeLoadingPageSize()
		{
			return _loadingPageSize != def_LoadingPageSize;
		}

		public void ResetLoadingPageSize()
		{
			LoadingPageSize = def_LoadingPageSize;
		}

		/// <summary>
		/// While the control is busy nothing changes and true is returned. Otherwise ZoomMode is
		/// switched to Custom first, and the result is whatever the page viewer's zoom step
		/// reports.
		/// </summary>
		public bool DoZoomIn()
		{
			if (!BusyInternal)
			{
				ZoomMode = FlexViewerZoomMode.Custom;
				return _pageViewer.ZoomInOut(true);
			}
			return true;
		}

		/// <summary>
		/// Same as DoZoomIn, but steps the zoom down.
		/// </summary>
		public bool DoZoomOut()
		{
			if (!BusyInternal)
			{
				ZoomMode = FlexViewerZoomMode.Custom;
				return _pageViewer.ZoomInOut(false);
			}
			return true;
		}
		#endregion

		#region History
		/// <summary>
		/// Changes to either history list are announced as a single "HasHistory" property change,
		/// not per property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool HasBackwardHistory
		{
			get
			{
				return _backwardHistory.Count > 0;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool HasForwardHistory
		{
			get
			{
				return _forwardHistory.Count > 0;
			}
		}
		#endregion

		#region Pagination
		#region Pages
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PageCount
		{
			get
			{
				return _pageCount;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PageIndex
		{
			get
			{
				return _pageIndex;
			}

			// Goes through NavigateTo without recording history, so out-of-range values are
			// clamped there. If the page is not laid out yet, the getter keeps the old index until
			// the page is reached.
			set
			{
				var target = new NavigationTarget(value);
				NavigateTo(target, false, null);
			}
		}
		#endregion

		#region Page Sets
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PageSetCount
		{
			get
			{
				// Set counts per layout, for example: facing pages with 1 row and 5 pages gives
				// 5/2+1 = 3 sets ({0}, {1,2}, {3,4}). A 2x2 grid with 10 pages gives 9/4+1 = 3.
				// Continuous layout is always one set, and a non-paginated document has one set
				// per page.
				if (_pageCount == 0) return 0;
				if (!Paginated) return _pageCount;
				else if (_continuous) return 1;
				else if (_facingPages) return _pageCount / (_rows * 2) + 1;
				else if (_hasWidePages && _wideLayout && _cols <= 1)
				{
					// For wide-page layouts, scans backward for the last holder whose page is
					// loaded; its row Y divided by _rows is the last set index. The scan stops
					// before index 0, so if no later page is loaded the count is 1.
					for (int i = _pageHolders.Count - 1; i > 0; i--)
					{
						var p = _pageHolders[i].Page;
						if (p != null) return p.Y / _rows + 1;
					}
					return 1;
				}
				return (_pageCount - 1) / (_cols * _rows) + 1;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PageSetIndex
		{
			get
			{
				// A pending _activeTarget takes precedence, so the set index reflects a navigation
				// that is still waiting for the grid to be built.
				return GetPageSetIndex(_activeTarget != null ? _activeTarget.PageIndex : _pageIndex);
			}

			set
			{
				SetPageSetIndex(value, false);
			}
		}
		#endregion
		#endregion

		#region Navigation
		public INavigationTarget GetNavigationTarget()
		{
			// In thumbnail view the target carries only the selected thumbnail's page index.
			// Otherwise GetTarget can return null, for example when there are no pages or the
			// current page's bounds are not known.
			if (ThumbViewActive)
			{
				return new NavigationTarget(_thumbPanel.SelectedIndex);
			}
			else
			{
				return GetTarget(false);
			}
		}

		public void NavigateTo(INavigationTarget navigationTarget)
		{
			if (navigationTarget == null) return;
			// The argument must be a NavigationTarget; the cast throws InvalidCastException for
			// any other INavigationTarget implementation.
			var targetImpl = (NavigationTarget)navigationTarget;

			if (!_hasPages)
			{
				// Before pages exist, the target is only stored; UpdatePagesGrid later reads
				// _activeTarget to choose the first page set to show.
				_activeTarget = targetImpl;
			}
			else
			{
				if (!ThumbViewActive)
				{
					NavigateTo(targetImpl, false, null);
				}
				else
				{
					int pageIndex = targetImpl.PageIndex;
					_thumbPanel.SelectedIndex = pageIndex;
					ScrollToThumbPage(pageIndex);
				}
			}
		}

		public void NavigateToOutlineNode(OutlineNode outlineNode)
		{
			OpenLinkTarget(outlineNode.LinkTarget);
		}

		public void NavigateBackward()
		{
			// The current position is pushed onto the forward list before jumping, and it is
			// captured with context when the back target has a location or context. The jump
			// itself passes updateHistory false; otherwise AddTargetToHistory would add a backward
			// entry and clear the forward list.
			if (_hasPages)
			{
				var last = _backwardHistory.Count - 1;
				if (last >= 0)
				{
					NavigationTarget backTarget = _backwardHistory[last];
					bool ctx = backTarget.HasLocationOrContext;
					var current = GetTarget(ctx);
					if (current != null) _forwardHistory.Add(current);
					_backwardHistory.RemoveAt(last);
					OnPropertyChanged("HasHistory");
					NavigateTo(backTarget, false, null);
				}
			}
		}

		public void NavigateForward()
		{
			// Mirror of NavigateBackward: the current position goes onto the backward list and the
			// last forward entry is removed and visited.
			if (_hasPages)
			{
				var last = _forwardHistory.Count - 1;
				if (last >= 0)
				{
					NavigationTarget forwardTarget = _forwardHistory[last];
					bool ctx = forwardTarget.HasLocationOrContext;
					var current = GetTarget(ctx);
					if (current != null) _backwardHistory.Add(current);
					_forwardHistory.RemoveAt(last);
					OnPropertyChanged("HasHistory");
					NavigateTo(forwardTarget, false, null);
				}
			}
		}

		public void ClearHistory()
		{
			// The notification fires only when at least one entry was actually removed.
			if (_backwardHistory.Count > 0 || _forwardHistory.Count > 0)
			{
				_backwardHistory.Clear();
				_forwardHistory.Clear();
				OnPropertyChanged("HasHistory");
			}
		}

		public void SetPageIndex(int pageIndex, bool updateHistory)
		{
			// Asking for the page already shown does nothing, so no history entry is created for
			// it.
			if (_pageIndex != pageIndex)
			{
				var target = new NavigationTarget(pageIndex);
				NavigateTo(target, updateHistory, null);
			}
		}

		public void SetPageSetIndex(int pageSetIndex, bool updateHistory)
		{
			// Clamps the request into 0..count-1; with no pages count is 0, so the index first
			// becomes -1 and then 0.
			int count = PageSetCount;
			if (pageSetIndex >= count) pageSetIndex = count - 1;
			if (pageSetIndex < 0) pageSetIndex = 0;

			if (PageSetIndex != pageSetIndex)
			{
				if (updateHistory)
				{
					AddTargetToHistory(false);
				}
				// Maps the set back to its first page. Facing pages with _rows 1: set 0 gives page
				// 0 and set 2 gives page 3. A 2x2 grid: set 2 gives page 8. In a non-paginated
				// view the set index is the page index.
				_activeTarget = new NavigationTarget();
				if (!Paginated)
				{
					_activeTarget.PageIndex = pageSetIndex;
				}
				else if (_facingPages)
				{
					_activeTarget.PageIndex = pageSetIndex == 0 ? 0 : pageSetIndex * _rows * 2 - 1;
				}
				else if (_hasWidePages && _wideLayout && _cols <= 1)
				{
					// Wide layout: picks the first holder whose loaded page has row Y in this set.
					// If none matches, the page index keeps the value given by the parameterless
					// NavigationTarget constructor.
					var maxPageIndex = _pageHolders.Count;
					for (int i = 0; i < maxPageIndex; i++)
					{
						var p = _pageHolders[i].Page;
						if (p != null && p.Y / _rows == pageSetIndex)
						{
							_activeTarget.PageIndex = i;
							break;
						}
					}
				}
				else
				{
					_activeTarget.PageIndex = _cols * _rows * pageSetIndex;
				}
				// Only _activeTarget changes here; _pageIndex is updated later, when a scroll
				// actually reaches the page.
				UpdatePagesGrid(true);
				OnPropertyChanged("PageSetIndex");
			}
		}

		NavigationTarget GetTarget(bool withContextLocation)
		{
			NavigationTarget res = null;
			if (_hasPages)
			{
				var sv = _pageViewer;
				// The current page must be inside the displayed grid range and have known bounds;
				// otherwise no target can be computed and null is returned.
				int pagepanelIndex = _pageIndex - _viewMinPage;
				if (pagepanelIndex < 0) return null;
				RectF pageBounds;
				var pe = (PageElement)((DxContentElement)_pagePanel.Elements[pagepanelIndex]).Content;
				if (!_pagePanel.GetChildBounds(pe, false, out pageBounds))
				{
					return null;
				}
				// convert top-left of the visible page area to target coordinates
				float left = _pagePanel.RightToLeft ?
					_pagePanel.PixelWidth - pageBounds.Right + sv.PixelRightPadding :
					pageBounds.Left + sv.PixelLeftPadding;
				float top = pageBounds.Top + sv.PixelTopPadding;
				// Reverses the NavigateTo formula. Example: HorizontalOffset 150, page left plus
				// padding 200 px, zoom 2, overpan 10 gives 150 + 10 - 100 = 60. In right-to-left
				// layout the page edge is measured from the right side of the panel.
				left = sv.HorizontalOffset + _linkOverpan.Width - left / sv.ActualZoom;
				top = sv.VerticalOffset + _linkOverpan.Height - top / sv.ActualZoom;
				float tempLeft, tempTop;
				var holder = pe.PageHolder;
				// Maps on-screen offsets back to unrotated page coordinates. Example for 90
				// degrees clockwise: X comes from the screen top, and Y = page height minus the
				// screen left. NavigateTo's switch applies the inverse mapping.
				switch (EffectiveRotateView)
				{
					case FlexViewerRotateView.Rotation90Clockwise:
						tempLeft = top;
						tempTop = holder.PageHeight - left;
						break;
					case FlexViewerRotateView.Rotation90CounterClockwise:
						tempLeft = holder.PageWidth - top;
						tempTop = left;
						break;
					case FlexViewerRotateView.Rotation180:
						tempLeft = holder.PageWidth - left;
						tempTop = holder.PageHeight - top;
						break;
					default: // no rotation
						tempLeft = left;
						tempTop = top;
						break;
				}

				res = new NavigationTarget(_pageIndex, tempLeft, tempTop);
				// A document context is attached only when requested and only in SSRS mode, so
				// that later navigation can restore the report state through NavigateTo's context
				// branch.
				if (withContextLocation && SsrsMode)
				{
					res.Context = _docSource.GetContext();
					var dummy = res.Context;
				}
			}
			return res;
		}

		private void AddTargetToHistory(bool withContextLocation)
		{
			AddTargetToHistory(GetTarget(withContextLocation), null);
		}

		private void AddTargetToHistory(NavigationTarget target, NavigationTarget newTarget)
		{
			// A null target is ignored. When newTarget is given and SameTarget reports no
			// movement, nothing is recorded. Any recorded entry clears the forward list.
			if (target == null) return;
			if (newTarget == null || !target.SameTarget(newTarget))
			{
				_backwardHistory.Add(target);
				_forwardHistory.Clear();
				OnPropertyChanged("HasHistory");
			}
		}
		#endregion

		internal void NavigateToBookmark(C1BookmarkPosition bp, NavigationTarget oldTarget)
		{
			if (bp == null)
				return;
			int pageIndex = bp.PageIndex;
			// Bookmarks on pages beyond the current page count are ignored.
			if (pageIndex >= _pageCount)
				return;
			if (!ThumbViewActive)
			{
				// Bookmark bounds are converted from document units. In right-to-left layout the
				// right edge becomes the X offset, matching how GetTarget measures X from the
				// right.
				var pb = RectFFromUnits(_docSource.Document, bp.PageBounds);
				var nt = new NavigationTarget(pageIndex,
					_pagePanel.RightToLeft ? pb.Right : pb.Left, pb.Top);
				// oldTarget is used as the history entry, so history records the position from
				// before a document action, not after it.
				NavigateTo(nt, true, oldTarget);
			}
			else
			{
				_thumbPanel.SelectedIndex = pageIndex;
				ScrollToThumbPage(pageIndex);
			}
		}

		internal void OpenLinkTarget(C1LinkTargetBase linkTarget)
		{
			if (linkTarget == null)
				return;

			// regular file
			if (linkTarget is C1LinkTargetFile)
			{
				((C1LinkTargetFile)linkTarget).Open();
			}
			else
			{
				var lt = linkTarget as C1LinkTarget;
				var ltp = linkTarget as C1LinkTargetPage;
				var da = linkTarget.DocumentAction;
				if (da != null)
				{
					// The position is captured before the action runs so that the view can be put
					// back there if the action produces no bookmark.
					var oldTarget = GetTarget(false);
					var bp = default(C1BookmarkPosition);
					using (new BusySection(this))
					{
						try
						{
							// Action failures are reported through OnOperationError instead of
							// propagating; bp then stays null and the old position is restored.
							bp = _docSource.ExecuteAction(da);
						}
						catch (Exception ex)
						{
							OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.CustomAction));
						}
					}
					if (bp != null)
					{
						NavigateToBookmark(bp, oldTarget);
					}
					else if (oldTarget != null)
					{
						NavigateTo(oldTarget, false, null);
					}
				}
				else if (ltp != null || (lt != null && lt.Bookmark != null))
				{
					// navigate to the bookmark
					var bp = _docSource.GetLinkTargetPosition(linkTarget);
					if (bp != null)
					{
						NavigateToBookmark(bp, null);
					}
				}
			}
		}
		#endregion
#pragma warning restore 1591 // C1Win.FlexViewer

		internal void ScrollIntoView(NavigationTarget target)
		{
			int pageIndex = target.PageIndex;
			// Targets without a rectangle, or with an out-of-range page, fall back to NavigateTo,
			// which clamps the page and drops offsets. This path never records history.
			if (!target.HasRect || pageIndex >= _pageCount || pageIndex < 0)
			{
				NavigateTo(target, false, null);
				return;
			}

			if (pageIndex < _viewMinPage || pageIndex > _viewMaxPage)
			{
				// The page is not in the grid yet, so the target is only stored and the grid
				// rebuilt; no scrolling happens here.
				_activeTarget = target;
				UpdatePagesGrid(true);
				OnPropertyChanged("PageSetIndex");
				return;
			}

			PageElement pe = (PageElement)((DxContentElement)_pagePanel.Elements[pageIndex - _viewMinPage]).Content;

			RectF targetRect = target.Rect, rect;
			var page = pe.PageHolder;
			// Maps the target rectangle into the rotated page and swaps width and height for
			// quarter turns. Example for 90 degrees clockwise with page height 800 and rect
			// (10,20,100,50): Bottom is 70, giving (730,10,50,100).
			switch (EffectiveRotateView)
			{
				case FlexViewerRotateView.Rotation90Clockwise:
					rect = new RectF(page.PageHeight - targetRect.Bottom,
						targetRect.Left, targetRect.Height, targetRect.Width);
					break;
				case FlexViewerRotateView.Rotation90CounterClockwise:
					rect = new RectF(targetRect.Top, page.PageWidth - targetRect.Right,
						targetRect.Height, targetRect.Width);
					break;
				case FlexViewerRotateView.Rotation180:
					rect = new RectF(page.PageWidth - targetRect.Right,
						page.PageHeight - targetRect.Bottom, targetRect.Width, targetRect.Height);
					break;
				default: // no rotation
					rect = targetRect;
					break;
			}

			_pageViewer.ScrollIntoView(pe, rect,
				_linkOverpan.Width, _linkOverpan.Height, -1, -1);
			if (_pageIndex != pageIndex)
			{
				_pageIndex = pageIndex;
				OnPropertyChanged("PageIndex");
			}
		}

		internal void NavigateTo(NavigationTarget target, bool updateHistory, NavigationTarget historyTarget)
		{
			// A target with context reloads the document source instead of scrolling. History is
			// captured with context first, and the local part of the target is kept in _docTarget.
			if (target.Context != null)
			{
				if (updateHistory)
				{
					AddTargetToHistory(GetTarget(true), null);
				}
				_docTarget = target.MakeLocalTarget();
				_docSource.SetContext(target.Context);
				UpdateDocumentSource(_docSource);
				return;
			}

			if (updateHistory && historyTarget == null)
			{
				// The history position must be taken before any scrolling below changes the
				// current position.
				historyTarget = GetTarget(false);
			}

			int pageIndex = target.PageIndex;
			// Out-of-range pages are clamped and their offsets discarded, since those offsets
			// belong to a page that does not exist. Example: 5 pages and index 9 gives page 4.
			// With 0 pages the index goes to -1 and then to 0.
			if (pageIndex >= _pageCount)
			{
				target.HasRect = false;
				target.HasOffset = false;
				pageIndex = _pageCount - 1;
			}
			if (pageIndex < 0)
			{
				target.HasRect = false;
				target.HasOffset = false;
				pageIndex = 0;
			}

			if (pageIndex < _viewMinPage || pageIndex > _viewMaxPage)
			{
				// When the page is outside the shown range, history is recorded right away,
				// because no new position can be measured before the grid is rebuilt.
				if (updateHistory)
				{
					AddTargetToHistory(historyTarget, null);
				}
				_activeTarget = target;
				UpdatePagesGrid(true);
				OnPropertyChanged("PageSetIndex");
				return;
			}

			var sv = _pageViewer;
			var zoom = sv.ActualZoom;
			float newH, newV;
			PageElement pe = (PageElement)((DxContentElement)_pagePanel.Elements[pageIndex - _viewMinPage]).Content;
			RectF pageBounds;
			if (!_pagePanel.GetChildBounds(pe, false, out pageBounds))
			{
				// Without bounds the target is kept as pending and no history is recorded for this
				// call.
				_activeTarget = target;
				return; // page is not loaded yet
			}
			if (!_pagePanel.RightToLeft)
			{
				newH = pageBounds.Left + sv.PixelLeftPadding;
			}
			else
			{
				newH = _pagePanel.PixelWidth - pageBounds.Right + sv.PixelRightPadding;
			}
			newV = pageBounds.Top + sv.PixelTopPadding;
			if (target.HasOffset)
			{
				float tempLeft, tempTop;
				var holder = pe.PageHolder;
				switch (EffectiveRotateView)
				{
					case FlexViewerRotateView.Rotation90Clockwise:
						tempLeft = holder.PageHeight - target.OffsetY;
						tempTop = target.OffsetX;
						break;
					case FlexViewerRotateView.Rotation90CounterClockwise:
						tempLeft = target.OffsetY;
						tempTop = holder.PageWidth - target.OffsetX;
						break;
					case FlexViewerRotateView.Rotation180:
						tempLeft = holder.PageWidth - target.OffsetX;
						tempTop = holder.PageHeight - target.OffsetY;
						break;
					default: // no rotation
						tempLeft = target.OffsetX;
						tempTop = target.OffsetY;
						break;
				}
				// Pixel offset = page edge + (page offset - link overpan) * zoom. Example: edge
				// 200 px, offset 60, overpan 10, zoom 2 gives 200 + 100 = 300. GetTarget inverts
				// this.
				newH += (tempLeft - _linkOverpan.Width) * zoom;
				newV += (tempTop - _linkOverpan.Height) * zoom;
			}
			else
			{
				// With no offset, the view is placed _pageOverpan before the page's top-left
				// corner, scaled by zoom.
				newH -= _pageOverpan.Width * zoom;
				newV -= _pageOverpan.Height * zoom;
			}
			sv.SetPixelScrollOffset(newH, newV);
			if (updateHistory)
			{
				// History is compared with the new position, so a jump that did not actually move
				// the view adds no entry.
				AddTargetToHistory(historyTarget, GetTarget(false));
			}
			if (_pageIndex != pageIndex)
			{
				_pageIndex = pageIndex;
				OnPropertyChanged("PageIndex");
			}
		}

		internal void SetTargetPageIndex(int pageIndex)
		{
			// A stored target for a different page is pushed to history. The grid is rebuilt only
			// when the new page is outside the current range.
			if (_storedTarget != null && _storedTarget.PageIndex != pageIndex)
			{
				AddTargetToHistory(_storedTarget, null);
			}
			_activeTarget = new NavigationTarget(pageIndex);
			if (pageIndex < _viewMinPage || pageIndex > _viewMaxPage)
			{
				UpdatePagesGrid(true);
				OnPropertyChanged("PageSetIndex");
			}
		}

		private void CreateLayout()
		{
			#region Create main parts
			// create scroll bars for (optional) use by page viewer.
			_vScrollBar = new DxVScrollBar();
			_vScrollBar.Enabled = false;
			_vScrollBar.Scroll += new EventHandler<DxToolkit.DxScrollEventArgs>(vScrollBar_Scroll);

			_hScrollBar = new DxHScrollBar();
			_hScrollBar.Enabled = false;
			_hScrollBar.Scroll += new EventHandler<DxToolkit.DxScrollEventArgs>(hScrollBar_Scroll);

			var rootElement = RootElement;
			rootElement.Padding.Update(_padding.Left, _padding.Top, _padding.Right, _padding.Bottom);

			DxGridPanel hg;
			rootElement.Content = hg = new DxGridPanel();
			hg.HorizontalSpacing = _outerSpacing;
			hg.VerticalSpacing = _outerSpacing;

			// create additional panes.
			CreateOutlineViewer(hg);

			// set columns & rows with infinite fill.
			hg.SetColumnWidth(6, DxGridPanel.Fill);
			hg.SetRowHeight(1, DxGridPanel.Fill);

			// add and size scroll bars.
			hg.AddElement(_vScrollBar, 1, 7);
			hg.AddElement(_hScrollBar, 2, 6);

			UpdateScrollHosts(hg);

			// create document pane.
			CreatePagesViewer(hg);

			// create an additional pane showing document thumbnails.
			CreateThumbsViewer(hg);

			// create a pane showing report params.
			CreateParamsPanel(hg);
			#endregion
		}

		private void UpdateScrollHosts(DxGridPanel hg)
		{
			// Without Direct2D support both bars stay hidden and the grid sizes are left
			// unchanged.
			if (!SupportsD2D)
			{
				_vScrollBar.Visible = false;
				_hScrollBar.Visible = false;
				return;
			}
			switch (_scrollBars)
			{
				case ScrollBars.Both:
				case ScrollBars.Vertical:
					_vScrollBar.Visible = true;
					// Column 7 gets the system scroll bar width divided by DxConst.DpiK; when the
					// bar is hidden the width is reset to the grid's default.
					hg.SetColumnWidth(7, SystemInformation.VerticalScrollBarWidth / DxConst.DpiK);
					break;
				default:
					_vScrollBar.Visible = false;
					hg.ResetColumnWidth(7);
					break;
			}
			switch (_scrollBars)
			{
				case ScrollBars.Both:
				case ScrollBars.Horizontal:
					_hScrollBar.Visible = true;
					hg.SetRowHeight(2, SystemInformation.HorizontalScrollBarHeight / DxConst.DpiK);
					break;
				default:
					_hScrollBar.Visible = false;
					hg.ResetRowHeight(2);
					break;
			}
		}

		// create element showing document pages.
		private void CreatePagesViewer(DxGridPanel hg)
		{
			_pageViewer = new DxScrollViewer();
			// adds less flickering effect to windows touch supporting device
			_pageViewer.AllowPanningFeedback = true;
			// GDI compatibility is switched on only when TouchProcessor does not report Windows 8.
			if (!TouchProcessor.IsWindows8)
				_pageViewer.GdiCompatible = true;

			// Paginated views center the pages on the page-area color. Non-paginated views use the
			// page fill color and the configured content alignment.
			if (Paginated)
			{
                _pageViewer.BackColor = new C1.Util.DX.ColorF(PageAreaBackColor);
                _pageViewer.HorizontalAlignment = DxAlignment.Center;
			}
			else
			{
				_pageViewer.BackColor = new C1.Util.DX.ColorF(PageFillColor);
				UpdateNonPaginatedAlignment();
			}

			_pageViewer.DoubleBuffered = true;

			_pageViewer.ScrollOffsetChanged += new EventHandler(svScrollOffsetChanged);
			_pageViewer.ScrollExtentChanged += new EventHandler(svScrollExtentChanged);
			_pageViewer.ZoomFactorChanged += new EventHandler(svZoomFactorChanged);
			_pageViewer.MinMaxZoomChanged += new EventHandler(svMinMaxZoomChanged);

			// The page-area padding becomes the viewer's inner padding; NavigateTo and GetTarget
			// add it to page bounds through PixelLeftPadding and the related properties.
			_pageViewer.Padding.Update(_pageAreaPadding.Left, _pageAreaPadding.Top, _pageAreaPadding.Right, _pageAreaPadding.Bottom);

			// add page viewer to host.
			hg.AddElement(_pageViewer, 1, 6);

			// create a grid to show document pages inside page viewer.
			_pagePanel = new PageGridPanel(this);
			_pagePanel.VerticalSpacing = _pageSpacing.Height;
			_pagePanel.HorizontalSpacing = _pageSpacing.Width;

			// _pagePanel is both the viewer's content and the element both scroll bars scroll.
			_pageViewer.Content = _pagePanel;
			_vScrollBar.ScrollableElement = _pagePanel;
			_hScrollBar.ScrollableElement = _pagePanel;
		}

		private void UpdateNonPaginatedAlignment()
		{
			// Values not listed leave the current alignment unchanged.
			switch (_nonPaginatedContentAlignment)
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
			}
		}

		/// <summary>
		/// Any layout change clears history and scrolls to the origin, since saved offsets refer to
		/// the old layout. The grid is rebuilt first: scrolling the old one would make its top page
		/// the current page.
		/// </summary>
		private void UpdateLayout(int psc, int psi)
		{
			if (_hasPages)
			{
				ClearHistory();
				int npsi = UpdatePagesGrid(true);
				_pageViewer.SetScrollOffset(0, 0);
				// psc and psi are the counts taken before the layout change, so each event is
				// raised only when the rebuild changed that value.
				if (PageSetCount != psc) OnPropertyChanged("PageSetCount");
				if (npsi != psi) OnPropertyChanged("PageSetIndex");
			}
		}

		private int UpdatePagesGrid(bool forceReflow)
		{
			// Uses the pending target when there is one, clamped into the existing pages. The
			// return value is the page set now shown.
			int index = _activeTarget != null ? _activeTarget.PageIndex : _pageIndex;
			if (index >= _pageCount)
			{
				index = _pageCount - 1;
			}
			if (index < 0)
			{
				index = 0;
			}

			int columns = 1;
			bool paginationActive = false;

			if (Paginated)
			{
				columns = _facingPages ? 2 : _cols;
				paginationActive = true;

				// Wide-page layouts with a single column are placed by each page's own X and Y
				// instead of by index.
				if (_hasWidePages && _wideLayout && columns == 1)
				{
					return UpdateGridForWidePages(forceReflow, index);
				}
			}

			int pageset = 0;
			int oldMin = _viewMinPage;
			int oldMax = _viewMaxPage;

			// get page indices range to show.
			if (!paginationActive)
			{
				// non-paginated report show only one page at a time. We'll use 
				// 'active' page to store the current page for non-paginated documents.
				pageset = index;
				_viewMinPage = index;
				_viewMaxPage = index;
			}
			else if (_continuous)
			{
				// show all pages in one row.
				_viewMinPage = 0;
				_viewMaxPage = _pageCount - 1;
			}
			else
			{
				pageset = GetPageSetIndex(index);
				// Facing pages with _rows 1 give setlen 2. Set 0 shows pages 0..0 (the single
				// opening page), and set 2 shows pages 3..4. The end is then clamped to the last
				// page.
				int setlen = _rows * columns;
				if (!_facingPages)
				{
					_viewMinPage = setlen * pageset;
					_viewMaxPage = _viewMinPage + setlen - 1;
				}
				else
				{
					if (pageset > 0)
					{
						_viewMinPage = pageset * setlen - 1;
						_viewMaxPage = _viewMinPage + setlen - 1;
					}
					else
					{
						_viewMinPage = 0;
						_viewMaxPage = setlen - 2;
					}
				}
				if (_viewMaxPage >= _pageCount) _viewMaxPage = _pageCount - 1;
			}
			// generate and lay out page frame elements filling the grid.
			var grid = _pagePanel;
			var gridCells = grid.Elements;

			// The grid is rebuilt when forced, when empty, when the first page moved, or when the
			// range shrank at its end. An unchanged range leaves it untouched.
			if (forceReflow || gridCells.Count == 0 || _viewMinPage != oldMin || _viewMaxPage < oldMax)
			{
				gridCells.Clear(true);
				for (int i = _viewMinPage; i <= _viewMaxPage; ++i)
				{
					gridCells.Add(new PageFrameElement(_pageHolders[i]));
				}

				grid.ClearColumns();

				// The first facing set starts placing at i = 1, so page 0 lands in row 0, column 1
				// (the right side) and column 0 stays empty.
				if (paginationActive && _facingPages && pageset == 0)
				{
					grid.SetColumnWidth(0, DxGridPanel.Fill);
					grid.SetColumnWidth(1, DxGridPanel.Fill);
					for (int i = 1; i <= gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i - 1], i / 2, (i % 2));
					}
				}
				else if (columns == 1)
				{
					grid.SetColumnWidth(0, DxGridPanel.Fill);
					for (int i = 0; i < gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i], i, 0);
					}
				}
				else
				{
					// In the first set, fewer pages than columns shrink the column count. Example:
					// 3 columns and 2 pages give 2 filled columns.
					if (columns > gridCells.Count && pageset == 0) columns = gridCells.Count;
					for (int i = 0; i < columns; ++i)
					{
						grid.SetColumnWidth(i, DxGridPanel.Fill);
					}
					for (int i = 0; i < gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i], i / columns, i % columns);
					}
				}
			}
			// if the range grew at its end, only append the new cells.
			else if (_viewMaxPage > oldMax)
			{
				// Since the first page is unchanged, the cell for page p sits at p - oldMin, so
				// new cells start at index oldMax - oldMin after the increment.
				++oldMax;
				for (int i = oldMax; i <= _viewMaxPage; ++i)
				{
					gridCells.Add(new PageFrameElement(_pageHolders[i]));
				}
				if (paginationActive && _facingPages && pageset == 0)
				{
					for (int i = oldMax + 1; i <= gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i - 1], i / 2, (i % 2));
					}
				}
				else if (columns == 1)
				{
					for (int i = oldMax - oldMin; i < gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i], i, 0);
					}
				}
				else
				{
					if (columns > gridCells.Count && pageset == 0) columns = gridCells.Count;
					for (int i = oldMax - oldMin; i < columns; ++i)
					{
						grid.SetColumnWidth(i, DxGridPanel.Fill);
					}
					for (int i = oldMax - oldMin; i < gridCells.Count; ++i)
					{
						grid.SetCell(gridCells[i], i / columns, i % columns);
					}
				}
			}
			return pageset;
		}

		private int UpdateGridForWidePages(bool forceReflow, int index)
		{
			// Pages carry their own grid position in X and Y, and unloaded holders have a null
			// Page. A page's set is its row Y divided by _rows.
			int pageset = 0;
			int max = 0;
			int oldCount = _viewPageCount;
			int oldMin = _viewMinPage;
			int oldMax = _viewMaxPage;
			_viewPageCount = 0;
			if (_continuous)
			{
				// show all pages in on row
				_viewMinPage = 0;
				_viewMaxPage = _pageCount - 1;
				int nbr = _pageCount;
				for (int i = 0; i < nbr; ++i)
				{
					var p = _pageHolders[i].Page;
					if (p == null) continue;
					_viewPageCount++;
					if (max < p.X) max = p.X;
				}
			}
			else
			{
				int oldIndex = index;
				C1Page p;

				// Walks back from the requested index to the nearest loaded page to decide the
				// set. An unloaded requested page therefore takes the set of a loaded page before
				// it.
				while (index > 0)
				{
					p = _pageHolders[index].Page;
					index--;
					if (p == null) continue;
					pageset = p.Y / _rows;
					_viewPageCount++;
					if (max < p.X) max = p.X;
					break;
				}

				// Extends the range backward while pages stay in the same set; unloaded pages are
				// skipped and do not end the range.
				for (; index >= 0; index--)
				{
					p = _pageHolders[index].Page;
					if (p == null) continue;
					if (p.Y / _rows != pageset) break;
					_viewPageCount++;
					if (max < p.X) max = p.X;
				}
				_viewMinPage = index + 1;

				// Extends the range forward from the requested index in the same way; _viewMaxPage
				// is the last index before the set changes.
				for (index = oldIndex + 1; index < _pageCount; index++)
				{
					p = _pageHolders[index].Page;
					if (p == null) continue;
					if (p.Y / _rows != pageset) break;
					_viewPageCount++;
					if (max < p.X) max = p.X;
				}
				_viewMaxPage = index - 1;
			}

			// generate and lay out page frame elements filling the grid.
			var grid = _pagePanel;
			var gridCells = grid.Elements;
			// A change in the number or range of the pages seen forces a rebuild.
			if (forceReflow || gridCells.Count == 0 || _viewPageCount != oldCount || _viewMinPage != oldMin || _viewMaxPage != oldMax)
			{
				gridCells.Clear(true);
				grid.ClearColumns();
				// One Fill column per X position up to the largest; for example, max 2 gives 3
				// columns.
				for (int k = 0; k <= max; k++)
				{
					grid.SetColumnWidth(k, DxGridPanel.Fill);
				}

				//Add cells that we have (missing pages don't make any cell)
				int firstRow = pageset * _rows;

				for (int i = _viewMinPage; i <= _viewMaxPage; ++i)
				{
					C1PageHolder ph = _pageHolders[i];

					if (ph.Page != null)
					{
						grid.AddElement(new PageFrameElement(ph), ph.Page.Y - firstRow, ph.Page.X);
					}
				}
			}
			return pageset;
		}

		private int GetPageSetIndex(int pageIndex)
		{
			// Non-paginated views use the page index as the set. Continuous layout and page 0 are
			// always set 0.
			if (!Paginated) return pageIndex;
			if (!_continuous && pageIndex > 0)
			{
				if (_facingPages)
				{
					// Matches SetPageSetIndex for facing pages with _rows 1: page 1 gives 2/2 = 1,
					// page 2 gives 3/2 = 1, and page 3 gives set 2.
					return (pageIndex + 1) / (_rows * 2);
				}

				if (_hasWidePages && _wideLayout && _cols <= 1)
				{
					// Clamps to the last holder, then walks back to a loaded page and uses its
					// row. If only holder 0 remains, the result is set 0.
					if (pageIndex >= _pageHolders.Count) pageIndex = _pageHolders.Count - 1;
					while (pageIndex > 0)
					{
						var p = _pageHolders[pageIndex].Page;
						if (p != null) return p.Y / _rows;
						pageIndex--;
					}
					return 0;
				}
				// Plain grid example: page 9 in a 2x2 layout gives 9/4 = set 2.
				return pageIndex / (_cols * _rows);
			}
			return 0;
		}
	}
}
