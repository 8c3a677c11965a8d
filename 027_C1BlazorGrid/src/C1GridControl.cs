/*
 * A Blazor grid component that lays its cells out in four panels inside a scroll viewer: a
 * scrollable content panel, plus top, left and top-left header panels that hold frozen rows and
 * columns, with an SVG overlay for adorners. A GridControlAdapter supplies counts, sizes, frozen
 * counts and merged ranges. The grid subscribes to the adapter's row and column change
 * notifications and, around each change, shifts or clears the cursor and selection and recomputes
 * the panels' display ranges. Scroll and size notifications from the scroll viewer pass through
 * UpdateViewport, which turns scaled offsets into per-panel viewports. Panel references exist only
 * after the first render, so most members tolerate their absence.
 */
using System;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Linq;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// The <see cref="C1GridControl"/> is a fast, highly flexible grid control that lets you display data in caption, row and column
    /// headers as a table on a two-dimensional canvas.
    /// </summary>
    /// <remarks>
    /// To use the grid, set its <see cref="C1GridControl.Adapter"/> property to an instance of <see cref="GridControlAdapter"/>.
    /// </remarks>
    [C1Control]
    public partial class C1GridControl : C1View
    {
        /// <summary>
        /// Shared default padding, created from the single value 8. CellPadding falls back to it
        /// when CellStyle or its Padding is null, and DEFAULT_CELL_STYLE is built from it.
        /// </summary>
        static internal C1Thickness DefaultCellPadding = ThicknessEx.Create(8);
        static internal readonly double DefaultIconSize = 14;

        private GridControlAdapter _adapter;
        private GridControlKeyboardHandler _keyboardHandler;
        private GridControlEditHandler _editHandler;
        private GridControlSelectionHandler _selectionHandler;
        /// <summary>
        /// Indices of the row and column under the pointer. Both start at -1, which lies outside
        /// any valid index.
        /// </summary>
        internal int HoveringRow = -1;
        internal int HoveringColumn = -1;
        /// <summary>
        /// Default value registered for CellStyleProperty. It sets only the padding, and as a
        /// static instance it is shared by every grid that keeps the default.
        /// </summary>
        private static C1Style DEFAULT_CELL_STYLE = new C1Style()
        {
            Padding = DefaultCellPadding,
        };
        /// <summary>
        /// Default value registered for SelectionStyleProperty. Its brushes are read from
        /// ThemeEx.ApplicationTheme once, during static initialization, not once per grid.
        /// </summary>
        private static C1Style DEFAULT_SELECTION_STYLE = new C1Style()
        {
            BackgroundColor = ThemeEx.ApplicationTheme.SelectionBackgroundBrush,
            Color = ThemeEx.ApplicationTheme.SelectionForegroundBrush
        };

        /// <summary>
        /// Fields marked C1DependencyProperty carry a default and, where given, the name of a
        /// method to run on change. The public wrappers further down read and write through
        /// registered DependencyProperty objects via GetValue and SetValue.
        /// </summary>
        [C1DependencyProperty]
        private bool _showMarquee = false;

        [C1DependencyProperty]
        private GridEnterAction _keyActionEnter = GridEnterAction.None;

        [C1DependencyProperty(OnChangedCallback = "UpdateGridLinesBrush")]
        private C1Color _gridLinesBrush = null;

        [C1DependencyProperty(OnChangedCallback = "UpdateFrozenLinesBrush")]
        private C1Color _frozenLinesBrush = null;

        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private C1Color _mouseOverBrush = null;

        [C1DependencyProperty(OnChangedCallback = "UpdateSelectionAdornersColors")]
        private C1Color _selectionAdornerBrush = null;

        [C1DependencyProperty(OnChangedCallback = "UpdateSelectionAdornersColors")]
        private C1Color _selectionAdornerBorderBrush = null;

        [C1DependencyProperty]
        private C1Color _editorBackground = null;

        [C1DependencyProperty]
        private C1Color _editorForeground = null;

        [C1DependencyProperty]
        private C1Style _editorStyle = null;

        [C1DependencyProperty]
        private C1Style _selectionAdornerStyle = null;

        [C1DependencyProperty]
        private C1Style _cursorStyle = null;

        /// <summary>
        /// Created in InitializeAsync and passed to script, which calls its JSInvokable methods to
        /// resize and move rows and columns.
        /// </summary>
        private GridBaseReference ComponentReference;
        /// <summary>
        /// The SVG overlay captured in BuildRenderTree and passed to script as the adorner layer.
        /// </summary>
        private ElementReference AdornerLayer;

        /// <summary>
        /// The scroll viewer and the four panels are captured by reference in BuildRenderTree and
        /// stay null until the first render. This is why most members check them for null before
        /// use.
        /// </summary>
        internal C1ScrollViewer ScrollViewer { get; set; }
        internal GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        internal GridControlPanel ContentPanel { get; set; }
        internal GridControlPanel TopPanel { get; set; }
        internal GridControlPanel TopLeftPanel { get; set; }
        internal GridControlPanel LeftPanel { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="GridControlAdapter"/> instance to use.
        /// </summary>
        [Parameter]
        public GridControlAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                // When the current adapter's Contains returns true for the new value, the setter
                // stops here and leaves the subscriptions and the Grid link unchanged.
                if (_adapter?.Contains(value) ?? false)
                {
                    return;
                }

                // The outgoing adapter's cells are repainted while it is still attached. Then its
                // four change handlers are removed and its Grid link is cleared, so its
                // notifications stop reaching this grid.
                if (_adapter != null)
                {
                    Refresh();
                    _adapter.RowsChanging -= OnAdapterRowsChanging;
                    _adapter.RowsChanged -= OnAdapterRowsChanged;
                    _adapter.ColumnsChanging -= OnAdapterColumnsChanging;
                    _adapter.ColumnsChanged -= OnAdapterColumnsChanged;
                    _adapter.Grid = null;
                }

                // Null is replaced by a fresh default adapter, so Adapter is never null after
                // assignment. The new adapter is linked and subscribed, and display ranges are
                // recomputed from its counts and frozen counts.
                _adapter = value ?? new GridControlAdapter();
                _adapter.Grid = this;
                _adapter.RowsChanging += OnAdapterRowsChanging;
                _adapter.RowsChanged += OnAdapterRowsChanged;
                _adapter.ColumnsChanging += OnAdapterColumnsChanging;
                _adapter.ColumnsChanged += OnAdapterColumnsChanged;

                UpdateDisplayRanges();
            }
        }

        [Parameter] public bool IsVirtualizationEnabled { get; set; } = true;

        internal GridControlKeyboardHandler KeyboardHandler
        {
            get
            {
                return _keyboardHandler;
            }
            // Uses the same handoff as Adapter: the old handler's Grid link is cleared, and null
            // is replaced by a new default handler.
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }

                _keyboardHandler = value ?? new GridControlKeyboardHandler();
                _keyboardHandler.Grid = this;
            }
        }

        /// <summary>
        /// The padding in effect for cells: CellStyle's padding, or DefaultCellPadding when the
        /// style or its padding is null.
        /// </summary>
        internal C1Thickness CellPadding
        {
            get
            {
                return CellStyle?.Padding ?? DefaultCellPadding;
            }
        }

        /// <summary>
        /// Raised after the viewport is scrolled to a new position.
        /// </summary>
        public event EventHandler ScrollPositionChanged;

        /// <summary>
        /// Called before the targeted cell enters edit mode.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
        }

        /// <summary>
        /// Called before an editor is displayed for a cell.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
        }

        /// <summary>
        /// Called before a cell exits edit mode, allowing the new value to be validated.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e)
        {
        }

        /// <summary>
        /// Called after the cell exits edit mode and the new value is committed to the data.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e)
        {
        }

        /// <summary>
        /// Called before starting resizing a column.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnResizingColumn(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// called before starting resizing a row.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnResizingRow(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Called when finishing changing the width for a column.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnResizedColumn(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Called when finishing changing the height for a row.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnResizedRow(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Called before the selection is changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnSelectionChanging(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Called when the selection is changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnSelectionChanged(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Raises the <see cref="ScrollPositionChanged"/> event after the viewport is scrolled to a new position.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnScrollPositionChanged(EventArgs e)
        {
            // Handlers receive a new EventArgs instance rather than the e passed in.
            ScrollPositionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Gets the range of cells that are in the view and are not frozen.
        /// </summary>
        public GridControlRange ViewRange
        {
            // Asks the adapter which content-panel cells fall inside Viewport. ContentPanel is
            // dereferenced directly, so this needs the panel captured by the first render.
            get
            {
                return Adapter.GetCellsInViewport(ContentPanel.DisplayRange, Viewport);
            }
        }

        /// <summary>
        /// Gets the viewport from which to show cells in the grid.
        /// </summary>
        public C1Rect Viewport
        {
            // Rebuilds the content viewport in unscaled units from the scaled scroll offsets,
            // subtracting the frozen block's extent from the visible size and clamping at zero.
            // Example: an 800-wide viewport at zoom 1, with 100 of frozen columns and a horizontal
            // offset of 250, gives left 250 and width 700. At zoom 2 the same pixels give left 125
            // and width 300. Before the scroll viewer exists, the sizes read as 0 and clamp to 0.
            get
            {
                C1Size extendTopLeft = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double viewportOffsetWidth = ViewportWidth / ZoomScale;
                double viewportWidth = Math.Max(0, viewportOffsetWidth - extendTopLeft.Width);
                double viewportOffsetHeight = ViewportHeight / ZoomScale;
                double viewportHeight = Math.Max(0, viewportOffsetHeight - extendTopLeft.Height);
                double viewportTop = VerticalOffset / ZoomScale;
                double viewportLeft = HorizontalOffset / ZoomScale;

                return new C1Rect(
                    viewportLeft,
                    viewportTop,
                    viewportWidth,
                    viewportHeight
                );
            }
        }

        /// <summary>
        /// Gets or sets the scroll position.
        /// </summary>
        public C1Point ScrollPosition
        {
            // The position is reported in scaled scroll-viewer pixels. Setting it starts
            // ChangeView and does not wait for the scroll to complete.
            get
            {
                return new C1Point(HorizontalOffset, VerticalOffset);
            }
            set
            {
                ChangeView(value.X, value.Y);
            }
        }

        /// <summary>
        /// Visible size of the scroll viewer in pixels, or 0 before the scroll viewer has been
        /// captured.
        /// </summary>
        internal double ViewportWidth
        {
            get
            {
                return ScrollViewer?.ViewportWidth ?? 0;
            }
        }

        internal double ViewportHeight
        {
            get
            {
                return ScrollViewer?.ViewportHeight ?? 0;
            }
        }

        /// <summary>
        /// Offsets last stored by UpdateViewport, in scaled pixels; dividing by ZoomScale gives
        /// adapter units. ZoomScale is 1 after construction and after every ViewportChanged
        /// notification.
        /// </summary>
        internal double HorizontalOffset { get; set; }

        internal double VerticalOffset { get; set; }

        internal double ZoomScale { get; private set; }

        /// <summary>
        /// Scaled distance from the grid's start to the first non-frozen column: the adapter's
        /// offset at the column just past the frozen block, times ZoomScale. Example: one frozen
        /// column 60 wide at zoom 1 gives 60. TopLeftPanel must already be captured.
        /// </summary>
        internal double ScrollingLeft
        {
            get
            {
                return Adapter.GetColumnOffset(TopLeftPanel.DisplayRange.Column + TopLeftPanel.DisplayRange.ColumnsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// Row counterpart of ScrollingLeft, using the offset of the row just past the frozen rows.
        /// </summary>
        internal double ScrollingTop
        {
            get
            {
                return Adapter.GetRowOffset(TopLeftPanel.DisplayRange.Row + TopLeftPanel.DisplayRange.RowsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// Full scaled width: the adapter's offset at index ColumnsCount, one past the last column,
        /// times ZoomScale.
        /// </summary>
        internal double ExtentWidth
        {
            get
            {
                return Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
            }
        }

        internal double ExtentHeight
        {
            get
            {
                return Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// Can be negative when the content is smaller than the viewport. Example: an extent of 600
        /// in a viewport of 800 gives -200, and no clamping is applied here.
        /// </summary>
        internal double ScrollableWidth
        {
            get
            {
                return ExtentWidth - ViewportWidth;
            }
        }

        internal double ScrollableHeight
        {
            get
            {
                return ExtentHeight - ViewportHeight;
            }
        }

        /// <summary>
        /// Scrolls the content of the <see cref="C1GridControl"/> to the specified horizontal and vertical offset.
        /// </summary>
        /// <param name="horizontalOffset">The offset value to scroll to horizontally.</param>
        /// <param name="verticalOffset">The offset value to scroll to vertically.</param>
        public void ChangeView(double? horizontalOffset, double? verticalOffset)
        {
            // The task is discarded so this can be called from synchronous code; callers that must
            // wait use ChangeViewAsync. A null offset for either axis is forwarded as it is.
            _ = ChangeViewAsync(horizontalOffset, verticalOffset);
        }

        /// <summary>
        /// Asynchronously scrolls the content of the <see cref="C1GridControl"/> to the specified horizontal and vertical offset.
        /// </summary>
        /// <param name="horizontalOffset">The offset value to scroll to horizontally.</param>
        /// <param name="verticalOffset">The offset value to scroll to vertically.</param>
        /// <returns>A task that can be awaited to ensure that the scrolling has been finished.</returns>
        public async Task ChangeViewAsync(double? horizontalOffset, double? verticalOffset)
        {
            // Before the first render there is no scroll viewer, and the call completes without
            // scrolling.
            if (ScrollViewer != null)
            {
                await ScrollViewer.ChangeViewAsync(horizontalOffset, verticalOffset);
            }
        }

        /// <summary>
        /// A size change keeps the stored offsets and zoom, recomputes every panel viewport, and
        /// then lets the manipulation layer recompute its own viewport.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, C1ScrollViewerSizeChangedEventArgs e)
        {
            UpdateViewport();
            ManipulationLayer?.InvalidateViewport();
        }

        /// <summary>
        /// Scroll notifications take their offsets from the scroll viewer and always reset the zoom
        /// to 1.
        /// </summary>
        private void OnScrollViewerViewChanged(object sender, EventArgs e)
        {
            UpdateViewport(ScrollViewer.HorizontalOffset, ScrollViewer.VerticalOffset, 1);
        }

        private void UpdateViewport()
        {
            UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Stores the offsets and zoom, then gives each panel a viewport in unscaled units. The
        /// content panel scrolls on both axes with the frozen extent removed. The top header
        /// scrolls only horizontally and the left header only vertically, each keeping the full
        /// size on its other axis. The top-left panel sits at the origin at full size. Example:
        /// 800×600 at zoom 1, frozen extent 100×40, offsets (250,300) give content
        /// (250,300,700,560), top (250,0,700,600), left (0,300,800,560) and top-left (0,0,800,600).
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomScale = zoomScale;

            if (ScrollViewer != null)
            {
                C1Size extendAll = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double viewportOffsetWidth = ViewportWidth / zoomScale;
                double viewportWidth = Math.Max(0, viewportOffsetWidth - extendAll.Width);
                double viewportOffsetHeight = ViewportHeight / zoomScale;
                double viewportHeight = Math.Max(0, viewportOffsetHeight - extendAll.Height);

                double viewportTop = verticalOffset / zoomScale;
                double viewportLeft = horizontalOffset / zoomScale;

                if (ContentPanel != null)
                {
                    C1Rect viewport = new C1Rect(
                        viewportLeft,
                        viewportTop,
                        viewportWidth,
                        viewportHeight
                    );

                    ContentPanel.Viewport = AugmentViewport(viewport);
                }
                if (TopLeftPanel != null)
                {
                    C1Rect viewport = new C1Rect(
                        0,
                        0,
                        viewportOffsetWidth,
                        viewportOffsetHeight
                    );

                    TopLeftPanel.Viewport = AugmentViewport(viewport);
                }
                if (TopPanel != null)
                {
                    C1Rect viewport = new C1Rect(
                        viewportLeft,
                        0,
                        viewportWidth,
                        viewportOffsetHeight
                    );

                    TopPanel.Viewport = AugmentViewport(viewport);
                }
                if (LeftPanel != null)
                {
                    C1Rect viewport = new C1Rect(
                        0,
                        viewportTop,
                        viewportOffsetWidth,
                        viewportHeight
                    );

                    LeftPanel.Viewport = AugmentViewport(viewport);
                }
            }

            // ScrollPositionChanged is raised even when no scroll viewer exists and no panel was
            // updated.
            OnScrollPositionChanged(new EventArgs());
        }

        /// <summary>
        /// Viewports are widened by _viewportGap only when the scroll viewer reports IsInServer.
        /// Otherwise the exact viewport is used.
        /// </summary>
        private C1Rect AugmentViewport(C1Rect viewport)
        {
            if (!ScrollViewer.IsInServer)
            {
                return viewport;
            }

            return AugmentViewport(viewport, _viewportGap, _viewportGap);
        }

        /// <summary>
        /// Extra width and height, in unscaled units, added around server-side viewports. Half of
        /// it is placed before the visible area and the rest after it.
        /// </summary>
        static double _viewportGap = 200;

        /// <summary>
        /// Grows the rectangle by the given amounts while keeping its origin non-negative. Example:
        /// (250,40,700,500) with 200 and 200 gives (150,0,900,700). The left edge moves by 100, the
        /// top edge is clamped at 0, and the full 200 is still added to both sizes. A clamped side
        /// therefore leaves a larger margin after the visible area.
        /// </summary>
        private static C1Rect AugmentViewport(C1Rect viewport, double augmentWidth, double augmentHeight)
        {
            double x = Math.Max(0, viewport.Left - augmentWidth / 2);
            double y = Math.Max(0, viewport.Top - augmentHeight / 2);
            double width = viewport.Width + augmentWidth;
            double height = viewport.Height + augmentHeight;

            return new C1Rect(x, y, width, height);
        }

        /// <summary>
        /// Splits the grid at the frozen counts, each clamped to the adapter's counts, into four
        /// ranges given as (row, column, rows, columns). Example: 100 rows, 10 columns, 2 frozen
        /// rows and 1 frozen column give content (2,1,98,9), top-left (0,0,2,1), top (0,1,2,9) and
        /// left (2,0,98,1). With 5 frozen rows but only 3 rows, the frozen count becomes 3 and the
        /// content and left panels get 0 rows. Panels not yet captured are skipped, and the outer
        /// borders are refreshed afterwards.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            int frozenRow1 = 0;
            int frozenColumn1 = 0;
            int frozenRow2 = Math.Min(Adapter.GetFrozenRows(), Adapter.RowsCount);
            int frozenColumn2 = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);

            if (ContentPanel != null)
            {
                ContentPanel.DisplayRange = new GridControlRange(frozenRow2, frozenColumn2, Adapter.RowsCount - frozenRow2, Adapter.ColumnsCount - frozenColumn2);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.DisplayRange = new GridControlRange(frozenRow1, frozenColumn1, frozenRow2 - frozenRow1, frozenColumn2 - frozenColumn1);
            }
            if (TopPanel != null)
            {
                TopPanel.DisplayRange = new GridControlRange(frozenRow1, frozenColumn2, frozenRow2 - frozenRow1, Adapter.ColumnsCount - frozenColumn2);
            }
            if (LeftPanel != null)
            {
                LeftPanel.DisplayRange = new GridControlRange(frozenRow2, frozenColumn1, Adapter.RowsCount - frozenRow2, frozenColumn2 - frozenColumn1);
            }

            UpdatePanelsOuterBorders();
        }

        /// <summary>
        /// Borders depend on whether frozen rows or columns exist. The first entry of the content
        /// and top panels is 1 only when there are frozen columns. The second entry of the content
        /// and left panels is 1 only when there are frozen rows. The top-left panel's values are
        /// fixed.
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
        /// Scrolls vertically by a page-sized step when the row changes. In unscaled units, the new
        /// top is the current top, plus the adapter's offset from the row before oldRow to newRow,
        /// minus newRow's height; the result is then rescaled. The horizontal offset is kept.
        /// Example at zoom 1: top 300, offset 400 and height 40 give 660. Equal rows, or no scroll
        /// viewer, do nothing.
        /// </summary>
        internal void ScrollAPage(int oldRow, int newRow, bool disableAnimation = false)
        {
            if (ScrollViewer != null && oldRow != newRow)
            {
                double scale = ZoomScale;
                double left = HorizontalOffset / scale;
                double top = VerticalOffset / scale;
                double offset = Adapter.GetRowOffset(oldRow - 1, newRow);
                double height = Adapter.GetRowRenderHeight(newRow);

                top = top + offset - height;
                top *= scale;

                ChangeView(left, top);
            }
        }

        /// <summary>
        /// Scrolls the content to show a range. If necessary, the content is scrolled so that the range is fully visible.
        /// </summary>
        /// <param name="range">The range to scroll into view.</param>
        /// <param name="padding">The padding from the area to scroll into view to the edge of the viewport.</param>
        /// <param name="disableAnimation">Whether to disable animation.</param>
        public void ScrollIntoView(GridControlRange range, double padding = 8, bool disableAnimation = false)
        {
            // Works in unscaled units and moves only the axes on which the range starts at or
            // after the first scrollable row or column. The other axis stays null when passed to
            // ChangeView. maxLeft and maxTop are the visible content size once the frozen extent
            // is removed.
            if (ScrollViewer != null)
            {
                double scale = ZoomScale;
                double left = HorizontalOffset / scale;
                double top = VerticalOffset / scale;
                var extendAll = Adapter.GetExtentSize(TopLeftPanel.DisplayRange);
                double maxLeft = ViewportWidth / scale - extendAll.Width;
                double maxTop = ViewportHeight / scale - extendAll.Height;
                double? left1 = null;
                double? top1 = null;

                // Bounds for MathEx.Between are measured from the first scrollable column. One is
                // where the padded range's far edge meets the viewport's far edge, the other where
                // its near edge meets the near edge, and the current left is the third value.
                // Example: a range at 500 that is 100 wide, padding 8 and 700 visible give
                // offsetLeft 492, width 116 and bounds -92 and 492.
                if (range.Column >= ContentPanel.DisplayRange.Column)
                {
                    var offsetLeft = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
                    var width = range.Columns.Sum(col => Adapter.GetColumnRenderWidth(col));

                    offsetLeft -= padding;
                    width += padding * 2;

                    left1 = MathEx.Between(offsetLeft + width - maxLeft, offsetLeft, left, true);
                    left1 *= scale;
                }
                // The same computation on rows, using row heights and maxTop.
                if (range.Row >= ContentPanel.DisplayRange.Row)
                {
                    var offsetTop = Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
                    var height = range.Rows.Sum(row => Adapter.GetRowRenderHeight(row));

                    offsetTop -= padding;
                    height += padding * 2;

                    top1 = MathEx.Between(offsetTop + height - maxTop, offsetTop, top, true);
                    top1 *= scale;
                }

                ChangeView(left1, top1);
            }
        }


        /// <summary>
        /// Refresh the grid content.
        /// </summary>
        /// <param name="range">The range to refresh. If not specified, the full range is refreshed.</param>
        public void Refresh(GridControlRange range = null)
        {
            // Null means the whole grid. Each captured panel repaints only its own part of the
            // range and is skipped when that intersection is null. The manipulation layer receives
            // the whole requested range.
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange range1 = range.Intersection(ContentPanel.DisplayRange);
                if (range1 != null)
                {
                    ContentPanel.Refresh(range1);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange range1 = range.Intersection(TopLeftPanel.DisplayRange);
                if (range1 != null)
                {
                    TopLeftPanel.Refresh(range1);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange range1 = range.Intersection(TopPanel.DisplayRange);
                if (range1 != null)
                {
                    TopPanel.Refresh(range1);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange range1 = range.Intersection(LeftPanel.DisplayRange);
                if (range1 != null)
                {
                    LeftPanel.Refresh(range1);
                }
            }
            if (ManipulationLayer != null)
            {
                ManipulationLayer.Refresh(range);
            }
        }

        /// <summary>
        /// Selection changes are redrawn by a plain Refresh of the affected range.
        /// </summary>
        internal void UpdateSelection(GridControlRange range)
        {
            Refresh(range);
        }

        /// <summary>
        /// Re-measures only the panels whose display range overlaps the changed columns; count
        /// defaults to one column. The selection and manipulation layers are always invalidated and
        /// the freezing lines repositioned, and the viewport is recomputed with the stored offsets.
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
            // The selection layer is redrawn only when the change starts at or above the
            // selection's last row; rows below it cannot shift it.
            if (SelectionLayer != null && Selection != null && startingIndex <= Selection.Row2)
            {
                SelectionLayer.InvalidateLayer();
            }

            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            UpdateViewport();
        }

        /// <summary>
        /// Gets the curently selected range.
        /// </summary>
        public GridControlRange Selection
        {
            // Selection state lives in the selection handler. The setter calls its Select
            // directly, with no scrolling and no change to the adorners.
            get
            {
                return _selectionHandler.Selection;
            }
            set
            {
                _selectionHandler.Select(value);
            }
        }

        /// <summary>
        /// Selects all cells.
        /// </summary>
        public void SelectAll()
        {
            // Skipped when nothing is navigable. Otherwise the adapter's whole navigable range is
            // selected without scrolling.
            if (!Adapter.NavigableRange.IsEmpty)
            {
                Select(Adapter.NavigableRange, false);
            }
        }

        /// <summary>
        /// Gets the selected state of the specified range.
        /// </summary>
        /// <param name="range">The range to get the selected state for.</param>
        /// <returns>The selected state which can be all, partial or none.</returns>
        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            return _selectionHandler.GetSelectedState(range);
        }

        /// <summary>
        /// Selects the specified range.
        /// </summary>
        /// <param name="range">The range to select.</param>
        /// <param name="scrollIntoView">Whether to scroll the range into view.</param>
        /// <param name="hideSelectionAdorners">Whether to hide the selection adorners.</param>
        public void Select(GridControlRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            // Scrolling happens first, then adorners and the selection menu are hidden, and only
            // then does the handler apply the range.
            if (scrollIntoView)
            {
                ScrollIntoView(range);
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
        /// Hook for derived classes that does nothing here. It is called when adorners are hidden
        /// and after row or column resets.
        /// </summary>
        internal virtual void ShowGridSelectionMenu(bool visible)
        {
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            LicenseManager.Validate();
        }

        /// <summary>
        /// Renders a relatively positioned div that holds the scroll viewer and an SVG overlay,
        /// followed by a RenderSynchronizer. The scroll viewer receives the content panel as
        /// ChildContent and the three header panels as TopHeader, LeftHeader and TopLeftHeader.
        /// Header panels get RenderModel true and the content panel false. Sequence numbers are
        /// fixed literals, as Blazor's diffing requires.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(2, "style", new C1Style(Style)
            {
                Position = C1StylePosition.Relative
            });

            builder.OpenComponent<C1ScrollViewer>(10);
            builder.AddAttribute(11, "Class", Class);
            builder.AddAttribute(12, "Style", new C1Style()
            {
                MaxHeight = C1StyleLength.Inherit,
                Height = C1StyleLength.Inherit,
                ["border-radius"] = "inherit"
            });
            // Size and viewport callbacks feed UpdateViewport, and key and input events are routed
            // to the adapter.
            builder.AddAttribute(13, "SizeChanged", (Action<C1ScrollViewerSizeChangedEventArgs>)(e => OnScrollViewerSizeChanged(this, e)));
            builder.AddAttribute(14, nameof(HorizontalScrollBarVisibility), HorizontalScrollBarVisibility);
            builder.AddAttribute(15, nameof(VerticalScrollBarVisibility), VerticalScrollBarVisibility);

            builder.AddAttribute(17, "ViewportChanged", (Action<C1ScrollViewerViewChangedEventArgs>)(e => OnScrollViewerViewChanged(this, e)));
            builder.AddAttribute(18, "KeyDown", (Action<KeyboardEventArgs>)OnKeyDown);
            builder.AddAttribute(19, "Input", (Action<ChangeEventArgs>)OnInput);

            // Each panel's reference capture stores the panel and points its Grid back to this
            // control, so panels learn their owner during the first render.
            builder.AddAttribute(20, nameof(C1ScrollViewer.ChildContent),
                (RenderFragment)(b =>
                {
                    b.OpenComponent<GridControlPanel>(21);
                    b.AddAttribute(22, "RenderModel", false);
                    b.AddAttribute(23, "OuterBorders", ThicknessEx.Create(1, 1, 0, 0));
                    b.AddComponentReferenceCapture(24, c =>
                    {
                        ContentPanel = c as GridControlPanel;
                        ContentPanel.Grid = this;
                    });
                    b.CloseComponent();
                }));

            builder.AddAttribute(30, "TopHeader", (RenderFragment)(b =>
            {
                b.OpenComponent<GridControlPanel>(31);
                b.AddAttribute(32, "RenderModel", true);
                b.AddAttribute(33, "OuterBorders", ThicknessEx.Create(1, 0, 0, 1));
                b.AddComponentReferenceCapture(34, c =>
                {
                    TopPanel = c as GridControlPanel;
                    TopPanel.Grid = this;
                });
                b.CloseComponent();
            }));

            builder.AddAttribute(40, "LeftHeader", (RenderFragment)(b =>
            {
                b.OpenComponent<GridControlPanel>(41);
                b.AddAttribute(42, "RenderModel", true);
                b.AddAttribute(43, "OuterBorders", ThicknessEx.Create(0, 1, 1, 0));
                b.AddComponentReferenceCapture(44, c =>
                {
                    LeftPanel = c as GridControlPanel;
                    LeftPanel.Grid = this;
                });
                b.CloseComponent();
            }));

            builder.AddAttribute(50, "TopLeftHeader", (RenderFragment)(b =>
            {
                b.OpenComponent<GridControlPanel>(51);
                b.AddAttribute(52, "RenderModel", true);
                b.AddAttribute(53, "OuterBorders", ThicknessEx.Create(0, 0, 1, 1));
                b.AddComponentReferenceCapture(54, c =>
                {
                    TopLeftPanel = c as GridControlPanel;
                    TopLeftPanel.Grid = this;
                });
                b.CloseComponent();
            }));

            builder.AddComponentReferenceCapture(60, c =>
            {
                ScrollViewer = c as C1ScrollViewer;
            });

            builder.CloseComponent();

            // The zero-size SVG is stretched over the grid by its style, ignores pointer events
            // and sits at z-index 4. Its reference becomes AdornerLayer for script.
            builder.OpenElement(70, "svg");
            builder.AddAttribute(71, "width", "0");
            builder.AddAttribute(72, "height", "0");
            builder.AddAttribute(73, "style", new C1Style()
            {
                Position = C1StylePosition.Absolute,
                Top = 0d,
                Color = ColorEx.Black,
                ["pointer-events"] = "none",
                ZIndex = 4,
                Width = C1StyleLength.FitParent,
                Height = C1StyleLength.FitParent,
            });
            builder.AddElementReferenceCapture(76, e => AdornerLayer = e);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenComponent<RenderSynchronizer>(80);
            builder.CloseComponent();
        }

        /// <summary>
        /// Recomputes display ranges now that the panels exist. It then initializes the script side
        /// with the scrollable element, the adorner layer and a DotNetObjectReference to a new
        /// GridBaseReference. ScrollViewer is dereferenced, so this must run after the first render
        /// has captured it.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            UpdateDisplayRanges();

            ComponentReference = new GridBaseReference(this);
            await Js.InvokeAsync<object>("C1.Grid.initInstanceGridBase", ScrollViewer.ScrollableReference, AdornerLayer, DotNetObjectReference.Create(ComponentReference));
        }

        private void OnScrollViewerSizeChanged(C1ScrollViewerSizeChangedEventArgs e)
        {
            OnScrollViewerSizeChanged(ScrollViewer, e);
        }

        /// <summary>
        /// Wraps the mouse event as a tap, counted as a right click when the button is 2 or the
        /// event type is contextmenu. The adapter handles the tap first.
        /// </summary>
        internal void OnCellTapped(GridControlRange range, MouseEventArgs originalArgs)
        {
            GridControlTapEventArgs args = new GridControlTapEventArgs(true, range,
                new C1TappedEventArgs(
                    originalArgs,
                    originalArgs.Button == 2 || originalArgs.Type == "contextmenu",
                    true,
                    false // not available in mouse event
                )
            );

            Adapter.OnCellTapped(args);

            // make the grid to have focus, unless an editor is shown
            if (EditorRange == null)
            {
                Focus();
            }
        }

        /// <summary>
        /// Double taps are never flagged as right clicks.
        /// </summary>
        internal void OnCellDoubleTapped(GridControlRange range, MouseEventArgs originalArgs)
        {
            GridControlTapEventArgs args = new GridControlTapEventArgs(true, range,
                new C1TappedEventArgs(
                    originalArgs,
                    false,
                    true,
                    false // not available in mouse event
                )
            );

            Adapter.OnCellDoubleTapped(args);
        }

        #region user configurable styles
        /// <summary>
        /// Effective styles built lazily by their Get methods and rebuilt after Invalidate.
        /// </summary>
        private CachedValue<C1Style> _actualCellStyle;
        private CachedValue<C1Style> _actualSelectionStyle;
        private CachedValue<C1Style> _actualCursorStyle;

        /// <summary>
        /// Gets the actual style applied on normal cells, which is a combination of <see cref="CellStyle"/> and default values.
        /// </summary>
        public C1Style ActualCellStyle => _actualCellStyle.Value;

        /// <summary>
        /// Gets the actual style applied on selected cells, which is a combination of <see cref="SelectionStyle"/> and default values.
        /// </summary>
        public C1Style ActualSelectionStyle => _actualSelectionStyle.Value;

        /// <summary>
        /// Gets the actual style applied on the <see cref="CursorRange"/> cells, which is a combination of <see cref="CursorStyle"/> and default values.
        /// </summary>
        public C1Style ActualCursorStyle => _actualCursorStyle.Value;

        /// <summary>
        /// Called when the <see cref="ActualCellStyle"/> is empty and needs to be created.
        /// Derived classes can override this method to return their own default style if the <see cref="CellStyle"/> is empty.
        /// </summary>
        protected virtual C1Style GetCellStyle()
        {
            // The cache is built from CellStyle unchanged unless a derived class overrides this
            // method.
            return CellStyle;
        }

        /// <summary>
        /// Called when the <see cref="ActualSelectionStyle"/> is empty and needs to be created.
        /// Derived classes can override this method to return their own default style if the <see cref="SelectionStyle"/> is empty.
        /// </summary>
        protected virtual C1Style GetSelectionStyle()
        {
            return SelectionStyle;
        }

        /// <summary>
        /// Called when the <see cref="ActualCursorStyle"/> is empty and needs to be created.
        /// Derived classes can override this method to return their own default style if the <see cref="CursorStyle"/> is empty.
        /// </summary>
        protected virtual C1Style GetCursorStyle()
        {
            return CursorStyle;
        }

        /// <summary>
        /// Invalidates the <see cref="ActualCellStyle"/>.
        /// </summary>
        protected void InvalidateCellStyle()
        {
            // Invalidating alone does not repaint; OnCellStyleChanged pairs it with Refresh.
            _actualCellStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates the <see cref="ActualSelectionStyle"/>.
        /// </summary>
        protected void InvalidateSelectionStyle()
        {
            _actualSelectionStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates the <see cref="ActualCursorStyle"/>.
        /// </summary>
        protected void InvalidateCursorStyle()
        {
            _actualCursorStyle.Invalidate();
        }

        /// <summary>
        /// A style change drops the cached value and repaints the full grid.
        /// </summary>
        private void OnCellStyleChanged()
        {
            _actualCellStyle.Invalidate();
            Refresh();
        }

        /// <summary>
        /// A selection style change also drops the cached cursor style.
        /// </summary>
        private void OnSelectionStyleChanged()
        {
            _actualSelectionStyle.Invalidate();
            _actualCursorStyle.Invalidate();
            Refresh();
        }

        private void OnCursorStyleChanged()
        {
            _actualCursorStyle.Invalidate();
            Refresh();
        }

        #endregion

        #region member implementation
        /// <summary>
        /// Before-change dispatcher for adapter row notifications, ignored once disposed. Dimension
        /// changes have no before-step here, so they do nothing.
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
        /// After-change dispatcher. Dimension changes re-measure through OnRowHeightChanged at the
        /// new starting index, with the default count of one.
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
        /// Column counterpart of the row before-change dispatcher, mapping each action to its
        /// column method.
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
        /// Column after-change dispatcher. Dimension changes re-measure through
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

        private void BeforeAddingRows(int startingIndex, int count, bool isAnimated)
        {
        }

        /// <summary>
        /// Recomputes display ranges and freezing lines, then shifts the cursor and selection for
        /// rows inserted at startingIndex. A cursor at or below the insertion moves down by count
        /// and is rebuilt as a single cell. Example with selection rows 4–7: inserting 3 at 2 gives
        /// rows 7–10, inserting 3 at 6 gives rows 4–10, and inserting at 9 leaves it unchanged.
        /// </summary>
        private void AfterAddingRows(int startingIndex, int count)
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (_cursorRange != null && CursorRange.Row >= startingIndex)
            {
                MoveCursor(new GridControlRange(_cursorRange.Row + count, _cursorRange.Column));
            }

            if (Selection != null && startingIndex <= Selection.Row2)
            {
                // An insertion at or above the first row moves the range and keeps its height. One
                // strictly inside it keeps the start and adds count to the height.
                int row = Selection.Row + (startingIndex <= Selection.Row ? count : 0);
                int rowsCount = Selection.RowsCount + (startingIndex <= Selection.Row ? 0 : count);

                _selectionHandler.MoveSelection(new GridControlRange(row, Selection.Column, rowsCount, Selection.ColumnsCount), false);
            }
        }

        private void BeforeAddingColumns(int startingIndex, int count, bool isAnimated)
        {
        }

        /// <summary>
        /// Column mirror of AfterAddingRows: a cursor at or right of the insertion shifts right by
        /// count, and the selection either shifts right or widens. Example: selection columns 2–3
        /// with 2 columns inserted at 3 becomes columns 2–5.
        /// </summary>
        private void AfterAddingColumns(int startingIndex, int count)
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (_cursorRange != null && CursorRange.Column >= startingIndex)
            {
                MoveCursor(new GridControlRange(_cursorRange.Row, CursorRange.Column + count));
            }

            if (Selection != null && startingIndex <= Selection.Column2)
            {
                int column = Selection.Column + (startingIndex <= Selection.Column ? count : 0);
                int columnsCount = Selection.ColumnsCount + (startingIndex <= Selection.Column ? 0 : count);

                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row, column, Selection.RowsCount, columnsCount), false);
            }
        }

        /// <summary>
        /// Repaints the full grid while the rows still sit at their old positions.
        /// </summary>
        private void BeforeMovingRows(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            Refresh();
        }

        /// <summary>
        /// Repositions freezing lines, then adjusts the cursor for count rows moved from oldIndex
        /// to newIndex. A cursor inside the moved block travels by newIndex − oldIndex. A cursor
        /// elsewhere, from the lower index up to the higher index plus count, shifts by count
        /// toward oldIndex. Example, moving 2 rows from 3 to 7: cursor 4 goes to 8 and cursor 6
        /// goes to 4.
        /// </summary>
        private void AfterMovingRows(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (_cursorRange != null)
            {
                if (_cursorRange.Row >= oldIndex && _cursorRange.Row < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(_cursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else if (_cursorRange.Row >= Math.Min(oldIndex, newIndex) && _cursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(_cursorRange.Row + count * Math.Sign(oldIndex - newIndex), CursorRange.Column));
                }
            }

            // The selection is adjusted case by case and dropped if its row count reaches zero or
            // less; a selection that exactly matches the block follows it to newIndex. Example
            // with selection rows 5–8: moving 2 rows from 1 to 6 gives rows 3–8, moving 2 from 6
            // to 10 gives rows 5–6, and moving 2 from 10 to 3 gives rows 7–10.
            if (Selection != null)
            {
                int row = Selection.Row;
                int rowsCount = Selection.RowsCount;

                if (row == oldIndex && rowsCount == count)
                {
                    row = newIndex;
                }
                else if (newIndex > oldIndex)
                {
                    // Moves toward higher indices. A block from wholly above the selection that
                    // lands at or past its first row pulls the start up by count, and also widens
                    // it when the landing point falls within the shifted selection. A block
                    // starting inside the selection that lands at or past its end shrinks it by
                    // count.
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
                    else if (oldIndex < row + rowsCount)
                    {
                        if (newIndex >= row + rowsCount)
                        {
                            rowsCount -= count;
                        }
                    }
                }
                else
                {
                    // Moves toward lower indices. A block from below that lands before the
                    // selection's end pushes it down when it lands at or above the first row, and
                    // otherwise widens it. A block overlapping the selection and moved above it
                    // shifts the start down and shrinks the count.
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
                    else
                    {
                        if (oldIndex + count > row)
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

                _selectionHandler.MoveSelection(rowsCount > 0 ? new GridControlRange(row, Selection.Column, rowsCount, Selection.ColumnsCount) : null, false);
            }
        }

        /// <summary>
        /// Repaints the full grid while the columns still sit at their old positions.
        /// </summary>
        private void BeforeMovingColumns(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            Refresh();
        }

        /// <summary>
        /// Column mirror of AfterMovingRows, applying the same cursor and selection cases to column
        /// indices. Example: selection columns 2–4, with 1 column moved from 0 to 3, becomes
        /// columns 1–4.
        /// </summary>
        private void AfterMovingColumns(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (_cursorRange != null)
            {
                if (_cursorRange.Column >= oldIndex && _cursorRange.Column < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(_cursorRange.Row, _cursorRange.Column + (newIndex - oldIndex)));
                }
                else if (_cursorRange.Column >= Math.Min(oldIndex, newIndex) && _cursorRange.Column < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(_cursorRange.Row, _cursorRange.Column + count * Math.Sign(oldIndex - newIndex)));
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
                else if (newIndex > oldIndex)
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
                    else if (oldIndex < column + columnsCount)
                    {
                        if (newIndex >= column + columnsCount)
                        {
                            columnsCount -= count;
                        }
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
                    else
                    {
                        if (oldIndex + count > column)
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

                _selectionHandler.MoveSelection(columnsCount > 0 ? new GridControlRange(Selection.Row, column, Selection.RowsCount, columnsCount) : null, false);
            }
        }

        /// <summary>
        /// Repaints the full grid before the rows disappear.
        /// </summary>
        private void BeforeRemovingRows(int startingIndex, int count, bool isAnimated)
        {
            Refresh();
        }

        /// <summary>
        /// For count rows removed at startingIndex, a cursor below the block moves up by count and
        /// a cursor inside it is cleared. The selection follows the same rule against its first row
        /// when removal begins at or before its last row. Example, removing 2 rows at 3: cursor 7
        /// becomes 5 and cursor 4 becomes null; selection rows 6–8 become 4–6, and rows 2–5 are
        /// cleared. Display ranges and freezing lines are updated afterwards.
        /// </summary>
        private void AfterRemovingRows(int startingIndex, int count)
        {
            if (_cursorRange != null)
            {
                if (startingIndex <= CursorRange.Row)
                {
                    MoveCursor((startingIndex + count <= CursorRange.Row) ? new GridControlRange(_cursorRange.Row - count, CursorRange.Column) : null);
                }
                if (Selection != null && startingIndex <= Selection.Row2)
                {
                    _selectionHandler.MoveSelection((startingIndex + count <= Selection.Row) ? new GridControlRange(Selection.Row - count, Selection.Column, Selection.RowsCount, Selection.ColumnsCount) : null, false);
                }
            }

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        private void BeforeRemovingColumns(int startingIndex, int count, bool isAnimated)
        {
        }

        /// <summary>
        /// Column mirror of AfterRemovingRows: the cursor and selection shift left past a removed
        /// block or are cleared when it overlaps them.
        /// </summary>
        private void AfterRemovingColumns(int startingIndex, int count)
        {
            if (_cursorRange != null)
            {
                if (startingIndex <= CursorRange.Column)
                {
                    MoveCursor((startingIndex + count <= CursorRange.Column) ? new GridControlRange(_cursorRange.Row, _cursorRange.Column - count) : null);
                }
                if (Selection != null && startingIndex <= Selection.Column2)
                {
                    _selectionHandler.MoveSelection((startingIndex + count <= Selection.Column) ? new GridControlRange(Selection.Row, Selection.Column - count, Selection.RowsCount, Selection.ColumnsCount) : null, false);
                }
            }

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        private void BeforeReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
        }

        /// <summary>
        /// Handles oldItemsCount rows at startingIndex being replaced by newItemsCount rows. Only a
        /// size change recomputes display ranges and viewport and clears the cursor. Example, 3
        /// rows at 10 replaced by 5: a selection at row 20 moves to 22, while one covering rows
        /// 11–12 is reset through MoveSelection(null, true). The grid is repainted in every case.
        /// </summary>
        private void AfterReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            int delta = newItemsCount - oldItemsCount;

            if (delta != 0)
            {
                UpdateDisplayRanges();
                UpdateViewport();
            }

            // The selection is reset when its rows overlap the span from startingIndex up to
            // startingIndex + oldItemsCount. It is shifted only when it starts at or after
            // startingIndex outside that span.
            bool reselect = Selection != null && Selection.Row < startingIndex + oldItemsCount && Selection.Row2 >= startingIndex;
            bool resize = !reselect && Selection != null && startingIndex <= Selection.Row;

            if (reselect)
            {
                _selectionHandler.MoveSelection(null, true);
            }
            else if (resize && delta != 0)
            {
                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row + delta, Selection.Column, Selection.RowsCount, Selection.ColumnsCount), false);
            }

            if (delta != 0)
            {
                MoveCursor(null);
            }

            Refresh();
        }

        private void BeforeReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
        }

        /// <summary>
        /// Column mirror of AfterReplacingRows: ranges and viewport are updated on a size change,
        /// the selection is reset or shifted by the difference, and the grid is repainted.
        /// </summary>
        private void AfterReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            int delta = newItemsCount - oldItemsCount;

            if (delta != 0)
            {
                UpdateDisplayRanges();
                UpdateViewport();
            }

            bool reselect = Selection != null && Selection.Column < startingIndex + oldItemsCount && Selection.Column2 >= startingIndex;
            bool resize = !reselect && Selection != null && startingIndex <= Selection.Column;

            if (reselect)
            {
                _selectionHandler.MoveSelection(null, true);
            }
            else if (resize && delta != 0)
            {
                _selectionHandler.MoveSelection(new GridControlRange(Selection.Row, Selection.Column + delta, Selection.RowsCount, Selection.ColumnsCount), false);
            }

            Refresh();
        }

        private void BeforeResetingRows()
        {
        }

        /// <summary>
        /// A reset clears the selection, cursor and selection menu outright instead of shifting
        /// them, after ranges and freezing lines are rebuilt. The grid is then repainted.
        /// </summary>
        private void AfterResetingRows()
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (Selection != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }
            MoveCursor(null);
            ShowGridSelectionMenu(false);
            Refresh();
        }

        private void BeforeResetingColumns()
        {
        }

        /// <summary>
        /// Same clearing sequence as for a row reset.
        /// </summary>
        private void AfterResetingColumns()
        {
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (Selection != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }
            MoveCursor(null);
            ShowGridSelectionMenu(false);
            Refresh();
        }

        private void BeforeChangingRowsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
        }

        /// <summary>
        /// No cursor or selection indices change; only the selection layer is redrawn and the
        /// freezing lines repositioned.
        /// </summary>
        private void AfterChangingRowsVisibility(int startingIndex, int count, bool isVisible)
        {
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        private void BeforeChangingColumnsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
        }

        private void AfterChangingColumnsVisibility(int startingIndex, int count, bool isVisible)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// True once the content panel has been captured by the first render.
        /// </summary>
        private bool IsLoaded
        {
            get
            {
                return ContentPanel != null;
            }
        }
        #endregion

        #region Cursor

        /// <summary>
        /// Current cursor range, or null for no cursor. SetCursor changes it with validation and
        /// events; MoveCursor changes it directly.
        /// </summary>
        private GridControlRange _cursorRange;

        public GridControlRange CursorRange
        {
            get
            {
                return _cursorRange;
            }
        }

        /// <summary>
        /// Shortcut for a single cell at row and column, always cancellable.
        /// </summary>
        internal bool SetCursor(int row, int column)
        {
            return SetCursor(new GridControlRange(row, column), true);
        }

        public bool SetCursor(GridControlRange range, bool cancellable)
        {
            // Invalid ranges are rejected before any event is raised.
            if (range != null && !Adapter.IsValidRange(range))
            {
                return false;
            }

            // Null and ranges outside the navigable range both return false, because the
            // null-conditional result is then not true. SetCursor therefore cannot clear the
            // cursor.
            if (range?.Intersects(Adapter.NavigableRange) != true)
            {
                return false;
            }

            // The range is clipped to the navigable range. If the result equals the current
            // cursor, true is returned with no events.
            range = range.Intersection(Adapter.NavigableRange);
            if (range == CursorRange)
            {
                return true;
            }

            // An active edit must finish first; a cancelled or failed finish leaves the cursor
            // unchanged.
            if (!FinishEditing(false, cancellable))
            {
                return false;
            }

            GridControlRangeEventArgs e1 = new GridControlRangeEventArgs(cancellable, range);
            Adapter.OnCursorChanging(e1);
            if (e1.Cancel)
            {
                return false;
            }

            // Both the old and the new cursor cells are repainted so the cursor style moves. The
            // adapter is then told, with non-cancellable arguments.
            var old = CursorRange;
            _cursorRange = range;

            if (old != null)
            {
                UpdateSelection(old);
            }
            if (CursorRange != null)
            {
                UpdateSelection(CursorRange);
            }

            SelectionLayer?.InvalidateLayer();
            GridControlRangeEventArgs e2 = new GridControlRangeEventArgs(false, range);
            Adapter.OnCursorChanged(e2);

            return true;
        }

        /// <summary>
        /// Moves the cursor with no validation and no chance to cancel, raising only the grid's own
        /// virtual hooks, not the adapter's. It then tells the edit handler to follow. Row and
        /// column change handlers use it to shift or clear the cursor, and null clears it.
        /// </summary>
        internal void MoveCursor(GridControlRange range)
        {
            GridControlRangeEventArgs e = new GridControlRangeEventArgs(false, range);
            OnCursorChanging(e);
            _cursorRange = range;
            OnCursorChanged(e);

            _editHandler.MoveRange(range);
        }

        /// <summary>
        /// Called when the cursor is about to change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e)
        {
        }

        /// <summary>
        /// Called when the cursor is changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e)
        {
        }

        #endregion

        #region edit

        /// <summary>
        /// Gets the editor of the cell currently being edited.
        /// </summary>
        public ComponentBase ActiveEditor
        {
            get
            {
                return _editHandler.ActiveEditor;
            }
        }

        /// <summary>
        /// Gets the <see cref="GridControlRange"/> of the cell currently being edited.
        /// </summary>
        public GridControlRange EditorRange
        {
            get
            {
                return _editHandler.EditorRange;
            }
        }

        /// <summary>
        /// Gets whether the currently active edit is a full edit.
        /// </summary>
        public bool FullEdit
        {
            get
            {
                return _editHandler.FullEdit;
            }
        }

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        /// <param name="range">The range of the cell to edit.</param>
        /// <param name="fullEdit">Whether to do a full edit.</param>
        /// <param name="focus">Whether to give input focus to the editor.</param>
        public virtual bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            // Only the top-left cell of the range is passed to the edit handler.
            return _editHandler.StartEditing(range.Row, range.Column, fullEdit, focus);
        }

        /// <summary>
        /// Finishes editing the current cell.
        /// </summary>
        /// <param name="cancelEdits">Whether the edits should be cancelled.</param>
        /// <returns>True if the editing is successfully finished, false otherwise.</returns>
        public bool FinishEditing(bool cancelEdits = false)
        {
            // Defaults to a finish that cannot be cancelled.
            return FinishEditing(cancelEdits, false);
        }

        /// <summary>
        /// Finishes editing the current cell.
        /// </summary>
        /// <param name="cancelEdits">Whether the edits should be cancelled.</param>
        /// <param name="cancellable">Whether the operation is cancellable.</param>
        /// <returns>True if the editing is successfully finished, false otherwise.</returns>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }

        /// <summary>
        /// Script moves focus from the editor's input with the scroll viewer's hidden text box as
        /// the other element. ClearHiddenTextBox empties that box.
        /// </summary>
        internal async Task TransferFocus(C1TextBox textbox)
        {
            await Js.InvokeVoidAsync("C1.Grid.invokeMethod", ScrollViewer.ScrollableReference, "transferFocus", textbox.InputReference, ScrollViewer.HiddenTexBoxReference);
        }

        internal async Task ClearHiddenTextBox()
        {
            await Js.InvokeVoidAsync("C1.Grid.invokeMethod", ScrollViewer.ScrollableReference, "clearInput", ScrollViewer.HiddenTexBoxReference);
        }

        internal void OnCellEditorCreated(ComponentBase editor)
        {
            _editHandler.OnCellEditorCreated(editor);
        }
        #endregion

        #region Focus
        public async override Task<bool> FocusAsync()
        {
            // Waits for initialization so ScrollViewer is captured before it is focused.
            await AwaitInitialized();
            return await ScrollViewer.FocusAsync();
        }

        #endregion

        #region colors
        private void UpdateSelectionAdornersColors()
        {
        }

        /// <summary>
        /// A grid line color change also updates the frozen lines' brushes, then repaints.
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
        #endregion

        #region events
        /// <summary>
        /// Default tap behavior: move the cursor with cancellation allowed and, only if that
        /// succeeds, select the tapped cells and scroll them into view.
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            if (SetCursor(e.CellRange, true))
            {
                Select(e.CellRange, true);
            }
        }

        /// <summary>
        /// A double tap opens a non-full edit on the tapped cell and focuses the editor.
        /// </summary>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            StartEditing(e.CellRange, false);
        }

        #endregion events

        /// <summary>
        /// Grows the range until no cell in it has a merged range reaching outside it. Each pass
        /// unions every cell's merged range into the result, and the loop ends when a pass adds
        /// nothing. Example: a start at cell (2,2), merged over rows 2–3 and columns 1–2, yields
        /// that 2×2 block on the first pass. If a cell in the block merges into column 3, the next
        /// pass widens again.
        /// </summary>
        internal GridControlRange ExpandToMergedRanges(GridControlRange range)
        {
            var last = range;
            var expanded = last;

            while (true)
            {
                foreach (var range1 in last.Cells)
                {
                    var merged = Adapter.GetMergedRange(range1);
                    expanded = expanded.Union(merged);
                }

                if (expanded == last)
                {
                    break;
                }

                last = expanded;
            }

            return last;
        }

        #region keyboard

        /// <summary>
        /// Browser key and input events go to the adapter. HandleKeyDown and HandleInput lead into
        /// the keyboard handler, and HandleKeyDown returns its bool.
        /// </summary>
        private void OnKeyDown(KeyboardEventArgs e)
        {
            Adapter.OnKeyDown(e);
        }

        private void OnInput(ChangeEventArgs e)
        {
            Adapter.OnTextInput(e);
        }

        internal bool HandleKeyDown(KeyboardEventArgs e)
        {
            return KeyboardHandler.HandleKeyDown(e);
        }

        internal void HandleInput(ChangeEventArgs e)
        {
            KeyboardHandler.HandleInput(e);
        }

        #endregion

        #region Layout and rendering
        private void UpdateVerticalScrollBarVisibility()
        {
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
        }

        /// <summary>
        /// Copies Background into the style's background color. It is called from InitializeUI
        /// after the first render.
        /// </summary>
        private void UpdateBackground()
        {
            Style.BackgroundColor = Background;
        }

        private void UpdateZoomMode()
        {
        }

        protected virtual void OnIsReadOnlyChanged()
        {
        }

        private void UpdateBorder()
        {
            Refresh();
        }

        /// <summary>
        /// Makes every column re-measure by passing a dimension change with index -1 through the
        /// adapter's changing and changed notifications, then repaints.
        /// </summary>
        internal void InvalidateAllColumnsDimensions()
        {
            var change = GridControlAdapterNotifyChange.CreateDimensionChange(-1);
            Adapter.OnColumnsChanging(change);
            Adapter.OnColumnsChanged(change);
            Refresh();
        }

        /// <summary>
        /// Row counterpart of InvalidateAllColumnsDimensions.
        /// </summary>
        internal void InvalidateAllRowsDimensions()
        {
            var change = GridControlAdapterNotifyChange.CreateDimensionChange(-1);
            Adapter.OnRowsChanging(change);
            Adapter.OnRowsChanged(change);
            Refresh();
        }

        protected virtual void LoadDesignTimeData()
        {
        }
        #endregion

        #region rendering
        internal C1Color ActualForeground
        {
            get
            {
                // Null when there is no Style or its Color is not a C1Color, because the cast uses
                // as.
                return (Style?.Color) as C1Color;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the <see cref="GridSelectionMode"/>.
        /// </summary>
        [Parameter]
        public GridSelectionMode SelectionMode
        {
            get { return (GridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// The registration supplies the property name, the default Row mode and a change callback.
        /// Switching mode clears the selection and repaints.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyPropertyEx.Register<C1GridControl, GridSelectionMode>(nameof(SelectionMode), GridSelectionMode.Row, null, (c, o, n) => c.OnSelectionModeChanged());

        [C1DependencyProperty]
        private GridSelectionMode _selectionMode = GridSelectionMode.Row;

        private void OnSelectionModeChanged()
        {
            Select(null, false);
            Refresh();
        }

        /// <summary>
        /// Gets or sets the <see cref="GridMouseOverMode"/>.
        /// </summary>
        [Parameter]
        public GridMouseOverMode MouseOverMode
        {
            get { return (GridMouseOverMode)GetValue(MouseOverModeProperty); }
            set { SetValue(MouseOverModeProperty, value); }
        }

        public static readonly DependencyProperty MouseOverModeProperty = DependencyPropertyEx.Register<C1GridControl, GridMouseOverMode>(nameof(MouseOverMode), GridMouseOverMode.Selection, null, (c, o, n) => c.Refresh());

        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private GridMouseOverMode _mouseOverMode = GridMouseOverMode.Selection;

        /// <summary>
        /// Gets or sets the <see cref="GridAllowResizing"/>.
        /// </summary>
        [Parameter]
        public GridAllowResizing AllowResizing
        {
            get { return (GridAllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        /// <summary>
        /// Registered with a no-op change callback, so changing it triggers no repaint.
        /// </summary>
        public static readonly DependencyProperty AllowResizingProperty = DependencyPropertyEx.Register<C1GridControl, GridAllowResizing>(nameof(AllowResizing), GridAllowResizing.Columns, null, (c, o, n) => { });

        [C1DependencyProperty]
        private GridAllowResizing _allowResizing = GridAllowResizing.Columns;

        /// <summary>
        /// Gets or sets the <see cref="GridAllowDragging"/>.
        /// </summary>
        [Parameter]
        public GridAllowDragging AllowDragging
        {
            get { return (GridAllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        public static readonly DependencyProperty AllowDraggingProperty = DependencyPropertyEx.Register<C1GridControl, GridAllowDragging>(nameof(AllowDragging), GridAllowDragging.Columns, null, (c, o, n) => c.Refresh());

        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private GridAllowDragging _allowDragging = GridAllowDragging.Columns;

        /// <summary>
        /// Gets or sets whethter to show marquee selection.
        /// </summary>
        [Parameter]
        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }

        /// <summary>
        /// Marquee, tab and enter options also register no-op change callbacks.
        /// </summary>
        public static readonly DependencyProperty ShowMarqueeProperty = DependencyPropertyEx.Register<C1GridControl, bool>(nameof(ShowMarquee), false, null, (c, o, n) => { });

        [C1DependencyProperty]
        private GridTabAction _keyActionTab = GridTabAction.Cycle;

        public static readonly DependencyProperty KeyActionTabProperty = DependencyPropertyEx.Register<C1GridControl, GridTabAction>(nameof(KeyActionTab), GridTabAction.Cycle, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="GridTabAction"/>.
        /// </summary>
        [Parameter]
        public GridTabAction KeyActionTab
        {
            get { return (GridTabAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }

        public static readonly DependencyProperty KeyActionEnterProperty = DependencyPropertyEx.Register<C1GridControl, GridEnterAction>(nameof(KeyActionEnter), GridEnterAction.None, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="GridEnterAction"/>.
        /// </summary>
        [Parameter]
        public GridEnterAction KeyActionEnter
        {
            get { return (GridEnterAction)GetValue(KeyActionEnterProperty); }
            set { SetValue(KeyActionEnterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="GridZoomMode"/>.
        /// </summary>
        [Parameter]
        public GridZoomMode ZoomMode
        {
            get { return (GridZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Registered with UpdateZoomMode as its change callback, a method with an empty body here.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty = DependencyPropertyEx.Register<C1GridControl, GridZoomMode>(nameof(ZoomMode), GridZoomMode.Enabled, null, (c, o, n) => c.UpdateZoomMode());

        [C1DependencyProperty(OnChangedCallback = "UpdateZoomMode")]
        private GridZoomMode _zoomMode = GridZoomMode.Enabled;

        /// <summary>
        /// Gets or sets a value indicating when the vertical scroll bar is to be shown.
        /// </summary>
        [Parameter]
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto, null, (c, o, n) => c.UpdateVerticalScrollBarVisibility());

        [C1DependencyProperty(OnChangedCallback = "UpdateVerticalScrollBarVisibility")]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Gets or sets a value indicating when the horizontal scroll bar is to be shown.
        /// </summary>
        [Parameter]
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto, null, (c, o, n) => c.UpdateHorizontalScrollBarVisibility());

        [C1DependencyProperty(OnChangedCallback = "UpdateHorizontalScrollBarVisibility")]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Gets or sets a <see cref="GridLinesVisibility"/> value indicating when grid lines should be shown.
        /// </summary>
        [Parameter]
        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }

        public static readonly DependencyProperty GridLinesVisibilityProperty = DependencyPropertyEx.Register<C1GridControl, GridLinesVisibility>(nameof(GridLinesVisibility), GridLinesVisibility.Horizontal, null, (c, o, n) => c.Refresh());

        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private GridLinesVisibility _gridLinesVisibility = GridLinesVisibility.Horizontal;

        /// <summary>
        /// Gets or sets the brush used to draw grid lines.
        /// </summary>
        [Parameter]
        public C1Color GridLinesBrush
        {
            get { return (C1Color)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }

        public static readonly DependencyProperty GridLinesBrushProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(GridLinesBrush), null, null, (c, o, n) => c.UpdateGridLinesBrush());

        /// <summary>
        /// Gets or sets the brush used to draw frozen lines.
        /// </summary>
        [Parameter]
        public C1Color FrozenLinesBrush
        {
            get { return (C1Color)GetValue(FrozenLinesBrushProperty); }
            set { SetValue(FrozenLinesBrushProperty, value); }
        }

        public static readonly DependencyProperty FrozenLinesBrushProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(FrozenLinesBrush), null, null, (c, o, n) => c.UpdateFrozenLinesBrush());

        /// <summary>
        /// Gets or sets the width of grid lines.
        /// </summary>
        [Parameter]
        public double GridLinesWidth
        {
            get { return (double)GetValue(GridLinesWidthProperty); }
            set { SetValue(GridLinesWidthProperty, value); }
        }

        public static readonly DependencyProperty GridLinesWidthProperty = DependencyPropertyEx.Register<C1GridControl, double>(nameof(GridLinesWidth), 1, null, (c, o, n) => c.Refresh());

        [C1DependencyProperty(OnChangedCallback = "Refresh")]
        private double _gridLinesWidth = 1;

        /// <summary>
        /// Gets or sets the brush used to draw mouse over cells.
        /// </summary>
        [Parameter]
        public C1Color MouseOverBrush
        {
            get { return (C1Color)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(MouseOverBrush), null, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Gets or sets the brush used to draw the selection adorner box.
        /// </summary>
        [Parameter]
        public C1Color SelectionAdornerBrush
        {
            get { return (C1Color)GetValue(SelectionAdornerBrushProperty); }
            set { SetValue(SelectionAdornerBrushProperty, value); }
        }

        public static readonly DependencyProperty SelectionAdornerBrushProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(SelectionAdornerBrush), null, null, (c, o, n) => c.UpdateSelectionAdornersColors());

        /// <summary>
        /// Gets or sets the brush used to draw borders of selection adorner boxes.
        /// </summary>
        [Parameter]
        public C1Color SelectionAdornerBorderBrush
        {
            get { return (C1Color)GetValue(SelectionAdornerBorderBrushProperty); }
            set { SetValue(SelectionAdornerBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty SelectionAdornerBorderBrushProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(SelectionAdornerBorderBrush), null, null, (c, o, n) => c.UpdateSelectionAdornersColors());

        /// <summary>
        /// Gets or sets the brush used to draw the background of the inline editor.
        /// </summary>
        [Parameter]
        public C1Color EditorBackground
        {
            get { return (C1Color)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        public static readonly DependencyProperty EditorBackgroundProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(EditorBackground), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the brush used to draw the foreground of the inline editor.
        /// </summary>
        [Parameter]
        public C1Color EditorForeground
        {
            get { return (C1Color)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }

        public static readonly DependencyProperty EditorForegroundProperty = DependencyPropertyEx.Register<C1GridControl, C1Color>(nameof(EditorForeground), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="C1Style"/> used to style the inline editor.
        /// </summary>
        [Parameter]
        public C1Style EditorStyle
        {
            get { return (C1Style)GetValue(EditorStyleProperty); }
            set { SetValue(EditorStyleProperty, value); }
        }

        public static readonly DependencyProperty EditorStyleProperty = DependencyPropertyEx.Register<C1GridControl, C1Style>(nameof(EditorStyle), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="C1Style"/> used to style the selection adorner boxes.
        /// </summary>
        [Parameter]
        public C1Style SelectionAdornerStyle
        {
            get { return (C1Style)GetValue(SelectionAdornerStyleProperty); }
            set { SetValue(SelectionAdornerStyleProperty, value); }
        }

        public static readonly DependencyProperty SelectionAdornerStyleProperty = DependencyPropertyEx.Register<C1GridControl, C1Style>(nameof(SelectionAdornerStyle), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="C1Style"/> used to style normal cells.
        /// </summary>
        [Parameter]
        public C1Style CellStyle
        {
            get { return (C1Style)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }

        /// <summary>
        /// The default is the shared static DEFAULT_CELL_STYLE. A change invalidates
        /// ActualCellStyle and repaints.
        /// </summary>
        public static readonly DependencyProperty CellStyleProperty = DependencyPropertyEx.Register<C1GridControl, C1Style>(nameof(CellStyle), DEFAULT_CELL_STYLE, null, (c, o, n) => c.OnCellStyleChanged());

        [C1DependencyProperty]
        private C1Style _cellStyle = DEFAULT_CELL_STYLE;

        /// <summary>
        /// Gets or sets the <see cref="C1Style"/> used to style selected cells.
        /// </summary>
        [Parameter]
        public C1Style SelectionStyle
        {
            get { return (C1Style)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// The default is the shared static DEFAULT_SELECTION_STYLE. A change also invalidates the
        /// cached cursor style.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty = DependencyPropertyEx.Register<C1GridControl, C1Style>(nameof(SelectionStyle), DEFAULT_SELECTION_STYLE, null, (c, o, n) => c.OnSelectionStyleChanged());

        [C1DependencyProperty]
        private C1Style _selectionStyle = DEFAULT_SELECTION_STYLE;

        /// <summary>
        /// Gets or sets the <see cref="C1Style"/> used to style the cells of <see cref="CursorRange"/>.
        /// </summary>
        [Parameter]
        public C1Style CursorStyle
        {
            get { return (C1Style)GetValue(CursorStyleProperty); }
            set { SetValue(CursorStyleProperty, value); }
        }

        /// <summary>
        /// The default is null, so ActualCursorStyle is built from null unless GetCursorStyle is
        /// overridden.
        /// </summary>
        public static readonly DependencyProperty CursorStyleProperty = DependencyPropertyEx.Register<C1GridControl, C1Style>(nameof(CursorStyle), null, null, (c, o, n) => c.OnCursorStyleChanged());
        #endregion

        internal ThemeEx Theme { get; set; }
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Theme and license are set up first, then InitializeModel creates the adapter, handlers
        /// and cached styles while no UI exists yet.
        /// </summary>
        public C1GridControl()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseManager.Validate();

            InitializeModel();
        }

        /// <summary>
        /// After the first render the panels are captured, so zoom, background and display ranges
        /// are applied there once.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <summary>
        /// Repeated disposal returns early. Script-side teardown is attempted only when the UI was
        /// initialized on the first render.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            if (disposing)
            {
                if (IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }
            }
        }

        /// <summary>
        /// If the GridLinesWidth change callback runs, its Refresh reads Adapter.FullRange, so the
        /// adapter is assigned first. Grid lines are one physical pixel wide: 1 / screen density on
        /// Android, and at least 0.5 elsewhere. Example: density 3 gives about 0.333 on Android and
        /// 0.5 elsewhere, and density 1 gives 1 on both.
        /// </summary>
        private void InitializeModel()
        {
            Adapter = new GridControlAdapter(); // set release delegate in setter
            KeyboardHandler = new GridControlKeyboardHandler(); // set release delegate in setter
            GridLinesWidth = DeviceEx.RuntimePlatform == "Android" ? 1 / DeviceEx.ForContext(this).ScreenDensity : Math.Max(1 / DeviceEx.ForContext(this).ScreenDensity, 0.5);
            _actualCellStyle = new CachedValue<C1Style>(GetCellStyle);
            _actualSelectionStyle = new CachedValue<C1Style>(GetSelectionStyle);
            _actualCursorStyle = new CachedValue<C1Style>(GetCursorStyle);
            // The edit and selection handlers exist from construction on; Selection, Select and
            // MoveCursor go through them.
            _editHandler = new GridControlEditHandler(this);
            _selectionHandler = new GridControlSelectionHandler(this);

            ZoomScale = 1;
            Class = "c1view";
        }

        private void FinalizeModel()
        {
            _editHandler = null;
            _selectionHandler = null;
            _keyboardHandler = null;
            _adapter = null;
        }

        private void InitializeUI()
        {
            UpdateZoomMode();
            UpdateBackground();
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Asks script to dispose its grid instance when the component is initialized and not
        /// disposed, swallowing exceptions. The offsets and zoom return to their starting values
        /// either way.
        /// </summary>
        private void FinalizeUI()
        {
            if (IsInitialized && !IsDisposed)
            {
                try
                {
                    // ScrollViewer (indirectly RJS injection) might already be disposed
                    Js.InvokeVoidAsync("C1.Grid.invokeMethod", ScrollViewer.ScrollableReference, "dispose");
                }
                catch
                {
                }
            }
            HorizontalOffset = VerticalOffset = 0;
            ZoomScale = 1;
        }

        /// <summary>
        /// Thin wrappers over the DependencyProperty instance methods; SetValue always passes true
        /// as the third argument.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
    }
}
