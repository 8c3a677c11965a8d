/*
 * Renders a rectangular block of grid cells as a Blazor component laid out with CSS grid, with the
 * grid's adapter supplying each cell's style and content. Each cell, or each merged block of
 * cells, becomes an absolutely positioned div placed by grid-row and grid-column spans.
 * BuildRenderTree writes at most 1000 row and 1000 column tracks into the CSS template, centred
 * near the viewport, and turns the skipped tracks into margins. With virtualization on, the row
 * and column enumerators yield only cells overlapping Viewport. Setting DisplayRange, Viewport or
 * Offset re-renders through Invalidate, and cell clicks go to the owning grid.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Blazor.Grid
{
    public class GridControlPanel : C1View, IScollViewerLargeScrolling
    {
        /// <summary>
        /// Visible area in panel coordinates; the virtualized enumerators and BuildRenderTree use
        /// it to pick the first rendered row and column.
        /// </summary>
        private C1Rect _viewport = C1Rect.Empty;
        /// <summary>
        /// Block of cells this panel shows; cell grid positions and outer border edges are computed
        /// relative to its Row and Column.
        /// </summary>
        private GridControlRange _displayRange = GridControlRange.Empty;
        public C1Point _offset;
        internal bool SaveCellsDesiredSize { get; set; } = true;
        /// <summary>
        /// Passed to Adapter.PrepareCellStyle for every rendered cell.
        /// </summary>
        internal bool ApplySelection { get; set; } = true;

        /// <summary>
        /// Border factors for edges on the outer boundary of DisplayRange; interior edges always
        /// get 1 (see GetCellInternalBorders).
        /// </summary>
        [Parameter]
        public C1Thickness OuterBorders { get; set; } = ThicknessEx.Create(1);

        public C1GridControl Grid { get; internal set; }

        internal GridControlRange DisplayRange
        {
            get => _displayRange;
            set
            {
                // An equal range is ignored, so reassigning the same range causes no re-render.
                if (value == _displayRange)
                    return;
                _displayRange = value;
                Invalidate();
            }
        }

        internal C1Rect Viewport
        {
            get => _viewport;
            set
            {
                if (value != _viewport)
                {
                    var changeBounds = value.Width != _viewport.Width || value.Height != _viewport.Height;
                    _viewport = value;
                    // A size change always re-renders; a pure scroll re-renders only under
                    // virtualization, because only then do the enumerators choose cells from the
                    // viewport position.
                    if (changeBounds || Grid.IsVirtualizationEnabled)
                        Invalidate();
                }
            }
        }

        public GridControlAdapter Adapter => Grid.Adapter;

        public bool IsReadOnly { get; set;}

        [Parameter]
        public bool RenderModel { get; set; }


        /// <summary>
        /// When set, merged cell ranges are clipped to this range instead of to DisplayRange.
        /// </summary>
        internal GridControlRange MergingRange { get; set; }

        /// <summary>
        /// Accumulates every column's width with GridLength.Sum; GetMeasureSize uses it for
        /// multi-column ranges.
        /// </summary>
        GridLength GetColumnMeasureLength(GridControlRange range)
        {
            var result = new GridLength(0);
            foreach (var col in range.Columns)
            {
                result = result.Sum(Adapter.LoadColumnInfo(col).Width);
            }
            return result;
        }

        GridLength GetRowMeasureLength(GridControlRange range)
        {
            var result = new GridLength(0);
            foreach (var row in range.Rows)
            {
                result = result.Sum(Adapter.LoadRowInfo(row).Height);
            }
            return result;
        }

        /// <summary>
        /// A single column or row takes the passed info's length, while a span sums all its columns
        /// or rows. Lengths that aren't absolute measure as PositiveInfinity, i.e. unconstrained: a
        /// 100px column gives width 100, an auto row infinite height.
        /// </summary>
        private C1Size GetMeasureSize(GridControlRange range, GridControlAdapter.RowInfo rowInfo, GridControlAdapter.ColumnInfo colInfo)
        {
            GridLength cellMeasureWidth;
            if (range.IsSingleColumn)
            {
                cellMeasureWidth = colInfo.Width;
            }
            else
            {
                cellMeasureWidth = GetColumnMeasureLength(range); 
            }

            GridLength cellMeasureHeigth;
            if (range.IsSingleRow)
            {
                cellMeasureHeigth = rowInfo.Height;
            }
            else
            {
                cellMeasureHeigth = GetRowMeasureLength(range);
            }

            double width = ToMeasureSize(cellMeasureWidth);
            double height = ToMeasureSize(cellMeasureHeigth);

            return new C1Size(width, height);
        }

        private double ToMeasureSize(GridLength length)
        {
            if (length.IsAbsolute)
                return length.Value;
            return double.PositiveInfinity;
        }

        /// <summary>
        /// Without virtualization every row of DisplayRange is yielded. With it, enumeration starts
        /// at the row under Viewport.Top, adds DesiredHeight to that row's offset and stops after
        /// the row that reaches Viewport.Bottom. Example: 30px rows, viewport 95..200: start at row
        /// 3 (offset 90), yield rows 3 to 6, stop at 210 ≥ 200, so the partly visible last row is
        /// included.
        /// </summary>
        IEnumerable<(int, GridControlAdapter.RowInfo)> EnumerateRows()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                var row =  Adapter.GetRowAtPosition(DisplayRange, Viewport.Top, true);
                double offset = Adapter.GetRowOffset(DisplayRange.Row, row);
                foreach(var info in Adapter.EnumerateRows(row, DisplayRange.Row + DisplayRange.RowsCount - row))
                {
                    yield return info;
                    double h = info.Item2.DesiredHeight;
                    offset += h;
                    if (offset >= Viewport.Bottom)
                        break;
                }
            }
            else
            {
                foreach (var info in Adapter.EnumerateRows(DisplayRange.Row, DisplayRange.RowsCount))
                    yield return info;
            }

        }

        /// <summary>
        /// Column counterpart of EnumerateRows, driven by Viewport.Left, Viewport.Right and
        /// DesiredWidth.
        /// </summary>
        IEnumerable<(int, GridControlAdapter.ColumnInfo)> EnumerateColumns()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                var col = Adapter.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
                // A start index past the last displayed column falls back to the first one,
                // keeping the start and count passed below valid.
                col = col >= DisplayRange.Column + DisplayRange.ColumnsCount ? DisplayRange.Column : col;
                double offset = Adapter.GetColumnOffset(DisplayRange.Column, col);
                foreach (var info in Adapter.EnumerateColumns(col, DisplayRange.Column + DisplayRange.ColumnsCount - col))
                {
                    yield return info;
                    double h = info.Item2.DesiredWidth;
                    offset += h;
                    if (offset >= Viewport.Right)
                        break;
                }
            }
            else
            {
                foreach (var info in Adapter.EnumerateColumns(DisplayRange.Column, DisplayRange.ColumnsCount))
                    yield return info;
            }

        }

        /// <summary>
        /// Edges on the boundary of DisplayRange take the matching OuterBorders side. Example:
        /// OuterBorders of 2 on every side, a cell in the first row and an interior column gets (1,
        /// 2, 1, 1). BuildRenderTree hands this to PrepareCellStyle and also scales the half-border
        /// margins with it.
        /// </summary>
        private C1Thickness GetCellInternalBorders(GridControlRange range)
        {
            return ThicknessEx.Create(
            //border width is always 1, but outerborders can be changed
            range.Column == DisplayRange.Column ? OuterBorders.Left : 1,
            range.Row == DisplayRange.Row ? OuterBorders.Top : 1,
            range.Column + range.ColumnsCount == DisplayRange.Column + DisplayRange.ColumnsCount ? OuterBorders.Right : 1,
            range.Row + range.RowsCount == DisplayRange.Row + DisplayRange.RowsCount ? OuterBorders.Bottom : 1
            );
        }

        /// <summary>
        /// An editor is shown only on a writable panel and only in the cell range that intersects
        /// the grid's EditorRange.
        /// </summary>
        private bool ShowEditor(GridControlRange extendedRange)
        {
            return !IsReadOnly && Grid.EditorRange != null && extendedRange.Intersects(Grid.EditorRange);
          
        }

        public double ExtentWidth => Adapter.GetDesiredExtentSize(DisplayRange).Width;

        public double ExtentHeight => Adapter.GetDesiredExtentSize(DisplayRange).Height;

        /// <summary>
        /// Assigning always re-renders, even when the value is unchanged.
        /// </summary>
        public C1Point Offset
        {
            get => _offset;
            set
            {
                _offset = value;
                InvalidateMeasure();
            }
        }


        internal void InvalidateMeasure()
        {
            Invalidate();
        }

        /// <summary>
        /// Upper bound on rows, and separately on columns, written into the CSS grid template per
        /// render.
        /// </summary>
        const int MAX_HTML_ROWS_AND_COL = 1000;

     
        /// <summary>
        /// Nothing is rendered until the grid is initialized; then panel layout, the optional
        /// row/column model and the cell divs are emitted in that order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Grid.IsInitialized)
                return;
            var adapter = Adapter;
            var displayRange = DisplayRange;



            // The template starts 500 tracks before the row under the viewport top. Example:
            // DisplayRange rows 0..4999 with row 2000 at the top gives offsetRowCount 1500,
            // template rows 1500..2499 and bottomOffsetRowCount 2500. A top row within the first
            // 500 gives offset 0.
            var topOffsetRowCount = adapter.GetRowAtPosition(displayRange, Viewport.Top, true) - DisplayRange.Row;
            var offsetRowCount = Math.Max(0,topOffsetRowCount - 500);
            var bottomOffsetRowCount = Math.Max(0, DisplayRange.RowsCount - (offsetRowCount + MAX_HTML_ROWS_AND_COL));

            // Same windowing for columns, based on the column under Viewport.Left.
            var leftOffsetColumnCount = adapter.GetColumnAtPosition(displayRange, Viewport.Left, true) - DisplayRange.Column;
            var offsetColumnCount = Math.Max(0, leftOffsetColumnCount - 500);
            var rightOffsetColumnCount = Math.Max(0, DisplayRange.ColumnsCount - (offsetColumnCount + MAX_HTML_ROWS_AND_COL));

         
            //if we have more than 1000 rows or columns, we need to move the outer panel so that easy scrolling can be done (using CSS)
            Style.Display = C1StyleDisplay.Grid;
            Style.GridTemplateColumns = GetTemplateColumns(offsetColumnCount);
            Style.GridTemplateRows = GetTemplateRows(offsetRowCount);
            if (offsetRowCount > 0|| bottomOffsetRowCount > 0 || offsetColumnCount > 0 || rightOffsetColumnCount > 0)
            {
                // Margins equal the pixel extents of the skipped tracks, so the panel keeps the
                // size of the full range.
                var marginTop = Adapter.GetRowOffset(DisplayRange.Row, DisplayRange.Row + offsetRowCount);
                var marginBottom = Adapter.GetRowOffset(DisplayRange.Row + DisplayRange.RowsCount - bottomOffsetRowCount, DisplayRange.Row + DisplayRange.RowsCount);
                var marginLeft = Adapter.GetColumnOffset(DisplayRange.Column, DisplayRange.Column + offsetColumnCount);
                var marginRight = Adapter.GetColumnOffset(DisplayRange.Column + DisplayRange.ColumnsCount - rightOffsetColumnCount, DisplayRange.Column + DisplayRange.ColumnsCount);
                Style.Margin = ThicknessEx.Create(marginLeft, marginTop, marginRight, marginBottom);
            }
            else
            {
                // Style persists between renders, so a margin left by an earlier windowed render
                // must be cleared.
                Style.Margin = null;
            }
            // Optional model markup listing displayed counts, frozen counts, resizing flags and
            // the enumerated row and column indices.
            if (RenderModel)
            {

                builder.OpenElement(0, "columns");
                builder.AddAttribute(1, "count", DisplayRange.ColumnsCount);
                builder.AddAttribute(1, "frozen-columns", Adapter.GetFrozenColumns());
                var allowResizing = ((GridAllowResizing)Grid.AllowResizing).HasFlag(GridAllowResizing.Columns);
                builder.AddAttribute(2, "allowResizing", allowResizing.ToString().ToLower());

                foreach (var col in EnumerateColumns())
                {
                    builder.OpenElement(3, "column");
                    builder.AddAttribute(4, "index", col.Item1);

                    // Each column is queried with row -1; its own allowResizing is written only
                    // when it differs from the panel-wide flag.
                    var colAllowResize = Adapter.CanSetColumnWidth(-1, col.Item1);
                    if (allowResizing != colAllowResize)
                    {
                        builder.AddAttribute(5, "allowResizing", colAllowResize.ToString().ToLower());
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();


                builder.OpenElement(10, "rows");
                builder.AddAttribute(11, "count", DisplayRange.RowsCount);
                builder.AddAttribute(11, "frozen-rows", Adapter.GetFrozenRows());
                var allowResizingRows = ((GridAllowResizing)Grid.AllowResizing).HasFlag(GridAllowResizing.Rows);
                builder.AddAttribute(12, "allowResizing", allowResizingRows.ToString().ToLower());

                foreach (var row in EnumerateRows())
                {
                    builder.OpenElement(13, "row");
                    builder.AddAttribute(14, "index", row.Item1);

                    // Rows mirror the columns, querying with column -1.
                    var rowAllowResize = Adapter.CanSetRowHeight(row.Item1, -1);
                    if (allowResizingRows != rowAllowResize)
                    {
                        builder.AddAttribute(15, "allowResizing", rowAllowResize.ToString().ToLower());
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
            }


            
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "style", Style.ToString());
            // A merged block is reached once per cell it covers; this list renders it only on the
            // first visit, relying on GridControlRange equality.
            var renderedRanges = new List<GridControlRange>();
            foreach (var row in EnumerateRows())
            {
                foreach (var col in EnumerateColumns())
                {
                    var cellRange = new GridControlRange(row.Item1, col.Item1);
                    var extendedRange = Adapter.GetMergedRange(cellRange);

                    // Clipping to MergingRange, or to DisplayRange when that is null, stops a
                    // merge from spanning tracks outside the panel.
                    extendedRange = extendedRange.Intersection(MergingRange != null ? MergingRange : DisplayRange);
                    if (!renderedRanges.Contains(extendedRange))
                    {
                        renderedRanges.Add(extendedRange);

                        var showEditor = ShowEditor(extendedRange);

                        builder.OpenElement(22, "div");
                        // Keying by range lets Blazor's diff match each cell div to the same range
                        // across renders instead of by position.
                        builder.SetKey(extendedRange);
                        var draggableColumns = Adapter.CanDragColumn(row.Item1,col.Item1);
                        var draggableRows = Adapter.CanDragRow(row.Item1,col.Item1);
                        var cssClass = new StringBuilder();
                        cssClass.Append("flexgrid-cell");
                        if (draggableColumns) cssClass.Append(" column-draggable");
                        if (draggableRows) cssClass.Append( " row-draggable");
                        if (extendedRange.ColumnsCount > 1 || extendedRange.RowsCount > 1)
                        {
                            cssClass.Append(" merged-cell");
                        }
                        builder.AddAttribute(23, "class", cssClass.ToString());
                        builder.AddAttribute(24, "col-index", col.Item1);
                        builder.AddAttribute(24, "row-index", row.Item1);

                        // Each cell gets a new absolutely positioned style built from the grid's
                        // CellStyle, which the adapter then fills for the range.
                        var gridCellStyle = new C1Style(Grid.CellStyle)
                        {
                            Position = C1StylePosition.Absolute
                        };

                        var border = GetCellInternalBorders(extendedRange);
                        Adapter.PrepareCellStyle(extendedRange, gridCellStyle, ApplySelection, border);
                        
                        // Each side is minus half that side's border width, scaled by the border
                        // factor. Example: width 1 and factor 1 give -0.5 on every side.
                        gridCellStyle.Margin = new C1Thickness(
                            gridCellStyle.BorderWidth != null ? -gridCellStyle.BorderWidth.Value.Left / 2 : 0,
                            gridCellStyle.BorderWidth != null ? -gridCellStyle.BorderWidth.Value.Top / 2 : 0,
                            gridCellStyle.BorderWidth != null ? -gridCellStyle.BorderWidth.Value.Right / 2 : 0,
                            gridCellStyle.BorderWidth != null ? -gridCellStyle.BorderWidth.Value.Bottom / 2 : 0).Multiply(border);


                        // CSS grid lines are 1-based, and the window offset is subtracted.
                        // Example: row 2000 with DisplayRange.Row 0 and offsetRowCount 1500 lands
                        // on grid row 501, spanning RowsCount tracks.
                        gridCellStyle.GridColumn = new C1StyleGridSpan(extendedRange.Column - DisplayRange.Column + 1 - offsetColumnCount, extendedRange.ColumnsCount);
                        gridCellStyle.GridRow = new C1StyleGridSpan(extendedRange.Row - DisplayRange.Row + 1- offsetRowCount, extendedRange.RowsCount);
                        // The checks below drop properties equal to default values, shortening the
                        // inline style string.
                        if (gridCellStyle.BorderColor == ThemeEx.ApplicationTheme.BorderBrush)
                        {
                            //Меняем цвет, если применяем дефолтный. Добавится значение из Theme
                            gridCellStyle.BorderColor = null;
                        }
                        // Widths (0, 1, 0, 1) and the matching margin (0, -0.5, 0, -0.5) count as
                        // defaults too.
                        if (gridCellStyle.BorderWidth == ThicknessEx.Create(0, 1, 0, 1))
                        {
                            gridCellStyle.BorderWidth = null;
                        }
                        if (gridCellStyle.Margin == ThicknessEx.Create(0, -0.5, 0, -0.5))
                        {
                            gridCellStyle.Margin = null;
                        }
                        if (gridCellStyle.BackgroundColor == ThemeEx.ApplicationTheme.BackgroundBrush)
                        {
                            gridCellStyle.BackgroundColor = null;
                        }
                        if (gridCellStyle.Color == ThemeEx.ApplicationTheme.ForegroundBrush)
                        {
                            gridCellStyle.Color = null;
                        }
                        if (gridCellStyle.JustifyContent == C1StyleJustifyContent.FlexStart)
                        {
                            gridCellStyle.JustifyContent = null;
                        }

                        
                        // An editing cell gets zero padding; otherwise padding equal to
                        // DefaultCellPadding is dropped like the other defaults.
                        if (showEditor)
                        {
                            gridCellStyle.Padding = default(C1Thickness);
                        }
                        else
                        {
                            if(gridCellStyle.Padding == C1GridControl.DefaultCellPadding)
                            {
                                gridCellStyle.Padding = null;
                            }
                        }

                        builder.AddAttribute(26, "style", gridCellStyle.ToString());

                        // Only non-editing cells get handlers; a context-menu event raises the
                        // same tap as a click, and the browser's own menu is suppressed.
                        if (!showEditor)
                        {
                            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnClick(e, extendedRange)));
                            builder.AddAttribute(28, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnDoubleClick(e, extendedRange)));
                            builder.AddAttribute(29, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnClick(e, extendedRange)));
                            builder.AddEventPreventDefaultAttribute(30, "oncontextmenu", true);
                        }
                        RenderFragment fragment;
                        // While editing, the editor fragment replaces the normal content; a null
                        // fragment leaves the cell empty.
                        if (showEditor)
                        {
                            fragment = Adapter.GetCellEditorFragment(extendedRange);
                        }
                        else
                        {
                            fragment = Adapter.GetCellContentRenderFragment(extendedRange);
                        }

                        if (fragment != null)
                        {
                            builder.AddContent(31, fragment);
                        }

                        builder.CloseElement();
                    }
                }
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Covers the window from offset up to MAX_HTML_ROWS_AND_COL tracks, run-length encoding
        /// equal neighbouring sizes. Example: 100px, 100px, 100px, 1fr, 50px gives "repeat(3,100px)
        /// 1fr 50px". With no columns in the window the result is an empty string.
        /// </summary>
        private string GetTemplateColumns(int offset)
        {
            var columns = new List<string>();
            var repeat = 0;
            string previous = null;
            for (var i = offset; i < Math.Min(DisplayRange.ColumnsCount, offset +  MAX_HTML_ROWS_AND_COL); i++)
            {
                var index = DisplayRange.Column + i;
                var col = Adapter.GetColumnInfo(index);
                var current = GetLength(col.Width, col.MinWidth, col.MaxWidth, col.IsVisible);

                // The first track only starts a run; a different size flushes the previous run,
                // bare for one track or as repeat(n,size).
                if (previous == null || previous == current)
                {
                    //the same
                    repeat++;
                }
                else
                {
                    if (repeat == 1)
                    {
                        columns.Add(previous);
                    }
                    else if(repeat > 1)
                    {
                        columns.Add($"repeat({repeat},{previous})");
                    }
                    repeat = 1;
                }
                previous = current;
            }
                // Flushes the run still open after the loop.
                if (repeat == 1)
                {
                    columns.Add(previous);
                }
                else if (repeat > 1)
                {
                    columns.Add($"repeat({repeat},{previous})");
                }
                return string.Join(" ", columns);
        }

        /// <summary>
        /// Row version of GetTemplateColumns, using heights and row visibility.
        /// </summary>
        private string GetTemplateRows(int offset)
        {
            var columns = new List<string>();
            var repeat = 0;
            string previous = null;
            for (var i = offset; i < Math.Min(DisplayRange.RowsCount, offset + MAX_HTML_ROWS_AND_COL); i++)
            {
                var index = DisplayRange.Row + i;
                var row = Adapter.GetRowInfo(index);
                var current = GetLength(row.Height, row.MinHeight, row.MaxHeight, row.IsVisible);

                if (previous == null || previous == current)
                {
                    //the same
                    repeat++;
                }
                else
                {
                    if (repeat == 1)
                    {
                        columns.Add(previous);
                    }
                    else if (repeat > 1)
                    {
                        columns.Add($"repeat({repeat},{previous})");
                    }
                    repeat = 1;
                }
                previous = current;
            }
            if (repeat == 1)
            {
                columns.Add(previous);
            }
            else if (repeat > 1)
            {
                columns.Add($"repeat({repeat},{previous})");
            }
            return string.Join(" ", columns);
        }


        /// <summary>
        /// Hidden tracks collapse to 0, auto to max-content, absolute values to pixels, and star
        /// values to fr units, wrapped in minmax with the pixel minimum when that is positive.
        /// Example: star 2 with minimum 40 becomes minmax of 40 pixels and 2fr.
        /// </summary>
        private static string GetLength(GridLength length, double min, double max, bool visible)
        {
            if(!visible)
            {
                return "0";
            }
            if (length.IsAuto)
            {
                return "max-content";
            }
            if (length.IsStar)
            {
                string frValue = $"{length.Value}fr";
                if(min > 0)
                {
                    frValue = $"minmax({new C1StyleLength(min, C1StyleLengthUnit.PX)},{frValue})";
                }

                return frValue;
            }
            return new C1StyleLength(length.Value, C1StyleLengthUnit.PX).ToString();
        }

        /// <summary>
        /// Click and context-menu events both arrive here and are reported as a tap on the cell's
        /// full merged range.
        /// </summary>
        private void OnClick(MouseEventArgs originalArgs, GridControlRange range)
        {
            Grid.OnCellTapped(range, originalArgs);
        }
        private void OnDoubleClick(MouseEventArgs originalArgs, GridControlRange range)
        {
            Grid.OnCellDoubleTapped(range, originalArgs);
        }

        /// <summary>
        /// Re-renders the whole panel.
        /// </summary>
        internal void Refresh(GridControlRange intersection)
        {
            Invalidate();
        }
    }
}
