/*
 * Hosts a cell grid inside a ScrollViewer that is split into four GridControlPanel instances:
 * content, top header, left header and top-left corner. Their display ranges are cut from the
 * adapter's frozen rows and columns. The GridControlAdapter supplies sizes and raises paired
 * Changing and Changed notifications. These drive Before* and After* handlers, which refresh,
 * freeze or shift panel cells, keep the cursor, selection and hover indices aligned, and queue row
 * or column animations that run after the next layout pass. Pointer input from the drag and tap
 * helpers becomes edge resizing, column or row dragging with auto-scroll, selection-handle
 * dragging, or cell taps passed to the adapter. Offsets and zoom are mirrored from the
 * ScrollViewer, and every panel viewport is recomputed from them.
 */
using System.Collections.Generic;
using C1.WinUI.Core;
using C1.WinUI.CellsInternal;
using System;
using System.Linq;
using System.Collections;
using Windows.Foundation;
using Windows.UI;
using System.Threading;
using System.Threading.Tasks;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Point = Windows.Foundation.Point;
using Size = Windows.Foundation.Size;
using Rect = Windows.Foundation.Rect;
using Path = System.IO.Path;
using C1.WinUI.Internal;
using Windows.UI.Text;
using Windows.UI.Text.Core;
using System.Text;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text.Unicode;
using C1.CodeGeneration;

namespace C1.WinUI.Grid
{
    [C1Control]
    public partial class C1GridControl : C1View, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Each field below carries the C1DependencyProperty attribute, some with an
        /// OnChangedCallback method name. The same-named public properties in the registration
        /// region read and write through GetValue and SetValue, not through these fields. Every
        /// initializer present here equals the default passed to that property's registration.
        /// </summary>
        [C1DependencyProperty]
        private bool _showMarquee;
        [C1DependencyProperty]
        private GridEnterAction _keyActionEnter;
        /// <summary>
        /// A grid-line brush change runs UpdateGridLinesBrush. That method first updates the
        /// frozen-line brushes on the manipulation layer and then refreshes every panel.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGridLinesBrush))]
        private Brush _gridLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFrozenLinesBrush))]
        private Brush _frozenLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Brush _mouseOverBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBorderBrush;
        [C1DependencyProperty]
        private Brush _editorBackground;
        [C1DependencyProperty]
        private Brush _editorForeground;
        [C1DependencyProperty]
        private Style _cursorStyle;
        /// <summary>
        /// Row selection is the starting mode. With MouseOverMode left at Selection,
        /// ActualMouseOverMode turns it into row hover highlighting.
        /// </summary>
        [C1DependencyProperty]
        private GridSelectionMode _selectionMode = GridSelectionMode.Row;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridMouseOverMode _mouseOverMode = GridMouseOverMode.Selection;
        [C1DependencyProperty]
        private GridAllowResizing _allowResizing = GridAllowResizing.Columns;
        /// <summary>
        /// AllowDragging is tested as bit flags in OnDragPreview and OnDragStarted, so the Columns
        /// default leaves row dragging off.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridAllowDragging _allowDragging = GridAllowDragging.Columns;
        [C1DependencyProperty]
        private GridTabAction _keyActionTab = GridTabAction.Cycle;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomMode))]
        private GridZoomMode _zoomMode = GridZoomMode.Enabled;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateVerticalScrollBarVisibility))]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateHorizontalScrollBarVisibility))]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridLinesVisibility _gridLinesVisibility = GridLinesVisibility.Horizontal;
        /// <summary>
        /// InitializeModel assigns GridLinesWidth from the screen density while the constructor
        /// runs.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private double _gridLinesWidth = 1;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Thickness _cellPadding = DefaultCellPadding;
        [C1DependencyProperty]
        private bool _isAnimated = true;
        [C1DependencyProperty]
        private Style _cellStyle = DEFAULT_CELL_STYLE;
        [C1DependencyProperty]
        private Style _selectionStyle = DEFAULT_SELECTION_STYLE;

        /// <summary>
        /// Effective styles behind ActualCellStyle, ActualSelectionStyle and ActualCursorStyle.
        /// InitializeModel wraps one virtual Get*Style method in each, so an override takes effect
        /// through these. Calling Invalidate on a wrapper, from the Invalidate*Style methods or the
        /// style change callbacks, marks its value stale.
        /// </summary>
        private CachedValue<Style> _actualCellStyle;
        private CachedValue<Style> _actualSelectionStyle;
        private CachedValue<Style> _actualCursorStyle;

        /// <summary>
        /// Template parts and the four panels stay null until OnApplyTemplate runs InitializeUI,
        /// which is why most members check them for null. IsLoaded only tests ContentPanel.
        /// </summary>
        internal ScrollViewer ScrollViewer { get; set; }
        internal GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        /// <summary>
        /// ContentPanel shows the scrolling rows and columns. TopPanel shows the frozen rows above
        /// the scrolling columns, LeftPanel the scrolling rows beside the frozen columns, and
        /// TopLeftPanel the frozen corner. UpdateDisplayRanges assigns these ranges and
        /// UpdateViewport their visible rectangles.
        /// </summary>
        internal GridControlPanel ContentPanel { get; set; }
        internal GridControlPanel TopPanel { get; set; }
        internal GridControlPanel TopLeftPanel { get; set; }
        internal GridControlPanel LeftPanel { get; set; }

        // Data
        private GridControlAdapter _adapter;
        /// <summary>
        /// Handlers created in InitializeModel and set to null by FinalizeModel. Selection, editing
        /// and keyboard work is delegated to them.
        /// </summary>
        private GridControlKeyboardHandler _keyboardHandler;
        private GridControlEditHandler _editHandler;
        private GridControlSelectionHandler _selectionHandler;

        // Input
        private C1TapHelper tapHelper;
        /// <summary>
        /// The drag and tap helpers are created against this control in InitializeUI, and
        /// FinalizeUI unhooks and finalizes them. Their events drive all pointer handling in the
        /// Input region.
        /// </summary>
        private C1DragHelper dragHelper;
        /// <summary>
        /// Read only behind null checks here: focus changes notify it, and FinalizeModel detaches
        /// OnInput from its TextUpdating event.
        /// </summary>
        private CoreTextEditContext _editContext;

        /// <summary>
        /// Exists only while a batch runs inside TriggerAnimations and is reset to null afterwards.
        /// StopAnimations cancels it. Every Before* adapter handler calls StopAnimations first, so
        /// a structural change does not land on cells that a running animation still translates or
        /// clips.
        /// </summary>
        private CancellationTokenSource _animationCTS;

        #region *** Properties

        // Data
        public GridControlAdapter Adapter 
        {
            get 
            { 
                return _adapter; 
            }
            set 
            { 
                // Before switching, every panel is refreshed against the old adapter. Its four
                // change events are then unhooked and its Grid cleared, so the old adapter no
                // longer feeds or references this grid.
                if (_adapter != null)
                {
                    Refresh();
                    _adapter.RowsChanging -= OnAdapterRowsChanging;
                    _adapter.RowsChanged -= OnAdapterRowsChanged;
                    _adapter.ColumnsChanging -= OnAdapterColumnsChanging;
                    _adapter.ColumnsChanged -= OnAdapterColumnsChanged;
                    _adapter.Grid = null;
                }

                // Null is replaced by a new empty adapter, so Adapter is non-null once this setter
                // has run. InitializeModel runs it from the constructor.
                _adapter = value ?? new GridControlAdapter();
                _adapter.Grid = this;

                _adapter.RowsChanging += OnAdapterRowsChanging;
                _adapter.RowsChanged += OnAdapterRowsChanged;
                _adapter.ColumnsChanging += OnAdapterColumnsChanging;
                _adapter.ColumnsChanged += OnAdapterColumnsChanged;

                // The new adapter's row, column and frozen counts decide how cells are split
                // between the panels.
                UpdateDisplayRanges();
            }
        }

        internal GridControlKeyboardHandler KeyboardHandler
        { 
            get 
            { 
                return _keyboardHandler; 
            }
            set 
            { 
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }

                // Same swap pattern as Adapter: the old handler's Grid is cleared, null becomes a
                // new handler, and the new handler points back at this grid.
                _keyboardHandler = value ?? new GridControlKeyboardHandler();
                _keyboardHandler.Grid = this; 
            }
        }

        /// <summary>
        /// Supplies the 0 to 1 progress values that RunAnimationsAsync maps onto cell offsets,
        /// opacity and clipping. InitializeModel sets it to 500 ms with CircleOut easing.
        /// </summary>
        public GridUpdateAnimation UpdateAnimation { get; private set; }

        internal bool IsVirtualizationEnabled { get; set; } = true;

        public event EventHandler ScrollPositionChanged;

        #endregion

        #region *** Events

        /// <summary>
        /// Empty virtual hooks that a derived grid overrides to take part in editing, resizing and
        /// selection. OnResizingColumn and OnResizingRow are called from OnDragDelta on every
        /// pointer move, with cancellable arguments.
        /// </summary>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
        }
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
        }
        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e)
        {

        }
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e)
        {
        }
        /// <summary>
        /// Setting Cancel in the event arguments skips the size change for that one drag delta
        /// only. The next delta asks again, so a resize can be refused for some sizes and allowed
        /// for others.
        /// </summary>
        protected internal virtual void OnResizingColumn(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnResizingRow(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnResizedColumn(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnResizedRow(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnSelectionChanging(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnSelectionChanged(GridControlRangeEventArgs e)
        {
        }
        /// <summary>
        /// Raises ScrollPositionChanged with a new EventArgs rather than the argument passed in.
        /// UpdateViewport calls this after every offset, zoom or viewport size update, so
        /// subscribers also hear about pure size changes.
        /// </summary>
        protected internal virtual void OnScrollPositionChanged(EventArgs e)
        {
            ScrollPositionChanged?.Invoke(this, new EventArgs());
        }

        #endregion

        #region *** Scrolling

        /// <summary>
        /// Cells of the scrolling content panel that fall inside Viewport, as the adapter works
        /// them out from model (unzoomed) coordinates.
        /// </summary>
        public GridControlRange ViewRange
        {
            get
            {
                return Adapter.GetCellsInViewport(ContentPanel.DisplayRange, Viewport);
            }
        }

        /// <summary>
        /// Scrollable area in model units. Its size is the ScrollViewer viewport divided by
        /// ZoomScale, minus the frozen corner, clamped at 0. Its position is the scroll offsets
        /// divided by ZoomScale. Example: an 800x600 viewport at zoom 2 with a 100x40 frozen corner
        /// gives a 300x260 rectangle. Before the template is applied the corner range is empty and
        /// the size is 0.
        /// </summary>
        public Rect Viewport
        {
            get
            {
                Size frozenSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double viewportWidth = ViewportWidth / ZoomScale;
                double width = Math.Max(0, viewportWidth - frozenSize.Width);
                double viewportHeight = ViewportHeight / ZoomScale;
                double height = Math.Max(0, viewportHeight - frozenSize.Height);
                double top = VerticalOffset / ZoomScale;
                double left = HorizontalOffset / ZoomScale;
                return new Rect(left, top, width, height);
            }
        }

        /// <summary>
        /// Offsets here are in ScrollViewer (zoomed) pixels. Setting the property scrolls without
        /// animation and leaves zoom unchanged, because ChangeView receives a null zoom.
        /// </summary>
        public Point ScrollPosition
        {
            get
            {
                return new Point(HorizontalOffset, VerticalOffset);
            }

            set
            {
                ChangeView(value.X, value.Y, null, true);
            }
        }

        /// <summary>
        /// Zero until the template supplies a ScrollViewer, so Viewport and the scrollable sizes
        /// are degenerate before loading.
        /// </summary>
        internal double ViewportWidth { get { return ScrollViewer?.ViewportWidth ?? 0; } }

        internal double ViewportHeight { get { return ScrollViewer?.ViewportHeight ?? 0; } }

        /// <summary>
        /// HorizontalOffset, VerticalOffset and ZoomScale mirror the ScrollViewer and are written
        /// only through UpdateViewport and FinalizeUI. During a gesture they come from NextView, so
        /// they can run ahead of what the ScrollViewer itself reports.
        /// </summary>
        internal double HorizontalOffset { get; set; }

        internal double VerticalOffset { get; set; }

        internal double ZoomScale { get; private set; }

        /// <summary>
        /// TopLeftPanel's columns end at the frozen column count, so ScrollingLeft is the zoomed x
        /// where the first scrolling column starts. The drag and auto-scroll code compares
        /// control-space pointer positions against it. ScrollingTop is the same for rows.
        /// </summary>
        internal double ScrollingLeft { get { return Adapter.GetColumnOffset(TopLeftPanel.DisplayRange.Column + TopLeftPanel.DisplayRange.ColumnsCount) * ZoomScale; } }

        internal double ScrollingTop { get { return Adapter.GetRowOffset(TopLeftPanel.DisplayRange.Row + TopLeftPanel.DisplayRange.RowsCount) * ZoomScale; } }

        /// <summary>
        /// Zoomed total size of all columns, taken as the adapter offset past the last one.
        /// ScrollableWidth subtracts the viewport and is negative when the content is narrower than
        /// the view.
        /// </summary>
        internal double ExtentWidth { get { return Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale; } }

        internal double ExtentHeight { get { return Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale; } }
        
        internal double ScrollableWidth { get { return ExtentWidth - ViewportWidth; } }
        
        internal double ScrollableHeight { get { return ExtentHeight - ViewportHeight; } }

        /// <summary>
        /// Forwards to the ScrollViewer and raises any requested zoom to at least 1, the same
        /// minimum as MinZoomFactor in InitializeUI. A null offset or zoom leaves that part
        /// unchanged. Calls made before the template is applied do nothing.
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale = null, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.ChangeView(horizontalOffset, verticalOffset, zoomScale.HasValue ? (float?)Math.Max(1, zoomScale.Value) : null, disableAnimation);
            }
        }

        /// <summary>
        /// A resize keeps the cached offsets and zoom but changes ViewportWidth and ViewportHeight.
        /// Every panel viewport is therefore recomputed, and the manipulation layer is told to
        /// re-read it.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateViewport();
            ManipulationLayer?.InvalidateViewport();
        }

        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Uses NextView, so panels and layers follow the view while it is still moving rather than
        /// only when it settles. The manipulation layer's zoom is refreshed only when the factor
        /// really changed. The comparison is approximate, so tiny floating-point differences are
        /// ignored.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, ScrollViewerViewChangingEventArgs e)
        {
            double oldZoom = ZoomScale;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            ManipulationLayer.InvalidateViewport();
            if (!DoubleEx.ApproximateEquals(oldZoom, ZoomScale))
            {
                ManipulationLayer.UpdateZoom();
            }
        }

        /// <summary>
        /// Once the view settles, the selection layer is redrawn, the selection menu hidden, and
        /// any running row or column animation cancelled through StopAnimations.
        /// </summary>
        private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            SelectionLayer.InvalidateLayer();
            ShowGridSelectionMenu(false);

            StopAnimations();
        }

        /// <summary>
        /// Selection adorners are hidden while a direct-manipulation pan or zoom runs and shown
        /// again when it completes.
        /// </summary>
        private void OnScrollViewerDirectManipulationStarted(object sender, object e)
        {
            SelectionLayer.ShowAdorners = false;
        }

        private void OnScrollViewerDirectManipulationCompleted(object sender, object e)
        {
            SelectionLayer.ShowAdorners = true;
        }

        /// <summary>
        /// Re-applies the cached offsets and zoom. Size, row-height and column-width changes use it
        /// because they alter the viewport rectangles without scrolling.
        /// </summary>
        private void UpdateViewport()
        {
            UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Stores the new offsets and zoom, then gives each panel a model-space rectangle. Content
        /// scrolls on both axes, TopPanel only horizontally at full viewport height, and LeftPanel
        /// only vertically at full viewport width. TopLeftPanel spans the whole viewport from the
        /// origin. Each rectangle is enlarged by AugmentViewport. ScrollPositionChanged fires even
        /// when no ScrollViewer exists yet.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomScale = zoomScale;

            if (ScrollViewer != null)
            {
                // Calculate frozen width and maximum width available for cells.
                Size frozenSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                var viewportWidth = ViewportWidth / zoomScale;
                var width          = Math.Max(0, viewportWidth - frozenSize.Width);
                var viewportHeight = ViewportHeight / zoomScale;
                var height         = Math.Max(0, viewportHeight - frozenSize.Height);
                var top = verticalOffset / zoomScale;
                var left = horizontalOffset / zoomScale;

                if (ContentPanel != null)
                {
                    Rect viewport = new Rect(left, top, width, height);
                    ContentPanel.Viewport = AugmentViewport(viewport);
                }

                if (TopLeftPanel != null)
                {
                    Rect viewport = new Rect(0, 0, viewportWidth, viewportHeight);
                    TopLeftPanel.Viewport = AugmentViewport(viewport);
                }

                if (TopPanel != null)
                {
                    Rect viewport = new Rect(left, 0, width, viewportHeight);
                    TopPanel.Viewport = AugmentViewport(viewport);
                }

                if (LeftPanel != null)
                {
                    Rect viewport = new Rect(0, top, viewportWidth, height);
                    LeftPanel.Viewport = AugmentViewport(viewport);
                }
            }

            OnScrollPositionChanged(new EventArgs());
        }
        
        /// <summary>
        /// Grows a viewport by _viewportGap (100) on each axis, half before and half after, so each
        /// panel covers cells slightly beyond the visible edges. Example: (300, 200, 400x300)
        /// becomes (250, 150, 500x400). Near the origin, left and top clamp at 0 while the size
        /// still grows by the full amount.
        /// </summary>
        private Rect AugmentViewport(Rect viewport)
        {
            return AugmentViewport(viewport, _viewportGap, _viewportGap);
        }

        private static Rect AugmentViewport(Rect viewport, double augmentWidth, double augmentHeight)
        {
            double left   = Math.Max(0, viewport.Left - augmentWidth / 2);
            double top    = Math.Max(0, viewport.Top - augmentHeight / 2);
            double width  = viewport.Width + augmentWidth;
            double height = viewport.Height + augmentHeight;
            return new Rect(left, top, width, height);
        }

        /// <summary>
        /// Splits rows and columns at the frozen counts. Each count is clamped to the real total,
        /// so a frozen count above the total cannot produce negative sizes. Example: 100 rows, 10
        /// columns, 2 frozen rows and 1 frozen column give TopLeft rows 0-1 column 0, Top rows 0-1
        /// columns 1-9, Left rows 2-99 column 0, and Content rows 2-99 columns 1-9. After* handlers
        /// call this before moving cells, so range intersections use the new split.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            int startRow = 0;
            int startColumn = 0;
            int rowFrozen = Math.Min(Adapter.GetFrozenRows(), Adapter.RowsCount);
            int columnFrozen = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);

            if (ContentPanel != null)
            {
                ContentPanel.DisplayRange = new GridControlRange(rowFrozen, columnFrozen, Adapter.RowsCount - rowFrozen, Adapter.ColumnsCount - columnFrozen);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.DisplayRange = new GridControlRange(startRow, startColumn, rowFrozen - startRow, columnFrozen - startColumn);
            }
            if (TopPanel != null)
            {
                TopPanel.DisplayRange = new GridControlRange(startRow, columnFrozen, rowFrozen - startRow, Adapter.ColumnsCount - columnFrozen);
            }
            if (LeftPanel != null)
            {
                LeftPanel.DisplayRange = new GridControlRange(rowFrozen, startColumn, Adapter.RowsCount - rowFrozen, columnFrozen - startColumn);
            }
            ManipulationLayer?.UpdateDisplayRanges();

            UpdatePanelsOuterBorders();
        }

        /// <summary>
        /// Gives each panel a 1-unit edge where it meets another panel, in left, top, right, bottom
        /// order. Content gets a left edge only with frozen columns and a top edge only with frozen
        /// rows. The corner always has right and bottom edges, TopPanel always a bottom edge, and
        /// LeftPanel always a right edge.
        /// </summary>
        private void UpdatePanelsOuterBorders()
        {
            if (ContentPanel != null)
            {
                ContentPanel.OuterBorders = ThicknessEx.Create((Adapter.GetFrozenColumns() > 0) ? 1 : 0, (Adapter.GetFrozenRows() > 0) ? 1 : 0, 0, 0);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.OuterBorders = ThicknessEx.Create(0, 0, 1, 1);
            }
            if (TopPanel != null)
            {
                TopPanel.OuterBorders = ThicknessEx.Create((Adapter.GetFrozenColumns() > 0) ? 1 : 0, 0, 0, 1);
            }
            if (LeftPanel != null)
            {
                LeftPanel.OuterBorders = ThicknessEx.Create(0, (Adapter.GetFrozenRows() > 0) ? 1 : 0, 1, 0);
            }
        }

        /// <summary>
        /// Scrolls vertically by the adapter's offset distance from oldRow - 1 to newRow, less
        /// newRow's own height, and keeps the horizontal offset. The work is done in model units
        /// and multiplied back by ZoomScale. Nothing happens when the rows are equal or no
        /// ScrollViewer exists.
        /// </summary>
        internal void ScrollAPage(int oldRow, int newRow, bool disableAnimation = false)
        {
            if (ScrollViewer != null && oldRow != newRow)
            {
                double zoom = ZoomScale;
                double horizontalOffset = this.HorizontalOffset / zoom;
                double verticalOffset = this.VerticalOffset / zoom;

                double dRow = Adapter.GetRowOffset(oldRow - 1, newRow);
                double h = Adapter.GetRowRenderHeight(newRow);

                verticalOffset += dRow - h;

                verticalOffset *= zoom;
                horizontalOffset *= zoom;

                ChangeView(horizontalOffset, verticalOffset, null, disableAnimation);
            }
        }
        
        /// <summary>
        /// For each axis, computes the offset that shows the range with padding on both sides, but
        /// only when the range starts in the scrolling part. A range in frozen rows or columns
        /// leaves that axis null, so ChangeView keeps it. frozenWidth and frozenHeight hold the
        /// space left for scrolling cells after the frozen corner. MathEx.Between places the
        /// current offset relative to two bounds: the offset that puts the padded range's far edge
        /// at the view's far edge, and its near edge. Example: a 100-wide column at model offset
        /// 500, padding 8 and 400 units of space give bounds 208 and 492.
        /// </summary>
        public void ScrollIntoView(GridControlRange range, double padding = 8, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                double zoom = ZoomScale;
                double horizontalOffset = this.HorizontalOffset / zoom;
                double verticalOffset = this.VerticalOffset / zoom;

                // Calculate frozen width and maximize width available for cells
                Size frozenSize = Adapter.GetExtentSize(TopLeftPanel.DisplayRange);
                double frozenWidth = ViewportWidth / zoom - frozenSize.Width;
                double frozenHeight = ViewportHeight / zoom - frozenSize.Height;

                double? newHorizontalOffset = null;
                double? newVerticalOffset = null;

                if (range.Column >= ContentPanel.DisplayRange.Column)
                {
                    // Determine horizontal bounds of the range, adding padding
                    // so the next cells are partially visible
                    var left = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
                    var rangeWidth = range.Columns.Sum((col) => Adapter.GetColumnRenderWidth(col));
                    left -= padding;
                    rangeWidth += padding * 2;

                    // Adjust if necessary
                    newHorizontalOffset = MathEx.Between(left + rangeWidth - frozenWidth, left, horizontalOffset, true);
                    newHorizontalOffset *= zoom;
                }

                if (range.Row >= ContentPanel.DisplayRange.Row)
                {
                    // Determine vertical bounds of the range, adding padding
                    // so the next cells are partially visible
                    var top = Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
                    var rangeHeight = range.Rows.Sum((row) => Adapter.GetRowRenderHeight(row));
                    top -= padding;
                    rangeHeight += padding * 2;

                    // Adjust if necessary
                    newVerticalOffset = MathEx.Between(top + rangeHeight - frozenHeight, top, verticalOffset, true);
                    newVerticalOffset *= zoom;
                }

                ChangeView(newHorizontalOffset, newVerticalOffset, null, disableAnimation);
            }
        }

        #endregion

        /// <summary>
        /// Set at the end of Dispose. The four adapter notification handlers return immediately
        /// once it is true.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region *** Updatings

        /// <summary>
        /// Refreshes only the part of the range inside each panel's display range; null means the
        /// adapter's full range. UpdateSelection, Freeze, MoveRows, MoveColumns and UpdateMouseOver
        /// follow the same pattern. The manipulation layer is handed the unclipped range.
        /// </summary>
        public void Refresh(GridControlRange range = null)
        {
            range ??= Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.Refresh(intersection);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.Refresh(intersection);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.Refresh(intersection);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.Refresh(intersection);
                }
            }
            ManipulationLayer?.Refresh(range);
        }

        /// <summary>
        /// Redraws the selected or cursor look of cells in the range. SetCursor calls it for the
        /// old and then the new cursor, so both cells repaint.
        /// </summary>
        internal void UpdateSelection(GridControlRange range)
        {
            range ??= Adapter.FullRange;
            
            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                { 
                    ContentPanel.UpdateSelection(intersection);
                }
            }
            if (TopLeftPanel != null)
            { 
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.UpdateSelection(intersection);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.UpdateSelection(intersection);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.UpdateSelection(intersection);
                }
            }
            ManipulationLayer?.UpdateSelection(range);
        }

        /// <summary>
        /// Freezes the range's cells in each panel. Frozen cells are the ones collapse animations
        /// work on, because GetAllCellsByIndex matches Holder.IsFrozen against a change's isOld
        /// flag. Unfreeze releases them in every panel and the manipulation layer, and
        /// FinishAnimation runs it.
        /// </summary>
        internal void Freeze(GridControlRange range = null)
        {
            range ??= Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.Freeze(intersection);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.Freeze(intersection);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.Freeze(intersection);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.Freeze(intersection);
                }
            }
            ManipulationLayer?.Freeze(range);
        }

        private void Unfreeze()
        {
            ContentPanel?.Unfreeze();
            TopLeftPanel?.Unfreeze();
            TopPanel?.Unfreeze();
            LeftPanel?.Unfreeze();
            ManipulationLayer?.Unfreeze();
        }

        /// <summary>
        /// Shifts realized cells in the range by count rows, negative meaning upward, so existing
        /// cell views follow their rows after an insert or removal. MoveColumns does the same along
        /// columns.
        /// </summary>
        private void MoveRows(GridControlRange range, int count)
        {
            range ??= Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.MoveRows(intersection, count);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.MoveRows(intersection, count);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.MoveRows(intersection, count);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.MoveRows(intersection, count);
                }
            }
            ManipulationLayer?.MoveRows(range, count);
        }

        private void MoveColumns(GridControlRange range, int count)
        {
            range ??= Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.MoveColumns(intersection, count);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.MoveColumns(intersection, count);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.MoveColumns(intersection, count);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.MoveColumns(intersection, count);
                }
            }
            ManipulationLayer?.MoveColumns(range, count);
        }

        /// <summary>
        /// Remeasures only panels whose display columns touch the changed ones. It then redraws the
        /// selection and manipulation layers, moves the frozen lines, and recomputes viewports,
        /// since frozen widths shape the content viewport. Dimension notifications call it with a
        /// count of 1.
        /// </summary>
        internal void OnColumnWidthChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }
            if (TopPanel != null && TopPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }
            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }
            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            UpdateViewport();
        }

        /// <summary>
        /// Works like OnColumnWidthChanged, except the selection layer is redrawn only when the
        /// change starts at or above the selection's last row. A height change further down does
        /// not move the selection.
        /// </summary>
        internal void OnRowHeightChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }
            if (TopPanel != null && TopPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }
            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }
            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }
            if (SelectionLayer != null && Selection != null && startingIndex <= Selection.Row2)
            {
                SelectionLayer.InvalidateLayer();
            }
            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            UpdateViewport();
        }

        /// <summary>
        /// Searches the content, corner, top and left panels in that order and returns the first
        /// realized cell found. A range spanning panels therefore resolves through whichever panel
        /// is checked first. Returns null for a null range or when no panel has a matching cell.
        /// </summary>
        internal GridControlCellView GetCellView(GridControlRange range)
        {
            if (range == null)
            {
                return null;
            }

            GridControlCellView cell = null;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    cell = ContentPanel.GetCellView(intersection);
                }
            }
            if (cell == null && TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    cell = TopLeftPanel.GetCellView(intersection);
                }
            }
            if (cell == null && TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    cell = TopPanel.GetCellView(intersection);
                }
            }
            if (cell == null && LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    cell = LeftPanel.GetCellView(intersection);
                }
            }

            return cell;
        }

        #endregion

        #region *** Selection

        /// <summary>
        /// Both accessors go through the selection handler. Assigning here skips the scrolling and
        /// adorner handling of Select.
        /// </summary>
        public GridControlRange Selection { get { return _selectionHandler.Selection; } set { _selectionHandler.Select(value); } }

        /// <summary>
        /// Does nothing when the navigable range is empty. Otherwise it selects that range without
        /// scrolling and leaves the adorners as they are.
        /// </summary>
        public void SelectAll()
        {
            if (!Adapter.NavigableRange.IsEmpty)
            {
                Select(Adapter.NavigableRange, false, false);
            }
        }

        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            return _selectionHandler.GetSelectedState(range);
        }

        /// <summary>
        /// Scrolls first when asked, then optionally hides the adorners and closes the selection
        /// menu, and finally hands the range to the selection handler. OnSelectionModeChanged
        /// passes null here to clear the selection.
        /// </summary>
        public void Select(GridControlRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            if (scrollIntoView)
            {
                ScrollIntoView(range, disableAnimation: false);
            }
            if (hideSelectionAdorners)
            {
                if (SelectionLayer != null)
                {
                    SelectionLayer.ShowAdorners = false;
                }
                ShowGridSelectionMenu(false);
            }

            _selectionHandler.Select(range);
        }

        /// <summary>
        /// Empty here; a derived grid overrides it. It is called with false on scroll end, on
        /// resets and when adorners are hidden, and with true after a touch drag completes.
        /// </summary>
        internal virtual void ShowGridSelectionMenu(bool visible)
        {
        }

        #endregion

        #region *** Styles

        /// <summary>
        /// These read the cached wrappers. A derived class whose Get*Style result changes must call
        /// the matching Invalidate*Style method; the style property callbacks do this for the
        /// built-in properties.
        /// </summary>
        public Style ActualCellStyle { get { return _actualCellStyle.Value; } }
        public Style ActualSelectionStyle { get { return _actualSelectionStyle.Value; } }
        public Style ActualCursorStyle { get { return _actualCursorStyle.Value; } }

        protected virtual Style GetCellStyle()
        {
            return CellStyle;
        }

        protected virtual Style GetSelectionStyle()
        {
            return SelectionStyle;
        }
        protected virtual Style GetCursorStyle()
        {
            return CursorStyle;
        }

        protected void InvalidateCellStyle()
        {
            _actualCellStyle.Invalidate();
        }

        protected void InvalidateSelectionStyle()
        {
            _actualSelectionStyle.Invalidate();
        }

        protected void InvalidateCursorStyle()
        {
            _actualCursorStyle.Invalidate();
        }

        #endregion

        #region *** Adapter Notifications

        /// <summary>
        /// Pre-change dispatch. The Before* handlers run while the adapter still reports the old
        /// counts and sizes, so they can refresh or freeze the affected cells and measure what is
        /// about to go. Ignored after Dispose. Dimension changes have no pre-change step.
        /// </summary>
        private void OnAdapterRowsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingRows(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingRows(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Post-change dispatch, run with the new counts, so display ranges are re-split here.
        /// Dimension changes go to OnRowHeightChanged with its default count of 1, including the
        /// index -1 that InvalidateAllRowsDimensions sends.
        /// </summary>
        private void OnAdapterRowsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingRows(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingRows(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowHeightChanged(e.NewStartingIndex);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of the row pre-change dispatch, with the same Before* pairing.
        /// </summary>
        private void OnAdapterColumnsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingColumns(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingColumns(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of the row post-change dispatch. Dimension changes go to
        /// OnColumnWidthChanged.
        /// </summary>
        private void OnAdapterColumnsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingColumns(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingColumns(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnWidthChanged(e.NewStartingIndex);
                    break;
            }
        }

        /// <summary>
        /// Cancels any running batch before the new rows arrive. The expand is only queued here;
        /// RunAnimationsAsync measures it later, once the rows exist in layout.
        /// </summary>
        private void BeforeAddingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            if (isAnimated)
            {
                ScheduleExpandAnimation(true, startingIndex, count);
            }
        }

        /// <summary>
        /// After the panels are re-split, the hover row and every realized cell from startingIndex
        /// down shift by count, so existing views stay with their data. A cursor at or below the
        /// insertion moves with its row.
        /// </summary>
        private void AfterAddingRows(int startingIndex, int count)
        {
            UpdateDisplayRanges();
            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                HoveringRow += count;
            }
            GridControlRange range = new GridControlRange(startingIndex, 0, Adapter.RowsCount - startingIndex, Adapter.ColumnsCount);
            MoveRows(range, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (CursorRange != null && CursorRange.Row >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row + count, CursorRange.Column));
            }

            // Example with a selection of rows 5-7. Inserting 2 rows at 3 moves it to rows 7-9.
            // Inserting 2 rows at 6, inside it, keeps row 5 and grows it to rows 5-9. Inserting
            // after row 7 leaves it alone.
            if (Selection != null && startingIndex <= Selection.Row2)
            {
                int row = Selection.Row + (startingIndex <= Selection.Row ? count : 0);
                int rowsCount = Selection.RowsCount + (startingIndex <= Selection.Row ? 0 : count);
                _selectionHandler.MoveSelection(new GridControlRange(row, Selection.Column, rowsCount, Selection.ColumnsCount));
            }
        }

        /// <summary>
        /// Column counterpart of BeforeAddingRows.
        /// </summary>
        private void BeforeAddingColumns(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            if (isAnimated)
            {
                ScheduleExpandAnimation(false, startingIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterAddingRows: the hover column, cells, cursor column and
        /// selection shift right by count. Example: with columns 2-3 selected, inserting 1 column
        /// at 0 gives columns 3-4.
        /// </summary>
        private void AfterAddingColumns(int startingIndex, int count)
        {
            UpdateDisplayRanges();
            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn += count;
            }
            GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, Adapter.ColumnsCount - startingIndex);
            MoveColumns(range, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (CursorRange != null && CursorRange.Column >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count));
            }

            if (Selection != null && startingIndex <= Selection.Column2)
            {
                int column = Selection.Column + (startingIndex <= Selection.Column ? count : 0);
                int columnsCount = Selection.ColumnsCount + (startingIndex <= Selection.Column ? 0 : count);
                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row, column, Selection.RowsCount, columnsCount));
            }
        }

        /// <summary>
        /// Refreshes every row the move touches, from min(old, new) for |old - new| + count rows.
        /// Example: moving 2 rows from 3 to 7 refreshes rows 3 through 8.
        /// </summary>
        private void BeforeMovingRows(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();
            int startIndex = Math.Min(oldIndex, newIndex);
            int len = Math.Abs(oldIndex - newIndex) + count;
            var refreshRange = new GridControlRange(startIndex, 0, len, Adapter.ColumnsCount);
            Refresh(refreshRange);

            if (isAnimated)
            {
                ScheduleMoveAnimation(true, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// Updates the frozen lines, cursor and selection after count rows move from oldIndex to
        /// newIndex.
        /// </summary>
        private void AfterMovingRows(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            // A cursor inside the moved block moves by newIndex - oldIndex. A cursor in the rows
            // passed over shifts by count against the direction of the move. Example: moving 2
            // rows from 3 to 7 turns cursor row 4 into 8 and cursor row 6 into 4.
            if (CursorRange != null)
            {
                if (CursorRange.Row >= oldIndex && CursorRange.Row < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else if (CursorRange.Row >= Math.Min(oldIndex, newIndex) && CursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + count * Math.Sign(oldIndex - newIndex), CursorRange.Column));
                }
            }
            if (Selection != null)
            {
                int row = Selection.Row;
                int rowsCount = Selection.RowsCount;

                // A selection that exactly matches the moved block follows it. Otherwise the start
                // and length are adjusted for a block that passes, leaves or enters the selection,
                // and a result with no rows clears it. Example: a selection of rows 5-6 with 2
                // rows moved from 1 to 6 becomes rows 3-4.
                if (row == oldIndex && rowsCount == count)
                {
                    row = newIndex;
                }
                else
                {
                    if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= row)
                        {
                            if (newIndex >= row)
                            {
                                row -= count;

                                if (newIndex < row + rowsCount)
                                {
                                    rowsCount += count;
                                }
                            }
                        }
                        else if (oldIndex < row + rowsCount &&
                                 newIndex >= row + rowsCount)
                        {
                            rowsCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= row + rowsCount)
                        {
                            if (newIndex < row + rowsCount)
                            {
                                if (newIndex <= row)
                                {
                                    row += count;
                                }
                                if (newIndex > row)
                                {
                                    rowsCount += count;
                                }
                            }
                        }
                        else if (oldIndex + count > row)
                        {
                            if (newIndex < row)
                            {
                                row += count;
                            }
                            if (newIndex < row)
                            {
                                rowsCount -= count;
                            }
                        }
                    }
                }
                _selectionHandler.MoveSelection(rowsCount > 0 ? new GridControlRange(row, Selection.Column, rowsCount, Selection.ColumnsCount) : null);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeMovingRows: refreshes every column the move touches, across
        /// all rows.
        /// </summary>
        private void BeforeMovingColumns(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();
            int startIndex = Math.Min(oldIndex, newIndex);
            int len = Math.Abs(oldIndex - newIndex) + count;
            var refreshRange = new GridControlRange(0, startIndex, Adapter.RowsCount, len);
            Refresh(refreshRange);

            if (isAnimated)
            {
                ScheduleMoveAnimation(false, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterMovingRows, applying the same cursor and selection rules to
        /// column indices.
        /// </summary>
        private void AfterMovingColumns(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
            if (CursorRange != null)
            {
                if (CursorRange.Column >= oldIndex && CursorRange.Column < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)));
                }
                else if (CursorRange.Column >= Math.Min(oldIndex, newIndex) && CursorRange.Column < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count * Math.Sign(oldIndex - newIndex)));
                }
            }
            if (Selection != null)
            {
                int column = Selection.Column;
                int columnsCount = Selection.ColumnsCount;
                if (column == oldIndex && columnsCount == count)
                {
                    column = newIndex;
                }
                else
                {
                    if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= column)
                        {
                            if (newIndex >= column)
                            {
                                column -= count;

                                if (newIndex < column + columnsCount)
                                {
                                    columnsCount += count;
                                }
                            }
                        }
                        else if (oldIndex < column + columnsCount &&
                                 newIndex >= column + columnsCount)
                        {
                            columnsCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= column + columnsCount)
                        {
                            if (newIndex < column + columnsCount)
                            {
                                if (newIndex <= column)
                                {
                                    column += count;
                                }
                                if (newIndex > column)
                                {
                                    columnsCount += count;
                                }
                            }
                        }
                        else if (oldIndex + count > column)
                        {
                            if (newIndex < column)
                            {
                                column += count;
                            }
                            if (newIndex < column)
                            {
                                columnsCount -= count;
                            }
                        }
                    }
                }
                _selectionHandler.MoveSelection(columnsCount > 0 ? new GridControlRange(Selection.Row, column, Selection.RowsCount, columnsCount) : null);
            }
        }

        /// <summary>
        /// Runs with the old counts, so the removed block and the rows after it are taken from the
        /// current RowsCount. The hover row moves up by count but not below -1. Example: with hover
        /// at row 6 and rows 5-7 removed, hover becomes 3.
        /// </summary>
        private void BeforeRemovingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            GridControlRange range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
            GridControlRange rangeAfter = new GridControlRange(startingIndex + count, 0, Adapter.RowsCount - (startingIndex + count), Adapter.ColumnsCount);

            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                HoveringRow = Math.Max(-1, HoveringRow - count);
            }

            // The removed cells are frozen for a collapse only when one can run: the notification
            // is animated, IsAnimated is on and the template is loaded. Otherwise they are
            // refreshed. Following cells then shift up by count. The block's size is read now,
            // while the adapter still has it, to size the collapse.
            if (isAnimated && IsAnimated && IsLoaded)
            {
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }
            MoveRows(rangeAfter, -count);
            double offset = Adapter.GetRowOffset(startingIndex, startingIndex + count);

            // An edit on a removed row is discarded: cancelEdits is true and the edit handler
            // cannot refuse.
            if (CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(true, false);
            }

            if (isAnimated)
            {
                ScheduleCollapseAnimation(true, startingIndex, count, offset);
            }
        }

        /// <summary>
        /// Runs only when a cursor exists. A cursor below the removed block moves up by count, and
        /// one inside it is cleared. A selection reaching startingIndex or beyond moves up when it
        /// starts below the block and is cleared otherwise, including partial overlaps. Example:
        /// removing rows 2-3 moves cursor row 6 to 4 and clears cursor row 3.
        /// </summary>
        private void AfterRemovingRows(int startingIndex, int count)
        {
            if (CursorRange != null)
            {
                if (startingIndex <= CursorRange.Row)
                {
                    MoveCursor(startingIndex + count <= CursorRange.Row ? new GridControlRange(CursorRange.Row - count, CursorRange.Column) : null);
                }
                if (Selection != null && startingIndex <= Selection.Row2)
                {
                    _selectionHandler.MoveSelection(startingIndex + count <= Selection.Row ? new GridControlRange(Selection.Row - count, Selection.Column, Selection.RowsCount, Selection.ColumnsCount) : null);
                }
            }
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        /// <summary>
        /// Column counterpart of BeforeRemovingRows, measuring the removed widths for the collapse.
        /// </summary>
        private void BeforeRemovingColumns(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);
            GridControlRange rangeAfter = new GridControlRange(0, startingIndex + count, Adapter.RowsCount, Adapter.ColumnsCount - (startingIndex + count));

            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn = Math.Max(-1, HoveringColumn - count);
            }

            if (isAnimated && IsAnimated && IsLoaded)
            {
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }
            MoveColumns(rangeAfter, -count);
            double offset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);

            if (CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(true, false);
            }

            if (isAnimated)
            {
                ScheduleCollapseAnimation(false, startingIndex, count, offset);
            }

        }

        /// <summary>
        /// Column counterpart of AfterRemovingRows, with the same cursor and selection rules.
        /// </summary>
        private void AfterRemovingColumns(int startingIndex, int count)
        {
            if (CursorRange != null)
            {
                if (startingIndex <= CursorRange.Column)
                {
                    MoveCursor(startingIndex + count <= CursorRange.Column ? new GridControlRange(CursorRange.Row, CursorRange.Column - count) : null);
                }
                if (Selection != null && startingIndex <= Selection.Column2)
                {
                    _selectionHandler.MoveSelection(startingIndex + count <= Selection.Column ? new GridControlRange(Selection.Row, Selection.Column - count, Selection.RowsCount, Selection.ColumnsCount) : null);
                }
            }
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        /// <summary>
        /// Refreshes the replaced rows while the old ones still exist. When the replacement is
        /// smaller (delta below 0), following cells shift up here; growth is handled in
        /// AfterReplacingRows once the new rows exist.
        /// </summary>
        private void BeforeReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();
            GridControlRange range = new GridControlRange(startingIndex, 0, oldItemsCount, Adapter.ColumnsCount);
            Refresh(range);

            int delta = newItemsCount - oldItemsCount;
            if (delta < 0)
            {
                GridControlRange rangeAfter = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - delta - (startingIndex + oldItemsCount), Adapter.ColumnsCount);
                MoveRows(rangeAfter, delta);
            }
        }

        /// <summary>
        /// When the count changed, re-splits the panels, shifts following cells down for growth,
        /// updates the frozen lines and viewports, and clears the cursor.
        /// </summary>
        private void AfterReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            int delta = newItemsCount - oldItemsCount;

            if (delta != 0)
            {
                UpdateDisplayRanges();
                if (delta > 0)
                {
                    GridControlRange rangeAfter = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - delta - (startingIndex + oldItemsCount), Adapter.ColumnsCount);
                    MoveRows(rangeAfter, delta);
                }

                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();

                UpdateViewport();
            }

            // A selection overlapping the replaced rows is cleared, and one wholly after them
            // shifts by delta. Example: replacing rows 4-5 with 3 rows (delta 1) moves a selection
            // at row 8 to row 9 and clears one covering row 5. A selection ending above row 4
            // stays.
            bool selectionAffected = Selection != null && Selection.Row < startingIndex + oldItemsCount && !(Selection.Row2 < startingIndex);
            bool selectionMoved = !selectionAffected && Selection != null && !(startingIndex > Selection.Row);
            if (selectionAffected)
            {
                _selectionHandler.MoveSelection(null, true);
            }
            else if (selectionMoved && delta != 0)
            {
                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row + delta, Selection.Column, Selection.RowsCount, Selection.ColumnsCount));
            }

            if (delta != 0)
            {
                MoveCursor(null);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeReplacingRows.
        /// </summary>
        private void BeforeReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();
            GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, oldItemsCount);
            Refresh(range);

            int delta = newItemsCount - oldItemsCount;
            if (delta < 0)
            {
                GridControlRange rangeAfter = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - delta - (startingIndex + oldItemsCount));
                MoveColumns(rangeAfter, delta);
            }
        }

        /// <summary>
        /// Column counterpart of AfterReplacingRows for panels, viewports and selection.
        /// </summary>
        private void AfterReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            int delta = newItemsCount - oldItemsCount;

            if (delta != 0)
            {
                UpdateDisplayRanges();
                if (delta > 0)
                {
                    GridControlRange rangeAfter = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - delta - (startingIndex + oldItemsCount));
                    MoveColumns(rangeAfter, newItemsCount - oldItemsCount);
                }

                UpdateViewport();
            }

            bool selectionAffected = Selection != null && Selection.Column < startingIndex + oldItemsCount && !(Selection.Column2 < startingIndex);
            bool selectionMoved = !selectionAffected && Selection != null && !(startingIndex > Selection.Column);
            if (selectionAffected)
            {
                _selectionHandler.MoveSelection(null, true);
            }
            else if (selectionMoved && delta != 0)
            {
                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row, Selection.Column + delta, Selection.RowsCount, Selection.ColumnsCount));
            }
        }

        /// <summary>
        /// A reset refreshes every cell against the old data. AfterResetingRows then clears hover,
        /// selection and cursor, since no old index carries over.
        /// </summary>
        private void BeforeResetingRows()
        {
            StopAnimations();
            Refresh();
        }

        /// <summary>
        /// After re-splitting the panels, clears hover, selection and cursor, redraws the selection
        /// layer and hides the selection menu.
        /// </summary>
        private void AfterResetingRows()
        {
            HoveringRow = -1;
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (Selection != null)
            {
                _selectionHandler.MoveSelection(null);
            }
            MoveCursor(null);
            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        private void BeforeResetingColumns()
        {
            StopAnimations();
            Refresh();
        }

        private void AfterResetingColumns()
        {
            HoveringColumn = -1;
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (Selection != null)
            {
                _selectionHandler.MoveSelection(null);
            }
            MoveCursor(null);
            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Hiding rows that hold the cursor ends the edit and keeps its changes (cancelEdits
        /// false). Hidden rows are frozen for a collapse or refreshed, and their height is read
        /// now, before the adapter hides them. Showing rows only queues an expand, which is
        /// measured when the batch runs after the rows are visible.
        /// </summary>
        private void BeforeChangingRowsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();
            if (!isVisible && CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(false);
            }

            if (!isVisible)
            {
                GridControlRange range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
                if (isAnimated && IsAnimated && IsLoaded)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }
            double offset = 0;
            if (!isVisible)
            {
                offset = Adapter.GetRowOffset(startingIndex, startingIndex + count);
            }
            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(true, startingIndex, count);
                }
                else
                {
                    ScheduleCollapseAnimation(true, startingIndex, count, offset);
                }
            }
        }

        /// <summary>
        /// Visibility changes keep the counts, so display ranges are not re-split. Only the
        /// selection layer and frozen lines are updated.
        /// </summary>
        private void AfterChangingRowsVisibility(int startingIndex, int count, bool isVisible)
        {
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// Column counterpart of BeforeChangingRowsVisibility.
        /// </summary>
        private void BeforeChangingColumnsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();
            if (!isVisible && CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(false);
            }

            if (!isVisible)
            {
                GridControlRange range = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);
                if (isAnimated && IsAnimated && IsLoaded)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }
            double offset = 0;
            if (!isVisible)
            {
                offset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);
            }
            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(false, startingIndex, count);
                }
                else
                {
                    ScheduleCollapseAnimation(false, startingIndex, count, offset);
                }
            }
        }

        private void AfterChangingColumnsVisibility(int startingIndex, int count, bool isVisible)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        #endregion

        #region *** Animations

        /// <summary>
        /// IsLoaded is true once InitializeUI has created the panels. SuspendAnimations is set
        /// while a dragged row or column is dropped, so move notifications raised by that drop
        /// queue no animation.
        /// </summary>
        private bool IsLoaded { get { return ContentPanel != null; } }
        private bool SuspendAnimations { get; set; }

        /// <summary>
        /// Queues an animation only when the grid is loaded, IsAnimated is on and no drop is in
        /// progress. Each call triggers a post-layout run, and requests queued before that run
        /// starts are animated together as one batch.
        /// </summary>
        internal void ScheduleExpandAnimation(bool isRow, int startingIndex, int count)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation() { Kind = FlexGridAnimation.AnimationKind.Expand, IsRow = isRow, StartingIndex = startingIndex, Count = count });
                TriggerAnimations();
            }
        }

        internal void ScheduleMoveAnimation(bool isRow, int oldIndex, int newIndex, int count)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation() { Kind = FlexGridAnimation.AnimationKind.Move, IsRow = isRow, OldIndex = oldIndex, NewIndex = newIndex, Count = count });
                TriggerAnimations();
            }
        }

        internal void ScheduleCollapseAnimation(bool isRow, int startingIndex, int count, double offset)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation() { Kind = FlexGridAnimation.AnimationKind.Collapse, IsRow = isRow, StartingIndex = startingIndex, Count = count, Offset = offset });
                TriggerAnimations();
            }
        }

        /// <summary>
        /// One queued request. Expand uses StartingIndex and Count, and its Offset is filled in
        /// when the batch runs. Collapse adds Offset, the removed size measured before removal.
        /// Move uses OldIndex, NewIndex and Count.
        /// </summary>
        class FlexGridAnimation
        {
            public enum AnimationKind
            {

                Expand, Collapse, Move
            }
            public AnimationKind Kind { get; set; }
            public int StartingIndex { get; set; }
            public int Count { get; set; }
            public double Offset { get; set; }

            public int OldIndex { get; internal set; }
            public int NewIndex { get; internal set; }
            public bool IsRow { get; internal set; }
        }

        /// <summary>
        /// Pending requests, drained by TriggerAnimations. The semaphore lets only one batch run at
        /// a time, so a trigger that arrives during a run waits, then animates whatever has been
        /// queued since.
        /// </summary>
        private List<FlexGridAnimation> _animations = new List<FlexGridAnimation>();
        private SemaphoreSlim _animationsSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// After the next layout pass, takes the semaphore, snapshots and clears the queue, and
        /// runs the batch with a new cancellation source. Any exception, including cancellation, is
        /// swallowed. The source is cleared and the semaphore released in every case. A trigger
        /// that finds the queue empty, because an earlier trigger took its request, does nothing.
        /// </summary>
        private void TriggerAnimations()
        {
            // need to wait until parent view has been re arranged to do expand animation
            InvokeAfterLayout(async () =>
            {
                try
                {
                    await _animationsSemaphore.WaitAsync();
                    if (_animations.Count > 0)
                    {
                        List<FlexGridAnimation> animations = _animations.ToList();
                        _animations.Clear();

                        _animationCTS = new CancellationTokenSource();
                        await RunAnimationsAsync(animations, _animationCTS.Token);
                    }
                }
                catch { }
                finally
                {
                    _animationCTS = null;
                    _animationsSemaphore.Release();
                }
            });
        }

        /// <summary>
        /// Cancelling the source makes the token registration in RunAnimationsAsync call
        /// FinishAnimation, which resets the cells and unfreezes the panels. With no batch running
        /// this does nothing.
        /// </summary>
        private void StopAnimations()
        {
            _animationCTS?.Cancel();
        }

        /// <summary>
        /// Subscribes a handler that unsubscribes itself before awaiting the action. Each call
        /// therefore runs its action once, on the first LayoutUpdated after the call.
        /// </summary>
        private void InvokeAfterLayout(Func<Task> action)
        {
            EventHandler<object> layoutUpdated = null;
            layoutUpdated = async (s, o) =>
            {
                this.LayoutUpdated -= layoutUpdated;
                await action.Invoke();
            };
            this.LayoutUpdated += layoutUpdated;
        }

        /// <summary>
        /// All realized cell views of the four panels plus the manipulation layer's cells,
        /// excluding recycled ones. Animations look up their targets here.
        /// </summary>
        private IEnumerable<GridControlCellView> GetAllCells()
        {
            return (from cell in ViewEx.Children(ContentPanel).Concat(ViewEx.Children(TopLeftPanel)).Concat(ViewEx.Children(LeftPanel)).Concat(ViewEx.Children(TopPanel)).Concat(ManipulationLayer.GetAllCells()).OfType<GridControlCellView>()
                    where cell.Holder.IsRecycled == false
                    select cell);
        }

        /// <summary>
        /// Cells in row i, or in column i when animating columns, whose holder IsFrozen equals
        /// frozen. Frozen cells stand for removed or hidden items still on screen; unfrozen ones
        /// stand for live items.
        /// </summary>
        private IEnumerable<GridControlCellView> GetAllCellsByIndex(bool frozen, bool animatingRows, int i)
        {
            return from c in GetAllCells() where c.Holder.IsFrozen == frozen && (animatingRows ? c.Range.Row == i : c.Range.Column == i) select c;
        }

        /// <summary>
        /// Turns the queued requests into per-index FlexGridAnimationChange records holding start
        /// and end offsets, opacity, a clip window and z-order. It then animates every affected
        /// cell with UpdateAnimation's progress and resets them at the end. A batch that mixes row
        /// and column requests is not animated; it only finishes.
        /// </summary>
        private async Task RunAnimationsAsync(List<FlexGridAnimation> animations, CancellationToken cancellationToken)
        {
            List<FlexGridAnimationChange> changes = new List<FlexGridAnimationChange>();

            bool animatingRows = animations.All(a => a.IsRow);
            if (!animatingRows && !animations.All(a => !a.IsRow))
            {
                // Mixed animations for rows and columns?
                FinishAnimation(changes);
                return;
            }

            foreach (FlexGridAnimation animation in animations)
            {
                // Expand: Offset becomes the total size of the new items. Each new item gets a
                // clip window equal to its share of that size, so items are revealed one after
                // another while fading in. Example: new rows of 20 and 30 give Offset 50 and
                // windows 0-0.4 and 0.4-1.
                if (animation.Kind == FlexGridAnimation.AnimationKind.Expand)
                {
                    animation.Offset = animatingRows ? Adapter.GetRowOffset(animation.StartingIndex, animation.StartingIndex + animation.Count) : Adapter.GetColumnOffset(animation.StartingIndex, animation.StartingIndex + animation.Count);
                    double o = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        double d = animatingRows ? Adapter.GetRowRenderHeight(i) : Adapter.GetColumnRenderWidth(i);
                        var spe = GetOrCreateChange(changes, false, animatingRows, i);
                        if (spe != null)
                        {
                            spe.ClipStart = o / animation.Offset;
                            o += d;
                            spe.ClipEnd = o / animation.Offset;
                            spe.OpacityStart = 0;
                            spe.OpacityEnd = 1;
                        }
                    }

                    // Live items after the block start shifted back by Offset and slide into
                    // place. An old frozen cell at the same index instead ends Offset further on,
                    // moving out of the way.
                    foreach (int index in this.EnumerateVisibleColumnOrRows(animatingRows, animation.StartingIndex + animation.Count))
                    {
                        var so = GetOrCreateChange(changes, false, animatingRows, index);
                        if (so != null)
                        {
                            so.OffsetStart -= animation.Offset;
                        }
                        var sow = changes.FirstOrDefault(c => c.IsOld && c.Index == index);
                        if (sow != null)
                        {
                            sow.OffsetEnd += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Collapse)
                {
                    // Collapse: sizeBeforeMe sums the sizes of collapses in this batch that start
                    // earlier. Those are already gone from layout, so this block's old cells move
                    // up by that amount.
                    double sizeBeforeMe = (from a in animations where a.Kind == FlexGridAnimation.AnimationKind.Collapse && a.StartingIndex < animation.StartingIndex select a.Offset).Sum();

                    double o = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        // Old cells get clip windows running backward from 1, so the last removed
                        // item shrinks first, and they fade out. Example: removed rows of 20 and
                        // 30 (Offset 50) give the first row window 1-0.6, shrinking while progress
                        // goes from 0.6 to 1. The second row gets window 0.6-0, shrinking from 0
                        // to 0.6.
                        var spe = GetOrCreateChange(changes, true, animatingRows, i);
                        if (spe != null)
                        {
                            spe.ClipStart = 1 - o / animation.Offset;
                            o += animatingRows ? spe.Cells.First().Holder.Position.Height : spe.Cells.First().Holder.Position.Width;
                            spe.ClipEnd = 1 - o / animation.Offset;
                            spe.OpacityStart = 1;
                            spe.OpacityEnd = 0;
                            spe.OffsetEnd -= sizeBeforeMe;
                        }
                    }

                    // First surviving index after the block in post-change numbering: earlier
                    // expands in the batch push it later and earlier collapses pull it earlier.
                    // From there on, live items start displaced by Offset and slide into the gap.
                    int start = animation.StartingIndex + (from a in animations where a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Expand select a.Count).Sum() - (from a in animations where a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Collapse select a.Count).Sum();

                    foreach (int index in this.EnumerateVisibleColumnOrRows(animatingRows, start))
                    {
                        var so = GetOrCreateChange(changes, false, animatingRows, index);
                        if (so != null)
                        {
                            so.OffsetStart += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Move)
                {
                    // Move: offset spans OldIndex to OldIndex + Count, and intraOffset spans
                    // startIndex to endIndex, both read from the current, post-move layout. The
                    // moved block's cells start displaced by intraOffset toward their old place
                    // and draw above others at z-index 7. The passed items start displaced by
                    // offset the other way, at z-index 0. Everything ends at 0.
                    double offset = animatingRows ? Adapter.GetRowOffset(animation.OldIndex, animation.OldIndex + animation.Count) : Adapter.GetColumnOffset(animation.OldIndex, animation.OldIndex + animation.Count);
                    bool forward = animation.NewIndex > animation.OldIndex;

                    int startIndex = forward ? animation.OldIndex : animation.NewIndex + animation.Count;
                    int endIndex = forward ? animation.NewIndex : animation.OldIndex + animation.Count;

                    var intraOffset = animatingRows ? Adapter.GetRowOffset(startIndex, endIndex) : Adapter.GetColumnOffset(startIndex, endIndex);
                    var offsetStart = forward ? offset : -offset;
                    var offsetEnd = forward ? -intraOffset : intraOffset;

                    for (int i = animation.NewIndex; i < animation.NewIndex + animation.Count; i++)
                    {
                        var spe = GetOrCreateChange(changes, false, animatingRows, i);
                        if (spe != null)
                        {
                            spe.OffsetStart += offsetEnd;
                            spe.ZIndex = 7;
                        }
                    }
                    for (int i = startIndex; i < endIndex; i++)
                    {
                        var spe = GetOrCreateChange(changes, false, animatingRows, i);
                        if (spe != null)
                        {
                            spe.OffsetStart += offsetStart;
                            spe.ZIndex = 0;
                        }
                    }
                }
            }
            // Records with nothing to animate are dropped, then z-index overrides are set on their
            // cells before the first frame.
            RemoveUnnecessaryChanges(changes);
            foreach (var change in changes)
            {
                if (change.ZIndex.HasValue)
                {
                    foreach (var c in change.Cells)
                    {
                        c.SetZIndex(change.ZIndex.Value);
                    }
                }
            }

            // If the token is cancelled while frames run, the registration resets the cells at
            // once; otherwise they are reset after the last frame. The registration is disposed
            // first, so a later cancellation cannot reset them a second time.
            var cancellationRegistration = cancellationToken.Register(() =>
            {
                FinishAnimation(changes);
            });
            // Each frame interpolates translation and opacity linearly in p and maps p into the
            // record's clip window. At or before the window's start the cell is fully clipped,
            // inside the window only a fraction of its width (columns) or height (rows) shows, and
            // past it the clip is removed. Example: a window of 0.4-1 at p 0.7 shows half the
            // cell.
            await UpdateAnimation.AnimateAsync(p =>
            {
                foreach (FlexGridAnimationChange change in changes)
                {
                    foreach (GridControlCellView cell in change.Cells)
                    {
                        if (change.OffsetStart != 0 || change.OffsetEnd != 0)
                        {
                            if (change.IsRow)
                            {
                                cell.SetRenderTranslateY(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                            else
                            {
                                cell.SetRenderTranslateX(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                        }
                        if (change.OpacityStart != 1.0 || change.OpacityEnd != 1.0)
                        {
                            cell.SetAlpha(change.OpacityStart + (change.OpacityEnd - change.OpacityStart) * p);
                        }
                        // A record without a clip window has both bounds at 0, so this division
                        // gives infinity or NaN. Neither is at most 0 or below 1, so those cells
                        // stay unclipped.
                        var clipp = (p - change.ClipStart) / (change.ClipEnd - change.ClipStart);
                        if (clipp <= 0)
                        {
                            cell.SetClipToRect(new Rect(0, 0, 0, 0));
                        }
                        else if (clipp < 1)
                        {
                            cell.SetClipToRect(new Rect(0, 0, cell.GetActualWidth() * (change.IsRow ? 1 : clipp), cell.GetActualHeight() * (change.IsRow ? clipp : 1)));
                        }
                        else
                        {
                            cell.SetClipToRect(null);
                        }
                    }
                }
            }, cancellationToken);
            cancellationRegistration.Dispose();

            if (!cancellationToken.IsCancellationRequested)
            {
                FinishAnimation(changes);
            }
        }

        /// <summary>
        /// Resets opacity (0 for cells recycled in the meantime, 1 otherwise), translation and clip
        /// on every touched cell. It then unfreezes all panels, releasing the cells kept for
        /// collapses.
        /// </summary>
        private void FinishAnimation(List<FlexGridAnimationChange> changes)
        {
            foreach (FlexGridAnimationChange change in changes)
            {
                foreach (GridControlCellView cell in change.Cells)
                {
                    cell.SetAlpha(cell.Holder.IsRecycled ? 0 : 1);
                    cell.SetRenderTranslate(0, 0);
                    cell.SetClipToRect(null);
                }
            }

            Unfreeze();
        }

        /// <summary>
        /// Per-index animation record. IsOld selects frozen cells, those of removed or hidden
        /// items, rather than the live cells at the same index. Cells is captured once, when
        /// GetOrCreateChange creates the record.
        /// </summary>
        class FlexGridAnimationChange
        {
            public bool IsOld = false;
            public int Index = 0;
            public bool IsRow = true;
            public List<GridControlCellView> Cells;
            public double OffsetStart = 0;
            public double OffsetEnd = 0;
            public double ClipStart = 0;
            public double ClipEnd = 0;
            public double OpacityStart = 1;
            public double OpacityEnd = 1;
            public int? ZIndex = null;
            /// <summary>
            /// False when every value is at its default, meaning the record would change no cell.
            /// </summary>
            public bool HasChanges
            {
                get
                {
                    return OffsetStart != 0 || OffsetEnd != 0 || OpacityStart != 1 || OpacityEnd != 1 || ClipStart != 0 || ClipEnd != 0 || ZIndex != null;
                }
            }

            /// <summary>
            /// Debug text listing only the non-default parts, for example Offset(-50=&gt;0),
            /// Opacity(0=&gt;1).
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                if (OffsetStart != 0 || OffsetEnd != 0)
                {
                    sb.Append($"Offset({OffsetStart}=>{OffsetEnd})");
                }
                if (OpacityStart != 1 || OpacityEnd != 1)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append($"Opacity({OpacityStart}=>{OpacityEnd})");
                }
                if (ClipStart != 0 || ClipEnd != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append($"Clip({ClipStart}=>{ClipEnd})");
                }
                if (ZIndex != null)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append($"Z-Index({ZIndex.Value})");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Removes in place and advances only past kept items, so no element is skipped when
        /// RemoveAt shifts the rest down.
        /// </summary>
        private static void RemoveUnnecessaryChanges(List<FlexGridAnimationChange> changes)
        {
            int i = 0;
            while (i < changes.Count)
            {
                if (changes[i].HasChanges)
                {
                    i++;
                }
                else
                {
                    changes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Reuses an existing record with the same old flag, index and axis. A new one is made only
        /// when matching cells exist, so indices with no realized cells return null and callers
        /// check for it.
        /// </summary>
        private FlexGridAnimationChange GetOrCreateChange(List<FlexGridAnimationChange> changes, bool isOld, bool isRow, int index)
        {
            FlexGridAnimationChange result = changes.FirstOrDefault(c => c.IsOld == isOld && c.Index == index && c.IsRow == isRow);
            if (result == null)
            {
                var cells = GetAllCellsByIndex(isOld, isRow, index).ToList();
                if (cells.Count > 0)
                {
                    result = new FlexGridAnimationChange() { IsOld = isOld, Index = index, IsRow = isRow, Cells = cells };
                    changes.Add(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Distinct ascending row or column indices at or after fromIndex among realized live
        /// cells. Items outside the realized area never get an animation record.
        /// </summary>
        private IEnumerable<int> EnumerateVisibleColumnOrRows(bool animatingRows, int fromIndex)
        {
            return (from c in GetAllCells().Where(c => c.Holder.IsFrozen == false)
                    let index = animatingRows ? c.Range.Row : c.Range.Column
                    where index >= fromIndex
                    select index).Distinct().OrderBy(index => index);
        }

        #endregion

        #region *** Cursor

        /// <summary>
        /// Read-only from outside. SetCursor changes it with validation and events; MoveCursor
        /// changes it without them.
        /// </summary>
        public GridControlRange CursorRange { get { return _cursorRange; } }

        /// <summary>
        /// Cancellable shortcut for a single cell.
        /// </summary>
        internal bool SetCursor(int row, int column)
        {
            return SetCursor(new GridControlRange(row, column), true);
        }

        /// <summary>
        /// Rejects ranges the adapter calls invalid and ranges outside the navigable range, and
        /// clips the rest to it. A null range returns false, so only MoveCursor can clear the
        /// cursor. An equal range succeeds without raising events.
        /// </summary>
        public bool SetCursor(GridControlRange range, bool cancellable)
        {
            if (range != null && !Adapter.IsValidRange(range))
            {
                return false;
            }
            if (range?.Intersects(Adapter.NavigableRange) != true)
            {
                return false;
            }
            range = range.Intersection(Adapter.NavigableRange);

            if (range == CursorRange)
            {
                return true;
            }
            // The order matters. The current edit is finished first and may refuse when
            // cancellable. Then the adapter may cancel through OnCursorChanging. Only after that
            // is the cursor stored, the old and new cells repainted, and OnCursorChanged raised.
            if (!FinishEditing(false, cancellable))
            {
                return false;
            }

            GridControlRangeEventArgs e = new GridControlRangeEventArgs(cancellable, range);
            Adapter.OnCursorChanging(e);
            if (e.Cancel)
            {
                return false;
            }

            var oldRange = CursorRange;
            this._cursorRange = range;

            if (oldRange != null)
            {
                UpdateSelection(oldRange);
            }

            if (CursorRange != null)
            {
                UpdateSelection(CursorRange);
            }
            SelectionLayer?.InvalidateLayer();

            e = new GridControlRangeEventArgs(false, range);
            Adapter.OnCursorChanged(e);

            return true;
        }

        /// <summary>
        /// Sets the cursor without validation, cancellation or adapter events; the row and column
        /// change handlers use it to shift or clear the cursor. Only the overridable hooks run. The
        /// edit handler's MoveRange receives the new range, which may be null.
        /// </summary>
        internal void MoveCursor(GridControlRange range)
        {
            GridControlRangeEventArgs e = new GridControlRangeEventArgs(false, range);
            this.OnCursorChanging(e);
            _cursorRange = range;
            this.OnCursorChanged(e);

            _editHandler.MoveRange(range);
        }

        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e)
        {
        }
        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e)
        {
        }

        #endregion

        private GridControlRange _cursorRange;

        #region *** Editing

        public FrameworkElement ActiveEditor { get { return _editHandler.ActiveEditor; } }
        public GridControlRange EditorRange { get { return _editHandler.EditorRange; } }
        public bool FullEdit { get { return _editHandler.FullEdit; } }

        /// <summary>
        /// Only the range's top-left row and column are passed on.
        /// </summary>
        public virtual bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            return _editHandler.StartEditing(range.Row, range.Column, fullEdit, focus);
        }

        /// <summary>
        /// Not cancellable, so the edit handler must finish. cancelEdits chooses between discarding
        /// and keeping the changes.
        /// </summary>
        public bool FinishEditing(bool cancelEdits = false)
        {
            return FinishEditing(cancelEdits, false);
        }

        /// <summary>
        /// When cancellable, a false result means the edit could not finish; SetCursor then leaves
        /// the cursor where it was.
        /// </summary>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }

        #endregion

        /// <summary>
        /// Needs the template's manipulation and selection layers, so it runs from InitializeUI.
        /// </summary>
        private void CreateAdorners()
        {
            ManipulationLayer.InitializeUI(this);
            SelectionLayer.InitializeUI(this);
            UpdateSelectionAdornersColors();
        }

        /// <summary>
        /// Skipped before loading. InitializeUI applies the colours through CreateAdorners, so
        /// brushes set earlier still take effect.
        /// </summary>
        private void UpdateSelectionAdornersColors()
        {
            if (!IsLoaded)
            {
                return;
            }
            SelectionLayer?.UpdateSelectionAdornersColors();
            ManipulationLayer?.UpdateResizingLineColor();
        }

        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded)
            {
                return;
            }
            SelectionLayer?.InvalidateLayer();
        }

        /// <summary>
        /// A frozen count change moves cells between panels, so display ranges and frozen lines are
        /// recomputed. Before loading there is nothing to update.
        /// </summary>
        internal void OnFrozenRowsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
            }
        }

        internal void OnFrozenColumnsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
            }
        }

        #region *** Input

        /// <summary>
        /// _manipulatingColumnEdge and _manipulatingRowEdge remember the edge under the pointer
        /// when a manipulation starts. OnDragStarted copies them to _resizingColumn or _resizingRow
        /// along with the starting size, and each drag delta applies the cumulative translation to
        /// that size.
        /// </summary>
        private int? _manipulatingColumnEdge { get; set; }
        private int? _manipulatingRowEdge { get; set; }
        private int? _resizingColumn { get; set; }
        private int? _resizingRow { get; set; }
        private double _resizingColumnWidth { get; set; }
        private double _resizingRowHeight { get; set; }

        /// <summary>
        /// _draggingColumn or _draggingRow holds the index being dragged, and _dropIndex its
        /// current target. IsDragging is true while either is set.
        /// </summary>
        private int? _draggingColumn { get; set; }
        private int? _draggingRow { get; set; }
        private int _dropIndex { get; set; }

        /// <summary>
        /// _draggingSelectionAdorner is the selection handle hit in OnDragPreview, and
        /// _startingSelection is the selection when the drag began; each delta rebuilds the range
        /// from it. _dragPointerStartOffset is the pointer's distance from the dragged item's
        /// leading edge, so the item keeps its grab point.
        /// </summary>
        private FrameworkElement _draggingSelectionAdorner;
        private GridControlRange _startingSelection;
        private double _dragPointerStartOffset;
        /// <summary>
        /// Set when a tap focuses the grid, so OnGotFocus skips its own cursor placement once.
        /// </summary>
        private bool _focusedByTap;
        /// <summary>
        /// Held while a dropped column or row is animated and applied, so two drops do not overlap.
        /// </summary>
        private SemaphoreSlim _draggingSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Auto-scroll state. Scrolling runs while the pointer is in a band _autoScrollLenght (100)
        /// wide at a scrolling edge, at up to MAX_AUTO_SCROLL_SPEED (1500) units a second, eased by
        /// AUTO_SCROLL_EASING. The timestamp measures the time between frames.
        /// </summary>
        private bool _isAutoScrolling;
        private DateTime _autoScrollTimeStamp;
        private Point _autoScrollPointerPosition;
        private double _autoScrollSpeed;
        private const double MAX_AUTO_SCROLL_SPEED = 1500;
        private double _autoScrollLenght = 100;

        /// <summary>
        /// Gets the cell range where the specified input event occurred.
        /// </summary>
        /// <param name="e">The input event arguments.</param>
        /// <param name="range">The cell range where the event happened, or null if the event didn't happen in a cell.</param>
        /// <returns>true, if the event happened in a cell; false otherwise.</returns>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range)
        {
            // Discards the hit cell view.
            return TryHitCell(e, out range, out _);
        }

        /// <summary>
        /// Hit tests at the current zoom, and an ArgumentException from the hit test counts as a
        /// miss. A hit whose range the adapter rejects is also a miss, but cell is still returned
        /// alongside a null range.
        /// </summary>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range, out GridControlCellView cell)
        {
            try
            {
                cell = e.HitTest<GridControlCellView>(ZoomScale);
                if (cell != null)
                {
                    range = cell.Range;
                    if (range != null && Adapter.IsValidRange(range))
                    {
                        return true;
                    }
                }
            }
            catch (ArgumentException)
            {
                cell = null;
            }
            range = null;
            return false;
        }

        /// <summary>
        /// Maps the pointer through the selection layer into model coordinates, the unzoomed space
        /// that GetRowOffset and GetColumnOffset use.
        /// </summary>
        private Point GetPointerPositionInModelCoordinates(GaldaZoEventArgs e)
        {
            return SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer));
        }

        /// <summary>
        /// Cell under the pointer in model space, passing true to the adapter's position lookups on
        /// both axes.
        /// </summary>
        internal GridControlRange GetRangeAtPosition(GaldaZoEventArgs e)
        {
            Point modelCoords = GetPointerPositionInModelCoordinates(e);
            int row = Adapter.GetRowAtPosition(Adapter.FullRange, modelCoords.Y, true);
            int col = Adapter.GetColumnAtPosition(Adapter.FullRange, modelCoords.X, true);
            return new GridControlRange(row, col);
        }

        internal GridControlRange GetRangeAtPosition(Point pt)
        {
            int row = Adapter.GetRowAtPosition(Adapter.FullRange, pt.Y, true);
            int col = Adapter.GetColumnAtPosition(Adapter.FullRange, pt.X, true);
            return new GridControlRange(row, col);
        }

        /// <summary>
        /// Ignored while an edge manipulation is active. A tap near a resizable column edge, or
        /// failing that a resizable row edge, sets that size to NaN and ends there.
        /// </summary>
        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (_manipulatingColumnEdge != null || _manipulatingRowEdge != null)
            {
                return;
            }
            int oldColumn;
            int oldRow;

            Point point = SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer));
            oldColumn = GetClosestColumnEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (oldColumn >= 0)
            {
                oldRow = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y, true);
                if (Adapter.CanSetColumnWidth(oldRow, oldColumn))
                {
                    Adapter.SetColumnWidth(oldColumn, double.NaN);
                    return;
                }
            }

            oldRow = GetClosestRowEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (oldRow >= 0)
            {
                oldColumn = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X, true);
                if (Adapter.CanSetRowHeight(oldRow, oldColumn))
                {
                    Adapter.SetRowHeight(oldRow, double.NaN);
                    return;
                }
            }

            if (TryHitCell(e, out GridControlRange range, out var cell))
            {
                // isMouseRightButtonDown is true for any mouse pointer, or a pen with its barrel
                // button down, unless the cell can be dragged. Such taps are reported on press;
                // all other taps are reported on release.
                bool isMouseRightButtonDown = e.PointerDeviceType == C1PointerDeviceType.Mouse || (e.PointerDeviceType == C1PointerDeviceType.Pen && GaldaZoEventArgs.GetIsBarrelButtonDown(e.OriginalEventArgs));
                isMouseRightButtonDown &= !Adapter.CanDragColumn(range.Row, range.Column) && !Adapter.CanDragRow(range.Row, range.Column);
                if ((!isMouseRightButtonDown && !e.IsDown) || (isMouseRightButtonDown && e.IsDown))
                {
                    GridControlTapEventArgs clickArgs = new GridControlTapEventArgs(true, range, e);
                    Adapter.OnCellTapped(clickArgs);

                    // Touch taps show the selection adorners; other pointers hide them.
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                    // When no editor is open, the grid takes focus unless this was a right tap,
                    // the grid already has focus, or focus sits in a popup or inside the tapped
                    // cell. _focusedByTap marks that focus came from a tap.
                    if (EditorRange == null)
                    {
                        _focusedByTap = true;
                        var f = FocusManager.GetFocusedElement() as FrameworkElement;
                        if ((!e.IsRightTapped) && f != this)
                        {
                            if (f == null || (!((f) is Popup)) && !f.GetParents(true, false).Any(p => p == cell))
                            {
                                this.Focus();
                            }
                        }
                    }
                }
                // Any tap on a valid cell is marked handled, including a press or release that was
                // not reported.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same edge handling as OnTapped. A double tap on a valid cell is then reported to the
        /// adapter and marked handled.
        /// </summary>
        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            int column;
            int row;

            Point point = GetPointerPositionInModelCoordinates(e);
            column = GetClosestColumnEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (column >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y, true);
                if (Adapter.CanSetColumnWidth(row, column))
                {
                    Adapter.SetColumnWidth(column, double.NaN);
                    return;
                }
            }

            row = GetClosestRowEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row >= 0)
            {
                column = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X, true);
                if (Adapter.CanSetRowHeight(row, column))
                {
                    Adapter.SetRowHeight(row, double.NaN);
                    return;
                }
            }

            if (!TryHitCell(e, out GridControlRange range))
            {
                return;
            }

            Adapter.OnCellDoubleTapped(new GridControlTapEventArgs(true, range, e));
            e.Handled = true;
        }

        /// <summary>
        /// A long press on a valid cell goes to the adapter and is not marked handled.
        /// </summary>
        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            if (!TryHitCell(e, out GridControlRange range))
            {
                return;
            }

            Adapter.OnCellLongPressed(new GridControlTapEventArgs(true, range, e));
        }

        /// <summary>
        /// Remembers a resizable column edge, or else a resizable row edge, under the pointer. For
        /// touch, the manipulation layer's ResizingColumn or ResizingRow is set as well.
        /// </summary>
        private void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            int column;
            int row;
            Point point = GetPointerPositionInModelCoordinates(e);
            column = GetClosestColumnEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (column >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y, true);
                if (Adapter.CanSetColumnWidth(row, column))
                {
                    _manipulatingColumnEdge = column;
                    ManipulationLayer.ResizingColumn = e.PointerDeviceType == C1PointerDeviceType.Touch ? _manipulatingColumnEdge : null;
                    return;
                }
            }

            row = GetClosestRowEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row >= 0)
            {
                column = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X, true);
                if (Adapter.CanSetRowHeight(row, column))
                {
                    _manipulatingRowEdge = row;
                    ManipulationLayer.ResizingRow = e.PointerDeviceType == C1PointerDeviceType.Touch ? _manipulatingRowEdge : null;
                    return;
                }
            }
        }

        /// <summary>
        /// Restores System manipulation mode on the header panels, clears any edge state on the
        /// grid and the manipulation layer, and calls EnableScrollViewerInteraction.
        /// </summary>
        private void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
            TopPanel.ManipulationMode = ManipulationModes.System;
            LeftPanel.ManipulationMode = ManipulationModes.System;

            if (_manipulatingColumnEdge != null)
            {
                _manipulatingColumnEdge = null;
                ManipulationLayer.ResizingColumn = null;
            }
            if (_manipulatingRowEdge != null)
            {
                _manipulatingRowEdge = null;
                ManipulationLayer.ResizingRow = null;
            }
            EnableScrollViewerInteraction();
        }

        /// <summary>
        /// Decides how a press may become a drag, checking in this order: a selection handle
        /// (captured, no threshold), a resizable column edge, a resizable row edge, then a
        /// draggable column or row cell. For touch, column and row drags start by holding, with no
        /// threshold. Anything else is cancelled only while another drag is in progress.
        /// </summary>
        internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // The hit element and its ancestors are searched for the top or bottom selection
            // handle.
            _draggingSelectionAdorner = e.HitTest<FrameworkElement>(ZoomScale).GetParents(true, false).FirstOrDefault(uie => uie == SelectionLayer.TopAdorner || uie == SelectionLayer.BottomAdorner);
            if (_draggingSelectionAdorner != null)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 0;
                return;
            }

            int column;
            int row;

            Point point = GetPointerPositionInModelCoordinates(e);
            column = GetClosestColumnEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (column >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y, true);
                if (Adapter.CanSetColumnWidth(row, column))
                {
                    e.CaptureElementOnPointerPressed = true;
                    e.StartByHolding = false;
                    DisableScrollViewerInteraction(sender as FrameworkElement);
                    return;
                }
            }

            row = GetClosestRowEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row >= 0)
            {
                column = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X, true);
                if (Adapter.CanSetRowHeight(row, column))
                {
                    e.CaptureElementOnPointerPressed = true;
                    e.StartByHolding = false;
                    DisableScrollViewerInteraction(sender as FrameworkElement);
                    return;
                }
            }


            if (!TryHitCell(e, out GridControlRange range))
            {
                return;
            }

            if (!IsDragging && (AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns && Adapter.CanDragColumn(range.Row, range.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }
                DisableScrollViewerInteraction(sender as FrameworkElement);
            }
            else if (!IsDragging && (AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows && Adapter.CanDragRow(range.Row, range.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }
                DisableScrollViewerInteraction(sender as FrameworkElement);
            }
            else
            {
                e.Cancel = IsDragging;
            }
        }

        private void DisableScrollViewerInteraction(FrameworkElement view)
        {
        }

        private void EnableScrollViewerInteraction()
        {
        }

        /// <summary>
        /// For handle drags and every non-touch drag, the starting selection is captured for
        /// OnDragDelta. An edge found at manipulation start becomes a resize based on the current
        /// render size. Otherwise a draggable cell starts a column or row drag, with the hit index
        /// as both source and initial drop target.
        /// </summary>
        internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                _startingSelection = _selectionHandler.Selection;
                HideSelectionAdorners();
            }

            if (_manipulatingColumnEdge != null)
            {
                _resizingColumn = _manipulatingColumnEdge;
                _resizingColumnWidth = Adapter.GetColumnRenderWidth(_resizingColumn.Value);
                HideSelectionAdorners();
                return;
            }

            if (_manipulatingRowEdge != null)
            {
                _resizingRow = _manipulatingRowEdge;
                _resizingRowHeight = Adapter.GetRowRenderHeight(_resizingRow.Value);
                HideSelectionAdorners();
                return;
            }

            if (!TryHitCell(e, out GridControlRange range))
            {
                return;
            }

            if (!IsDragging && (AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns && Adapter.CanDragColumn(range.Row, range.Column))
            {
                _draggingColumn = range.Column;
                _dropIndex = range.Column;
                double offset = Adapter.GetColumnOffset(range.Column);
                Point scrollViewerPoint = SelectionLayer.ConvertToAdornerLayerPoint(new Point(offset, 0));
                // Pointer distance from the column's left edge in control coordinates, using the
                // column's model offset mapped through the selection layer. The dragged column is
                // later placed at the pointer minus this distance.
                _dragPointerStartOffset = e.GetPosition(this).X - scrollViewerPoint.X;
                ManipulationLayer.StartDraggingColumn((int)_draggingColumn);
                ManipulationLayer.UpdateColumnDraggingOffset(scrollViewerPoint.X);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
            else if (!IsDragging && (AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows && Adapter.CanDragRow(range.Row, range.Column))
            {
                _draggingRow = range.Row;
                _dropIndex = range.Row;
                double offset = Adapter.GetRowOffset(range.Row);
                Point scrollViewerPoint = SelectionLayer.ConvertToAdornerLayerPoint(new Point(0, offset));
                _dragPointerStartOffset = e.GetPosition(this).Y - scrollViewerPoint.Y;
                ManipulationLayer.StartDraggingRow((int)_draggingRow);
                ManipulationLayer.UpdateRowDraggingOffset(scrollViewerPoint.Y);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
        }

        private void HideSelectionAdorners()
        {
            SelectionLayer.ShowAdorners = false;
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Routes each pointer move to the operation OnDragStarted began: a resize, a column or row
        /// drag, or a selection drag.
        /// </summary>
        internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (_resizingColumn != null)
            {
                GridControlRangeEventArgs event_ = new GridControlRangeEventArgs(true, new GridControlRange(-1, (int)_resizingColumn));
                OnResizingColumn(event_);
                if (!event_.Cancel)
                {
                    // The cumulative translation is divided by ZoomScale because sizes are in
                    // model units, and the size is clamped at 0. Example: a start width of 80 with
                    // the pointer moved 60 at zoom 1.5 gives 120.
                    Adapter.SetColumnWidth((int)_resizingColumn, Math.Max(0, _resizingColumnWidth + e.CumulativeTranslation.X / ZoomScale));
                }
            }
            else if (_resizingRow != null)
            {
                GridControlRangeEventArgs event_ = new GridControlRangeEventArgs(true, new GridControlRange((int)_resizingRow, -1));
                OnResizingRow(event_);
                if (!event_.Cancel)
                {
                    Adapter.SetRowHeight((int)_resizingRow, Math.Max(0, _resizingRowHeight + e.CumulativeTranslation.Y / ZoomScale));
                }
            }
            else if (_draggingColumn != null)
            {
                // Column drag: the auto-scroll check runs first, then a possible swap, then the
                // dragged column follows the pointer minus its grab offset.
                Point position = e.GetPosition(this);
                UpdateColumnAutoScroll(position);
                SwapColumnsIfPossible(position);
                ManipulationLayer.UpdateColumnDraggingOffset(position.X - _dragPointerStartOffset);
            }
            else if (_draggingRow != null)
            {
                Point position = e.GetPosition(this);
                UpdateRowAutoScroll(position);
                SwapRowsIfPossible(position);
                ManipulationLayer.UpdateRowDraggingOffset(position.Y - _dragPointerStartOffset);
            }
            else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                bool topAdorner = _draggingSelectionAdorner == SelectionLayer.TopAdorner;
                bool bottomAdorner = _draggingSelectionAdorner == SelectionLayer.BottomAdorner;

                var newRange = _startingSelection;
                if (topAdorner || bottomAdorner)
                {
                    var point = GetClosestVertex(GetPointerPositionInModelCoordinates(e));
                    if (topAdorner)
                    {
                        // Top handle: moves the first row but keeps at least one row. Example:
                        // rows 4-8 with the vertex at row 6 become rows 6-8, while a vertex at row
                        // 10 stops at row 8 alone. Columns change only in CellRange or ColumnRange
                        // mode.
                        int rowDiff = Math.Min((int)point.Y - newRange.Row, newRange.RowsCount - 1);
                        if (rowDiff != 0)
                        {
                            newRange = new GridControlRange(newRange.Row + rowDiff, newRange.Column, newRange.RowsCount - rowDiff, newRange.ColumnsCount);
                        }
                        int columnDiff = Math.Min((int)point.X - newRange.Column, newRange.ColumnsCount - 1);
                        if (columnDiff != 0 && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.ColumnRange))
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column + columnDiff, newRange.RowsCount, newRange.ColumnsCount - columnDiff);
                        }
                    }
                    else if (bottomAdorner)
                    {
                        // Bottom handle: moves the end, where Row + RowsCount is one past the last
                        // row, and keeps at least one row. Example: rows 4-8 with the vertex at 11
                        // become rows 4-10, while a vertex at 2 leaves row 4 alone.
                        int rowDiff = Math.Max((int)point.Y - (newRange.Row + newRange.RowsCount), -newRange.RowsCount + 1);
                        if (rowDiff != 0)
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount + rowDiff, newRange.ColumnsCount);
                        }
                        int columnDiff = Math.Max((int)point.X - (newRange.Column + newRange.ColumnsCount), -newRange.ColumnsCount + 1);
                        if (columnDiff != 0 && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.ColumnRange))
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount, newRange.ColumnsCount + columnDiff);
                        }
                    }
                }
                else
                {
                    if (newRange == null)
                    {
                        return;
                    }
                    if (!TryHitCell(e, out GridControlRange rangeAdd))
                    {
                        return;
                    }
                    newRange = newRange.Union(rangeAdd);
                }

                // The range is grown to whole merged blocks, then clipped to the navigable range.
                newRange = ExpandToMergedRanges(newRange);
                var effectiveRange = newRange.Intersection(Adapter.NavigableRange);

                // Handle drags also move the cursor to the new range's first row. The cursor
                // column is the range's first column only in CellRange mode, and otherwise the
                // current cursor column or 0. If the cursor move is refused, the selection is left
                // as it was.
                if ((topAdorner || bottomAdorner) && !SetCursor(effectiveRange.Row, SelectionMode == GridSelectionMode.CellRange ? effectiveRange.Column : (CursorRange?.Column ?? 0)))
                {
                    return;
                }
                Select(effectiveRange, scrollIntoView: false);
            }
        }

        /// <summary>
        /// async void, so other input can run during the awaits. Resize ends raise OnResizedColumn
        /// or OnResizedRow. A column or row drop first swaps at the release point. Under
        /// _draggingSemaphore it then awaits the manipulation layer's drop and, for a changed
        /// target, the adapter's move. Exceptions are swallowed, and the finally block resets drag
        /// state and restores adorners and marquee.
        /// </summary>
        internal async void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (_resizingColumn != null)
            {
                var event_ = new GridControlRangeEventArgs(false, new GridControlRange(-1, (int)_resizingColumn));
                OnResizedColumn(event_);
                _resizingColumn = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            }
            if (_resizingRow != null)
            {
                var event_ = new GridControlRangeEventArgs(false, new GridControlRange((int)_resizingRow, -1));
                OnResizedRow(event_);
                _resizingRow = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            }
            if (_draggingColumn != null)
            {
                StopAutoScrolling();
                Point position = e.GetPosition(this);
                SwapColumnsIfPossible(position);
                try
                {
                    await _draggingSemaphore.WaitAsync();
                    await ManipulationLayer.DropColumnAsync();
                    // SuspendAnimations keeps the adapter's move notification from queueing a move
                    // animation on top of the drop.
                    SuspendAnimations = true;
                    if (_draggingColumn != _dropIndex)
                    {
                        await Adapter.DropColumnAsync((int)_draggingColumn, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            if (_draggingRow != null)
            {
                StopAutoScrolling();
                Point position = e.GetPosition(this);
                SwapRowsIfPossible(position);
                try
                {
                    await _draggingSemaphore.WaitAsync();
                    await ManipulationLayer.DropRowAsync();
                    if (_draggingRow != _dropIndex)
                    {
                        SuspendAnimations = true;
                        await Adapter.DropRowAsync((int)_draggingRow, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            // Ends a selection drag: touch shows the adorners and the selection menu, other
            // pointers hide them.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                ShowGridSelectionMenu(e.PointerDeviceType == C1PointerDeviceType.Touch);
            }
        }

        /// <summary>
        /// Abandons a column or row drag without applying it. It stops auto-scroll, clears the
        /// suspend flag and drag state, and releases _draggingSemaphore.
        /// </summary>
        internal void CancelDrag()
        {
            if (_draggingColumn != null || _draggingRow != null)
            {
                StopAutoScrolling();
                SuspendAnimations = false;
                ManipulationLayer.StopDragging();
                _draggingColumn = null;
                _draggingRow = null;
                _draggingSemaphore.Release();
            }
        }

        private bool IsDragging
        {
            get
            {
                return _draggingColumn != null || _draggingRow != null;
            }
        }

        /// <summary>
        /// Walks the proposed target back toward the dragged index until the adapter accepts a drop
        /// there. It falls back to the dragged index itself, which means no move. Example: dragging
        /// column 2 toward 6 when only targets up to 4 are accepted gives 4.
        /// </summary>
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropColumn(dragIndex, dropIndex))
                {
                    return dropIndex;
                }
                dropIndex += Math.Sign(dragIndex - dropIndex);
            }
            return dragIndex;
        }

        /// <summary>
        /// Row counterpart of GetValidColumnDropIndex.
        /// </summary>
        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropRow(dragIndex, dropIndex))
                {
                    return dropIndex;
                }
                dropIndex += Math.Sign(dragIndex - dropIndex);
            }
            return dragIndex;
        }

        /// <summary>
        /// Starting at the current drop slot in the on-screen (displaced) order, steps toward the
        /// pointer one column at a time and takes each column once the pointer is past its
        /// midpoint. Example: current slot at 100 and 50 wide, following columns 40 wide, pointer
        /// at 175. The far edge is 150; the next midpoint, 170, is passed, so it advances to 190;
        /// the following midpoint, 210, is not passed, so the result is one column further.
        /// </summary>
        private int CalculateColumnDropIndex(double position, int currentDropIndex)
        {
            double currentPosition = GetDisplacedColumnOffset(currentDropIndex);
            int sign = Math.Sign(position - currentPosition);
            if (sign == 0)
            {
                return currentDropIndex;
            }
            if (sign == 1)
            {
                currentPosition += GetDisplacedColumnRenderWidth(currentDropIndex);
            }

            int result = currentDropIndex;
            for (int index = result + sign; index >= 0 && index < Adapter.ColumnsCount; index += sign)
            {
                double renderWidth = GetDisplacedColumnRenderWidth(index);
                if (Math.Sign(position - (currentPosition + renderWidth / 2 * sign)) != sign)
                {
                    break;
                }
                result = index;
                currentPosition += renderWidth * sign;
            }
            return result;
        }

        /// <summary>
        /// Row counterpart of CalculateColumnDropIndex.
        /// </summary>
        private int CalculateRowDropIndex(double position, int currentDropIndex)
        {
            double currentPosition = GetDisplacedRowOffset(currentDropIndex);
            int sign = Math.Sign(position - currentPosition);
            if (sign == 0)
            {
                return currentDropIndex;
            }
            if (sign == 1)
            {
                currentPosition += GetDisplacedRowRenderHeight(currentDropIndex);
            }

            int result = currentDropIndex;
            for (int index = result + sign; index >= 0 && index < Adapter.RowsCount; index += sign)
            {
                double renderHeight = GetDisplacedRowRenderHeight(index);
                if (Math.Sign(position - (currentPosition + renderHeight / 2 * sign)) != sign)
                {
                    break;
                }
                result = index;
                currentPosition += renderHeight * sign;
            }
            return result;
        }

        /// <summary>
        /// During a drag, the manipulation layer shows items in swapped order, and these helpers
        /// read sizes in that order. The offsets start at the adapter offset of the first displaced
        /// index and add displaced sizes up to index.
        /// </summary>
        private double GetDisplacedRowRenderHeight(int index)
        {
            return Adapter.GetRowRenderHeight(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }

        private double GetDisplacedColumnRenderWidth(int index)
        {
            return Adapter.GetColumnRenderWidth(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }

        private double GetDisplacedRowOffset(int index)
        {
            int minDisplacedIndex = ManipulationLayer.GetMinDisplacedRowColumn();
            double result = Adapter.GetRowOffset(minDisplacedIndex);
            for (int i = minDisplacedIndex; i < index; i++)
            {
                int displacedIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                result += Adapter.GetRowRenderHeight(displacedIndex);
            }
            return result;
        }

        private double GetDisplacedColumnOffset(int index)
        {
            int minDisplacedIndex = ManipulationLayer.GetMinDisplacedRowColumn();
            double result = Adapter.GetColumnOffset(minDisplacedIndex);
            for (int i = minDisplacedIndex; i < index; i++)
            {
                int displacedIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                result += Adapter.GetColumnRenderWidth(displacedIndex);
            }
            return result;
        }

        /// <summary>
        /// Uses the dragged column's centre: the pointer minus the grab offset plus half the
        /// column's zoomed width, converted to model x. The resulting target is validated, and the
        /// layer swaps only when it differs from the current one.
        /// </summary>
        private void SwapColumnsIfPossible(Point pointerPosition)
        {
            double pointerOffset = Adapter.GetColumnRenderWidth((int)_draggingColumn) / 2 * ZoomScale;
            double currentPointerPosition = GetOffsetFromScreenX(pointerPosition.X - _dragPointerStartOffset + pointerOffset, (int)_draggingColumn);
            var dragToIndex = CalculateColumnDropIndex(currentPointerPosition, _dropIndex);
            dragToIndex = GetValidColumnDropIndex((int)_draggingColumn, dragToIndex);
            if (dragToIndex != _dropIndex)
            {
                _dropIndex = dragToIndex;
                ManipulationLayer.SwapColumns(dragToIndex);
            }
        }

        private void SwapRowsIfPossible(Point pointerPosition)
        {
            double pointerOffset = Adapter.GetRowRenderHeight((int)_draggingRow) / 2 * ZoomScale;
            double currentPointerPosition = GetOffsetFromScreenY(pointerPosition.Y - _dragPointerStartOffset + pointerOffset, (int)_draggingRow);
            var dragToIndex = CalculateRowDropIndex(currentPointerPosition, _dropIndex);
            dragToIndex = GetValidRowDropIndex((int)_draggingRow, dragToIndex);
            if (dragToIndex != _dropIndex)
            {
                _dropIndex = dragToIndex;
                ManipulationLayer.SwapRows(dragToIndex);
            }
        }

        /// <summary>
        /// Converts a control x to model x, adding the scroll offset only when the point counts as
        /// over the scrolling columns. A frozen column counts as over them once past ScrollingLeft,
        /// if it may drop into the first scrolling column. A scrolling column counts as over the
        /// frozen area only when it may drop into the last frozen column and is more than
        /// _autoScrollLenght left of ScrollingLeft.
        /// </summary>
        private double GetOffsetFromScreenX(double screenX, int draggingColumn)
        {
            int frozenColumns = Adapter.GetFrozenColumns();
            if (draggingColumn < frozenColumns)
            {
                if (frozenColumns < Adapter.ColumnsCount && Adapter.CanDropColumn(draggingColumn, frozenColumns) && screenX > ScrollingLeft)
                {
                    return (screenX + HorizontalOffset) / ZoomScale;
                }
                return screenX / ZoomScale;
            }
            if (frozenColumns == 0 || !Adapter.CanDropColumn(draggingColumn, frozenColumns - 1) ||
                    screenX > ScrollingLeft - _autoScrollLenght)
            {
                return (screenX + HorizontalOffset) / ZoomScale;
            }
            return screenX / ZoomScale;
        }

        /// <summary>
        /// Row counterpart of GetOffsetFromScreenX.
        /// </summary>
        private double GetOffsetFromScreenY(double screenY, int draggingRow)
        {
            int frozenRows = Adapter.GetFrozenRows();
            if (draggingRow < frozenRows)
            {
                if (frozenRows < Adapter.RowsCount && Adapter.CanDropRow(draggingRow, frozenRows) && screenY > ScrollingTop)
                {
                    return (screenY + VerticalOffset) / ZoomScale;
                }
                return screenY / ZoomScale;
            }
            if (frozenRows == 0 || !Adapter.CanDropRow(draggingRow, frozenRows - 1) ||
                screenY > ScrollingTop - _autoScrollLenght)
            {
                return (screenY + VerticalOffset) / ZoomScale;
            }
            return screenY / ZoomScale;
        }

        /// <summary>
        /// d1 and d2 rise from 0 to 1 across a band _autoScrollLenght wide, just inside the first
        /// scrolling column and the right viewport edge. Example: with ScrollingLeft 0 and the
        /// pointer at x 25, d1 is 0.75 and the speed is -1500 times the eased 0.75. Past the band
        /// (d1 of 1 or more) left scrolling continues only with no frozen columns, with all columns
        /// frozen, or when the adapter refuses a drop from the last frozen position into the first
        /// scrolling one.
        /// </summary>
        private void UpdateColumnAutoScroll(Point pointerPosition)
        {
            int frozenColumns = Adapter.GetFrozenColumns();
            double d1 = (ScrollingLeft + _autoScrollLenght - pointerPosition.X) / _autoScrollLenght;
            double d2 = (pointerPosition.X - (ViewportWidth - _autoScrollLenght)) / _autoScrollLenght;
            if (d1 > 0 && (d1 < 1 || frozenColumns == 0 || frozenColumns == Adapter.ColumnsCount || !Adapter.CanDropColumn(frozenColumns - 1, frozenColumns)))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, d1));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (d2 > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, d2));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Row counterpart of UpdateColumnAutoScroll.
        /// </summary>
        private void UpdateRowAutoScroll(Point pointerPosition)
        {
            int frozenRows = Adapter.GetFrozenRows();
            double d1 = (ScrollingTop + _autoScrollLenght - pointerPosition.Y) / _autoScrollLenght;
            double d2 = (pointerPosition.Y - (ViewportHeight - _autoScrollLenght)) / _autoScrollLenght;
            if (d1 > 0 && (d1 < 1 || frozenRows == 0 || frozenRows == Adapter.RowsCount || !Adapter.CanDropRow(frozenRows - 1, frozenRows)))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, d1));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (d2 > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1, d2));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Subscribes to the render loop only once, and stores the latest pointer position on every
        /// call for the swap checks run on each tick.
        /// </summary>
        private void StartOrContinueAutoScrolling(Point pointerPosition)
        {
            if (!_isAutoScrolling)
            {
                _isAutoScrolling = true;
                _autoScrollTimeStamp = DateTime.Now;
                C1RenderThread.Rendering += OnAutoScrollTick;
            }
            _autoScrollPointerPosition = pointerPosition;
        }

        private void StopAutoScrolling()
        {
            if (_isAutoScrolling)
            {
                _isAutoScrolling = false;
                C1RenderThread.Rendering -= OnAutoScrollTick;
            }
        }

        /// <summary>
        /// Scrolls by the speed times the seconds since the previous tick, never below 0, and stops
        /// auto-scroll once the offset would not change, as at the start. Example: 750 a second
        /// over a 16 ms frame moves 12 units. The swap test then reruns with the last pointer
        /// position, because content moved under it.
        /// </summary>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            double elapsedSeconds = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;
            double? newHorizontalOffset = null;
            double? newVerticalOffset = null;
            double amount = _autoScrollSpeed * elapsedSeconds;

            if (_draggingColumn != null)
            {
                newHorizontalOffset = Math.Max(0, HorizontalOffset + amount);
                if (DoubleEx.ApproximateEquals(newHorizontalOffset.Value, HorizontalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow != null)
            {
                newVerticalOffset = Math.Max(0, VerticalOffset + amount);
                if (DoubleEx.ApproximateEquals(newVerticalOffset.Value, VerticalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }

            ChangeView(newHorizontalOffset, newVerticalOffset, null, true);

            if (_draggingColumn != null)
            {
                SwapColumnsIfPossible(_autoScrollPointerPosition);
            }
            else if (_draggingRow != null)
            {
                SwapRowsIfPossible(_autoScrollPointerPosition);
            }
        }

        private Point GetClosestVertex(Point position)
        {
            int row = 0;
            for (; row < Adapter.RowsCount; row++)
            {
                double rowOffset = Adapter.GetRowOffset(row);
                double rowRenderHeight = Adapter.GetRowRenderHeight(row);
                if (position.Y - rowOffset < rowRenderHeight / 2)
                {
                    break;
                }
            }
            int column = 0;
            for (; column < Adapter.ColumnsCount; column++)
            {
                double columnOffset = Adapter.GetColumnOffset(column);
                double columnRenderWidth = Adapter.GetColumnRenderWidth(column);
                if (position.X - columnOffset < columnRenderWidth / 2)
                {
                    break;
                }
            }
            return new Point(column, row);
        }

        /// <summary>
        /// Scans visible columns from one before the hit column and returns the last one whose
        /// right edge is within radius. It stops once edges lie more than radius to the right, and
        /// returns -1 when no edge is close. GetClosestRowEdge does the same for bottom edges.
        /// </summary>
        private int GetClosestColumnEdge(Point position, double radius)
        {
            int result = -1;
            for (int index = Math.Max(0, Adapter.GetColumnAtPosition(Adapter.FullRange, position.X, true) - 1); index < Adapter.ColumnsCount; index++)
            {
                if (Adapter.LoadColumnInfo(index).IsVisible)
                {
                    var diff = Adapter.GetColumnOffset(index + 1) - position.X;
                    var distance = Math.Abs(diff);
                    if (distance < radius)
                    {
                        result = index;
                    }
                    else if (diff > radius)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private int GetClosestRowEdge(Point position, double radius)
        {
            int result = -1;
            for (int index = Math.Max(0, Adapter.GetRowAtPosition(Adapter.FullRange, position.Y, true) - 1); index < Adapter.RowsCount; index++)
            {
                if (Adapter.LoadRowInfo(index).IsVisible)
                {
                    var diff = Adapter.GetRowOffset(index + 1) - position.Y;
                    var distance = Math.Abs(diff);
                    if (distance < radius)
                    {
                        result = index;
                    }
                    else if (diff > radius)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the cursor in effect on entry so OnPointerExited can restore it, since
        /// OnMouseMoveInternal overwrites ProtectedCursor on every move.
        /// </summary>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            _previousCursor = this.ProtectedCursor;

            base.OnPointerEntered(e);
        }

        private InputCursor _previousCursor = null;

        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            base.OnPointerMoved(e);
            OnMouseMoveInternal(new GaldaZoEventArgs(this, e));
        }

        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            this.ProtectedCursor = _previousCursor;
        }

        /// <summary>
        /// Shows an arrow, or a resize cursor near a resizable edge. At a corner the row edge wins
        /// because it is checked last. Skipped during a resize, so the current cursor stays.
        /// </summary>
        private void OnMouseMoveInternal(GaldaZoEventArgs e)
        {
            if (_resizingColumn != null || _resizingRow != null)
            {
                return;
            }
            InputCursor cursor = CursorEx.Arrow;
            int column;
            int row;
            Point point = GetPointerPositionInModelCoordinates(e);
            column = GetClosestColumnEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (column >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y, true);
                if (Adapter.CanSetColumnWidth(row, column))
                {
                    cursor = CursorEx.SizeWestEast;
                }
            }

            row = GetClosestRowEdge(point, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row >= 0)
            {
                column = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X, true);
                if (Adapter.CanSetRowHeight(row, column))
                {
                    cursor = CursorEx.SizeNorthSouth;
                }
            }

            this.ProtectedCursor = cursor;
        }

        /// <summary>
        /// Default tap action: moves the cursor, which may be cancelled, and only if that succeeds
        /// selects and scrolls to the cell.
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            if (SetCursor(e.CellRange, true))
            {
                Select(e.CellRange, true, false);
            }
        }

        /// <summary>
        /// Default double-tap action: starts a non-full edit and focuses the editor.
        /// </summary>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            StartEditing(e.CellRange, fullEdit: false, focus: true);
        }

        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
        }

        /// <summary>
        /// Grows the range to cover the merged block of each of its cells. It repeats until the
        /// union stops changing, because newly covered cells may belong to further blocks. Example:
        /// cell (0,0) in a merged block of rows 0-1, columns 0-1 yields that block.
        /// </summary>
        internal GridControlRange ExpandToMergedRanges(GridControlRange range)
        {
            var initial = range;
            var current = initial;
            for (; ; )
            {
                var _cells = from cell in initial.Cells select Adapter.GetMergedRange(cell);
                foreach (var cell in _cells)
                {
                    current = current.Union(cell);
                }
                if (current != initial)
                {
                    initial = current;
                    continue;
                }
                break;
            }
            return initial;
        }

        /// <summary>
        /// Text typed through the edit context is passed to the adapter.
        /// </summary>
        private void OnInput(CoreTextEditContext sender, CoreTextTextUpdatingEventArgs e)
        {
            Adapter.OnTextInput(e);
        }

        #region *** Keyboard

        /// <summary>
        /// The handled flag is whatever the adapter's OnKeyDown returns. HandleKeyDown and
        /// HandleInput are the grid's entry points into the keyboard handler.
        /// </summary>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = Adapter.OnKeyDown(e);
        }

        internal bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            return KeyboardHandler.HandleKeyDown(e);
        }

        internal void HandleInput(CoreTextTextUpdatingEventArgs e)
        {
            KeyboardHandler.HandleInput(e);
        }
        /// <summary>
        /// Refuses focus for the inner ScrollViewer so focus stays on the grid. If setting Cancel
        /// throws, the failure is only logged and the event is still marked handled.
        /// </summary>
        private void OnScrollViewerGettingFocus(object sender, GettingFocusEventArgs e)
        {
            if (e.NewFocusedElement == ScrollViewer)
            {
                try
                {
                    e.Cancel = true;
                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("Can't cancel getting focus");
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The edit context is notified only when the grid itself got focus, not a child. Focus
        /// from a tap skips default placement once. Otherwise the cursor, or cell (0,0) when there
        /// is none, is re-applied, its merged block is scrolled into view without animation, and it
        /// is selected unless selection is off.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == this)
            {
                _editContext?.NotifyFocusEnter();
            }

            if (_focusedByTap)
            {
                _focusedByTap = false;
                return;
            }
            var cursor = CursorRange ?? new GridControlRange(0, 0);
            if (SetCursor(cursor, true))
            {
                var mergedRange = Adapter.GetMergedRange(cursor);
                ScrollIntoView(mergedRange, 8, true);
                if (SelectionMode != GridSelectionMode.None)
                {
                    Select(mergedRange, false, false);
                }
            }
        }

        /// <summary>
        /// Mirrors OnGotFocus for the edit context.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == this)
            {
                _editContext?.NotifyFocusLeave();
            }
        }

        #endregion

        private void UpdateVerticalScrollBarVisibility()
        {
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
        }

        #endregion

        #region *** Layout

        internal Brush ActualForeground
        {
            get
            {
                return this.Foreground;
            }
        }

        /// <summary>
        /// Refreshing rebuilds the panel cells, while the frozen lines on the manipulation layer
        /// get their brush separately.
        /// </summary>
        private void UpdateGridLinesBrush()
        {
            UpdateFrozenLinesBrush();
            Refresh();
        }

        private void UpdateFrozenLinesBrush()
        {
            ManipulationLayer?.UpdateFreezingLinesBrushes();
        }

        private void UpdateBackground()
        {

        }

        /// <summary>
        /// Enabled maps to enabled, and any other value to disabled. Without a ScrollViewer the
        /// change waits for InitializeUI, which calls this again.
        /// </summary>
        private void UpdateZoomMode()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.ZoomMode = ZoomMode == GridZoomMode.Enabled ? Microsoft.UI.Xaml.Controls.ZoomMode.Enabled : Microsoft.UI.Xaml.Controls.ZoomMode.Disabled;
            }
        }

        protected virtual void OnIsReadOnlyChanged()
        {
        }

        private void UpdateBorder()
        {
            Refresh();
        }

        /// <summary>
        /// Sends a Dimension change at index -1 through the adapter's changing and changed calls,
        /// then refreshes all cells. InvalidateAllRowsDimensions does the same for rows.
        /// </summary>
        internal void InvalidateAllColumnsDimensions()
        {
            var change = GridControlAdapterNotifyChange.CreateDimensionChange(-1);
            Adapter.OnColumnsChanging(change);
            Adapter.OnColumnsChanged(change);
            Refresh();
        }

        internal void InvalidateAllRowsDimensions()
        {
            var change = GridControlAdapterNotifyChange.CreateDimensionChange(-1);
            Adapter.OnRowsChanging(change);
            Adapter.OnRowsChanged(change);
            Refresh();
        }

        #endregion

        #region *** Mouse Over

        /// <summary>
        /// -1 means nothing is hovered. Row and column inserts and removals shift these values, and
        /// resets clear them.
        /// </summary>
        internal int HoveringRow = -1;
        internal int HoveringColumn = -1;

        /// <summary>
        /// Only the manipulation layer's drag cover follows the background here; panel backgrounds
        /// are bound in InitializeUI.
        /// </summary>
        protected override void OnBackgroundChanged()
        {
            ManipulationLayer?.UpdateDragCoverViewColor();
        }

        protected virtual void LoadDesignTimeData()
        {
        }

        /// <summary>
        /// Uses the effective hover mode. Cell needs both the hovered row and column in range,
        /// while Row or Column needs only one. Other modes report false.
        /// </summary>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            switch (ActualMouseOverMode)
            {
                case GridMouseOverMode.Selection:
                    break;
                case GridMouseOverMode.Cell:
                    return range.ContainsRow(HoveringRow) && range.ContainsColumn(HoveringColumn);
                case GridMouseOverMode.Row:
                    return range.ContainsRow(HoveringRow);
                case GridMouseOverMode.Column:
                    return range.ContainsColumn(HoveringColumn);
            }
            return false;
        }

        /// <summary>
        /// Resolves Selection into a hover mode from SelectionMode: cell modes hover a cell, row
        /// modes a row, column modes a column, and anything else nothing. Other MouseOverMode
        /// values are used as set.
        /// </summary>
        internal GridMouseOverMode ActualMouseOverMode
        {
            get
            {
                switch (MouseOverMode)
                {
                    case GridMouseOverMode.Selection:
                        switch (SelectionMode)
                        {
                            case GridSelectionMode.Cell:
                            case GridSelectionMode.CellRange:
                                return GridMouseOverMode.Cell;
                            case GridSelectionMode.Row:
                            case GridSelectionMode.RowRange:
                                return GridMouseOverMode.Row;
                            case GridSelectionMode.Column:
                            case GridSelectionMode.ColumnRange:
                                return GridMouseOverMode.Column;
                            default:
                                return GridMouseOverMode.None;
                        }
                    default:
                        return MouseOverMode;
                }
            }
        }

        /// <summary>
        /// A Column or Row hover covers the whole column or row. Other modes give null, which
        /// UpdateMouseOver treats as the full range.
        /// </summary>
        private GridControlRange GetHoverRange(GridMouseOverMode mode, int hoverRow, int hoverColumn)
        {
            if (mode == GridMouseOverMode.Cell)
            {
                return new GridControlRange(hoverRow, hoverColumn);
            }
            else if (mode == GridMouseOverMode.Column)
            {
                return new GridControlRange(0, hoverColumn, Adapter.RowsCount, 1);
            }
            else if (mode == GridMouseOverMode.Row)
            {
                return new GridControlRange(hoverRow, 0, 1, Adapter.ColumnsCount);
            }
            return null;
        }

        /// <summary>
        /// Clears the indices before redrawing, so the old cells paint without hover, and redraws
        /// only if something was hovered.
        /// </summary>
        private void ClearHoverRange(GridMouseOverMode mode)
        {
            var oldRow = HoveringRow;
            var oldColumn = HoveringColumn;
            HoveringRow = -1;
            HoveringColumn = -1;
            if (oldRow != -1 || oldColumn != -1)
            {
                UpdateMouseOver(GetHoverRange(mode, oldRow, oldColumn));
            }
        }

        /// <summary>
        /// Repaints the old hover range, then records and repaints the new one. With mode None
        /// nothing is tracked.
        /// </summary>
        internal void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            var mode = ActualMouseOverMode;
            if (mode != GridMouseOverMode.None)
            {
                ClearHoverRange(mode);
                HoveringRow = e.CellRange.Row;
                HoveringColumn = e.CellRange.Column;
                UpdateMouseOver(GetHoverRange(mode, e.CellRange.Row, e.CellRange.Column));
            }
        }

        /// <summary>
        /// Clears the hover and repaints the old range; the next Entered sets a new one.
        /// </summary>
        internal void OnCellPointerExited(GridControlInputEventArgs e)
        {
            var mode = ActualMouseOverMode;
            if (mode != GridMouseOverMode.None)
            {
                ClearHoverRange(mode);
                HoveringRow = -1;
                HoveringColumn = -1;
            }
        }

        /// <summary>
        /// Redraws hover state in each panel's part of the range; null means the full range.
        /// </summary>
        public void UpdateMouseOver(GridControlRange range)
        {
            range ??= Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.UpdateMouseOver(intersection);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopLeftPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftPanel.UpdateMouseOver(intersection);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange intersection = range.Intersection(TopPanel.DisplayRange);
                if (intersection != null)
                {
                    TopPanel.UpdateMouseOver(intersection);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange intersection = range.Intersection(LeftPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftPanel.UpdateMouseOver(intersection);
                }
            }
        }

        #endregion

        #region *** Printing

        /// <summary>
        /// Selection mode prints the selection, or an empty range when there is none. Every other
        /// mode prints the scrolling rows and columns, since GetPageImage repeats the frozen rows
        /// and columns on each page.
        /// </summary>
        internal GridControlRange GetPrintRange(GridScaleMode scaleMode)
        {
            if (scaleMode == GridScaleMode.Selection)
            {
                return Selection ?? new GridControlRange(0, 0, 0, 0);
            }
            return new GridControlRange(
                Adapter.GetFrozenRows(),
                Adapter.GetFrozenColumns(),
                (Adapter.RowsCount - Adapter.GetFrozenRows()),
                (Adapter.ColumnsCount - Adapter.GetFrozenColumns()));
        }

        /// <summary>
        /// Fills the break lists with the last row and column index of each page. Sizes accumulate
        /// from the frozen size, which each page repeats. When an item overflows the page, the page
        /// ends at the item before it, and the next page starts from the frozen size plus that
        /// item.
        /// </summary>
        internal void GetPageBreaks(GridControlRange printRange, GridScaleMode scaleMode,
                    Size pageSize, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            // get scaled page size
            double pageWidth = pageSize.Width * zoom;
            double pageHeight = pageSize.Height * zoom;

            // do we need to calculate row/column breaks?
            bool pageRows = scaleMode == GridScaleMode.SinglePage || scaleMode == GridScaleMode.PageWidth || scaleMode == GridScaleMode.Selection;
            // Rows are split in SinglePage, PageWidth and Selection modes, and columns in
            // SinglePage and Selection. Otherwise the loop is skipped and only the range end is
            // added, as the single break.
            bool pageCols = scaleMode == GridScaleMode.SinglePage || scaleMode == GridScaleMode.Selection;

            double left = Adapter.GetColumnOffset(Adapter.GetFrozenColumns());
            double top = Adapter.GetRowOffset(Adapter.GetFrozenRows());

            // get row breaks
            rowBreaks.Clear();
            double thisTop = top;
            for (int r = printRange.Row; r <= printRange.Row2 && pageRows; r++)
            {
                // Frozen rows are skipped because every page repeats them, except in Selection
                // mode. Example: frozen height 30, page height 100, rows of 30 from row 2. Rows 2
                // and 3 reach 90 and row 4 reaches 120, so the first page ends at row 3 and the
                // next page starts at 60.
                if (r >= Adapter.GetFrozenRows() || scaleMode == GridScaleMode.Selection)
                {
                    double height = Adapter.GetRowRenderHeight(r);
                    thisTop += height;
                    if (thisTop > pageHeight)
                    {
                        rowBreaks.Add(r - 1);
                        thisTop = top + height;
                    }
                }
            }
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != (Adapter.RowsCount - 1))
            {
                rowBreaks.Add(printRange.Row2);
            }

            // get column breaks
            colBreaks.Clear();
            var thisLeft = left;
            for (int c = printRange.Column; c <= printRange.Column2 && pageCols; c++)
            {
                if (c >= Adapter.GetFrozenColumns() || scaleMode == GridScaleMode.Selection)
                {
                    var width = Adapter.LoadColumnInfo(c).RenderWidth;
                    thisLeft += width;
                    if (thisLeft > pageWidth)
                    {
                        colBreaks.Add(c - 1);
                        thisLeft = left + width;
                    }
                }
            }
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != (Adapter.ColumnsCount - 1))
            {
                colBreaks.Add(printRange.Column2);
            }
        }

        // Gets the zoom used for printing.
        protected double GetZoom(GridScaleMode scaleMode, Size pageSize)
        {
            // single-mode has no zoom
            switch (scaleMode)
            {
                // ActualSize and Selection print at zoom 1, and an empty page size also gives 1.
                case GridScaleMode.ActualSize:
                case GridScaleMode.Selection:
                    return 1;
            }

            // no page to scale against
            if (pageSize.IsEmpty)
            {
                return 1;
            }

            // calculate zoom required for printing sizes
            Size szReal = Adapter.GetDesiredExtentSize(new GridControlRange(0, 0, Adapter.RowsCount, Adapter.ColumnsCount));
            // SinglePage takes the larger of the width and height ratios of the full desired
            // extent to the page, so everything fits. Other modes use the width ratio only.
            // Neither goes below 1. Example: content of 1600x900 on an 800x600 page gives 2.
            double zoom = 1;
            if (scaleMode == GridScaleMode.SinglePage)
            {
                double z = Math.Max(szReal.Width / pageSize.Width, szReal.Height / pageSize.Height);
                if (z > 1)
                {
                    zoom = z;
                }
            }
            else
            {
                double z = szReal.Width / pageSize.Width;
                if (z > 1)
                {
                    zoom = z;
                }
            }

            // apply zoom and return new range
            return zoom;
        }

        /// <summary>
        /// Computes the zoom, then the breaks, then builds one element per page, up to maxPages.
        /// </summary>
        public List<FrameworkElement> GetPageImages(GridControlRange range, GridScaleMode scaleMode, Size contentSize, int maxPages)
        {
            double zoom = GetZoom(scaleMode, contentSize);
            List<int> rowBreaks = new List<int>();
            List<int> colBreaks = new List<int>();
            GetPageBreaks(range, scaleMode, contentSize, zoom, rowBreaks, colBreaks);
            return GetPageImages(range, contentSize, maxPages, zoom, rowBreaks, colBreaks);
        }

        /// <summary>
        /// Pages go row band by row band, each across all column bands, stopping once maxPages
        /// elements exist. The first band starts at the range start, and each later band starts
        /// just after the previous break. Example: row breaks 9 and 19 and column break 4 from
        /// (0,0) give pages for rows 0-9 and rows 10-19, both columns 0-4.
        /// </summary>
        internal List<FrameworkElement> GetPageImages(GridControlRange rng, Size contentSize, int maxPages, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            var pageHeight = contentSize.Height * zoom;
            var pageWidth = contentSize.Width * zoom;
            var rowFrozen = Adapter.GetFrozenRows();
            var colFrozen = Adapter.GetFrozenColumns();
            var pageList = new List<FrameworkElement>();
            for (int r = 0; r < rowBreaks.Count; r++)
            {
                for (int c = 0; c < colBreaks.Count && pageList.Count < maxPages; c++)
                {
                    int r1 = r == 0 ? rng.Row : rowBreaks[r - 1] + 1;
                    int r2 = rowBreaks[r];
                    int c1 = c == 0 ? rng.Column : colBreaks[c - 1] + 1;
                    int c2 = colBreaks[c];
                    var rngPage = new GridControlRange(r1, c1, r2 + 1 - r1, c2 + 1 - c1);
                    var image = GetPageImage(rngPage, pageWidth, pageHeight, zoom, rowFrozen, colFrozen);
                    pageList.Add(image);
                }
            }
            return pageList;
        }

        /// <summary>
        /// Builds a page from fresh read-only panels: the frozen rows over the page's columns and
        /// the page body. When frozen columns exist it adds the frozen corner and the frozen
        /// columns beside the page's rows. The panels go into a 2x2, or 2x1, layout inside a border
        /// that copies the control's background, foreground and font. The border is scaled by
        /// 1/zoom so the zoomed layout fits the real page size.
        /// </summary>
        internal FrameworkElement GetPageImage(GridControlRange range, double zoomPageWidth, double zoomPageHeight, double zoom, int frozenRowsCount, int frozenColumnsCount)
        {
            var ps = GetCellsPanelForPrinting();
            ps.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
            ps.DisplayRange = new GridControlRange(0, range.Column, frozenRowsCount, range.ColumnsCount);
            ps.UpdateLayout();
            ps.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
            ps.HorizontalAlignment = HorizontalAlignment.Left;
            ps.VerticalAlignment = VerticalAlignment.Top;

            GridControlPanel ptl = null;
            GridControlPanel pt = null;
            if (frozenColumnsCount > 0)
            {
                ptl = GetCellsPanelForPrinting();
                ptl.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
                ptl.DisplayRange = new GridControlRange(0, 0, frozenRowsCount, frozenColumnsCount);
                ptl.UpdateLayout();
                ptl.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
                ptl.HorizontalAlignment = HorizontalAlignment.Left;
                ptl.VerticalAlignment = VerticalAlignment.Top;
                pt = GetCellsPanelForPrinting();
                pt.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
                pt.DisplayRange = new GridControlRange(range.Row, 0, range.RowsCount, frozenColumnsCount);
                pt.UpdateLayout();
                pt.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
                pt.HorizontalAlignment = HorizontalAlignment.Left;
                pt.VerticalAlignment = VerticalAlignment.Top;
            }

            var pi = GetCellsPanelForPrinting();
            pi.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
            pi.DisplayRange = range;
            pi.UpdateLayout();
            pi.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
            pi.HorizontalAlignment = HorizontalAlignment.Left;
            pi.VerticalAlignment = VerticalAlignment.Top;

            // create grid to hold panels and display at actual size
            Microsoft.UI.Xaml.Controls.Grid grid = new Microsoft.UI.Xaml.Controls.Grid()
            {
                FlowDirection = FlowDirection
            };
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            if (frozenColumnsCount > 0)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                Microsoft.UI.Xaml.Controls.Grid.SetRow(ptl, 0);
                Microsoft.UI.Xaml.Controls.Grid.SetColumn(ptl, 0);
                Microsoft.UI.Xaml.Controls.Grid.SetRow(ps, 0);
                Microsoft.UI.Xaml.Controls.Grid.SetColumn(ps, 1);
                Microsoft.UI.Xaml.Controls.Grid.SetRow(pt, 1);
                Microsoft.UI.Xaml.Controls.Grid.SetRow(pi, 1);
                Microsoft.UI.Xaml.Controls.Grid.SetColumn(pt, 0);
                Microsoft.UI.Xaml.Controls.Grid.SetColumn(pi, 1);
                grid.AddChild(ptl);
                grid.AddChild(ps);
                grid.AddChild(pt);
                grid.AddChild(pi);
            }
            else
            {
                Microsoft.UI.Xaml.Controls.Grid.SetRow(ps, 0);
                Microsoft.UI.Xaml.Controls.Grid.SetRow(pi, 1);
                grid.AddChild(ps);
                grid.AddChild(pi);
            }
            C1.WinUI.Core.C1Border b = new C1.WinUI.Core.C1Border()
            {
                Content = grid,
            };
            b.Background = this.Background;
            b.Foreground = this.Foreground;
            b.FontFamily = this.FontFamily;
            b.FontSize = this.FontSize;
            b.FontStyle = this.FontStyle;
            b.FontWeight = this.FontWeight;
            b.FontStretch = this.FontStretch;
            b.HorizontalAlignment = HorizontalAlignment.Left;
            b.VerticalAlignment = VerticalAlignment.Top;
            b.RenderTransform = new ScaleTransform() { ScaleX = 1 / zoom, ScaleY = 1 / zoom };

            b.UpdateLayout();
            b.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
            return b;
        }

        /// <summary>
        /// Every printing panel is added to _createdCellsPanel and stays there, attached to this
        /// grid, until DisposePrintingCellsPanel refreshes and detaches it.
        /// </summary>
        private GridControlPanel GetCellsPanelForPrinting()
        {
            GridControlPanel ptl = new GridControlPanel(this) { FlowDirection = FlowDirection, SaveCellsDesiredSize = false, IsReadOnly = true, ApplySelection = false };
            _createdCellsPanel.Add(ptl);
            return ptl;
        }

        private readonly List<GridControlPanel> _createdCellsPanel = new List<GridControlPanel>();

        internal void DisposePrintingCellsPanel()
        {
            foreach (var ps in _createdCellsPanel)
            {
                ps.Refresh();
                ps.Grid = null;
            }
            _createdCellsPanel.Clear();
        }
        #endregion

        #region *** Initialization

        private bool IsUIInitialized { get; set; }

        public System.ComponentModel.ISite Site { get; set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Builds the model only; the visual parts are created when the template is applied.
        /// </summary>
        public C1GridControl()
        {
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1GridControl);
            InitializeModel();
        }

        /// <summary>
        /// A repeated template application first tears down the previous UI, and
        /// LicenseHelper.Validate runs only the first time. InitializeUI then picks up the new
        /// template parts.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                C1.Util.Licensing.LicenseHelper.Validate(typeof(C1GridControl), this);
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUI();
        }

        /// <summary>
        /// Tears down the UI if it exists and drops the handler and adapter references. It then
        /// marks the grid disposed, so later adapter notifications are ignored, and raises
        /// Disposed.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            FinalizeModel();
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Assigning Adapter and KeyboardHandler through their setters hooks change events and
        /// back-references. ZoomScale starts at 1, so members that divide by it work before the
        /// ScrollViewer reports a view.
        /// </summary>
        private void InitializeModel()
        {
            Adapter = new GridControlAdapter();
            KeyboardHandler = new GridControlKeyboardHandler();
            UpdateAnimation = new GridUpdateAnimation() { Duration = TimeSpan.FromMilliseconds(500), Easing = C1Easing.CircleOut };
            // Grid lines are one device pixel on Android and at least half a unit elsewhere.
            // Example: density 3 gives about 0.33 on Android and 0.5 elsewhere; density 1 gives 1
            // on both.
            GridLinesWidth = DeviceEx.RuntimePlatform == "Android" ? 1d / DeviceEx.ForContext(this).ScreenDensity : Math.Max(1d / DeviceEx.ForContext(this).ScreenDensity, 0.5);
            _actualCellStyle = new CachedValue<Style>(GetCellStyle);
            _actualSelectionStyle = new CachedValue<Style>(GetSelectionStyle);
            _actualCursorStyle = new CachedValue<Style>(GetCursorStyle);
            _editHandler = new GridControlEditHandler(this);
            _selectionHandler = new GridControlSelectionHandler(this);
            ZoomScale = 1;
            _isAutoScrolling = false;
            _focusedByTap = false;
            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;
        }

        private void FinalizeModel()
        {
            _editHandler = null;
            _selectionHandler = null;
            _keyboardHandler = null;
            _adapter = null;
            GotFocus -= OnGotFocus;
            LostFocus -= OnLostFocus;
            if (_editContext != null)
            {
                _editContext.TextUpdating -= OnInput;
            }
        }

        /// <summary>
        /// Looks up the template parts, creates the four panels, and turns off layout rounding on
        /// them and on the ScrollViewer. Panel backgrounds and scrollbar visibility bind one way to
        /// this control. The panels become the ScrollViewer's content and its top, top-left and
        /// left headers. The drag and tap helpers are then wired, and adorners, zoom mode and
        /// display ranges are set up.
        /// </summary>
        private void InitializeUI()
        {
            if (this.IsDesignTime())
            {
                LoadDesignTimeData();
            }

            ScrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;
            SelectionLayer = GetTemplateChild("SelectionLayer") as GridSelectionLayer;
            ManipulationLayer = GetTemplateChild("ManipulationLayer") as GridManipulationLayer;

            ContentPanel = new GridControlPanel(this);
            TopPanel = new GridControlPanel(this);
            TopLeftPanel = new GridControlPanel(this);
            LeftPanel = new GridControlPanel(this);
            ContentPanel.HorizontalAlignment = HorizontalAlignmentEx.Left;
            ContentPanel.VerticalAlignment = VerticalAlignmentEx.Top;

            ScrollViewer.UseLayoutRounding = false;
            ContentPanel.UseLayoutRounding = false;
            TopLeftPanel.UseLayoutRounding = false;
            TopPanel.UseLayoutRounding = false;
            LeftPanel.UseLayoutRounding = false;

            BindingEx.SetBinding(ContentPanel, Panel.BackgroundProperty, this, "Background", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(TopLeftPanel, Panel.BackgroundProperty, this, "Background", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(TopPanel, Panel.BackgroundProperty, this, "Background", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(LeftPanel, Panel.BackgroundProperty, this, "Background", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);

            ScrollViewer.Loaded += OnScrollViewerLoaded;
            ScrollViewer.SizeChanged += OnScrollViewerSizeChanged;
            // Matches the clamp in ChangeView, so zoom never goes below actual size.
            ScrollViewer.MinZoomFactor = 1;
            ScrollViewer.ViewChanging += OnScrollViewerViewChanging;
            ScrollViewer.ViewChanged += OnScrollViewerViewChanged;
            ScrollViewer.GettingFocus += OnScrollViewerGettingFocus;
            ScrollViewer.IsTabStop = true;
            ScrollViewer.DirectManipulationStarted += OnScrollViewerDirectManipulationStarted;
            ScrollViewer.DirectManipulationCompleted += OnScrollViewerDirectManipulationCompleted;
            BindingEx.SetBinding(ScrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, this, "VerticalScrollBarVisibility", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(ScrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, this, "HorizontalScrollBarVisibility", Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            ScrollViewer.Content = ContentPanel;
            ScrollViewer.TopHeader = TopPanel;
            ScrollViewer.TopLeftHeader = TopLeftPanel;
            ScrollViewer.LeftHeader = LeftPanel;

            dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, null, false, false, false, false, false);
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;

            tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.ManipulationStarted += OnManipulationStarted;
            tapHelper.ManipulationCompleted += OnManipulationCompleted;
            tapHelper.Tapped += OnTapped;
            tapHelper.DoubleTapped += OnDoubleTapped;
            tapHelper.Holding += OnHolding;

            CreateAdorners();
            UpdateZoomMode();
            UpdateBackground();
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Stops animations, unhooks the ScrollViewer and helper events, finalizes both helpers,
        /// and resets offsets and zoom. The panels stay until the next InitializeUI replaces them.
        /// </summary>
        private void FinalizeUI()
        {
            StopAnimations();
            if (ScrollViewer != null)
            {
                ScrollViewer.Loaded -= OnScrollViewerLoaded;
                ScrollViewer.SizeChanged -= OnScrollViewerSizeChanged;
                ScrollViewer.ViewChanging -= OnScrollViewerViewChanging;
                ScrollViewer.ViewChanged -= OnScrollViewerViewChanged;
                ScrollViewer.GettingFocus -= OnScrollViewerGettingFocus;
                ScrollViewer.DirectManipulationStarted -= OnScrollViewerDirectManipulationStarted;
                ScrollViewer.DirectManipulationCompleted -= OnScrollViewerDirectManipulationCompleted;
            }
            if (tapHelper != null)
            {
                tapHelper.Tapped -= OnTapped;
                tapHelper.DoubleTapped -= OnDoubleTapped;
                tapHelper.Holding -= OnHolding;
                tapHelper.ManipulationStarted -= OnManipulationStarted;
                tapHelper.ManipulationCompleted -= OnManipulationCompleted;
                tapHelper.FinalizeHelper();
                tapHelper = null;
            }
            if (dragHelper != null)
            {
                dragHelper.DragPreview -= OnDragPreview;
                dragHelper.DragStarted -= OnDragStarted;
                dragHelper.DragDelta -= OnDragDelta;
                dragHelper.DragCompleted -= OnDragCompleted;
                dragHelper.FinalizeHelper();
                dragHelper = null;
            }
            HorizontalOffset = VerticalOffset = 0;
            ZoomScale = 1;
        }

        #endregion
    }
}
