/*
 * A view layer tied to a grid control through InitializeUI. It holds the freezing separators, the
 * resize line, the drag cover and the dragged row or column view, and it tracks which row or
 * column is being resized or dragged. Several update methods only call Invalidate, so the layer
 * re-renders instead of moving its views in place. Its helper properties read ZoomScale,
 * GridLinesWidth and Adapter straight from Grid, so InitializeUI has to run before any of them is
 * read.
 */
using C1.Blazor;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace C1.Blazor.Grid
{
    public class GridManipulationLayer : C1View
    {
        private const double DRAGGING_SHADOW_BLUR_RADIUS = 9;
        private const double DRAGGING_SHADOW_OPACITY = 0.7f;
        private const double DRAGGING_OPACITY = 0.6;

        private const double DISPLACED_DECELERATION = 6;

        private const int DISPLACED_ZINDEX = 2;
        private const int DISPLACED_FROZEN_ZINDEX = 3;
        private const int FREEZING_SEPARATOR_ZINDEX = 4;
        private const int RESIZE_LINE_ZINDEX = 5;
        private const int DRAGGING_ZINDEX = 6;

        /// <summary>
        /// Null when no column index is held; the setters below write only when the new value
        /// differs.
        /// </summary>
        private int? _resizingColumn;
        private int? _resizingRow;

        /// <summary>
        /// Both bounds start at -1, which is below any valid row or column index.
        /// </summary>
        private int _minDisplacedRowColumn = -1;
        private int _maxDisplacedRowColumn = -1;
        private bool _isAnimatingColumns;
        /// <summary>
        /// IsDragging is true exactly when this holds an index.
        /// </summary>
        private int? _draggingRowColumn;
        private int _dropTargetRowColumn;

        /// <summary>
        /// Must run first: ZoomScale, GridLinesWidth, Adapter and UpdateFreezingLinesBrushes
        /// dereference Grid and throw while it is null.
        /// </summary>
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
        }

        public C1GridControl Grid { get; private set; }

        private double ZoomScale
        {
            get { return Grid.ZoomScale; }
        }

        private double GridLinesWidth
        {
            get { return Grid.GridLinesWidth; }
        }

        private GridControlAdapter Adapter
        {
            get { return Grid.Adapter; }
        }

        public int? ResizingColumn
        {
            get { return _resizingColumn; }
            set
            {
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                }
            }
        }

        public int? ResizingRow
        {
            get { return _resizingRow; }
            set
            {
                if (_resizingRow != value)
                {
                    _resizingRow = value;
                }
            }
        }

        internal GridFreezingSeparator VerticalFreezingSeparator { get; set; }
        internal GridFreezingSeparator HorizontalFreezingSeparator { get; set; }
        internal C1Border ResizingLine { get; private set; }
        internal C1Border DragCoverView { get; private set; }

        internal GridRowColumnView DraggingRowColumnView { get; set; }

        public void UpdateFreezingLinesPosition()
        {
            Invalidate();
        }

        public void UpdateFreezingLinesVisibility()
        {
            Invalidate();
        }

        internal void InvalidateLayer()
        {
            Invalidate();
        }
        public void UpdateZoom()
        {

        }

        internal void UpdateResizingLineColor()
        {
        }

        private bool IsDragging
        {
            get { return _draggingRowColumn != null; }
        }

        public bool IsRemoving { get; private set; }

        /// <summary>
        /// Re-renders the whole layer for any range passed, including the default null.
        /// </summary>
        internal void Refresh(GridControlRange range = null)
        {
            Invalidate();
        }

        internal void InvalidateViewport()
        {
        }

        /// <summary>
        /// When FrozenLinesBrush is null, both separators fall back to GridLinesBrush, so they
        /// always get the same brush. Both separator properties must be set before this call.
        /// </summary>
        internal void UpdateFreezingLinesBrushes()
        {
            VerticalFreezingSeparator.Background = (Grid.FrozenLinesBrush ?? Grid.GridLinesBrush);
            HorizontalFreezingSeparator.Background = (Grid.FrozenLinesBrush ?? Grid.GridLinesBrush);
        }
    }
}
