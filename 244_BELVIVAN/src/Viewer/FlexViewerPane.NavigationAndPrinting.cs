/*
 * Implements the pane's navigation, its current-page tracking, its device resources, its
 * layout-completion handling, printing and its background colors. Every navigation request ends in
 * NavigateTo or ScrollIntoView. If the target page lies outside the loaded range
 * `_viewMinPage`..`_viewMaxPage`, the target is parked in `_activeTarget` and the page grid is
 * rebuilt. NotifyLayoutCompleted then consumes that parked target once layout finishes. Back and
 * forward history live in two lists used as stacks, `_backwardHistory` and `_forwardHistory`, and
 * any fresh navigation clears the forward list. Print fills in a queue and ticket, shows the
 * dialog, and hands the chosen range to a print manager.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using BELVIVAN.Document;
using BELVIVAN.DxToolkit;
using C1.Util.Licensing;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using System.ComponentModel;
using System.Printing;
using System.Security.Cryptography;
using BELVIVAN.Core;
using System.Runtime.CompilerServices;
using BELVIVAN.Document.Util;
using System.Windows.Documents.Serialization;
using System.Windows.Interop;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// FlexViewer pane has the ability to show, zoom or search document within the pane.
    /// Please use <see cref="FlexViewer"/> control for printing and full UI.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class FlexViewerPane : DxHost, System.ComponentModel.INotifyPropertyChanged, IC1HighlightingManager
    {
        /// <summary>
        /// Navigates application forward to the next page in the <see cref="NavigationHistory"/>.
        /// </summary>
        public void NavigateForward()
        {
            // Does nothing while there are no pages, so history entries are kept until a document
            // is shown.
            if (_hasPages)
            {
                // The forward list works as a stack whose last entry is the next target. For
                // example, with 3 entries i is 2, that entry is removed, and HasForwardHistory
                // stays true because 2 entries remain.
                int i = _forwardHistory.Count - 1;
                if (i >= 0)
                {
                    var target = _forwardHistory[i];
                    // update history
                    var current = GetTarget(target.HasLocationOrContext);
                    // GetTarget returns null when there are no pages, when the current page
                    // precedes the loaded range, or when its bounds are unknown. In those cases
                    // nothing is pushed on the back list.
                    if (current != null) _backwardHistory.Add(current);
                    _forwardHistory.RemoveAt(i);
                    HasBackwardHistory = _backwardHistory.Count > 0;
                    HasForwardHistory = i > 0;
                    UpdateNavigationCommands();
                    // Passing false keeps NavigateTo from pushing another entry and clearing the
                    // forward list this method has just maintained.
                    NavigateTo(target, false/*updateHistory*/);
                }
            }
        }
        /// <summary>
        /// Removes all items in the <see cref="NavigationHistory"/>.
        /// </summary>
        public void ClearHistory()
        {
            // Skips the property and command updates when both lists are already empty.
            if (_backwardHistory.Count > 0 || _forwardHistory.Count > 0)
            {
                _backwardHistory.Clear();
                _forwardHistory.Clear();
                HasBackwardHistory = false;
                HasForwardHistory = false;
                UpdateNavigationCommands();
            }
        }
        /// <summary>
        /// Navigates application to the destination of the specified <see cref="BELVIVAN.Document.OutlineNode"/>.
        /// </summary>
        /// <param name="outlineNode"><see cref="BELVIVAN.Document.OutlineNode"/> that represents destination.</param>
        public void NavigateToOutlineNode(OutlineNode outlineNode)
        {
            // A null LinkTarget is ignored by OpenLinkTarget. File links open externally, and
            // other links navigate inside the pane.
            OpenLinkTarget(outlineNode.LinkTarget);
        }

        // Stores the current navigation target (if any) to history, clears other history.
        private void AddTargetToHistory(bool withContextLocation)
        {
            AddTargetToHistory(GetTarget(withContextLocation));
        }
        /// <summary>
        /// Follows the browser rule: a new position goes on the back stack and invalidates
        /// everything forward. A null target leaves history untouched.
        /// </summary>
        private void AddTargetToHistory(NavigationTarget target)
        {
            if (target != null)
            {
                _backwardHistory.Add(target);
                _forwardHistory.Clear();
                HasBackwardHistory = true;
                HasForwardHistory = false;
                UpdateNavigationCommands();
            }
        }

        /// <summary>
        /// Converts the viewer's scroll position into a point in the current page's own unrotated
        /// coordinates. That point is the page location showing at the top-left of the view.
        /// </summary>
        private NavigationTarget GetTarget(bool withContextLocation)
        {
            NavigationTarget target = null;
            if (_hasPages)
            {
                var viewer = _pageViewer;
                // Elements holds only the loaded pages, starting at `_viewMinPage`, so the index
                // is made relative. A negative result means the current page is not loaded.
                var pageIndex = _pageIndex - _viewMinPage;
                if (pageIndex < 0) return null;
                RectF pr;
                PageElement pe = (PageElement)_pagePanel.Elements[pageIndex].Content;
                // When the panel cannot report the page's bounds, no target is produced and null
                // is returned.
                if (_pagePanel.GetChildBounds(pe, false, out pr))
                {
                    // Finds the page's leading edge in panel pixels, padding included. In
                    // right-to-left layout that edge is measured from the right.
                    var x = _pagePanel.RightToLeft ? (_pagePanel.PixelWidth - pr.Right + viewer.PixelRightPadding) : (pr.Left + viewer.PixelLeftPadding);
                    var y = pr.Top + viewer.PixelTopPadding;
                    // Dividing by zoom turns pixels into page units. For example, HorizontalOffset
                    // 100, overpan width 10 and a page edge at 40 px with zoom 2 give x = 100 + 10
                    // − 20 = 90.
                    x = viewer.HorizontalOffset + (float)_linkOverpan.Width - x / viewer.ActualZoom;
                    y = viewer.VerticalOffset + (float)_linkOverpan.Height - y / viewer.ActualZoom;
                    float ox, oy;
                    var ph = pe.PageHolder;
                    // Undoes the view rotation; NavigateTo applies the exact inverse. Example:
                    // with 90° clockwise, page height 800, x 100 and y 50, the result is ox 50, oy
                    // 700. NavigateTo maps that back to 100, 50.
                    switch (EffectiveRotateView)
                    {
                        case FlexViewerRotateView.Rotation90Clockwise:
                            ox = y;
                            oy = ph.PageHeight - x;
                            break;
                        case FlexViewerRotateView.Rotation90CounterClockwise:
                            ox = ph.PageWidth - y;
                            oy = x;
                            break;
                        case FlexViewerRotateView.Rotation180:
                            ox = ph.PageWidth - x;
                            oy = ph.PageHeight - y;
                            break;
                        default:
                            ox = x;
                            oy = y;
                            break;
                    }
                    // The target stores the absolute page index, not the index relative to the
                    // loaded range.
                    target = new NavigationTarget(_pageIndex, ox, oy);
                    // In SsrsModeInternal a target can also record the document context. When
                    // there is no context, it records the current `_ssrsLocation`, so returning to
                    // it can reload the same document.
                    if (withContextLocation && SsrsModeInternal)
                    {
                        target.Context = _docSource.GetContext();
                        if (target.Context == null)
                        {
                            target.Location = _ssrsLocation;
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Scrolls just far enough to bring a target rectangle into view. Targets without a
        /// rectangle, or whose page is out of range, fall back to NavigateTo without touching
        /// history.
        /// </summary>
        internal void ScrollIntoView(NavigationTarget target)
        {
            var index = target.PageIndex;
            if (!target.HasRect || index >= _pageCount || index < 0)
            {
                // Don't know where to scroll
                NavigateTo(target, false);
                return;
            }
            // The page is not loaded yet. The target is parked, and because it has a rectangle,
            // NotifyLayoutCompleted calls this method again after the grid is rebuilt.
            if (index < _viewMinPage || index > _viewMaxPage)
            {
                _activeTarget = target;
                UpdatePageSetIndex(UpdatePagesGrid(true));
                return;
            }
            PageElement pe = (PageElement)_pagePanel.Elements[index - _viewMinPage].Content;
            var rect = target.Rect;
            RectF tr;
            var ph = pe.PageHolder;
            // Maps the page-space rectangle into rotated view space, swapping width and height for
            // quarter turns. Example: 90° clockwise, page height 800, rect (10, 20, 100, 50) gives
            // (730, 10, 50, 100).
            switch (EffectiveRotateView)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                    tr = new RectF(ph.PageHeight - rect.Bottom, rect.Left, rect.Height, rect.Width);
                    break;
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    tr = new RectF(rect.Top, ph.PageWidth - rect.Right, rect.Height, rect.Width);
                    break;
                case FlexViewerRotateView.Rotation180:
                    tr = new RectF(ph.PageWidth - rect.Right, ph.PageHeight - rect.Bottom, rect.Width, rect.Height);
                    break;
                default:
                    tr = rect;
                    break;
            }
            _pageViewer.ScrollIntoView(pe, tr, (float)_linkOverpan.Width, (float)_linkOverpan.Height, -1f, -1f);
            // The current page is updated and commands refreshed only when the index really
            // changes.
            if (_pageIndex != index)
            {
                UpdatePageIndex(index);
                UpdatePageCommands();
            }
        }

        /// <summary>
        /// Has three branches. A target with context reloads the document with that context. A
        /// target with another location loads that document. All other targets scroll within the
        /// loaded document. In the reload branches the target is kept in `_docTarget` as a local
        /// target and the method returns.
        /// </summary>
        internal void NavigateTo(NavigationTarget target, bool updateHistory)
        {
            if (target.Context != null)
            {
                // FlexViewer control "drill-through"
                if (updateHistory) AddTargetToHistory(true);
                _docTarget = target.MakeLocalTarget();
                _docSource.SetContext(target.Context);
                UpdateDocumentSource(_docSource);
                return;
            }
            else if (target.Location != null && target.Location != _ssrsLocation)
            {
                // SSRS Report link - load other report
                var src = _docSource as C1SSRSDocumentSource;
                if (src != null)
                {
                    if (updateHistory) AddTargetToHistory(true);
                    _docTarget = target.MakeLocalTarget();
                    src.DocumentLocation = target.Location;
                    UpdateDocumentSource(_docSource);
                    return;
                }
            }

            // History is recorded before the page index is clamped, so the position left behind is
            // what gets saved.
            if (updateHistory) AddTargetToHistory(false);

            var index = target.PageIndex;
            // Out-of-range pages are clamped, and their offsets are dropped so the view lands at
            // the page's top. Example: with 10 pages, index 12 becomes 9. With 0 pages, index
            // becomes −1 and then 0 below.
            if (index >= _pageCount)
            {
                target.HasRect = false;
                target.HasOffset = false;
                index = _pageCount - 1;
            }
            if (index < 0)
            {
                target.HasRect = false;
                target.HasOffset = false;
                index = 0;
            }
            // Same deferral as in ScrollIntoView. NotifyLayoutCompleted calls NavigateTo again
            // once the target page is loaded.
            if (index < _viewMinPage || index > _viewMaxPage)
            {
                _activeTarget = target;
                UpdatePageSetIndex(UpdatePagesGrid(true));
                return;
            }
            var viewer = _pageViewer;
            var zoom = viewer.ActualZoom;
            float x, y;
            var pe = (PageElement)_pagePanel.Elements[index - _viewMinPage].Content;
            RectF pr;
            // Leaves the scroll position unchanged when the page's bounds are unknown.
            if (!_pagePanel.GetChildBounds(pe, false, out pr))
            {
                return;
            }
            // Starts from the page's leading edge in pixels, measured from the right in
            // right-to-left layout.
            if (!_pagePanel.RightToLeft)
            {
                x = pr.Left + viewer.PixelLeftPadding;
            }
            else
            {
                x = _pagePanel.PixelWidth - pr.Right + viewer.PixelRightPadding;
            }
            y = pr.Top + viewer.PixelTopPadding;
            // The page-space offset is rotated, shifted by the link overpan and scaled to pixels.
            // Example: zoom 1.5, ox 100 and overpan width 10 add 135 px to x.
            if (target.HasOffset)
            {
                float ox, oy;
                var ph = pe.PageHolder;
                switch (EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        ox = ph.PageHeight - target.OffsetY;
                        oy = target.OffsetX;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        ox = target.OffsetY;
                        oy = ph.PageWidth - target.OffsetX;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        ox = ph.PageWidth - target.OffsetX;
                        oy = ph.PageHeight - target.OffsetY;
                        break;
                    default:
                        ox = target.OffsetX;
                        oy = target.OffsetY;
                        break;
                }
                x += (ox - (float)_linkOverpan.Width) * zoom;
                y += (oy - (float)_linkOverpan.Height) * zoom;
            }
            else
            {
                // in WPF viewer scrolling has an offset
                x -= (float)_pageOverpan.Width * zoom;
                y -= (float)_pageOverpan.Height * zoom;
            }
            // Scrolls to the computed pixel point. The page index is then synced so commands
            // reflect the new page.
            viewer.SetPixelScrollOffset(x, y);
            if (_pageIndex != index)
            {
                UpdatePageIndex(index);
                UpdatePageCommands();
            }
        }

        /// <summary>
        /// Ignores a null bookmark or one past the last page. In page view it jumps to the
        /// bookmark's top and leading edge, which is the right edge in right-to-left layout. In
        /// thumbnail view it selects and scrolls to that thumbnail instead.
        /// </summary>
        internal void NavigateToBookmark(C1BookmarkPosition bp, bool updateHistory)
        {
            if (bp != null)
            {
                var index = bp.PageIndex;
                if (index < _pageCount)
                {
                    if (!ThumbViewActiveInternal)
                    {
                        var rect = RectFFromUnits(_docSource.Document, bp.PageBounds);
                        NavigateTo(new NavigationTarget(index, !_pagePanel.RightToLeft ? rect.Left : rect.Right, rect.Top), updateHistory);
                    }
                    else
                    {
                        _thumbPanel.SelectedIndex = index;
                        ScrollToThumbPage(index);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches a link by kind. File targets open directly. An open-report action in
        /// SsrsModeInternal loads or navigates a report. Other document actions execute through the
        /// source. Plain page or bookmark targets jump within the document. A null target does
        /// nothing.
        /// </summary>
        internal void OpenLinkTarget(C1LinkTargetBase linkTarget)
        {
            if (linkTarget == null) return;
            if (linkTarget is C1LinkTargetFile)
            {
                ((C1LinkTargetFile)linkTarget).Open();
                return;
            }
            var linkTarg = linkTarget as C1LinkTarget;
            var pageTarget = linkTarget as C1LinkTargetPage;
            var action = linkTarget.DocumentAction;
            // An open-report action pointing at the current location is handled as an ordinary
            // in-document jump in the branch below.
            if (SsrsModeInternal && action is SSRSOpenReportAction)
            {
                var location = ((SSRSOpenReportAction)action).Location;
                if (location != _ssrsLocation)
                {
                    // SSRS Report link - load other report
                    AddTargetToHistory(true);
                    if (pageTarget != null || (linkTarg != null && linkTarg.Bookmark != null))
                    {
                        // don't have the page index saved, so save the linkTarget (for outline view that's the only option)
                        _docTarget = new NavigationTarget(linkTarget);
                    }
                    ((C1SSRSDocumentSource)_docSource).DocumentLocation = location;
                    UpdateDocumentSource(_docSource);
                    return;
                }
                else if (pageTarget != null || (linkTarg != null && linkTarg.Bookmark != null))
                {
                    // When the position cannot be resolved, no branch matches and the method ends
                    // without navigating.
                    var bp = _docSource.GetLinkTargetPosition(linkTarget);
                    if (bp != null)
                    {
                        AddTargetToHistory(false);
                        NavigateToBookmark(bp, false);
                        return;
                    }
                }
            }
            else if (action != null)
            {
                // document action (not from SSRS)
                StatusText = string.Empty;
                // The position is captured before the action runs, because the action may change
                // the layout and move pages.
                var target = GetTarget(false);
                C1BookmarkPosition bp = null;
                // BusySection spans only the action itself. A failure is reported as a
                // CustomAction error and leaves bp null, so the view returns to the saved
                // position.
                using (new BusySection(this))
                {
                    try
                    {
                        bp = _docSource.ExecuteAction(action);
                    }
                    catch (System.Exception ex)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.CustomAction));
                    }
                }
                // If the action dirtied layout, navigation is deferred through `_activeTarget` for
                // NotifyLayoutCompleted. History gains the old position only when the action
                // produced a new one.
                if (((IDxHostControl)this).DirtyLayout)
                {
                    // update various properties
                    if (bp == null)
                    {
                        _activeTarget = target;
                    }
                    else
                    {
                        var r = RectFFromUnits(_docSource.Document, bp.PageBounds);
                        _activeTarget = new NavigationTarget(bp.PageIndex, !_pagePanel.RightToLeft ? r.Left : r.Right, r.Top);
                        AddTargetToHistory(target);
                    }
                }
                else
                {
                    // Layout is unchanged, so navigation happens now: back to the saved position,
                    // or to the returned bookmark with the old position pushed on the back stack.
                    if (bp == null)
                    {
                        NavigateTo(target, false);
                    }
                    else
                    {
                        AddTargetToHistory(target);
                        NavigateToBookmark(bp, false);
                    }
                }
                return;
            }
            else if (pageTarget != null || (linkTarg != null && linkTarg.Bookmark != null))
            {
                var bp = _docSource.GetLinkTargetPosition(linkTarget);
                if (bp != null)
                {
                    // Plain links record history through NavigateToBookmark's updateHistory
                    // argument.
                    NavigateToBookmark(bp, true);
                }
            }
        }

        /// <summary>
        /// Sets the value of the current page of the document.
        /// </summary>
        /// <param name="pageIndex">Index of the current page (0-based).</param>
        /// <param name="updateHistory">Indicates whether to update navigation history.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public void SetPageIndex(int pageIndex, bool updateHistory)
        {
            // Ignored when there are no pages or the page is already current. Indexes out of range
            // are clamped inside NavigateTo.
            if (_pageCount > 0 && _pageIndex != pageIndex)
            {
                NavigateTo(new NavigationTarget(pageIndex), updateHistory);
            }
        }

        /// <summary>
        /// Sets the value of the current page set of the document.
        /// </summary>
        /// <param name="pageSetIndex">Index of the current page set (0-based).</param>
        /// <param name="updateHistory">Indicates whether to update navigation history.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public void SetPageSetIndex(int pageSetIndex, bool updateHistory)
        {
            // Ignored while there are no page sets.
            var pageSetCount = PageSetCountInternal;
            if (pageSetCount > 0)
            {
                SetPageSetIndex(pageSetIndex, pageSetCount, updateHistory);
            }
        }

        /// <summary>
        /// Clamps the set index, then converts it to the first page of that set for the current
        /// layout. Navigation is deferred through `_activeTarget` and a grid rebuild.
        /// </summary>
        private void SetPageSetIndex(int pageSetIndex, int pageSetCount, bool updateHistory)
        {
            if (pageSetIndex >= pageSetCount)
            {
                pageSetIndex = pageSetCount - 1;
            }
            if (pageSetIndex < 0)
            {
                pageSetIndex = 0;
            }
            if (_pageSetIndex != pageSetIndex)
            {
                if (updateHistory) AddTargetToHistory(false);
                _activeTarget = new NavigationTarget();
                if (!_paginated)
                {
                    _activeTarget.PageIndex = pageSetIndex;
                }
                else if (_facingPages)
                {
                    // In facing pages the first set holds page 0 alone, so later sets shift by
                    // one. With `_rows` 2, set 1 starts at page 1·2·2 − 1 = 3.
                    _activeTarget.PageIndex = (pageSetIndex == 0) ? 0 : (pageSetIndex * _rows * 2 - 1);
                }
                else if (_hasWidePages && _wideLayout && _cols <= 1)
                {
                    // find page index with the same Y coordinate as the page set index
                    var phc = _pageHolders.Count;
                    // Scans for the first page whose grid row, divided by `_rows`, equals the set.
                    // When none matches, PageIndex keeps the value the new NavigationTarget was
                    // given.
                    for (var i = 0; i < phc; i++)
                    {
                        var page = _pageHolders[i].Page;
                        if (page != null && page.Y / _rows == pageSetIndex)
                        {
                            _activeTarget.PageIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Uniform grid: each set holds `_cols`·`_rows` pages. With 2 columns and 3
                    // rows, set 2 starts at page 12.
                    _activeTarget.PageIndex = _cols * _rows * pageSetIndex;
                }
                // The set index returned by UpdatePagesGrid becomes the one published, rather than
                // the requested one.
                pageSetIndex = UpdatePagesGrid(true);
                UpdatePageSetIndex(pageSetIndex);
            }
        }

        internal void SetTargetPageIndex(int pageIndex)
        {
            // call SetTargetPageIndex on bookmark click, search etc.
            if (_storedTarget != null && _storedTarget.PageIndex != pageIndex)
            {
                // The stored position is pushed only when it is on a different page, so repeated
                // hits on one page add no history.
                AddTargetToHistory(_storedTarget);
            }
            _activeTarget = new NavigationTarget(pageIndex);
            // When the page is already loaded the grid is not rebuilt, and the target waits in
            // `_activeTarget` for the next layout completion.
            if (pageIndex < _viewMinPage || pageIndex > _viewMaxPage)
            {
                UpdatePageSetIndex(UpdatePagesGrid(true));
            }
        }

        /// <summary>
        /// The inverse of the mapping in SetPageSetIndex. Facing pages with `_rows` 2: page 3 gives
        /// (3 + 1) / 4 = 1, and page 2 gives 0. A 2×3 grid: page 13 gives 2. Continuous layout, or
        /// a page index of 0 or less, always gives 0.
        /// </summary>
        private int GetPageSetIndex(int pageIndex)
        {
            if (!_paginated)
            {
                return pageIndex;
            }
            if (_continuous || pageIndex <= 0)
            {
                return 0;
            }
            if (_facingPages)
            {
                return (pageIndex + 1) / (_rows * 2);
            }
            if (_hasWidePages && _wideLayout && _cols <= 1)
            {
                // Walks backward from the page, clamped to the last holder, to the nearest holder
                // with a laid-out page. The loop stops before index 0, so reaching it yields set
                // 0.
                if (pageIndex >= _pageHolders.Count) pageIndex = _pageHolders.Count - 1;
                for (; pageIndex > 0; pageIndex--)
                {
                    var page = _pageHolders[pageIndex].Page;
                    if (page != null)
                    {
                        return page.Y / _rows;
                    }
                }
                return 0;
            }
            return pageIndex / (_cols * _rows);
        }

        private void GuessPageIndex()
        {
            // Guess the current page number - the page that is "the most visible" (occupy the most part of the visible area)
            // We assume that pages are located in the correct sequence what gchildren displayed vertically
            // and in sequence pages displayed horizontally in the correct order.
            // Otherwise very long
#region implementation
            var panel = _pagePanel;
            var elements = panel.Elements;
            var count = elements.Count;
            if (count == 0 || panel.EmptyBounds)
            {
                // Nothing is laid out: the current page becomes −1 when the document has no pages,
                // otherwise 0.
                UpdatePageIndex(_pageCount == 0 ? -1 : 0);
                return;
            }
            // Starts from the current page relative to the loaded range, clamped to the last
            // element. This index is kept if no better candidate is found.
            var index = _pageIndex - _viewMinPage;
            if (index >= count) index = count - 1;
            var ptop = panel.PixelTop;
            var pleft = panel.PixelLeft;
            var height = _pageViewer.PixelHeight;
            var width = _pageViewer.PixelWidth;
            int first, last = count - 1;
            {   // Find visible elements
                // The first binary search finds the first element whose bottom lies below the
                // viewport's top edge. When the loop ends, mx is the last element fully above the
                // view, so first is mx + 1.
                int mn = 0, mx = count - 1;
                while (mn <= mx)
                {   // Search first page on scereen using binary search
                    var middle = (mn + mx) / 2;
                    if (elements[middle].PixelBottom + ptop > 0)
                    {
                        mx = middle - 1;
                    }
                    else
                    {
                        mn = middle + 1;
                    }
                }
                mn = mx + 1;
                first = mn;
                mx = count - 1;
                // The second binary search finds the last element whose top lies above the
                // viewport's bottom edge. Elements from first to last overlap the view vertically.
                while (mn <= mx)
                {   // Search last page on scereen using binary search
                    var middle = (mn + mx) / 2;
                    if (elements[middle].PixelTop + ptop < height)
                    {
                        mn = middle + 1;
                    }
                    else
                    {
                        mx = middle - 1;
                    }
                }
                last = mx;
            }
            // Nothing overlaps the view, so the current page is kept.
            if (first > last) return;
            if (first == last)
            {
                var el = elements[first];
                // Measures the horizontal overlap with the viewport. Example: viewport 1000 px and
                // an element spanning −300..400 give d = 400. That exceeds half the 700 px
                // element, so it qualifies.
                var d = Math.Min(el.PixelRight + pleft, width) - Math.Max(el.PixelLeft + pleft, 0);
                if (d > width / 2 || d > el.PixelWidth / 2)
                    index = first;
            }
            else
            {
                // mnt..mxt is the run of rows that are visible enough vertically. The starting
                // values −1 and −2 make that run empty, so later loops over it do nothing.
                var mnt = -1;
                var mxt = -2;
                var top = float.MaxValue;
                for (var i = first; i <= last; i++)
                {
                    var el = elements[i];
                    // Elements sharing the previous top are on the same row. They extend the run
                    // only if it ends right before them. Once a row has broken the run, the scan
                    // stops.
                    if (el.PixelTop == top)
                    {
                        if (mxt == i - 1)
                        {   // assuming uniform page sizes all (but first and last) pages on the screen have the same height
                            mxt = i;
                        }
                        else if (mxt >= 0)
                        {
                            break;
                        }
                        continue;
                    }
                    top = el.PixelTop;
                    // Measures the vertical overlap, which qualifies when it exceeds half the
                    // viewport or half the element. Example: viewport 800, element from −100 to
                    // 500 gives 500 > 400.
                    var dh = Math.Min(el.PixelBottom + ptop, height) - Math.Max(top + ptop, 0);
                    if (dh > height / 2 || dh > el.PixelHeight / 2)
                    {
                        if (mnt < 0)
                        {
                            mnt = i;
                        }
                        mxt = i;
                    }
                }
                var result = false;
                // check if current page is visible enoght
                if (index >= mnt && index <= mxt)
                {
                    var el = elements[index];
                    var d = Math.Min(el.PixelRight + pleft, width) - Math.Max(el.PixelLeft + pleft, 0);
                    if (d > width / 2 || d > el.PixelWidth / 2)
                    {
                        result = true;
                    }
                }
                // if not, find first page that is visible enough
                if (!result)
                {
                    // Otherwise the first horizontally qualifying element in the run wins. If none
                    // qualifies, index keeps its starting value.
                    for (var i = mnt; i <= mxt; i++)
                    {
                        var el = elements[i];
                        var d = Math.Min(el.PixelRight + pleft, width) - Math.Max(el.PixelLeft + pleft, 0);
                        if (d > width / 2 || d > el.PixelWidth / 2)
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }
            // Converts back to an absolute page index before comparing and publishing.
            index += _viewMinPage;
            if (_pageIndex != index)
            {
                UpdatePageIndex(index);
                UpdatePageCommands();
            }
#endregion
        }
        #region C1DXGraphics
        /// <summary>
        /// Null until CreateDeviceResources runs and again after DiscardDeviceResources.
        /// </summary>
        internal C1DXGraphics Graphics
        {
            get
            {
                return _graphics;
            }
        }
        #endregion
        #region Rendering
        protected override void CreateDeviceResources()
        {
            // The base call runs first so the host's device and factories exist before the
            // graphics object is built from them.
            base.CreateDeviceResources();
            IDxHostControl host = this;
            _graphics = new C1DXGraphics(null, host.D2DDevice, host.D2DFactory, host.WICFactory, (C1.Util.DX.DirectWrite.Factory)host.DWFactory);
        }

        protected override void DiscardDeviceResources()
        {
            // The graphics object is released before the base discards the device and factories it
            // was created from.
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
            base.DiscardDeviceResources();
        }

        protected override void OnContextMenuOpening(System.Windows.Controls.ContextMenuEventArgs e)
        {
            OnContextMenuPopup(true, 0, 0);
            base.OnContextMenuOpening(e);
        }

        internal override void NotifyMouseLeave()
        {
            // Leaving the control ends link cursor mode, so the link cursor does not stick.
            StopLinkCursorMode();
        }

        /// <summary>
        /// On the first layout pass it recomputes zoom for the zoom mode. A zoom change returns
        /// early and leaves pending targets for a later pass. Otherwise it consumes the parked
        /// target, in page view or in thumbnail view. `_inSetZoomMode` is raised only for the
        /// duration of each SetZoomFactor call.
        /// </summary>
        internal override void NotifyLayoutCompleted(int iteration)
        {
            if (iteration == 0 && !ThumbViewActiveInternal)
            {   // see FlexViewerPane.ZoomFactor
                bool zfChanged = false;
                if (ZoomModeInternal == FlexViewerZoomMode.Custom)
                {
                    _inSetZoomMode = true;
                    zfChanged = _pageViewer.SetZoomFactor(1);
                    _inSetZoomMode = false;
                }
                else if (ZoomModeInternal == FlexViewerZoomMode.WholePage)
                {
                    var els = _pagePanel.Elements;
                    if (els.Count > 0 && !_pagePanel.EmptyBounds)
                    {
                        var viewer = _pageViewer;
                        // Fits the whole page by taking the smaller of the width and height
                        // ratios. Example: viewer 1000×600, panel 800×1000 and padding 200 each
                        // way give sx 1.0 and sy 0.5, so the zoom is 0.5.
                        var sx = viewer.Width / (_pagePanel.Width + viewer.Padding.Horizontal);
                        if (!_continuous)
                        {
                            var sy = viewer.Height / (_pagePanel.Height + viewer.Padding.Vertical);
                            if (sx > sy) sx = sy;
                        }
                        else
                        {
                            // In continuous mode the panel is one long strip, so each page's own
                            // height limits the zoom instead of the panel height.
                            for (var i = 0; i < els.Count; i++)
                            {
                                var el = els[i];
                                if (!el.EmptyBounds)
                                {
                                    var sy = viewer.Height / (el.Height + viewer.Padding.Vertical);
                                    if (sx > sy) sx = sy;
                                }
                            }
                        }
                        _inSetZoomMode = true;
                        zfChanged = viewer.SetZoomFactor(sx);
                        _inSetZoomMode = false;
                    }
                }
                else if (ZoomModeInternal == FlexViewerZoomMode.PageWidth && _hasPages && !_pagePanel.EmptyBounds)
                {
                    var viewer = _pageViewer;
                    _inSetZoomMode = true;
                    // Fits only the width. Vertical size does not limit the zoom here.
                    zfChanged = viewer.SetZoomFactor(viewer.Width / (_pagePanel.Width + viewer.Padding.Horizontal));
                    _inSetZoomMode = false;
                }
                if (zfChanged)
                {
                    // The zoom change triggers another layout, so base notification and target
                    // handling wait for that pass.
                    return;
                }
            }
            if (!ThumbViewActiveInternal)
            {
                if (_activeTarget != null && _hasPages)
                {
                    // Targets carrying a rectangle only need to become visible. Others are
                    // scrolled to their exact position. The target is cleared either way, so it is
                    // applied once.
                    if (_activeTarget.HasRect)
                    {
                        ScrollIntoView(_activeTarget);
                    }
                    else
                    {
                        NavigateTo(_activeTarget, false);
                    }
                    _activeTarget = null;
                }
            }
            else
            {
                if (_activeTarget != null)
                {
                    // In thumbnail view only the page index matters. `_targetThumbIndex` of −1
                    // means no scroll is pending.
                    _targetThumbIndex = _activeTarget.PageIndex;
                    _activeTarget = null;
                }
                if (_targetThumbIndex >= 0)
                {
                    var index = _targetThumbIndex;
                    _targetThumbIndex = -1;
                    ScrollToThumbPage(index);
                }
            }
            base.NotifyLayoutCompleted(iteration);
        }
        #endregion
        #region Print
        private void DisposePrintQueue()
        {
            // Only a queue the pane obtained itself is disposed, and the ticket is cleared with
            // it. Queues assigned from outside are left to their owner.
            if (_ownPrintQueue)
            {
                _ownPrintQueue = false;
                if (_printQueue != null)
                {
                    _printQueue.Dispose();
                    _printQueue = null;
                }
                _printTicket = null;
            }
        }
        /// <summary>
        /// Gets or sets a name associated with a print job for the document in a print queue.
        /// </summary>
        /// <remarks>
        /// If a value for <b>PrintJobName</b> is not provided, the value from
        /// the <see cref="FlexViewerPane.DocumentSource"/> property or <c>Document</c> is used.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PrintJobName
        {
            get
            {
                return _printJobName;
            }
            set
            {
                _printJobName = value;
            }
        }
        /// <summary>
        /// Gets or sets the print queue.
        /// </summary>
        /// <remarks>
        /// The print queue specifies printer that will be used if you don't show print dialog before print.
        /// If PrintQueue is not set viewer uses the default print server <see cref="LocalPrintServer.GetDefaultPrintQueue()"/> .
        /// If you gets PrintQueue through this property you should dispose it manualy, otherwise it
        /// disposes when this FlexViewerPane disposes.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrintQueue PrintQueue
        {
            get
            {
                return _printQueue;
            }
            set
            {
                // Any queue the pane owned is released before replacement. DisposePrintQueue has
                // reset the ownership flag, so the new queue is not disposed by the pane.
                if (_printQueue != value)
                {
                    DisposePrintQueue();
                    _printQueue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the print ticket.
        /// </summary>
        /// <remarks>
        /// The print ticket specifies printing settings that will be used if you don't show print dialog before print.
        /// If Print ticket is not set viewer uses PrintQueue.DefaultPrintTicket.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrintTicket PrintTicket
        {
            get
            {
                return _printTicket;
            }
            set
            {
                _printTicket = value;
            }
        }

        private string GetPrintJobName()
        {
            // Falls back from the explicit job name to the source's document name, then to the
            // default job name string.
            var name = _printJobName;
            if (string.IsNullOrEmpty(name))
            {
                name = _docSource.DocumentName;
                if (string.IsNullOrEmpty(name))
                {
                    name = BELVIVAN.Document.Strings.DefaultPrintJobName;
                }
            }
            return name;
        }

        /// <summary>
        /// Prints the document from the pane.
        /// </summary>
        /// <returns>True if operation commits.</returns>
        public bool Print()
        {
            // Refuses to print without pages, in non-paginated mode, or while the document is
            // still generating.
            if (!_hasPages || !_paginated || Generating) return false;
            if (_printQueue == null)
            {
                // A missing queue is replaced by the default queue, marked as owned so
                // DisposePrintQueue releases it.
                _printQueue = LocalPrintServer.GetDefaultPrintQueue();
                _printTicket = _printQueue.DefaultPrintTicket;
                _ownPrintQueue = true;
            }
            else if (_printTicket == null)
            {
                _printTicket = _printQueue.DefaultPrintTicket;
            }
            // The copy count is reset to 1 on every print and not carried over from earlier
            // tickets.
            _printTicket.CopyCount = 1;

            var settings = _docSource.PageSettings;
            _printTicket.PageOrientation = settings.Landscape ? System.Printing.PageOrientation.Landscape : System.Printing.PageOrientation.Portrait;
            var psi = PageSettings.GuessSizeIndex(
                settings.Landscape,
                settings.Width.Convert(UnitTypeEnum.Document),
                settings.Height.Convert(UnitTypeEnum.Document));
            // A recognised paper size uses its standard media size. Any other index, 0 included,
            // takes the custom size given in World units.
            if (psi > 0)
            {   // C1PageSettings corresponds to known PageMediaSize - use it
                _printTicket.PageMediaSize = new PageMediaSize(PageSettings.Sizes[psi].MediaSize);
            }
            else
            {
                _printTicket.PageMediaSize = new PageMediaSize(
                    settings.Width.Convert(UnitTypeEnum.World),
                    settings.Height.Convert(UnitTypeEnum.World));
            }
            // A cancelled dialog, or a paper size without dimensions, aborts without printing.
            if (!ShowPrintDialog())
            {
                return false;
            }

            StatusText = string.Empty;
            // The range comes from ShowPrintDialog. A negative delta tells OutputRange that the
            // from and to values are reversed.
            var options = new C1PrintOptions()
            {
                OutputRange = new OutputRange(_printPageFrom, _printPageTo, _printPageDelta < 0),
                PageScaling = _docSource.DefaultPrintOptions.PageScaling,
                ImagesScaleFactor = _docSource.DefaultPrintOptions.ImagesScaleFactor,
                PrintJobName = GetPrintJobName(),
                PrintQueue = _printQueue,
                PrintTicket = _printTicket
            };
            C1PrintManager manager;
            // SsrsModeInternal prints through C1MetafilePrintManager and other documents through
            // C1DXPrintManager. Both receive the same source and options.
            if (SsrsModeInternal)
            {
                manager = new C1MetafilePrintManager()
                {
                    DocumentSource = _docSource,
                    Options = options,
                };
            }
            else
            {
                manager = new C1DXPrintManager()
                {
                    DocumentSource = _docSource,
                    Options = options
                };
            }
            var success = true;
            // `_printing` is raised only while the manager runs. Any exception is reported as a
            // Print operation error and makes the method return false.
            _printing = true;
            try
            {
                manager.Print();
            }
            catch (System.Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                success = false;
            }
            _printing = false;
            return success;
        }

        private bool ShowPrintDialog()
        {
            // The dialog is preset to the full range 1.._pageCount with the current queue and
            // ticket.
            PrintDialog dlg = new PrintDialog
            {
                MinPage = 1,
                MaxPage = (uint)_pageCount,
                PrintQueue = _printQueue,
                PrintTicket = _printTicket,
                UserPageRangeEnabled = true,
                PageRangeSelection = System.Windows.Controls.PageRangeSelection.UserPages,
                PageRange = new System.Windows.Controls.PageRange(1, _pageCount)
            };
            bool? ok = dlg.ShowDialog();
            // A null dialog result counts as cancel.
            if (!ok.HasValue || !ok.Value)
                return false;
            _printPageFrom = 1;
            _printPageTo = _pageCount;
            if (dlg.PageRangeSelection == PageRangeSelection.UserPages)
            {
                _printPageFrom = dlg.PageRange.PageFrom;
                _printPageTo = dlg.PageRange.PageTo;
                // A range typed past the end is clamped to the last page.
                if (_printPageTo > _pageCount)
                    _printPageTo = _pageCount;
            }
            // The user's choices replace the stored queue and ticket. The ownership flag is not
            // changed here.
            _printQueue = dlg.PrintQueue;
            var ticket = dlg.PrintTicket;
            _printTicket = ticket;
            _printPageDelta = 1;
            if (ticket.PageOrder.HasValue)
            {
                // Reverse order swaps the bounds and sets the delta to −1. For example, 1..5
                // becomes 5..1.
                if (ticket.PageOrder.Value == System.Printing.PageOrder.Reverse)
                {
                    _printPageDelta = -1;
                    int i = _printPageFrom;
                    _printPageFrom = _printPageTo;
                    _printPageTo = i;
                }
            }
            var pms = ticket.PageMediaSize;
            // Returns false even after the user confirmed, because the printed page width and
            // height need known paper dimensions.
            if (!pms.Width.HasValue || !pms.Height.HasValue)
                return false; // unknown paper size, can't set _printPageWidth/Height
            _printPageWidth = (float)pms.Width.Value;
            _printPageHeight = (float)pms.Height.Value;
            var orn = ticket.PageOrientation;
            if (orn.HasValue)
            {
                // Landscape swaps the dimensions. For example, 816×1056 becomes 1056×816.
                if (orn.Value == System.Printing.PageOrientation.Landscape || orn.Value == System.Printing.PageOrientation.ReverseLandscape)
                {
                    float i = _printPageWidth;
                    _printPageWidth = _printPageHeight;
                    _printPageHeight = i;
                }
            }
            return true;
        }
        #endregion
        #region Page area background
        /// <summary>
        /// Gets or sets background color of the page pane (i.e. the window that shows document pages).
        /// </summary>
        /// <value>
        /// An instance of a <see cref="System.Windows.Media.Color" /> that represents the color of the page area background. The default value is <see cref="Colors.DarkGray"/>.
        /// </value>
        public System.Windows.Media.SolidColorBrush PageAreaBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(PageAreaBackgroundProperty); }
            set { SetValue(PageAreaBackgroundProperty, value); }
        }
        private static void OnPageAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null brush, or one that is not a SolidColorBrush, falls back to the default page
            // area color.
            var newVal = e.NewValue as System.Windows.Media.SolidColorBrush;
            ((FlexViewerPane)d).PageAreaBackColor = newVal != null ? newVal.GetSolidColor() : def_PageAreaBackColor;
        }
        internal System.Windows.Media.Color PageAreaBackColor
        {
            get
            {
                return _pageAreaBackColor;
            }
            set
            {
                // Alpha is forced opaque and RGB kept, so 128 becomes 255. Only paginated mode
                // paints this color behind the pages. Non-paginated mode shows the page fill color
                // instead.
                if (value.A < 255) value.A = 255;
                if (_pageAreaBackColor != value)
                {
                    _pageAreaBackColor = value;
                    if (_paginated)
                    {
                        _pageViewer.BackColor = new ColorF(value);
                    }
                    // The change is raised under the public brush property's name, so bindings on
                    // PageAreaBackground refresh.
                    OnPropertyChanged(nameof(PageAreaBackground));
                }
            }
        }
        #endregion
        #region Page background
        /// <summary>
        /// Gets or sets a color used for filling document pages at the Viewer.
        /// </summary>
        /// <value>
        /// An instance of a <see cref="System.Windows.Media.Color" /> that represents the color of the page background unless
        /// document sets its own value. The default value is <see cref="Colors.White"/>.
        /// </value>
        public System.Windows.Media.SolidColorBrush PageBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(PageBackgroundProperty); }
            set { SetValue(PageBackgroundProperty, value); }
        }
        private static void OnPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same fallback rule: a null or non-solid brush restores the default page fill color.
            var newVal = e.NewValue as System.Windows.Media.SolidColorBrush;
            ((FlexViewerPane)d).PageFillColor = newVal != null ? newVal.GetSolidColor() : def_PageFillColor;
        }
        internal System.Windows.Media.Color PageFillColor
        {
            get
            {
                return _pageFillColor;
            }
            set
            {
                // Forced opaque as for the page area color. Cached thumbnails are dropped because
                // they contain the old fill, and only the active panel is invalidated.
                if (value.A < 255) value.A = 255;
                if (_pageFillColor != value)
                {
                    ClearThumbsToDraw();
                    _pageFillColor = value;
                    ClearThumbImages(_thumbPanel.Elements);
                    if (!_paginated)
                    {
                        // Non-paginated mode has no page frames, so the fill color also becomes
                        // the viewer background.
                        _pageViewer.BackColor = new ColorF(value);
                    }
                    if (ThumbViewActiveInternal)
                    {
                        _thumbPanel.Invalidate();
                    }
                    else
                    {
                        _pagePanel.Invalidate();
                    }
                    OnPropertyChanged(nameof(PageBackground));
                }
            }
        }
        #endregion

        #region LoadingPage
        /// <summary>
        /// Gets or sets a color used for painting splash circles on 'page being generated' overlay.
        /// </summary>
        /// <value>
        /// An instance of a <see cref="System.Windows.Media.Color" /> that represents the color the circles.
        /// The default value is <see cref="Colors.White"/>.
        /// </value>
        public System.Windows.Media.SolidColorBrush LoadingPageForeground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(LoadingPageForegroundProperty); }
            set { SetValue(LoadingPageForegroundProperty, value); }
        }
        private static void OnLoadingPageForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newVal = e.NewValue as System.Windows.Media.SolidColorBrush;
            ((FlexViewerPane)d).LoadingPageForeColor = newVal != null ? newVal.GetSolidColor() : def_LoadingPageForeColor;
        }
        internal System.Windows.Media.Color LoadingPageForeColor
        {
            get
            {
                return _loadingPageForeColor;
            }
            set
            {
                // Unlike the other colors, this one keeps its alpha. The panel is repainted only
                // while generating, the only time the overlay is drawn.
                if (_loadingPageForeColor != value)
                {
                    _loadingPageForeColor = value;
                    if (Generating)
                    {
                        _pagePanel.Invalidate(); // repaint LoadingPage overlay
                    }
                    OnPropertyChanged(nameof(LoadingPageForeground));
                }
            }
        }
        #endregion
    }
}
