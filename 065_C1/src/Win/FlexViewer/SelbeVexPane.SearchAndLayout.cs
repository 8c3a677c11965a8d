/*
 * Provides the viewer's text search, text selection and highlighting, link hover handling, scroll
 * bar forwarding, and the layout and zoom properties. A search starts with SearchText, which asks
 * _textSearchManager to search asynchronously. The manager's FindActionCompleted callback is
 * marshalled onto the control's thread with Invoke and handled in OnFindCompleted. A search
 * request or reset that arrives while a search is running is stored in the _scheduled* fields and
 * replayed once that search completes. Found matches and the selected range are drawn through
 * GetFragmentHighlight, which the renderer calls for each fragment. Layout properties record
 * PageSetCount and PageSetIndex before they change a field, then pass both to UpdateLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Win.DxToolkit;
using C1.Util.DX;
using C1.Win.Document;
using C1.Win.FlexViewer.Localization;
using C1.Win.Interop;
using Size = System.Drawing.Size;
using C1.Win.FlexViewer.Ribbon;
using C1.Win.FlexViewer.Toolbar;
using System.ComponentModel.Design;
using static C1.Win.FlexViewer.Util;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Win.Document.Util;
using C1.Win.Document.Rendering;
using C1.Win.Document.Text;
using C1.Win.FlexViewer.Parameters;
using System.Security.Cryptography;
using C1.C1Zip;
using C1.Win.DxToolkit.Barcode;

namespace C1.Win.FlexViewer
{
    public partial class SelbeVexPane : DxControl, ISupportInitialize, IC1HighlightingManager, INotifyPropertyChanged, IC1ThemeControl
    {
        #region hybrid Scroll Bars

        /// <summary>
        /// Passes the vertical bar's new value as a pixel offset to whichever viewer is showing,
        /// thumbnails or pages. The _inUpdateScrollBar guard skips the call while the bar itself is
        /// being updated. _inSetScrollOffset is true only while the offset is assigned, which marks
        /// the change as coming from the bar.
        /// </summary>
        private void vScrollBar_Scroll(object sender, DxScrollEventArgs e)
        {
            if (!_inUpdateScrollBar)
            {
                var sv = ThumbViewActive ? _thumbViewer : _pageViewer;
                _inSetScrollOffset = true;
                sv.PixelVerticalOffset = e.NewValue;
                _inSetScrollOffset = false;
            }
        }

        /// <summary>
        /// Horizontal counterpart of vScrollBar_Scroll, with the same two flags guarding the
        /// assignment.
        /// </summary>
        private void hScrollBar_Scroll(object sender, DxScrollEventArgs e)
        {
            if (!_inUpdateScrollBar)
            {
                var sv = ThumbViewActive ? _thumbViewer : _pageViewer;
                _inSetScrollOffset = true;
                sv.PixelHorizontalOffset = e.NewValue;
                _inSetScrollOffset = false;
            }
        }

        #endregion

        #region highlighting

        /// <summary>
        /// Builds the three attribute sets that GetFragmentHighlight hands out: all find matches,
        /// the active match and the selection. They share a transparent fore colour and differ only
        /// in back colour, which is copied from the colour properties when this method runs.
        /// </summary>
        private void InitHighlightingManager()
        {
            _findMatchHighlight = new C1.Win.Document.C1HighlightAttrs() { BackColor = FindMatchHighlightColor, ForeColor = Color.Transparent };
            _activeFindMatchHighlight = new C1.Win.Document.C1HighlightAttrs() { BackColor = ActiveFindMatchHighlightColor, ForeColor = Color.Transparent };
            _selectionHighlight = new C1.Win.Document.C1HighlightAttrs { BackColor = SelectionHighlightColor, ForeColor = Color.Transparent };
        }

        #region IC1HighlightingManager

        /// <summary>
        /// Called for each rendered fragment. It returns null, meaning no highlight, while
        /// printing, or when there is neither a selection nor any found position. Otherwise it
        /// first collects the match highlights, where the active match gets its own attributes. It
        /// then appends the part of the selection that falls inside this fragment, so the selection
        /// highlight is the last entry in the list.
        /// </summary>
        IList<C1FragmentHighlight> IC1HighlightingManager.GetFragmentHighlight(RenderFragment fragment)
        {
            if (_printing || (_selectedRange == null && (_textSearchManager == null || !_textSearchManager.HasFoundPositions())))
                return null;
            var list = new List<C1FragmentHighlight>();
            _textSearchManager.GetFragmentHighligh(list, fragment, _findMatchHighlight, _activeFindMatchHighlight);
            if (_selectedRange != null)
            {
                // GetFragmentRange gives null when the selection does not touch this fragment, and
                // then only the match highlights are returned.
                var fr = _selectedRange.GetFragmentRange(fragment);
                if (fr != null)
                {
                    list.Add(new C1.Win.Document.C1FragmentHighlight(fr, _selectionHighlight));
                }
            }
            return list;
        }

        #endregion

        #endregion

        #region search

        /// <summary>
        /// Indicates whether the text search should be limited to current page.
        /// </summary>
        [C1Description("SelbeVexPane.LimitSearchToCurrentPage", "Indicates whether the text search should be limited to current page.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool LimitSearchToCurrentPage
        {
            get
            {
                return _limitSearchToCurrentPage;
            }
            // Raises PropertyChanged only on a real change. The value is read by SearchText,
            // SearchNext and SearchPrevious; changing it does not restart a search already under
            // way.
            set
            {
                if (_limitSearchToCurrentPage != value)
                {
                    _limitSearchToCurrentPage = value;
                    OnPropertyChanged(nameof(LimitSearchToCurrentPage));
                }
            }
        }

        /// <summary>
        /// True only while the document has pages and a range is selected. SelectedRange,
        /// ClearSelection and ResetSearch raise the change notification for it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasSelection
        {
            get
            {
                return _hasPages && _selectedRange != null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectMouseMode
        {
            get
            {
                return _selectMouseMode;
            }
            set
            {
                // Turning selection mode on is refused for a paginated document whose source lacks
                // text selection in paginated mode. The value is forced to false, so reading the
                // property back shows the refusal, and nothing is raised if it was already false.
                // The check runs only when pages are loaded, so before that any value is accepted.
                if (value && HasPages && Paginated && !_docSource.Features.SupportsTextSelectionInPaginatedMode)
                    value = false;
                if (_selectMouseMode != value)
                {
                    _selectMouseMode = value;
                    OnPropertyChanged(nameof(SelectMouseMode));
                    UpdateCursor();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchStarted
        {
            get
            {
                return _searchStarted;
            }
        }

        /// <summary>
        /// Needs both pages and _graphics, because the ranges are measured against that graphics. A
        /// paginated document is selected as a whole, and only if its source supports it. A
        /// non-paginated document selects just the page at _pageIndex, guarded by the holder count
        /// and a null page. If no range results, the old selection stays.
        /// </summary>
        public void SelectAll()
        {
            if (_hasPages && _graphics != null)
            {
                C1DocumentRange range = null;
                if (_docSource.Paginated)
                {
                    if (_docSource.Features.SupportsTextSelectionInPaginatedMode)
                        range = _docSource.GetWholeDocumentRange(_graphics);
                }
                else if (_pageIndex < _pageHolders.Count)
                {
                    C1PageHolder ph = _pageHolders[_pageIndex];
                    if (ph.Page != null)
                        range = _docSource.GetPageDocumentRange(ph.Page, _graphics);
                }
                if (range != null)
                {
                    // The panel's selected page holders are cleared first. The SelectedRange
                    // setter then invalidates the panel and raises HasSelection if needed.
                    _pagePanel.ClearSelPageHolders();
                    SelectedRange = range;
                }
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when there is no selection.
        /// </summary>
        public string GetSelectionAsText()
        {
            if (HasSelection)
                return _selectedRange.GetText();
            return string.Empty;
        }

        /// <summary>
        /// Clipboard.SetText throws on an empty string, so a selection whose text is empty copies
        /// nothing.
        /// </summary>
        public void CopySelectionToClipboard()
        {
            if (HasSelection)
            {
                var text = _selectedRange.GetText();
                if (!string.IsNullOrEmpty(text))
                    Clipboard.SetText(text, TextDataFormat.UnicodeText);
            }
        }

        /// <summary>
        /// Does nothing without pages or without a selection. In that case nothing is raised, so
        /// HasSelection is always notified exactly once per real clear.
        /// </summary>
        public void ClearSelection()
        {
            if (_hasPages && _selectedRange != null)
            {
                _selectedRange = null;
                _pagePanel.ClearSelPageHolders();
                _pagePanel.Invalidate();
                OnPropertyChanged("HasSelection");
            }
        }

        /// <summary>
        /// Returns true when something was reset or a reset was deferred. A running search is not
        /// cancelled here. Instead an empty _scheduledSearchText is left, which OnFindCompleted
        /// treats as a reset to perform when that search finishes. Otherwise the status text, any
        /// pending request, the search-up flag, the last parameters and the page restriction are
        /// cleared. It returns false when no search had produced a result.
        /// </summary>
        public bool ResetSearch()
        {
            if (_textSearchManager != null && _textSearchManager.IsSearching())
            {
                _scheduledSearchText = string.Empty;
                return true;
            }
            StatusText = string.Empty;
            _scheduledSearchText = null;
            _thenSearchPrev = false;
            _lastSearchParams = null;
            _searchedOnPage = -1;
            // _searchStarted becomes true only in OnFindCompleted, after a match or just before a
            // deferred reset. A search that found nothing therefore skips this branch and leaves
            // the manager and the selection alone.
            if (_searchStarted)
            {
                _textSearchManager.Reset();
                bool hadSelection = _selectedRange != null;
                _selectedRange = null;
                _pagePanel.ClearSelPageHolders();
                _searchStarted = false;
                _pagePanel.Invalidate();
                // HasSelection is raised only if a selection existed, so clearing an empty
                // selection stays silent.
                if (hadSelection)
                    OnPropertyChanged("HasSelection");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null or empty text is ignored. Searching needs pages and the page view rather than
        /// thumbnails, and for paginated documents the source must support search. While a search
        /// runs, the request only overwrites the scheduled fields, so just the latest one is
        /// replayed by OnFindCompleted. Otherwise the previous search is reset and a new one starts
        /// asynchronously.
        /// </summary>
        public void SearchText(string text, bool matchWholeWord, bool matchCase, bool searchUp)
        {
            if (string.IsNullOrEmpty(text))
                return;
            if (_hasPages && !ThumbViewActive && !(Paginated && !_docSource.Features.SupportsTextSearchInPaginatedMode))
            {
                if (_textSearchManager.IsSearching())
                {
                    _scheduledSearchText = text;
                    _scheduledMatchWholeWord = matchWholeWord;
                    _scheduledMatchCase = matchCase;
                    _scheduledSearchUp = searchUp;
                    return;
                }
                ResetSearch();
                // Searching upward is not started directly. The search always begins forward, and
                // once the first match arrives, OnFindCompleted steps back from it with
                // FindPreviousAsync.
                _thenSearchPrev = searchUp;
                _lastSearchParams = new C1FindTextParams(text, matchWholeWord, matchCase);
                int pageIndex = 0;
                // By default a paginated document is searched whole and a non-paginated one
                // page-wide from page 0. With LimitSearchToCurrentPage and a valid current page,
                // the scope narrows to that page. For example, on page index 3 the search starts
                // at 3 with WholePageSegment, and _searchedOnPage = 3 lets Next and Previous
                // notice when the user has moved to another page.
                SearchScope scope = Paginated ? SearchScope.WholeDocument : SearchScope.WholePage;
                if (_limitSearchToCurrentPage && _pageIndex >= 0 && _pageCount > 0)
                {
                    scope = SearchScope.WholePageSegment;
                    pageIndex = _pageIndex;
                    _searchedOnPage = pageIndex;
                }
                _textSearchManager.FindStartAsync(pageIndex, scope, _lastSearchParams, false);
                // The Searching status stays until OnFindCompleted replaces it with "no matches"
                // or an empty string.
                StatusText = MiscStrings.Searching;
            }
        }

        /// <summary>
        /// Works only after a match exists and while no search runs. Calls during a search are
        /// dropped rather than queued, unlike SearchText. Normally it continues from the active
        /// match. If the search is limited to a page and the user is now on a different one, it
        /// restarts on the current page with the saved parameters.
        /// </summary>
        public void SearchNext()
        {
            if (_searchStarted && !_textSearchManager.IsSearching())
            {
                // Plain continuation applies when the limit is off, no page was recorded, the user
                // is still on the searched page, or there is no active match to continue from.
                if (!_limitSearchToCurrentPage || _searchedOnPage < 0 || _pageIndex == _searchedOnPage || _textSearchManager.ActiveFoundPosition == null)
                {
                    _textSearchManager.FindNextAsync(_textSearchManager.ActiveFoundPosition, false);
                }
                else
                {
                    if (_pageIndex >= 0)
                    {
                        // ResetSearch clears _lastSearchParams, so the parameters are kept in a
                        // local and restored afterwards, and later restarts can reuse them.
                        var stp = _lastSearchParams;
                        ResetSearch();
                        _lastSearchParams = stp;
                        _searchedOnPage = _pageIndex;
                        _textSearchManager.FindStartAsync(_pageIndex, SearchScope.WholePageSegment, stp, false);
                        StatusText = MiscStrings.Searching;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SearchNext, but a restart on a new page also sets _thenSearchPrev. The first
        /// match found there is then followed by a backward step.
        /// </summary>
        public void SearchPrevious()
        {
            if (_searchStarted && !_textSearchManager.IsSearching())
            {
                if (!_limitSearchToCurrentPage || _searchedOnPage < 0 || _pageIndex == _searchedOnPage)
                {
                    _textSearchManager.FindPreviousAsync(_textSearchManager.ActiveFoundPosition, false);
                }
                else
                {
                    if (_pageIndex >= 0)
                    {
                        var stp = _lastSearchParams;
                        ResetSearch();
                        // This must come after ResetSearch, which clears the flag.
                        _thenSearchPrev = true;
                        _lastSearchParams = stp;
                        _searchedOnPage = _pageIndex;
                        _textSearchManager.FindStartAsync(_pageIndex, SearchScope.WholePageSegment, stp, false);
                        StatusText = MiscStrings.Searching;
                    }
                }
            }
        }

        #endregion

        #region interaction

        internal bool LinkCursorMode
        {
            get
            {
                return _linkCursorMode;
            }
            // The cursor is refreshed only when the mode actually changes.
            set
            {
                if (_linkCursorMode != value)
                {
                    _linkCursorMode = value;
                    UpdateCursor();
                }
            }
        }

        /// <summary>
        /// Called with the hit-test result for the pointer. With no pages or while busy, link mode
        /// is left. Over a link, it enters link mode, raises HyperlinkHovered on every call and
        /// shows the link's status text, remembering this in _statusTextShown. Off a link, or over
        /// a link with no status text, a status text a link had shown is replaced by a single
        /// space.
        /// </summary>
        internal void UpdateCursorMode(HitTestInfo hti)
        {
            if (!_hasPages || BusyInternal)
            {
                StopLinkCursorMode();
            }
            else
            {
                var link = hti.Hyperlink;
                if (link == null)
                {
                    LinkCursorMode = false;
                }
                else
                {
                    LinkCursorMode = true;
                    var args = new HyperlinkHoveredEventArgs(link);
                    OnHyperlinkHovered(args);
                    if (!string.IsNullOrEmpty(link.StatusText))
                    {
                        _statusTextShown = true;
                        StatusText = link.StatusText;
                        return;
                    }
                }
                if (_statusTextShown)
                {
                    _statusTextShown = false;
                    StatusText = " ";
                }
            }
        }

        /// <summary>
        /// Does nothing unless link mode is on, so a link's status text is cleared only together
        /// with leaving link mode.
        /// </summary>
        internal void StopLinkCursorMode()
        {
            if (_linkCursorMode)
            {
                LinkCursorMode = false;
                if (_statusTextShown)
                {
                    _statusTextShown = false;
                    StatusText = " ";
                }
            }
        }

        internal C1TextSearchManager TextSearchManager
        {
            get
            {
                return _textSearchManager;
            }
        }

        internal C1DocumentRange SelectedRange
        {
            get
            {
                return _selectedRange;
            }
            // Always invalidates the panel, even when the same range is assigned again.
            // HasSelection is raised only when going from no selection to one or back, so
            // replacing one range with another raises nothing.
            set
            {
                bool hadSelection = _selectedRange != null;
                _selectedRange = value;
                bool hasSelection = value != null;
                _pagePanel.Invalidate();
                if (hadSelection != hasSelection)
                    OnPropertyChanged("HasSelection");
            }
        }

        /// <summary>
        /// A double-press on text selects the word at the hit position. One outside text clears the
        /// selection.
        /// </summary>
        internal void SelectWord(PressedPointInfo ppi)
        {
            if (ppi.Hti.IsInsideText)
                SelectedRange = _docSource.GetWordDocumentRange(ppi.Hti.TextPosition, Graphics);
            else
                ClearSelection();
        }

        internal PressedPointInfo PressedInfo
        {
            get
            {
                return _pressedPpi;
            }
            // Any drag selection under way ends before the new press point is stored.
            set
            {
                StopSelection();
                _pressedPpi = value;
            }
        }

        /// <summary>
        /// Drag selection. The pointer counts as a click, and selects nothing, until it moves more
        /// than Const.MaxClickOffsetX or Const.MaxClickOffsetY from the press point on either axis.
        /// Both the press and the current point must lie on text for the drag to start. Afterwards
        /// each call rebuilds the range from the pressed text position to the current one. A point
        /// off text leaves the previous range in place.
        /// </summary>
        internal void UpdateSelection(PressedPointInfo ppi)
        {
            C1DocumentTextPosition textPos = ppi.Hti.TextPosition;
            if (!_selectionStarted && _pressedPpi != null && textPos != null && _pressedPpi.Hti.TextPosition != null)
            {
                int x0 = _pressedPpi.ClientX;
                int y0 = _pressedPpi.ClientY;
                if (Math.Abs(ppi.ClientX - x0) > Const.MaxClickOffsetX || Math.Abs(ppi.ClientY - y0) > Const.MaxClickOffsetY)
                    _selectionStarted = true;
            }
            if (_selectionStarted && textPos != null)
                SelectedRange = _docSource.GetDocumentRange(_pressedPpi.Hti.TextPosition, textPos, _graphics);
        }

        /// <summary>
        /// Clears the press point only when a drag selection was started. After a plain click,
        /// _pressedPpi is kept.
        /// </summary>
        internal void StopSelection()
        {
            if (_selectionStarted)
            {
                _selectionStarted = false;
                _pressedPpi = null;
            }
        }

        #endregion

        #region search manager

        /// <summary>
        /// Binds the manager to the current _docSource and subscribes to its completion event.
        /// DestroySearchManager undoes the subscription before disposing, so the two calls are
        /// meant to be used as a pair.
        /// </summary>
        private void CreateSearchManager()
        {
            _textSearchManager = new C1TextSearchManager(_docSource);
            _textSearchManager.FindActionCompleted += FindActionCompleted;
        }

        private void DestroySearchManager()
        {
            // Clearing _searchStarted first makes SearchNext, SearchPrevious and the reset branch
            // of ResetSearch skip the manager, since they check this flag before using it.
            _searchStarted = false;
            _textSearchManager.FindActionCompleted -= FindActionCompleted;
            _textSearchManager.Dispose();
            _textSearchManager = null;
        }

        /// <summary>
        /// Drops cancelled results and any completion that arrives after the control is disposed.
        /// Errors are reported through OnOperationError, tagged as a find action. Otherwise the
        /// found position, which is null when nothing matched, goes to OnFindCompleted. Invoke runs
        /// both on the control's thread and blocks the caller until they finish.
        /// </summary>
        private void FindActionCompleted(object sender, FindActionCompletedEventArgs e)
        {
            if (!e.Cancelled && !IsDisposed)
            {
                if (e.Error != null)
                    Invoke(new Action<OperationErrorEventArgs>(args => OnOperationError(args)), new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.FindAction));
                else
                    Invoke(new Action<C1FoundPosition>(fp => OnFindCompleted(fp)), e.Position);
            }
        }

        /// <summary>
        /// A scheduled request wins over the result just delivered. A non-empty one starts that
        /// search, and the ResetSearch call inside SearchText clears the schedule. An empty one is
        /// a deferred reset, and _searchStarted is forced true first so that ResetSearch takes its
        /// full branch and clears the manager and the selection.
        /// </summary>
        private void OnFindCompleted(C1FoundPosition fp)
        {
            if (_scheduledSearchText != null)
            {
                if (_scheduledSearchText.Length > 0)
                    SearchText(_scheduledSearchText, _scheduledMatchWholeWord, _scheduledMatchCase, _scheduledSearchUp);
                else
                {
                    _searchStarted = true;
                    ResetSearch();
                }
                return;
            }
            // The search-up flag is consumed here once. On no match, _searchStarted stays false,
            // so Next and Previous remain inactive. When searching up, the first forward match is
            // not shown. A backward step is requested instead, and its result comes back through
            // this method with the flag cleared, where it is highlighted.
            bool thenSearchPrev = _thenSearchPrev;
            _thenSearchPrev = false;
            if (fp == null)
            {
                StatusText = MiscStrings.NoMatchesFound;
                return;
            }
            _searchStarted = true;
            if (thenSearchPrev)
                _textSearchManager.FindPreviousAsync(fp, false);
            else
            {
                HighlightFoundPosition(fp);
                StatusText = string.Empty;
            }
        }

        /// <summary>
        /// Makes fp the active match, which GetFragmentHighlight draws in the active colour. It
        /// takes the box around the bounds of the start and end positions, converts it to DIPs and
        /// scrolls it into view. Min and max cover matches that span lines. For example, a start at
        /// (50,100)-(60,112) and an end at (10,130)-(20,142) give left 10, top 100, width 50 and
        /// height 42.
        /// </summary>
        internal void HighlightFoundPosition(C1FoundPosition fp)
        {
            _textSearchManager.ActiveFoundPosition = fp;
            var page = fp.GetPage();
            var sp = fp.GetStart();
            var ep = fp.GetEnd();
            var start = sp.PageCoords.GetBounds();
            var end = ep.PageCoords.GetBounds();
            var left = Math.Min(start.Left, end.Left);
            var top = Math.Min(start.Top, end.Top);
            var right = Math.Max(start.Right, end.Right);
            var bottom = Math.Max(start.Bottom, end.Bottom);
            var rc = new Rect(left, top, right - left, bottom - top);
            ScrollIntoView(new NavigationTarget(page.PageIndex, RectFFromUnits(page.Document, rc)));
            _pagePanel.Invalidate();
        }

        /// <summary>
        /// Navigation targets are expressed in DIPs, the unit of the page holders' sizes. Coordinates
        /// in other document units are converted, and DIP values pass through unchanged. For
        /// example, 144 points become 192 DIPs.
        /// </summary>
        internal static RectF RectFFromUnits(C1.Win.Document.C1Document doc, Rect rc)
        {
            double x = rc.X, y = rc.Y, w = rc.Width, h = rc.Height;
            UnitTypeEnum unit = doc.MeasurementUnits;
            if (unit != UnitTypeEnum.Dip)
            {
                x = x.Convert(unit, UnitTypeEnum.Dip);
                y = y.Convert(unit, UnitTypeEnum.Dip);
                w = w.Convert(unit, UnitTypeEnum.Dip);
                h = h.Convert(unit, UnitTypeEnum.Dip);
            }
            // RectF is built from edges, so Right and Bottom add the converted width and height to
            // the converted origin. For example, x 10 and width 20 in DIPs give Left 10 and Right
            // 30.
            return new RectF()
            {
                Left = (float)x,
                Top = (float)y,
                Right = (float)(x + w),
                Bottom = (float)(y + h)
            };
        }
        #endregion

        internal DxScrollViewer PageViewer
        {
            get
            {
                return _pageViewer;
            }
        }

        internal PageGridPanel PagePanel
        {
            get
            {
                return _pagePanel;
            }
        }

        /// <summary>
        /// Indicates if the viewed pages are rotated by the specified angle.
        /// </summary>
        [C1Description("SelbeVexPane.RotateView", "Indicates if the viewed pages are rotated by the specified angle.")]
        [C1Category("Layout")]
        [DefaultValue(FlexViewerRotateView.NoRotation)]
        public FlexViewerRotateView RotateView
        {
            get
            {
                return _rotateView;
            }
            // On change, the thumbnails queued for drawing are discarded. For a paginated document
            // with pages, every page holder and every thumbnail preview is resized for the new
            // angle, navigation history is cleared and the view scrolls back to the top-left.
            // Without pages the value is only stored.
            set
            {
                if (_rotateView != value)
                {
                    ClearThumbsToDraw();
                    _rotateView = value;
                    if (HasPages && Paginated)
                    {
                        for (var i = 0; i < _pageHolders.Count; i++)
                        {
                            _pageHolders[i].UpdateSizeForRotatedView();
                        }
                        var width = _thumbPagePreviewSize.Width;
                        var height = _thumbPagePreviewSize.Height;
                        var thumbs = _thumbPanel.Elements;
                        for (var i = 0; i < thumbs.Count; i++)
                        {
                            ((ThumbElement)(object)thumbs[i]).UpdatePagePreviewSize(width, height);
                        }
                        ClearHistory();
                        _pageViewer.SetScrollOffset(0f, 0f);
                    }
                    OnPropertyChanged("RotateView");
                }
            }
        }

        internal FlexViewerRotateView EffectiveRotateView
        {
            get
            {
                // Non-paginated content is never rotated, whatever RotateView holds.
                if (!Paginated)
                    return FlexViewerRotateView.NoRotation;
                return _rotateView;
            }
        }

        /// <summary>
        /// The alignment of the non-paginated content.
        /// </summary>
        [C1Description("SelbeVexPane.NonPaginatedContentAlignment", "The alignment of the non-paginated content.")]
        [C1Category("Layout")]
        [DefaultValue(FlexViewerContentAlignment.Near)]
        public FlexViewerContentAlignment NonPaginatedContentAlignment
        {
            get
            {
                return _nonPaginatedContentAlignment;
            }
            // Content is re-aligned at once only for a non-paginated document. For a paginated one
            // the value is just stored.
            set
            {
                if (_nonPaginatedContentAlignment != value)
                {
                    _nonPaginatedContentAlignment = value;
                    if (!Paginated)
                        UpdateNonPaginatedAlignment();
                    OnPropertyChanged(nameof(NonPaginatedContentAlignment));
                }
            }
        }

        /// <summary>
        /// Gets or sets which scroll bars should appear in a SelbeVexPane.
        /// </summary>
        [C1Description("SelbeVexPane.ScrollBars", "Gets or sets which scroll bars should appear in a SelbeVexPane.")]
        [C1Category("Appearance")]
        [DefaultValue(ScrollBars.Both)]
        public ScrollBars ScrollBars
        {
            get
            {
                return _scrollBars;
            }

            // The scroll hosts in the root grid are rebuilt so that the chosen bars appear or
            // disappear.
            set
            {
                if (_scrollBars != value)
                {
                    _scrollBars = value;
                    UpdateScrollHosts((DxGridPanel)(object)RootElement.Content);
                    OnPropertyChanged(nameof(ScrollBars));
                }
            }
        }

        /// <summary>
        /// The amount of outer padding within the control.
        /// </summary>
        [C1Description("SelbeVexPane.Padding", "The amount of outer padding within the control.")]
        [C1Category("Layout")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new Padding Padding
        {
            get
            {
                return _padding;
            }
            // Hides Control.Padding. The value goes to the root element's padding rather than to
            // the control itself. ShouldSerializePadding and ResetPadding compare it with
            // def_Padding for the designer.
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    RootElement.Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
                    OnPropertyChanged(nameof(Padding));
                }
            }
        }

        protected internal bool ShouldSerializePadding()
        {
            return _padding != def_Padding;
        }

        public void ResetPadding()
        {
            Padding = def_Padding;
        }

        /// <summary>
        /// The amount of padding between the outer elements of a SelbeVexPane.
        /// </summary>
        [C1Description("SelbeVexPane.OuterSpacing", "The amount of padding between the outer elements of a SelbeVexPane.")]
        [C1Category("Layout")]
		[DefaultValue(0)]
        public int OuterSpacing
        {
            get
            {
                return _outerSpacing;
            }
            // Negative values are clamped to 0 instead of throwing, unlike PageRows and
            // PageColumns. The same spacing is applied on both axes of the root grid.
            set
            {
                if (value < 0)
					value = 0;
                if (_outerSpacing != value)
                {
                    _outerSpacing = value;
                    var rootGrid = (DxGridPanel)(object)RootElement.Content;
                    rootGrid.HorizontalSpacing = value;
                    rootGrid.VerticalSpacing = value;
                    OnPropertyChanged(nameof(OuterSpacing));
                }
            }
        }

        /// <summary>
        /// Specifies the width of the splitters for the Outlines and Parameters panels.
        /// </summary>
        [C1Description("SelbeVexPane.SplitterWidth", "Specifies the width of the splitters for the Outlines and Parameters panels.")]
        [C1Category("Layout")]
		[DefaultValue(6)]
        public int SplitterWidth
        {
            get
            {
                return _splitterWidth;
            }

            // Only the splitter columns of visible panels are resized here. Which column is set
            // depends on the panel's alignment, and columns of hidden panels are not touched.
            set
            {
                if (_splitterWidth != value)
                {
                    _splitterWidth = value;
                    var rootGrid = (DxGridPanel)(object)RootElement.Content;
                    if (OutlinePanelVisible)
                    {
                        if (OutlinePanelAlignment == FlexViewerPanelAlignment.Near)
                            rootGrid.SetColumnWidth(4, value);
                        else
                            rootGrid.SetColumnWidth(8, value);
                    }
                    if (ParamPanelVisible)
                    {
                        if (ParamPanelAlignment == FlexViewerPanelAlignment.Near)
                            rootGrid.SetColumnWidth(1, value);
                        else
                            rootGrid.SetColumnWidth(c_RParamSplitterColumn, value);
                    }
                    OnPropertyChanged(nameof(SplitterWidth));
                }
            }
        }

        /// <summary>
        /// Indicates whether to show document pages continuously.
        /// </summary>
        [C1Description("SelbeVexPane.Continuous", "Indicates whether to show document pages continuously.")]
        [C1Category("Pages")]
        [RefreshProperties(RefreshProperties.All)]
		[DefaultValue(true)]
        public bool Continuous
        {
            get
            {
                return _continuous;
            }
            // Without pages, or for a non-paginated document, the value is only stored. Otherwise
            // PageSetCount and PageSetIndex are read before the field changes, so UpdateLayout
            // receives the values that describe the old layout. The same pattern is used by
            // WideLayout, FacingPages, PageRows and PageColumns.
            set
            {
                if (_continuous != value)
                {
                    if (!_hasPages || !Paginated)
                        _continuous = value;
                    else
                    {
                        var n = PageSetCount;
                        var i = PageSetIndex;
                        _continuous = value;
                        UpdateLayout(n, i);
                    }
                    OnPropertyChanged(nameof(Continuous));
                }
            }
        }

        /// <summary>
        /// Indicates whether a multi-column layout is applied to wide reports by default.
        /// </summary>
        [C1Description("SelbeVexPane.WideLayout", "Indicates whether a multi-column layout is applied to wide reports by default.")]
        [C1Category("Pages")]
		[DefaultValue(true)]
        public bool WideLayout
        {
            get
            {
                return _wideLayout;
            }
            // A relayout happens only when the document has wide pages, facing pages are off and
            // there is a single column. In every other case the value is just stored.
            set
            {
                if (_wideLayout != value)
                {
                    if (!_hasWidePages || _facingPages || _cols > 1)
                        _wideLayout = value;
                    else
                    {
                        var n = PageSetCount;
                        var i = PageSetIndex;
                        _wideLayout = value;
                        UpdateLayout(n, i);
                    }
                    OnPropertyChanged(nameof(WideLayout));
                }
            }
        }

        /// <summary>
        /// Display facing pages side by side, the first page on the right.
        /// </summary>
        [C1Description("SelbeVexPane.FacingPages", "Display facing pages side by side, the first page on the right.")]
        [C1Category("Pages")]
		[DefaultValue(false)]
        public bool FacingPages
        {
            get
            {
                return _facingPages;
            }
            // Relayouts only for a paginated document with pages, otherwise it just stores the
            // value.
            set
            {
                if (_facingPages != value)
                {
                    if (!_hasPages || !Paginated)
                        _facingPages = value;
                    else
                    {
                        var n = PageSetCount;
                        var i = PageSetIndex;
                        _facingPages = value;
                        UpdateLayout(n, i);
                    }
                    OnPropertyChanged(nameof(FacingPages));
                }
            }
        }

        /// <summary>
        ///  The number of page rows shown in non-continuous mode.
        /// </summary>
        [C1Description("SelbeVexPane.PageRows", "The number of page rows shown in non-continuous mode.")]
        [C1Category("Pages")]
		[DefaultValue(1)]
        public int PageRows
        {
            get
            {
                return _rows;
            }
            // Values below 1 throw. Rows are relayouted only for a paginated, non-continuous
            // document with pages, so in continuous mode the value is only stored.
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException();
                if (_rows != value)
                {
                    if (!_hasPages || _continuous || !Paginated)
                        _rows = value;
                    else
                    {
                        var n = PageSetCount;
                        var i = PageSetIndex;
                        _rows = value;
                        UpdateLayout(n, i);
                    }
                    OnPropertyChanged("PageRows");
                }
            }
        }

        /// <summary>
        /// The number of page columns shown.
        /// </summary>
        [C1Description("SelbeVexPane.PageColumns", "The number of page columns shown.")]
        [C1Category("Pages")]
        [RefreshProperties(RefreshProperties.All)]
		[DefaultValue(1)]
        public int PageColumns
        {
            get
            {
                return _cols;
            }
            // Values below 1 throw. Any paginated document with pages is relayouted.
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException();
                if (_cols != value)
                {
                    if (!_hasPages || !Paginated)
                        _cols = value;
                    else
                    {
                        var n = PageSetCount;
                        var i = PageSetIndex;
                        _cols = value;
                        UpdateLayout(n, i);
                    }
                    OnPropertyChanged(nameof(PageColumns));
                }
            }
        }

        /// <summary>
        /// The preview zoom mode.
        /// </summary>
        [C1Description("SelbeVexPane.ZoomMode", "The preview zoom mode.")]
        [C1Category("Zoom")]
        [RefreshProperties(RefreshProperties.All)]
		[DefaultValue(FlexViewerZoomMode.ActualSize)]
        public FlexViewerZoomMode ZoomMode
        {
            get
            {
                return _zoomMode;
            }
            // Marks the page panel dirty instead of recomputing the layout here.
            set
            {
                if (_zoomMode != value)
                {
                    _zoomMode = value;
                    _pagePanel.SetDirty();
                    OnPropertyChanged(nameof(ZoomMode));
                }
            }
        }

        /// <summary>
        /// The current zoom factor (1 is actual size).
        /// </summary>
        [C1Description("SelbeVexPane.ZoomFactor", "The current zoom factor (1 is actual size).")]
        [C1Category("Zoom")]
        [RefreshProperties(RefreshProperties.All)]
        public float ZoomFactor
        {
            // The factor lives on the page viewer, not in a field of this class, and this setter
            // raises no PropertyChanged itself.
            get
            {
                return _pageViewer.ZoomFactor;
            }
            set
            {
                _pageViewer.ZoomFactor = value;
            }
        }

        /// <summary>
        /// The factor is serialized only in Custom zoom mode. ResetZoomFactor likewise sets it to 1
        /// only in that mode.
        /// </summary>
        protected internal bool ShouldSerializeZoomFactor()
        {
            return ZoomMode == FlexViewerZoomMode.Custom;
        }

        protected internal void ResetZoomFactor()
        {
            if (ShouldSerializeZoomFactor())
                ZoomFactor = 1f;
        }

        /// <summary>
        /// The minimum allowed zoom factor.
        /// </summary>
        [C1Description("SelbeVexPane.MinZoomFactor", "The minimum allowed zoom factor.")]
        [C1Category("Zoom")]
		[DefaultValue(0.05f)]
        public float MinZoomFactor
        {
            get
            {
                return _pageViewer.MinZoomFactor;
            }
            // Passed straight to the page viewer, with no validation in this class. The same
            // applies to MaxZoomFactor.
            set
            {
                _pageViewer.MinZoomFactor = value;
            }
        }

        /// <summary>
        /// The maximum allowed zoom factor.
        /// </summary>
        [C1Description("SelbeVexPane.MaxZoomFactor", "The maximum allowed zoom factor.")]
        [C1Category("Zoom")]
		[DefaultValue(10f)]
        public float MaxZoomFactor
        {
            get
            {
                return _pageViewer.MaxZoomFactor;
            }
            set
            {
                _pageViewer.MaxZoomFactor = value;
            }
        }

        /// <summary>
        /// The size of margin when scrolling to a link or bookmark.
        /// </summary>
        [C1Description("SelbeVexPane.LinkOverpan", "The size of margin when scrolling to a link or bookmark.")]
        [C1Category("Pages")]
        public Size LinkOverpan
        {
            get
            {
                return _linkOverpan;
            }
            // Only stores the value and notifies. Nothing is relayouted or scrolled when it
            // changes.
            set
            {
                if (_linkOverpan != value)
                {
                    _linkOverpan = value;
                    OnPropertyChanged(nameof(LinkOverpan));
                }
            }
        }

        /// <summary>
        /// ShouldSerializeLinkOverpan and ResetLinkOverpan follow the designer convention and
        /// compare with def_LinkOverpan, as the PageOverpan and PageSpacing pairs below do with
        /// their own defaults.
        /// </summary>
        protected internal bool ShouldSerializeLinkOverpan()
        {
            return _linkOverpan != def_LinkOverpan;
        }

        public void ResetLinkOverpan()
        {
            LinkOverpan = def_LinkOverpan;
        }

        /// <summary>
        /// The size of the previous page that remains visible when the user navigates to the next page.
        /// </summary>
        [C1Description("SelbeVexPane.PageOverpan", "The size of the previous page that remains visible when the user navigates to the next page.")]
        [C1Category("Pages")]
        public Size PageOverpan
        {
            get
            {
                return _pageOverpan;
            }
            set
            {
                if (_pageOverpan != value)
                {
                    _pageOverpan = value;
                    OnPropertyChanged(nameof(PageOverpan));
                }
            }
        }

        protected internal bool ShouldSerializePageOverpan()
        {
            return _pageOverpan != def_PageOverpan;
        }

        public void ResetPageOverpan()
        {
            PageOverpan = def_PageOverpan;
        }

        /// <summary>
        /// The amount of padding between pages in the preview.
        /// </summary>
        [C1Description("SelbeVexPane.PageSpacing", "The amount of padding between pages in the preview.")]
        [C1Category("Pages")]
        public Size PageSpacing
        {
            get
            {
                return _pageSpacing;
            }
            // Width becomes the page panel's horizontal spacing and Height its vertical spacing.
            set
            {
                if (_pageSpacing != value)
                {
                    _pageSpacing = value;
                    _pagePanel.VerticalSpacing = value.Height;
                    _pagePanel.HorizontalSpacing = value.Width;
                    OnPropertyChanged(nameof(PageSpacing));
                }
            }
        }

        protected internal bool ShouldSerializePageSpacing()
        {
            return _pageSpacing != def_PageSpacing;
        }

        public void ResetPageSpacing()
        {
            PageSpacing = def_PageSpacing;
        }

        /// <summary>
        /// The amount of padding between pages and the preview window edges.
        /// </summary>
        [C1Description("SelbeVexPane.PageAreaPadding", "The amount of padding between pages and the preview window edges.")]
        [C1Category("Pages")]
        public Padding PageAreaPadding
        {
            get
            {
                return _pageAreaPadding;
            }
            // Goes to the page viewer's padding, around the pages, unlike Padding, which pads the
            // root element of the whole control.
            set
            {
                if (_pageAreaPadding != value)
                {
                    _pageAreaPadding = value;
                    _pageViewer.Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
                    OnPropertyChanged(nameof(PageAreaPadding));
                }
            }
        }
    }
}
