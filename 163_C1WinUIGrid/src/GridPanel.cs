using C1.WinUI.GridControl;
using Microsoft.UI.Xaml.Controls;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a cell panel in the <see cref="FlexGrid" /> control.
    /// </summary>
    public class GridPanel : IDisposable
    {
        /// <summary>
        /// Panels are created only by the grid and share its row and column collections.
        /// </summary>
        internal GridPanel(FlexGrid grid, GridCellType cellType, GridRowCollection rows, GridColumnCollection columns)
        {
            Grid = grid;
            CellType = cellType;
            Rows = rows;
            Columns = columns;
        }

        /// <summary>
        /// Gets a <see cref="FlexGrid" /> control of the panel.
        /// </summary>
        public FlexGrid Grid { get; private set; }
        /// <summary>
        /// Gets a <see cref="GridCellType" /> of the panel.
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridRow" /> of the panel.
        /// </summary>
        public GridRowCollection Rows { get; private set; }
        /// <summary>
        /// Gets the <see cref="GridColumn" /> of the panel.
        /// </summary>
        public GridColumnCollection Columns { get; private set; }

        /// <summary>
        /// Gets the content of the cell.
        /// </summary>
        /// <param name="row">The row of the cell.</param>
        /// <param name="col">The column of the cell.</param>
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

        /// <summary>
        /// Gets the content of the cell.
        /// </summary>
        /// <param name="row">The zero-based index of the row of the cell.</param>
        /// <param name="col">The zero-based index of the column of the cell.</param>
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

        /// <summary>
        /// Gets a string representation of the content of the cell.
        /// </summary>
        /// <param name="row">The zero-based index of the row of the cell.</param>
        /// <param name="col">The zero-based index of the column of the cell.</param>
        public string GetCellText(int row, int col)
        {
            return Grid.GetCellText(CellType, new GridCellRange(row, col));
        }

        /// <summary>
        /// Gets a string representation of the content of the cell.
        /// </summary>
        /// <param name="range">The <see cref="GridCellRange"/> of the cell.</param>
        public string GetCellText(GridCellRange range)
        {
            return Grid.GetCellText(CellType, range);
        }

        /// <summary>
        /// Releases the resources used by the <see cref="GridPanel" /> control.
        /// </summary>
        public void Dispose()
        {
            // Disposing drops the references, so any later use of the panel fails with a null
            // reference.
            this.Grid = null;
            this.Rows = null;
            this.Columns = null;
        }

        /// <summary>
        /// Gets the visible range of the cell panel.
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
                        // Headers span the visible columns (or rows) of the data area across all
                        // of their own rows (or columns). They return null when the data area has
                        // no view range or the header has no rows (or columns).
                        if (Grid.ViewRange != null && (Rows.Count > 0))
                            return new GridCellRange(0, Grid.ViewRange.Column, Rows.Count - 1, Grid.ViewRange.Column2);
                        else return null;

                    case GridCellType.RowHeader:
                        if (Grid.ViewRange != null && (Columns.Count > 0))
                            return new GridCellRange(Grid.ViewRange.Row, 0, Grid.ViewRange.Row2, Columns.Count - 1);
                        else return null;

                    case GridCellType.TopLeft:
                        if (Rows.Count > 0 && Columns.Count > 0)
                            return new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                        else return null;

                    default:
                        return Grid.ViewRange;
                }
            }
        }

        internal GridCellRange DisplayRange
        {
            get
            {
                switch (CellType)
                {
                    case GridCellType.Cell:
                        // DisplayRange spans the whole panel, not only the visible part. With zero
                        // rows or columns, the far bound is -1, which gives an empty range. The
                        // constructor's corner swap turns that into a range that starts at -1, so
                        // a panel with no columns yields a range over column -1 to 0.
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);

                    case GridCellType.ColumnHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);

                    case GridCellType.RowHeader:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);

                    case GridCellType.TopLeft:
                        return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);

                    default:
                        return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
                }
            }
        }

        /// <summary>
        /// Gets the number of frozen columns in the panel.
        /// </summary>
        public int FrozenColumns
        {
            get
            {
                // Panels sharing the data-area columns (or rows) report the grid's frozen count; others report zero.
                return CellType == GridCellType.Cell || CellType == GridCellType.ColumnHeader ? Grid.ActualFrozenColumns : 0;
            }
        }

        /// <summary>
        /// Gets the number of frozen rows in the panel.
        /// </summary>
        public int FrozenRows
        {
            get
            {
                return CellType == GridCellType.Cell || CellType == GridCellType.RowHeader ? Grid.ActualFrozenRows : 0;
            }
        }
    }
}
