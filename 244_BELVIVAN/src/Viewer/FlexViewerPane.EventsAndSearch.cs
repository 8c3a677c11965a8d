/*
 * Handles the document source's completion callbacks, rebuilds page state after regeneration,
 * keeps the scrollbars and scroll viewers in step, raises the pane's public events, and runs text
 * selection and asynchronous text search. Callbacks from the source are marshalled to the
 * dispatcher with Dispatcher.Invoke, and each one is dropped if _docSourceID changed in the
 * meantime. A search runs in this order: SearchText resets state and calls FindStartAsync;
 * FindActionCompleted marshals the result; OnFindCompleted then runs a scheduled request, steps
 * back with FindPreviousAsync, or calls HighlightFoundPosition. Selection, search matches and
 * highlighting share _selectedRange and _textSearchManager. The flags _inUpdateScrollBar and
 * _inSetScrollOffset stop the scrollbars and viewers from writing back to each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using BELVIVAN.Document;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane : DxHost, INotifyPropertyChanged, IC1HighlightingManager
    {
        #region checked
        /// <summary>
        /// Only failures are acted on; a successful generation does nothing here. The current
        /// _docSourceID is read before the synchronous Invoke at Send priority and compared again
        /// inside the delegate, so an error that belongs to a source replaced in the meantime is
        /// dropped instead of being reported against the new document.
        /// </summary>
        private void DocSource_GenerateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                var docSourceID = _docSourceID;
                Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
                {
                    if (docSourceID == _docSourceID)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Generate));
                    }
                }));
            }
        }
        /// <summary>
        /// Uses the same error-only, ID-guarded dispatch as DocSource_GenerateCompleted, and tags
        /// the error as a CustomAction failure.
        /// </summary>
        private void DocSource_ExecuteActionCompleted(object sender, ExecuteActionCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                var docSourceID = _docSourceID;
                Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
                {
                    if (docSourceID == _docSourceID)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.CustomAction));
                    }
                }));
            }
        }
        /// <summary>
        /// Uses the same error-only, ID-guarded dispatch as DocSource_GenerateCompleted, and tags
        /// the error as an Export failure.
        /// </summary>
        private void DocSource_ExportCompleted(object sender, ExportCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                var docSourceID = _docSourceID;
                Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
                {
                    if (docSourceID == _docSourceID)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Export));
                    }
                }));
            }
        }
        /// <summary>
        /// Unlike the completion handlers, this forwards every progress notification, not only
        /// errors. Dispatcher.Invoke is synchronous, so by the time it returns, OnLongOperation has
        /// run and any Cancel it set on e is visible to the source that raised the event.
        /// </summary>
        private void DocSource_LongOperation(object sender, LongOperationEventArgs e)
        {
            var docSourceID = _docSourceID;
            Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
            {
                if (docSourceID == _docSourceID)
                {
                    OnLongOperation(e);
                }
            }));
        }

        /// <summary>
        /// Consumes the _regenerated flag once. Pages are cleared only if some were shown. The flag
        /// is reset in either case, so later calls do nothing until something sets it again.
        /// </summary>
        private void CheckRegenerated()
        {
            if (_regenerated)
            {
                if (_hasPages) ClearPages();
                _regenerated = false;
            }
        }
        /// <summary>
        /// Returns the pane to the no-document state. Selection and search are dropped first
        /// because both refer to the current page content. The counters return to 0, and the two
        /// indices return to -1, which means no current page. Disposing and emptying _pageHolders
        /// matters because FillPages only appends holders from the existing count, so this is what
        /// lets it rebuild from index 0. The public properties are published last, from the fields
        /// already reset.
        /// </summary>
        private void ClearPages()
        {
            ClearSelection();
            ResetSearch();
            _hasPages = false;
            _hasWidePages = false;
            StopLinkCursorMode();
            _pageCount = 0;
            _viewPageCount = 0;
            _nextPageToLoad = 0;
            _pageSetIndex = -1;
            _pageIndex = -1;
            _loadingPageSizeUpdated = false;
            // Passing false removes the thumbnail elements without calling ClearThumbImages on
            // them first.
            CleanUpThumbnails(false);
            _pageViewer.SetScrollOffset(0f, 0f);
            _activeTarget = null;
            _pagePanel.Elements.Clear(true);
            _pagePanel.ClearColumns();
            _pagePanel.ClearRows();
            // The list may be null here. FillPages, by contrast, indexes it without a check.
            if (_pageHolders != null)
            {
                for (int i = 0; i < _pageHolders.Count; i++)
                {
                    _pageHolders[i].Dispose();
                }
                _pageHolders.Clear();
            }
            HasPages = _hasPages;
            HasWidePages = _hasWidePages;
            PageCount = 0;
            PageSetCount = 0;
            UpdateAllCommands();
        }
        /// <summary>
        /// Loads the page count from the source and rebuilds the pane around it. It runs after
        /// ClearPages, which is why _pageIndex can arrive as -1.
        /// </summary>
        private void FillPages()
        {
            _pageCount = _docSource.PageCount;
            _hasPages = true;
            // A navigation target that carries a link target is resolved again against the new
            // pages. Its position is converted with RectFFromUnits, so the pane lands on the same
            // link destination in the new layout.
            if (_activeTarget != null && _activeTarget.LinkTarget != null)
            {
                var bm = _docSource.GetLinkTargetPosition(_activeTarget.LinkTarget);
                var rc = RectFFromUnits(_docSource.Document, bm.PageBounds);
                _activeTarget = new NavigationTarget(bm.PageIndex, rc);
            }
            // Selection by mouse is switched off when the source cannot select text in paginated
            // mode. Assigning the dependency property goes back through SelectMouseModeInternal.
            if (_selectMouseMode && _paginated && !_docSource.Features.SupportsTextSelectionInPaginatedMode)
            {
                SelectMouseMode = false;
            }
            // Only the missing holders are created. For example, with 3 existing holders and a
            // PageCount of 5, holders 3 and 4 are added and holders 0 to 2 are kept as they are.
            for (int i = _pageHolders.Count; i < _pageCount; i++)
            {
                _pageHolders.Add(new C1PageHolder(this, i));
            }
            if (_pageIndex < 0) _pageIndex = 0;
            _pageSetIndex = UpdatePagesGrid(false);
            // Thumbnails exist only in paginated mode. They are rebuilt if thumbnail view is
            // already active; otherwise thumbnail view is switched on if its mode is requested and
            // allowed.
            if (_paginated)
            {
                if (ThumbViewActiveInternal)
                {
                    InitThumbnails();
                }
                else if (ThumbViewModeInternal && AllowThumbViewInternal)
                {
                    ThumbViewActiveInternal = true;
                }
            }
            HasPages = _hasPages;
            PageCount = _pageCount;
            PageSetCount = PageSetCountInternal;
            // PageNumber and PageSetNumber are 1-based, so _pageIndex 0 is published as 1. Each
            // flag is raised only for the duration of its assignment, which marks the change as
            // coming from here.
            _inUpdatePageIndex = true;
            PageNumber = _pageIndex + 1;
            _inUpdatePageIndex = false;
            _inUpdatePageSetIndex = true;
            PageSetNumber = _pageSetIndex + 1;
            _inUpdatePageSetIndex = false;
            UpdateAllCommands();
        }
        /// <summary>
        /// In paginated mode the viewer uses the page area color and is centred horizontally. In
        /// flowing mode it uses the page fill color and its own alignment rule, and the thumbnails
        /// are torn down together with their images, since FillPages builds thumbnails only for
        /// paginated documents.
        /// </summary>
        private void HandlePaginatedChanged()
        {
            if (_paginated)
            {
                _pageViewer.BackColor = new Util.DX.ColorF(PageAreaBackColor);
                _pageViewer.HorizontalAlignment = DxAlignment.Center;
            }
            else
            {
                _pageViewer.BackColor = new Util.DX.ColorF(PageFillColor);
                UpdateNonPaginatedAlignment();
                CleanUpThumbnails(true);
            }
            OnPropertyChanged("Paginated");
            UpdateAllCommands();
        }
        /// <summary>
        /// Two independent steps. The first leaves thumbnail view if it is active: the scroll
        /// position is reset first, and in flowing mode the ThumbViewMode setting is turned off as
        /// well. The second removes the thumbnail content only when some is present, and resets
        /// _lastThumbOffset and _storedTarget with it.
        /// </summary>
        private void CleanUpThumbnails(bool clearThumbImages)
        {
            if (_thumbViewActive)
            {
                _thumbViewer.SetScrollOffset(0f, 0f);
                ThumbViewActiveInternal = false;
                if (!_paginated) ThumbViewMode = false;
            }
            if (_thumbViewer.Content != null)
            {
                _thumbViewer.Content = null;
                DxElementCollection th = _thumbPanel.Elements;
                if (clearThumbImages) ClearThumbImages(th);
                th.Clear(true);
                _lastThumbOffset = 0f;
                _storedTarget = null;
            }
        }
        /// <summary>
        /// Validation runs only once, until _paramsPrepared is reset elsewhere. The parameters are
        /// assumed valid, and they are marked invalid only when the source returns a non-empty
        /// error list; a null or empty list counts as valid. HasParameters is recomputed on every
        /// call.
        /// </summary>
        private void PrepareParameters()
        {
            if (!_paramsPrepared)
            {
                _paramsValidated = true;
                _paramsPrepared = true;
                var errors = _docSource.ValidateParameters();
                if (errors != null && errors.Count > 0) _paramsValidated = false;
            }
            HasParameters = _docSource.Parameters.ContainsVisibleParameters();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Occurs when the open action is requested.
        /// </summary>
        public event EventHandler<EventArgs> OpenAction;
        /// <summary>
        /// Raises the <see cref="OpenAction" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnOpenAction(EventArgs e)
        {
            if (OpenAction != null) OpenAction(this, e);
        }
        /// <summary>
        /// Occurs when the close action is requested.
        /// </summary>
        public event EventHandler<EventArgs> CloseAction;
        /// <summary>
        /// Raises the <see cref="CloseAction" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnCloseAction(EventArgs e)
        {
            if (CloseAction != null) CloseAction(this, e);
        }
        /// <summary>
        /// Occurs when a context menu should be shown.
        /// </summary>
        public event EventHandler<ContextMenuPopupEventArgs> ContextMenuPopup;
        /// <summary>
        /// Raises the <see cref="ContextMenuPopup" /> event.
        /// </summary>
        /// <param name="fromKeyboard">If true, the event was initiated from keyboard and requires screen coordinates calculation in the event handler.</param>
        /// <param name="x">The X coordinate of the mouse cursor in device's pixels.</param>
        /// <param name="y">The Y coordinate of the mouse cursor in device's pixels.</param>
        protected internal virtual void OnContextMenuPopup(bool fromKeyboard, int x, int y)
        {
            // Any tooltip is hidden before the menu is requested. Mouse coordinates arrive in
            // device pixels and are divided by DxConst.DpiK before they are passed on. A keyboard
            // request carries no position and leaves the placement to the handler.
            HideToolTip();
            ContextMenuPopupEventArgs e;
            if (!fromKeyboard)
            {
                e = new ContextMenuPopupEventArgs(x / DxConst.DpiK, y / DxConst.DpiK);
            }
            else
            {
                e = new ContextMenuPopupEventArgs();
            }
            if (ContextMenuPopup != null) ContextMenuPopup(this, e);
        }
        /// <summary>
        /// Lets callers ask whether anyone will show a menu before preparing for one.
        /// </summary>
        internal bool HasContextMenuHandler()
        {
            return ContextMenuPopup != null;
        }
        /// <summary>
        /// Occurs during a long operation of the document source.
        /// </summary>
        public event LongOperationEventHandler LongOperation;
        /// <summary>
        /// Raises the <see cref="LongOperation" /> event.
        /// </summary>
        /// <param name="e">The <see cref="LongOperationEventArgs" /> instance containing the event data.</param>
        protected virtual void OnLongOperation(LongOperationEventArgs e)
        {
            // Nothing is raised after disposal. Once a cancel has been requested, each progress
            // step that can be cancelled is cancelled and not forwarded. The first step that
            // cannot be cancelled clears the request, announces LongOperationCanceled, and is then
            // passed to handlers. A cancel request therefore lasts until the source reports a step
            // it cannot stop.
            if (IsDisposed) return;
            if (_longOperationCanceled)
            {
                if (e.CanCancel)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    _longOperationCanceled = false;
                    OnPropertyChanged("LongOperationCanceled");
                }
            }
            if (LongOperation != null) LongOperation(this, e);
        }
        /// <summary>
        /// Occurs when an operation fails.
        /// </summary>
        public event EventHandler<OperationErrorEventArgs> OperationError;
        /// <summary>
        /// Raises the <see cref="OperationError" /> event.
        /// </summary>
        /// <param name="e">The <see cref="OperationErrorEventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnOperationError(OperationErrorEventArgs e)
        {
            // Handlers run first and may set Handled. If they don't, the error is either thrown as
            // e.Exception or shown through StatusText, depending on e.ThrowException.
            if (IsDisposed) return;
            if (OperationError != null)
            {
                OperationError(this, e);
            }
            if (!e.Handled)
            {
                if (e.ThrowException)
                    throw e.Exception;
                else
                    StatusText = e.StatusText;
            }
        }
        /// <summary>
        /// Occurs when a search starts or completes.
        /// </summary>
        public event EventHandler<SearchActionEventArgs> SearchAction;
        /// <summary>
        /// Raises the <see cref="SearchAction" /> event.
        /// </summary>
        /// <param name="e">The <see cref="SearchActionEventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnSearchAction(SearchActionEventArgs e)
        {
            if (SearchAction != null) SearchAction(this, e);
        }
        /// <summary>
        /// Occurs when a hyperlink is clicked.
        /// </summary>
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;
        /// <summary>
        /// Raises the <see cref="HyperlinkClicked" /> event.
        /// </summary>
        /// <param name="e">The <see cref="HyperlinkClickedEventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnHyperlinkClicked(HyperlinkClickedEventArgs e)
        {
            if (HyperlinkClicked != null) HyperlinkClicked(this, e);
        }
        /// <summary>
        /// Occurs when the mouse hovers over a hyperlink.
        /// </summary>
        public event EventHandler<HyperlinkHoveredEventArgs> HyperlinkHovered;
        /// <summary>
        /// Raises the <see cref="HyperlinkHovered" /> event.
        /// </summary>
        /// <param name="e">The <see cref="HyperlinkHoveredEventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnHyperlinkHovered(HyperlinkHoveredEventArgs e)
        {
            if (HyperlinkHovered != null) HyperlinkHovered(this, e);
        }
        /// <summary>
        /// Occurs when an outline entry is clicked.
        /// </summary>
        public event EventHandler<OutlineClickedEventArgs> OutlineClicked;
        /// <summary>
        /// Raises the <see cref="OutlineClicked" /> event.
        /// </summary>
        /// <param name="e">The <see cref="OutlineClickedEventArgs" /> instance containing the event data.</param>
        protected internal virtual void OnOutlineClicked(OutlineClickedEventArgs e)
        {
            if (OutlineClicked != null) OutlineClicked(this, e);
        }

        /// <summary>
        /// Defers InitDocumentSource until the first layout pass that finds both a source and a
        /// created handle. Setting _docSourceInitialized first means every later layout pass skips
        /// it.
        /// </summary>
        private void SelbeVexPane_LayoutUpdated(object sender, EventArgs e)
        {
            if (!_docSourceInitialized && _docSource != null && IsHandleCreated)
            {
                _docSourceInitialized = true;
                InitDocumentSource();
            }
        }

        /// <summary>
        /// A zoom change that did not come from setting a zoom mode decides the mode itself. A
        /// factor within 0.005 of 1 counts as ActualSize: 1.003 and 0.996 do, while 1.01 becomes
        /// Custom. ZoomFactor is then mirrored with _inSetZoomFactor raised. The flag's previous
        /// value is saved and restored, so a nested call leaves the outer state intact.
        /// </summary>
        private void svZoomFactorChanged(object sender, EventArgs e)
        {
            if (!_inSetZoomMode)
            {
                if (Math.Abs(_pageViewer.ZoomFactor - 1f) < 0.005f)
                {
                    ZoomMode = FlexViewerZoomMode.ActualSize;
                }
                else
                {
                    ZoomMode = FlexViewerZoomMode.Custom;
                }
            }
            bool inSetZoomFactor = _inSetZoomFactor;
            _inSetZoomFactor = true;
            ZoomFactor = _pageViewer.ZoomFactor;
            _inSetZoomFactor = inSetZoomFactor;
            OnPropertyChanged("ZoomFactor");
        }
        /// <summary>
        /// Follows whichever viewer is visible, thumbnails or pages. For example, with a content
        /// height of 3000 pixels and a viewport of 800, the vertical bar gets Maximum 3000 and
        /// LargeChange 800. While _inUpdateScrollBar is set, the scroll handlers ignore any Scroll
        /// event, so the bars never write these values back into the viewer.
        /// </summary>
        private void svScrollExtentChanged(object sender, EventArgs e)
        {
            _inUpdateScrollBar = true;
            var sv = ThumbViewActiveInternal ? _thumbViewer : _pageViewer;
            if (!sv.VerticalScrollEnabled)
            {
                _vScrollBar.Enabled = false;
            }
            else
            {
                _vScrollBar.Enabled = true;
                _vScrollBar.Maximum = sv.PixelExtentHeight;
                _vScrollBar.LargeChange = sv.PixelHeight;
                _vScrollBar.SmallChange = sv.PixelSmallChangeY;
                _vScrollBar.Value = sv.PixelVerticalOffset;
            }
            if (!sv.HorizontalScrollEnabled)
            {
                _hScrollBar.Enabled = false;
            }
            else
            {
                _hScrollBar.Enabled = true;
                _hScrollBar.Maximum = sv.PixelExtentWidth;
                _hScrollBar.LargeChange = sv.PixelWidth;
                _hScrollBar.SmallChange = sv.PixelSmallChangeX;
                _hScrollBar.Value = sv.PixelHorizontalOffset;
            }
            _inUpdateScrollBar = false;
            // The current page is estimated from the scroll position only in page view, and only
            // when no navigation target is pending.
            if (_activeTarget == null && !ThumbViewActiveInternal) GuessPageIndex();
        }
        private void svScrollOffsetChanged(object sender, EventArgs e)
        {
            // Offsets set by the scrollbar handlers are skipped here, because the bars already
            // hold those values. Every other offset change is copied to the enabled bars.
            if (!_inSetScrollOffset)
            {
                _inUpdateScrollBar = true;
                var sv = ThumbViewActiveInternal ? _thumbViewer : _pageViewer;
                if (sv.VerticalScrollEnabled)
                {
                    _vScrollBar.Value = sv.PixelVerticalOffset;
                }
                if (sv.HorizontalScrollEnabled)
                {
                    _hScrollBar.Value = sv.PixelHorizontalOffset;
                }
                _inUpdateScrollBar = false;
            }
            // In thumbnail view the horizontal offset is remembered in _lastThumbOffset, and page
            // guessing is skipped.
            if (ThumbViewActiveInternal)
            {
                _lastThumbOffset = _thumbViewer.HorizontalOffset;
                return;
            }
            if (_activeTarget == null) GuessPageIndex();
        }
        /// <summary>
        /// Moves the visible viewer to follow the scrollbar. The move is ignored while the bars are
        /// being set from the viewer. _inSetScrollOffset keeps the resulting offset change from
        /// updating the bars again.
        /// </summary>
        private void vScrollBar_Scroll(object sender, DxScrollEventArgs e)
        {
            if (!_inUpdateScrollBar)
            {
                var sv = ThumbViewActiveInternal ? _thumbViewer : _pageViewer;
                _inSetScrollOffset = true;
                sv.PixelVerticalOffset = e.NewValue;
                _inSetScrollOffset = false;
            }
        }
        /// <summary>
        /// Does the same as vScrollBar_Scroll, for the horizontal axis.
        /// </summary>
        private void hScrollBar_Scroll(object sender, DxScrollEventArgs e)
        {
            if (!_inUpdateScrollBar)
            {
                var sv = ThumbViewActiveInternal ? _thumbViewer : _pageViewer;
                _inSetScrollOffset = true;
                sv.PixelHorizontalOffset = e.NewValue;
                _inSetScrollOffset = false;
            }
        }

        /// <summary>
        /// Builds the three highlight styles once, from the current color properties, each with a
        /// transparent fore color. The colors are copied into these objects, so a later change to
        /// the color properties takes effect only after this method runs again.
        /// </summary>
        private void InitHighlightingManager()
        {
            _findMatchHighlight = new C1HighlightAttrs
            {
                BackColor = FindMatchHighlightColor,
                ForeColor = Colors.Transparent
            };
            _activeFindMatchHighlight = new C1HighlightAttrs
            {
                BackColor = ActiveFindMatchHighlightColor,
                ForeColor = Colors.Transparent
            };
            _selectionHighlight = new C1HighlightAttrs
            {
                BackColor = SelectionHighlightColor,
                ForeColor = Colors.Transparent
            };
        }
        /// <summary>
        /// Returns null, meaning no highlighting, while printing or when there is neither a
        /// selection nor any search match. Otherwise, search match highlights are added first, in
        /// the normal and active styles, and the part of the selection that falls inside this
        /// fragment is added last.
        /// </summary>
        IList<C1FragmentHighlight> IC1HighlightingManager.GetFragmentHighlight(RenderFragment fragment)
        {
            if (_printing || _selectedRange == null && (_textSearchManager == null || !_textSearchManager.HasFoundPositions()))
            {
                return null;
            }
            var highlights = new List<C1FragmentHighlight>();
            _textSearchManager.GetFragmentHighligh(highlights, fragment, _findMatchHighlight, _activeFindMatchHighlight);
            if (_selectedRange != null)
            {
                var fr = _selectedRange.GetFragmentRange(fragment);
                if (fr != null)
                {
                    highlights.Add(new C1FragmentHighlight(fr, _selectionHighlight));
                }
            }
            return highlights;
        }

        /// <summary>
        /// Property that is true if the document has pages and text is selected.
        /// </summary>
        public bool HasSelection
        {
            get { return (bool)GetValue(HasSelectionProperty); }
            internal set { SetValue(HasSelectionProperty, value); }
        }
        /// <summary>
        /// Forwards the dependency property change to INotifyPropertyChanged listeners.
        /// </summary>
        static void OnHasSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).OnPropertyChanged("HasSelection");
        }
        /// <summary>
        /// A range kept while no pages are shown does not count as a selection.
        /// </summary>
        internal bool HasSelectionInternal
        {
            get
            {
                return _hasPages && _selectedRange != null;
            }
        }
        /// <summary>
        /// Property that indicates whether mouse click causes text selection
        /// (if document supports selection) rather than panning document.
        /// </summary>
        /// <remarks>In paginated mode text selection is available only if the document source supports it,
        /// and actually selectable text must be present in the document.</remarks>
        public bool SelectMouseMode
        {
            get { return (bool)GetValue(SelectMouseModeProperty); }
            set { SetValue(SelectMouseModeProperty, value); }
        }
        static void OnSelectMouseModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).SelectMouseModeInternal = (bool)e.NewValue;
        }
        /// <summary>
        /// Keeps the dependency property and the _selectMouseMode field in step.
        /// </summary>
        internal bool SelectMouseModeInternal
        {
            get
            {
                return _selectMouseMode;
            }
            set
            {
                // Turning selection on is refused when pages are shown paginated and the source
                // cannot select text in that mode. Resetting the dependency property to false
                // calls this setter again with false, so the return avoids doing the work twice.
                if (value && _hasPages && _paginated && !_docSource.Features.SupportsTextSelectionInPaginatedMode)
                {
                    SelectMouseMode = false;
                    return;
                }
                // The cursor is updated and the change announced only when the value actually
                // changes.
                if (_selectMouseMode != value)
                {
                    _selectMouseMode = value;
                    UpdateCursor();
                    OnPropertyChanged("SelectMouseMode");
                }
            }
        }
        /// <summary>
        /// Property that indicates whether should search only current page.
        /// </summary>
        public bool LimitSearchToCurrentPage
        {
            get { return (bool)GetValue(LimitSearchToCurrentPageProperty); }
            set { SetValue(LimitSearchToCurrentPageProperty, value); }
        }
        static void OnLimitSearchToCurrentPage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).SetLimitSearchToCurrentPage((bool)e.NewValue);
        }
        /// <summary>
        /// Copies the value into the field that SearchText, SearchNext and SearchPrevious read.
        /// </summary>
        void SetLimitSearchToCurrentPage(bool value)
        {
            _limitSearchToCurrentPage = value;
            OnPropertyChanged("LimitSearchToCurrentPage");
        }
        /// <summary>
        /// Indicates whether the search is in progress.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchStarted
        {
            get { return _searchStarted; }
        }

        /// <summary>
        /// Selects all the words and tags in document.
        /// </summary>
        public void SelectAll()
        {
            // Needs pages and a graphics object. A paginated source selects the whole document,
            // and only if it supports selection in that mode. A flowing source selects only the
            // current page, and only if that holder has a loaded page. When no range results, the
            // existing selection is left unchanged.
            if (_hasPages && _graphics != null)
            {
                C1DocumentRange sr = null;
                if (_docSource.Paginated)
                {
                    if (_docSource.Features.SupportsTextSelectionInPaginatedMode)
                    {
                        sr = _docSource.GetWholeDocumentRange(_graphics);
                    }
                }
                else if (_pageIndex < _pageHolders.Count)
                {
                    var ph = _pageHolders[_pageIndex];
                    if (ph.Page != null)
                    {
                        sr = _docSource.GetPageDocumentRange(ph.Page, _graphics);
                    }
                }
                if (sr != null)
                {
                    _pagePanel.ClearSelPageHolders();
                    SelectedRange = sr;
                }
            }
        }

        /// <summary>
        /// Returns the selected text.
        /// </summary>
        /// <returns>A string that contains the actual selected text.
        /// Nonprintable characters may be included.</returns>
        public string GetSelectionAsText()
        {
            // Returns an empty string, not null, when there is no selection.
            if (HasSelectionInternal) return _selectedRange.GetText();
            return string.Empty;
        }
        /// <summary>
        /// Copies selected text to clipboard
        /// </summary>
        public void CopySelectionToClipboard()
        {
            // A security or COM failure while setting the clipboard is swallowed, so the copy
            // silently does nothing.
            if (HasSelectionInternal)
            {
                try
                {
                    Clipboard.SetText(_selectedRange.GetText(), TextDataFormat.UnicodeText);
                }
                catch (SecurityException)
                {
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
            }
        }
        /// <summary>
        /// Removes all selected text fragments
        /// </summary>
        public void ClearSelection()
        {
            // Acts only when HasSelectionInternal is true, which requires pages to be shown.
            if (HasSelectionInternal)
            {
                _selectedRange = null;
                _pagePanel.ClearSelPageHolders();
                _pagePanel.Invalidate();
                HasSelection = false;
                UpdateSelectionCommands();
            }
        }
        /// <summary>
        /// Resets the current search. If a search is in progress, the reset is scheduled until it completes.
        /// </summary>
        /// <returns>True if a search was reset or the reset was scheduled, false otherwise.</returns>
        public bool ResetSearch()
        {
            // A reset cannot interrupt a running search. An empty _scheduledSearchText records a
            // pending reset, which OnFindCompleted carries out when the search finishes.
            if (_textSearchManager != null && _textSearchManager.IsSearching())
            {
                _scheduledSearchText = string.Empty;
                return true;
            }
            // Scheduling, the saved parameters and the page limit are always cleared. The rest,
            // which announces completion, resets the manager and drops the selection, runs only
            // when a search had produced a match. The return value is true only when something was
            // reset or scheduled.
            StatusText = string.Empty;
            _scheduledSearchText = null;
            _thenSearchPrev = false;
            _lastSearchParams = null;
            _searchedOnPage = -1;
            if (_searchStarted)
            {
                OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchCompleted));
                _textSearchManager.Reset();
                _selectedRange = null;
                _pagePanel.ClearSelPageHolders();
                _searchStarted = false;
                _pagePanel.Invalidate();
                HasSelection = false;
                UpdateSelectionCommands();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Begins search for text in document.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="matchWholeWord">A value indicating whether to match whole words only.</param>
        /// <param name="matchCase">A value indicating whether to match case.</param>
        /// <param name="searchUp">True to search upper part of document relative to current match, false to search lower part.</param>
        public void SearchText(string text, bool matchWholeWord, bool matchCase, bool searchUp)
        {
            // Null or empty text is ignored. A search also needs visible pages, page view rather
            // than thumbnail view, and either flowing mode or a source that can search in
            // paginated mode.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (_hasPages && !ThumbViewActiveInternal && (!_paginated || _docSource.Features.SupportsTextSearchInPaginatedMode))
            {
                // While a search is running, the request is stored rather than started. A second
                // request before completion overwrites the first, so only the latest one runs.
                if (_textSearchManager.IsSearching())
                {
                    _scheduledSearchText = text;
                    _scheduledMatchWholeWord = matchWholeWord;
                    _scheduledMatchCase = matchCase;
                    _scheduledSearchUp = searchUp;
                    return;
                }
                ResetSearch();
                // searchUp is not passed to FindStartAsync. It is kept in _thenSearchPrev, so that
                // OnFindCompleted steps back from the first match it finds.
                _thenSearchPrev = searchUp;
                _lastSearchParams = new C1FindTextParams(text, matchWholeWord, matchCase);
                int startPageIndex = 0;
                // A paginated document is searched from page 0, and a flowing one only on its
                // current page. With LimitSearchToCurrentPage set and a valid page, the scope
                // becomes CurrentPageOnwards. For example, on _pageIndex 4 the search starts at
                // page 4 and _searchedOnPage records 4.
                var searchScope = _paginated ? SearchScope.Document : SearchScope.CurrentPage;
                if (_limitSearchToCurrentPage && _pageIndex >= 0 && _pageCount > 0)
                {
                    searchScope = SearchScope.CurrentPageOnwards;
                    startPageIndex = _pageIndex;
                    _searchedOnPage = startPageIndex;
                }
                _textSearchManager.FindStartAsync(startPageIndex, searchScope, _lastSearchParams, false);
                OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchStarted));
            }
        }
        /// <summary>
        /// Begins or continues search for the next occurrence of the text.
        /// </summary>
        public void SearchNext()
        {
            // Does nothing until a first match has set _searchStarted, or while a search is
            // running.
            if (!_searchStarted || _textSearchManager.IsSearching()) return;
            // Normally continues from the active match. If the search is limited to one page and
            // the user has moved away from the page searched, it restarts on the current page
            // instead. For example, after searching page 2 and moving to page 5, it restarts at
            // page 5. ResetSearch clears _lastSearchParams, so the parameters are saved first and
            // restored afterwards.
            if (!_limitSearchToCurrentPage || _searchedOnPage < 0 || _pageIndex == _searchedOnPage)
            {
                _textSearchManager.FindNextAsync(_textSearchManager.ActiveFoundPosition, false);
            }
            else if (_pageIndex >= 0)
            {
                var lastSearchParams = _lastSearchParams;
                ResetSearch();
                _lastSearchParams = lastSearchParams;
                _searchedOnPage = _pageIndex;
                _textSearchManager.FindStartAsync(_pageIndex, SearchScope.CurrentPageOnwards, lastSearchParams, false);
                OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchStarted));
            }
        }
        /// <summary>
        /// Begins or continues search for the previous occurrence of the text.
        /// </summary>
        public void SearchPrevious()
        {
            // Applies the same rules as SearchNext, going backwards.
            if (!_searchStarted || _textSearchManager.IsSearching()) return;
            if (!_limitSearchToCurrentPage || _searchedOnPage < 0 || _pageIndex == _searchedOnPage)
            {
                _textSearchManager.FindPreviousAsync(_textSearchManager.ActiveFoundPosition, false);
            }
            else if (_pageIndex >= 0)
            {
                var lastSearchParams = _lastSearchParams;
                ResetSearch();
                // ResetSearch clears _thenSearchPrev, so it is set again afterwards. The restarted
                // search then steps back from its first match.
                _thenSearchPrev = true;
                _lastSearchParams = lastSearchParams;
                _searchedOnPage = _pageIndex;
                _textSearchManager.FindStartAsync(_pageIndex, SearchScope.CurrentPageOnwards, lastSearchParams, false);
                OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchStarted));
            }
        }
        /// <summary>
        /// Stores the flag only; the cursor itself is not changed here.
        /// </summary>
        internal bool LinkCursorMode
        {
            get
            {
                return _linkCursorMode;
            }
            set
            {
                _linkCursorMode = value;
            }
        }
        internal void UpdateCursorMode(HitTestInfo hti)
        {
            // With no pages, or while busy, link mode is left and its status text is cleared.
            if (!_hasPages || BusyOrSettingBusy)
            {
                StopLinkCursorMode();
                return;
            }
            // In selection mode, hyperlinks under the pointer are ignored.
            if (!_selectMouseMode)
            {
                var lh = hti.Hyperlink;
                if (lh == null)
                {
                    LinkCursorMode = false;
                }
                else
                {
                    // Hovering a link raises HyperlinkHovered. If the link has status text, that
                    // text is shown and _statusTextShown records that this method set it.
                    LinkCursorMode = true;
                    HyperlinkHoveredEventArgs e = new HyperlinkHoveredEventArgs(lh);
                    OnHyperlinkHovered(e);
                    if (!string.IsNullOrEmpty(lh.StatusText))
                    {
                        _statusTextShown = true;
                        StatusText = lh.StatusText;
                        return;
                    }
                }
                // Clears only status text that this method showed itself. Other status messages,
                // such as the no-matches notice, survive ordinary mouse moves.
                if (_statusTextShown)
                {
                    _statusTextShown = false;
                    StatusText = string.Empty;
                }
            }
        }
        /// <summary>
        /// Acts only while in link mode, and clears only the status text that link hovering had
        /// set.
        /// </summary>
        internal void StopLinkCursorMode()
        {
            if (_linkCursorMode)
            {
                LinkCursorMode = false;
                if (_statusTextShown)
                {
                    _statusTextShown = false;
                    StatusText = string.Empty;
                }
            }
        }
        internal C1DocumentRange SelectedRange
        {
            get { return _selectedRange; }
            // Accepts null. The panel is repainted, and HasSelection is recomputed from the new
            // range and the page state.
            set
            {
                _selectedRange = value;
                _pagePanel.Invalidate();
                HasSelection = HasSelectionInternal;
                UpdateSelectionCommands();
            }
        }

        internal void SelectWord(PressedPointInfo ppi)
        {
            // Clicking on text selects the word at that position; clicking elsewhere clears the
            // selection.
            if (ppi.Hti.IsInsideText)
            {
                SelectedRange = _docSource.GetWordDocumentRange(ppi.Hti.TextPosition, Graphics);
            }
            else
            {
                ClearSelection();
            }
        }
        internal PressedPointInfo PressedInfo
        {
            get { return _pressedPpi; }
            // Setting a new press point first ends any drag selection in progress. StopSelection
            // nulls _pressedPpi only if a selection was running, and the new value replaces it
            // either way.
            set
            {
                StopSelection();
                _pressedPpi = value;
            }
        }
        internal void UpdateSelection(PressedPointInfo ppi)
        {
            var tp = ppi.Hti.TextPosition;
            // A drag becomes a selection only when both the press point and the current point are
            // on text. It also has to move beyond Const.MaxClickOffsetX horizontally or
            // Const.MaxClickOffsetY vertically; exceeding either limit alone is enough. Smaller
            // moves are treated as a click.
            if (!_selectionStarted && _pressedPpi != null && tp != null && _pressedPpi.Hti.TextPosition != null)
            {
                int offsX = _pressedPpi.ClientX;
                int offsY = _pressedPpi.ClientY;
                if (Math.Abs(ppi.ClientX - offsX) > Const.MaxClickOffsetX || Math.Abs(ppi.ClientY - offsY) > Const.MaxClickOffsetY)
                {
                    // Start selection
                    _selectionStarted = true;
                }
            }
            // Once started, the range always runs from the text position pressed to the one under
            // the pointer. Moves off text leave the previous range in place.
            if (_selectionStarted && tp != null)
            {
                SelectedRange = _docSource.GetDocumentRange(_pressedPpi.Hti.TextPosition, tp, _graphics);
            }

        }
        internal void StopSelection()
        {
            if (_selectionStarted)
            {
                _selectionStarted = false;
                _pressedPpi = null;
            }
        }
        /// <summary>
        /// The handler subscribed here is removed again in DestroySearchManager.
        /// </summary>
        void CreateSearchManager()
        {
            _textSearchManager = new C1TextSearchManager(_docSource);
            _textSearchManager.FindActionCompleted += FindActionCompleted;
        }

        void DestroySearchManager()
        {
            // The handler is detached before the manager is disposed, so no completion can arrive
            // for a manager that no longer exists.
            _searchStarted = false;
            _textSearchManager.FindActionCompleted -= FindActionCompleted;
            _textSearchManager.Dispose();
            _textSearchManager = null;
        }
        void FindActionCompleted(object sender, FindActionCompletedEventArgs e)
        {
            // Cancelled searches are ignored. Other results are marshalled with the same
            // _docSourceID guard as the document callbacks. Errors are reported as FindAction
            // failures instead of being treated as a search result.
            if (!e.Cancelled && !IsDisposed)
            {
                var docSourceID = _docSourceID;
                Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
                {
                    if (docSourceID == _docSourceID)
                    {
                        if (e.Error != null)
                        {
                            OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.FindAction));
                            return;
                        }
                        OnFindCompleted(e.Position);
                    }
                }));
            }
        }
        void OnFindCompleted(C1FoundPosition fp)
        {
            // A request that arrived during the search takes priority over this result. Non-empty
            // text starts that search. Empty text means a pending reset: _searchStarted is forced
            // to true so that ResetSearch runs its full branch, which announces completion and
            // resets the manager.
            if (_scheduledSearchText != null)
            {
                if (_scheduledSearchText.Length > 0)
                {
                    SearchText(_scheduledSearchText, _scheduledMatchWholeWord, _scheduledMatchCase, _scheduledSearchUp);
                }
                else
                {
                    _searchStarted = true;
                    ResetSearch();
                }
                return;
            }
            // The flag is read and cleared before FindPreviousAsync is called, so the second
            // completion highlights its match instead of stepping back again.
            var thenSearchPrev = _thenSearchPrev;
            _thenSearchPrev = false;
            OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchCompleted));
            // A null position means no match. _searchStarted stays false, so SearchNext and
            // SearchPrevious remain inactive.
            if (fp == null)
            {
                StatusText = BELVIVAN.Viewer.Resources.Resources.NoMatchesFound;
            }
            else
            {
                _searchStarted = true;
                if (thenSearchPrev)
                {
                    _textSearchManager.FindPreviousAsync(fp, false);
                }
                else
                {
                    HighlightFoundPosition(fp);
                    StatusText = string.Empty;
                }
            }
        }
        /// <summary>
        /// The match becomes the active one and is drawn in the active highlight style. The box
        /// spans the bounds of its start and end. For example, a start at left 10, top 20, right
        /// 15, bottom 30 and an end at left 80, top 20, right 90, bottom 30 give a rectangle at
        /// (10, 20), 80 wide and 10 high. That rectangle is converted to document units and
        /// scrolled into view.
        /// </summary>
        internal void HighlightFoundPosition(C1FoundPosition fp)
        {
            _textSearchManager.ActiveFoundPosition = fp;
            var pg = fp.GetPage();
            var r1 = fp.GetStart().PageCoords.GetBounds();
            var r2 = fp.GetEnd().PageCoords.GetBounds();
            double left = Math.Min(r1.Left, r2.Left);
            double top = Math.Min(r1.Top, r2.Top);
            double right = Math.Max(r1.Right, r2.Right);
            double bottom = Math.Max(r1.Bottom, r2.Bottom);
            var rect = new Rect(left, top, right - left, bottom - top);
            ScrollIntoView(new NavigationTarget(pg.PageIndex, RectFFromUnits(pg.Document, rect)));
            _pagePanel.Invalidate();
        }
        /// <summary>
        /// Converts a rectangle in the document's measurement units (MeasurementUnits property in document)
        /// to a rectangle (Util.DX.RectF) in document units.
        /// </summary>
        internal static Util.DX.RectF RectFFromUnits(C1Document doc, Rect rc)
        {
            double xD = rc.X, yD = rc.Y, wD = rc.Width, hD = rc.Height;
            var rut = doc.MeasurementUnits; // rectangle units type
            if (rut != UnitTypeEnum.Document)
            {
                xD = Unit.Convert(xD, rut, UnitTypeEnum.Document);
                yD = Unit.Convert(yD, rut, UnitTypeEnum.Document);
                wD = Unit.Convert(wD, rut, UnitTypeEnum.Document);
                hD = Unit.Convert(hD, rut, UnitTypeEnum.Document);
            }
            return new Util.DX.RectF
            {
                Left = (float)xD,
                Top = (float)yD,
                Right = (float)(xD + wD),
                Bottom = (float)(yD + hD)
            };
        }

        internal DxScrollViewer PageViewer { get { return _pageViewer; } }
        internal PageGridPanel PagePanel { get { return _pagePanel; } }
        /// <summary>
        /// Current rotation of view.
        /// </summary>
        public FlexViewerRotateView RotateView
        {
            get
            {
                return (FlexViewerRotateView)GetValue(RotateViewProperty);
            }
            set
            {
                SetValue(RotateViewProperty, value);
            }
        }
        static void OnRotateViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).RotateViewInternal = (FlexViewerRotateView)e.NewValue;
        }
        internal FlexViewerRotateView RotateViewInternal
        {
            get { return _rotateView; }
            // Thumbnails queued for drawing are discarded before the rotation changes. The value
            // is stored even when no pages are shown, so it takes effect later.
            set
            {
                ClearThumbsToDraw();
                _rotateView = value;
                // With paginated pages shown, each holder recomputes its size, and each thumbnail
                // preview is resized to _thumbPagePreviewSize. Every element in the thumbnail
                // panel is cast to ThumbElement. Navigation history is then cleared and the view
                // is returned to its top-left corner.
                if (_hasPages && _paginated)
                {
                    {
                        var cnt = _pageHolders.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            _pageHolders[i].UpdateSizeForRotatedView();
                        }
                    }
                    var pw = (float)_thumbPagePreviewSize.Width;
                    var ph = (float)_thumbPagePreviewSize.Height;
                    var th = _thumbPanel.Elements;
                    for (int i = 0; i < th.Count; i++)
                    {
                        ((ThumbElement)th[i]).UpdatePagePreviewSize(pw, ph);
                    }
                    ClearHistory();
                    _pageViewer.SetScrollOffset(0f, 0f);
                }
                OnPropertyChanged("RotateView");
            }
        }
        internal FlexViewerRotateView EffectiveRotateView
        {
            get
            {
                // A flowing document is never shown rotated. The stored rotation is kept and
                // applies again once the document is paginated.
                if (!_paginated) return FlexViewerRotateView.NoRotation;
                return _rotateView;
            }
        }
        #endregion
    }
}
