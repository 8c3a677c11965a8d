#pragma warning disable 1591
using System;


namespace C1.Blazor.Grid
{
    /// <summary>
    /// Logical container of cell items in a <see cref="FlexGrid"/> view.
    /// </summary>
    /// <remarks>
    /// Represents a visual cell area of the grid, such as row or column headers, top-left or cell area.
    /// </remarks>
    public class GridPanel : IDisposable
    {
        internal GridPanel(FlexGrid grid, GridCellType cellType, GridRowCollection rows, GridColumnCollection columns) 
        {
            this.Grid = grid;
            this.CellType = cellType;
            this.Rows = rows;
            this.Columns = columns;
        }

        /// <summary>
        /// Gets bound <see cref="FlexGrid"/>.
        /// </summary>
        public FlexGrid Grid { get; private set; }

        /// <summary>
        /// Gets the cell type bound to the current panel.
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets <see cref="GridRowCollection"/> bound to the current panel.
        /// </summary>
        public GridRowCollection Rows { get; private set; }

        /// <summary>
        /// Gets <see cref="GridColumnCollection"/> bound to the current panel.
        /// </summary>
        public GridColumnCollection Columns { get; private set; }

        /// <summary>
        /// Values are read and written through the grid, using this panel's cell type.
        /// </summary>
        public object this[GridRow row, GridColumn col] 
        { 
            get
            {
                return Grid.GetCellValue(CellType, row, col);
            }
            set
            {
                Grid.SetCellValue(CellType, row, col, value);
            }
        }

        public object this[int row, int col] 
        { 
            get
            { 
                return Grid.GetCellValue(CellType, new GridCellRange(row, col));
            }
            set
            {
                Grid.SetCellValue(CellType, new GridCellRange(row, col), value);
            }
        }

        public string GetCellText(int row, int col)
        {
            return Grid.GetCellText(CellType, new GridCellRange(row, col));
        }

        public string GetCellText(GridCellRange range)
        {
            return Grid.GetCellText(CellType, range);
        }

        /// <summary>
        /// Drops references to the grid and collections; the panel must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Grid = null;
            this.Rows = null;
            this.Columns = null;
        }

        /// <summary>
        /// Gets the current view range of the panel. 
        /// Empty range is returned when panel has no cells in the view.
        /// </summary>
        public GridCellRange ViewRange
        {
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                        return Grid.ViewRange;
                    case GridCellType.ColumnHeader:
                        // Headers follow the grid's visible columns or rows but span all of their
                        // own rows or columns; null when there is no view or the panel is empty.
                        if (Grid.ViewRange != null && Rows.Count > 0)
                            return new GridCellRange(0, Grid.ViewRange.Column, Rows.Count - 1, Grid.ViewRange.Column2);
                        else
                            return null;
                    case GridCellType.RowHeader:
                        if (Grid.ViewRange != null && Columns.Count > 0)
                            return new GridCellRange(Grid.ViewRange.Row, 0, Grid.ViewRange.Row2, Columns.Count - 1);
                        else
                            return null;
                    case GridCellType.TopLeft:
                        if (Rows.Count > 0 && Columns.Count > 0)
                            return new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                        else
                            return null;
                }
                return Grid.ViewRange;
            }
        }

        /// <summary>
        /// Full extent of the panel in cells regardless of scrolling; with zero rows or columns the
        /// far bound is -1.
        /// </summary>
        internal GridCellRange DisplayRange
        {
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.ColumnHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                    case GridCellType.RowHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
                }
                return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
            }
        }

        public int FrozenColumns 
        {
            get
            {
                // Panels sharing the data-area columns (or rows) report the grid's frozen count; others report zero.
                if (CellType != GridCellType.Cell && CellType != GridCellType.ColumnHeader)
                {
                    return 0;
                }
                return Grid.ActualFrozenColumns;
            }
        }

        public int FrozenRows
        {
            get
            {
                if (CellType != GridCellType.Cell && CellType != GridCellType.RowHeader)
                {
                    return 0;
                }
                return Grid.ActualFrozenRows;
            }
        }
    }
}
