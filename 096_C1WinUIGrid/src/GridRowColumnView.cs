/*
 * Renders Count rows or columns starting at Index as two read-only panels: headers and cells,
 * stacked vertically for a column and side by side for a row. InitializeUI must run first to
 * create the panels and transforms. SetData then fixes orientation and position and derives each
 * panel's display and merging ranges from the grid's top-left, top, left and content panels.
 * CrossOffset scrolls the cells panel along the cross axis, and measure, arrange and clipping keep
 * both panels inside this view. Refresh, selection, freeze and move requests are cut to each
 * panel's range before being passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Grid
{
    internal class GridRowColumnView : Canvas
    {
        /// <summary>
        /// Step used to split the cross offset: the coarse part, snapped down to a multiple of this
        /// value, goes into the panel layout, and the remainder goes into a render translation.
        /// </summary>
        private static double MAX_LAYOUT_SIZE = 1E6;

        /// <summary>
        /// Must run before SetData or any layout, since those read Grid and the panels. The shadow
        /// is added first and the headers last, so in the Canvas the headers draw over the cells
        /// and both draw over the shadow.
        /// </summary>
        public void InitializeUI(C1GridControl grid)
        {
            Grid = grid;

            ShadowElement = new Border();
            this.AddChild(ShadowElement);

            HeadersPanel = new GridControlPanel(grid);
            CellsPanel = new GridControlPanel(grid);

            HeadersPanel.IsReadOnly = true;
            CellsPanel.IsReadOnly = true;
            HeadersPanel.SaveCellsDesiredSize = false;
            CellsPanel.SaveCellsDesiredSize = false;

            // The clip rectangles depend on the actual size, so they are rebuilt on every size
            // change.
            SizeChanged += (s, e) => UpdateClipping();

            // The view's own translation is written by derived types, and the cells panel's
            // translation is written by CrossOffset.
            RenderTransform = new TranslateTransform();
            CellsPanel.RenderTransform = new TranslateTransform();

            this.AddChild(CellsPanel);
            this.AddChild(HeadersPanel);
        }

        /// <summary>
        /// Grid must already be set, because the display ranges are rebuilt here from the grid's
        /// panels.
        /// </summary>
        public void SetData(bool isColumn, int index, int count)
        {
            Index = index;
            Count = count;
            IsColumn = isColumn;
            UpdateDisplayRanges();
        }

        public C1GridControl Grid { get; private set; }
        public GridControlPanel HeadersPanel { get; private set; }
        public GridControlPanel CellsPanel { get; private set; }
        public Border ShadowElement { get; private set; }
        public bool IsColumn { get; private set; }

        private double? _crossOffset = null;

        double _layoutOffset;
        public double? CrossOffset
        {
            get => _crossOffset;
            set
            {
                _crossOffset = value;

                // A null value counts as 0. For example, 2,500,000 gives a layout offset of
                // 2,000,000 and a translation of -500,000. A value of -300 floors to -1,000,000,
                // giving a translation of -999,700, so the translation always lies in (-1E6, 0].
                _layoutOffset = Math.Floor(_crossOffset.GetValueOrDefault() / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;

                if (IsColumn)
                {
                    CellsPanel.Offset = new Point(0, _layoutOffset);
                    CellsPanel.SetRenderTranslate(0, _layoutOffset - _crossOffset.GetValueOrDefault());
                }
                else
                {
                    CellsPanel.Offset = new Point(_layoutOffset, 0d);
                    CellsPanel.SetRenderTranslate(_layoutOffset - _crossOffset.GetValueOrDefault(), 0d);
                }

                // The cells clip origin depends on CrossOffset minus _layoutOffset, so it has to
                // follow each change.
                UpdateClipping();
            }
        }

        public int Index { get; private set; }
        public int Count { get; private set; }

        /// <summary>
        /// Indicates whether this view is recycled (part of the recycled pool).
        /// </summary>
        public bool IsRecycled { get; internal set; }

        /// <summary>
        /// The panels are arranged during measure, using the available size where it is finite and
        /// the panels' desired size otherwise. The reported size is the desired size capped by the
        /// available size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var panelDesiredSize = MeasureInternal(availableSize);

            ArrangeInternal(new Size(availableSize.Width.IsFinite() ? availableSize.Width : panelDesiredSize.Width,
                availableSize.Height.IsFinite() ? availableSize.Height : panelDesiredSize.Height));

            base.MeasureOverride(availableSize);

            return new Size(Math.Min(availableSize.Width, panelDesiredSize.Width),
                            Math.Min(availableSize.Height, panelDesiredSize.Height));
        }

        /// <summary>
        /// For a column, the headers get unbounded height and the cells get what is left, never
        /// below zero; heights add up and the wider width wins. For example, a height of 300 with
        /// 40 for headers leaves 260 for cells. Rows do the same along the width.
        /// </summary>
        Size MeasureInternal(Size availableSize)
        {
            if (IsColumn)
            {
                var topHeight = Measure(HeadersPanel, new Size(availableSize.Width, double.PositiveInfinity));
                var bottomHeight = Measure(CellsPanel, new Size(availableSize.Width, Math.Max(0, availableSize.Height - topHeight.Height)));

                return new Size(
                    Math.Max(topHeight.Width, bottomHeight.Width),
                    topHeight.Height + bottomHeight.Height);
            }
            else
            {
                var leftWidth = Measure(HeadersPanel, new Size(double.PositiveInfinity, availableSize.Height));
                var rightWidth = Measure(CellsPanel, new Size(Math.Max(0, availableSize.Width - leftWidth.Width), availableSize.Height));

                return new Size(leftWidth.Width + rightWidth.Width,
                    Math.Max(leftWidth.Height, rightWidth.Height));
            }
        }

        /// <summary>
        /// Panel lengths along the main axis come from the adapter's extent for each display range,
        /// not from measured sizes, and the cells start where the headers' extent ends. The shadow
        /// spans both extents but is capped at the final size.
        /// </summary>
        void ArrangeInternal(Size finalSize)
        {
            Size headersExtendSize = Grid.Adapter.GetExtentSize(HeadersPanel.DisplayRange);
            Size cellsExtendSize = Grid.Adapter.GetExtentSize(CellsPanel.DisplayRange);

            if (IsColumn)
            {
                Arrange(ShadowElement, new Rect(new Point(0, 0),
                    new Size(
                    finalSize.Width,
                    Math.Min(finalSize.Height, headersExtendSize.Height + cellsExtendSize.Height)
                )));

                var headerRect = new Rect(0, 0, finalSize.Width, headersExtendSize.Height);
                var cellsRect = new Rect(0, headersExtendSize.Height, finalSize.Width, cellsExtendSize.Height);

                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
            else
            {
                Arrange(ShadowElement, new Rect(new Point(0, 0),
                    new Size(
                    Math.Min(finalSize.Width, headersExtendSize.Width + cellsExtendSize.Width),
                    finalSize.Height
                )));

                var headerRect = new Rect(0, 0, headersExtendSize.Width, finalSize.Height);
                var cellsRect = new Rect(headersExtendSize.Width, 0, cellsExtendSize.Width, finalSize.Height);

                HeadersPanel.Arrange(headerRect);
                Arrange(HeadersPanel, headerRect);
                Arrange(CellsPanel, cellsRect);
            }
        }

        private Size Measure(FrameworkElement view, Size availableSize)
        {
            return view.GetMeasureSize(availableSize, true, true);
        }

        private static void Arrange(FrameworkElement view, Rect rect)
        {
            view.ArrangeInCanvas(rect);
        }

        /// <summary>
        /// With no size yet, both clips are removed. Otherwise the headers are clipped to the whole
        /// view, and the cells to the view minus the headers' actual extent. The cells clip origin
        /// is shifted by CrossOffset minus _layoutOffset to cancel the render translation; for
        /// example, CrossOffset 2,500,000 puts the clip at 500,000 in panel coordinates.
        /// </summary>
        private void UpdateClipping()
        {
            var width = this.GetActualWidth();
            var height = this.GetActualHeight();

            if (width.ApproximateEquals(0) && height.ApproximateEquals(0))
            {
                HeadersPanel.SetClipToRect(null);
                CellsPanel.SetClipToRect(null);
            }
            else
            {
                if (IsColumn)
                {
                    var offsetY = HeadersPanel.GetActualHeight();

                    HeadersPanel.SetClipToRect(new Rect(0, 0, width, height));
                    CellsPanel.SetClipToRect(new Rect(0, CrossOffset.GetValueOrDefault() - _layoutOffset, width, Math.Max(0, height - offsetY)));
                }
                else
                {
                    var offsetX = HeadersPanel.GetActualWidth();

                    HeadersPanel.SetClipToRect(new Rect(0, 0, width, height));
                    CellsPanel.SetClipToRect(new Rect(CrossOffset.GetValueOrDefault() - _layoutOffset, 0, Math.Max(0, width - offsetX), height));
                }
            }
        }

        /// <summary>
        /// Header cells are listed before body cells.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            return HeadersPanel.Children().Concat(CellsPanel.Children());
        }

        /// <summary>
        /// Each panel is frozen only over the part of the range it displays; a null intersection
        /// leaves that panel untouched.
        /// </summary>
        internal void Freeze(GridControlRange range)
        {
            if (HeadersPanel != null)
            {
                var result = range.Intersection(HeadersPanel.DisplayRange);

                if (result != null)
                {
                    HeadersPanel.Freeze(result);
                }
            }

            if (CellsPanel != null)
            {
                var result = range.Intersection(CellsPanel.DisplayRange);

                if (result != null)
                {
                    CellsPanel.Freeze(result);
                }
            }
        }

        internal void Unfreeze()
        {
            HeadersPanel?.Unfreeze();
            CellsPanel?.Unfreeze();
        }

        /// <summary>
        /// Header rows start at 0 and span the top-left panel's row count, and cell rows start
        /// right after it; rows mirror this with columns.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            InvalidateMeasure();

            if (IsColumn)
            {
                // A view starting inside the frozen columns merges against the frozen panels:
                // top-left for headers and left for cells. Otherwise it merges against the top and
                // content panels.
                var isHeaderFrozen = Index < Grid.Adapter.GetFrozenColumns();

                HeadersPanel.DisplayRange = new GridControlRange(0, Index, Grid.TopLeftPanel.DisplayRange.RowsCount, Count);
                CellsPanel.DisplayRange = new GridControlRange(Grid.TopLeftPanel.DisplayRange.RowsCount, Index, Grid.ContentPanel.DisplayRange.RowsCount, Count);

                // calculate the ranges for merging
                HeadersPanel.MergingRange = isHeaderFrozen ? Grid.TopLeftPanel.DisplayRange : Grid.TopPanel.DisplayRange;
                CellsPanel.MergingRange = isHeaderFrozen ? Grid.LeftPanel.DisplayRange : Grid.ContentPanel.DisplayRange;

            }
            else
            {
                var isHeaderFrozen = Index < Grid.Adapter.GetFrozenRows();

                HeadersPanel.DisplayRange = new GridControlRange(Index, 0, Count, Grid.TopLeftPanel.DisplayRange.ColumnsCount);
                CellsPanel.DisplayRange = new GridControlRange(Index, Grid.TopLeftPanel.DisplayRange.ColumnsCount, Count, Grid.ContentPanel.DisplayRange.ColumnsCount);

                // calculate the ranges for merging
                HeadersPanel.MergingRange = isHeaderFrozen ? Grid.TopLeftPanel.DisplayRange : Grid.LeftPanel.DisplayRange;
                CellsPanel.MergingRange = isHeaderFrozen ? Grid.TopPanel.DisplayRange : Grid.ContentPanel.DisplayRange;
            }
        }

        /// <summary>
        /// Measure is invalidated even when the range overlaps neither panel; the cells are
        /// refreshed before the headers.
        /// </summary>
        internal void Refresh(GridControlRange range)
        {
            InvalidateMeasure();

            var result = range.Intersection(CellsPanel.DisplayRange);

            if (result != null)
            {
                CellsPanel.Refresh(result);
            }

            result = range.Intersection(HeadersPanel.DisplayRange);

            if (result != null)
            {
                HeadersPanel.Refresh(result);
            }
        }

        internal void UpdateSelection(GridControlRange range)
        {
            var result = range.Intersection(CellsPanel.DisplayRange);

            if (result != null)
            {
                CellsPanel.UpdateSelection(result);
            }

            result = range.Intersection(HeadersPanel.DisplayRange);

            if (result != null)
            {
                HeadersPanel.UpdateSelection(result);
            }
        }

        /// <summary>
        /// The shift is passed only to the panels whose display range overlaps range, cells first.
        /// </summary>
        internal void MoveRows(GridControlRange range, int count)
        {
            var result = range.Intersection(CellsPanel.DisplayRange);

            if (result != null)
            {
                CellsPanel.MoveRows(result, count);
            }

            result = range.Intersection(HeadersPanel.DisplayRange);

            if (result != null)
            {
                HeadersPanel.MoveRows(result, count);
            }
        }
        /// <summary>
        /// Same routing as MoveRows, for columns.
        /// </summary>
        internal void MoveColumns(GridControlRange range, int count)
        {
            var result = range.Intersection(CellsPanel.DisplayRange);

            if (result != null)
            {
                CellsPanel.MoveColumns(result, count);
            }

            result = range.Intersection(HeadersPanel.DisplayRange);

            if (result != null)
            {
                HeadersPanel.MoveColumns(result, count);
            }
        }
    }
}
