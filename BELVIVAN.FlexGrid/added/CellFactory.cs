// Written from its callers (203's OLAP grid, whose cell factory derives from this one): makes the element of each cell
// of the older WPF grid, a Border holding the cell's text, styled by its row and column, and the merge manager and
// cell style it works with.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.FlexGrid
{
    /// <summary>
    /// Makes the elements that show the grid's cells.
    /// </summary>
    public class CellFactory
    {
        static readonly DependencyProperty CellRangeProperty =
            DependencyProperty.RegisterAttached("CellRange", typeof(CellRange), typeof(CellFactory), new PropertyMetadata(CellRange.Empty));

        internal static CellRange GetCellRange(FrameworkElement cell)
        {
            return (CellRange)cell.GetValue(CellRangeProperty);
        }

        internal static void SetCellRange(FrameworkElement cell, CellRange range)
        {
            cell.SetValue(CellRangeProperty, range);
        }

        /// <summary>
        /// Creates the element of a cell (or merged range): a Border with the cell's text, its column header content for a
        /// column header, then the cell styles.
        /// </summary>
        public virtual FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange range)
        {
            var bdr = new Border
            {
                BorderBrush = grid.GridLinesBrush,
                BorderThickness = new Thickness(0, 0, 1, 1),
            };
            SetCellRange(bdr, range);
            var row = GetPanel(grid, cellType).Rows[range.TopRow];
            var col = GetPanel(grid, cellType).Columns[range.LeftColumn];
            bool header = cellType != CellType.Cell;
            bdr.Background = (header ? null : row.Background ?? col.Background) ?? (header ? grid.HeaderBackground : grid.Background);
            if (cellType == CellType.ColumnHeader)
            {
                CreateColumnHeaderContent(grid, bdr, range);
            }
            else
            {
                var tb = new TextBlock
                {
                    Text = GetCellText(grid, cellType, range),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(3, 0, 3, 0),
                    TextTrimming = TextTrimming.CharacterEllipsis,
                };
                var weight = header ? row.HeaderFontWeight ?? col.HeaderFontWeight : row.FontWeight ?? col.FontWeight;
                if (weight.HasValue) tb.FontWeight = weight.Value;
                var fore = row.Foreground ?? col.Foreground;
                if (fore != null) tb.Foreground = fore;
                bdr.Child = tb;
            }
            if (grid.GetSelectedState(range) != SelectedState.None && cellType == CellType.Cell)
                bdr.Background = grid.SelectionBackground;
            ApplyCellStyles(grid, cellType, range, bdr);
            return bdr;
        }

        /// <summary>
        /// Creates the content of a column header cell: its text, centred as its column says, in the column's header weight.
        /// </summary>
        public virtual void CreateColumnHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            var col = grid.Columns[range.LeftColumn];
            var tb = new TextBlock
            {
                Text = GetCellText(grid, CellType.ColumnHeader, range),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = col.HeaderHorizontalAlignment ?? HorizontalAlignment.Left,
                Margin = new Thickness(3, 0, 3, 0),
                TextWrapping = TextWrapping.Wrap,
            };
            if (col.HeaderFontWeight.HasValue)
                tb.FontWeight = col.HeaderFontWeight.Value;
            bdr.Child = tb;
        }

        /// <summary>
        /// Applies styles to a cell after it is made (none here; a derived factory applies its own).
        /// </summary>
        public virtual void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange range, Border bdr)
        {
        }

        internal static GridPanel GetPanel(C1FlexGrid grid, CellType cellType)
        {
            switch (cellType)
            {
                case CellType.ColumnHeader: return grid.ColumnHeaders;
                case CellType.RowHeader: return grid.RowHeaders;
                case CellType.TopLeft: return grid.TopLeftCells;
                default: return grid.Cells;
            }
        }

        // The cell's value as text: a value cell in its column's format.
        static string GetCellText(C1FlexGrid grid, CellType cellType, CellRange range)
        {
            var panel = GetPanel(grid, cellType);
            var value = panel[range.TopRow, range.LeftColumn];
            if (value == null || value == DBNull.Value) return string.Empty;
            var format = cellType == CellType.Cell ? panel.Columns[range.LeftColumn].Format : null;
            var formattable = value as IFormattable;
            if (!string.IsNullOrEmpty(format) && formattable != null)
                return formattable.ToString(format, CultureInfo.CurrentCulture);
            return value.ToString();
        }
    }

    /// <summary>
    /// Decides which cells merge into one range.
    /// </summary>
    public interface IMergeManager
    {
        /// <summary>Gets the range a cell merges into (the cell's own range when it does not merge).</summary>
        CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange range);
    }

    /// <summary>
    /// A look applied to a cell's element: background, foreground and font weight.
    /// </summary>
    public class CellStyle
    {
        /// <summary>Gets or sets the cell's background (null: unchanged).</summary>
        public Brush Background { get; set; }
        /// <summary>Gets or sets the cell text's foreground (null: unchanged).</summary>
        public Brush Foreground { get; set; }
        /// <summary>Gets or sets the cell text's weight (null: unchanged).</summary>
        public FontWeight? FontWeight { get; set; }

        /// <summary>Applies the style to a cell's Border and to the text it holds.</summary>
        public void Apply(Border bdr)
        {
            if (Background != null)
                bdr.Background = Background;
            var tb = bdr.Child as TextBlock;
            if (tb != null)
            {
                if (Foreground != null) tb.Foreground = Foreground;
                if (FontWeight.HasValue) tb.FontWeight = FontWeight.Value;
            }
        }
    }

    /// <summary>
    /// The data of the grid's events about a range of cells.
    /// </summary>
    public class CellRangeEventArgs : EventArgs
    {
        /// <summary>Makes the data for a range of a panel.</summary>
        public CellRangeEventArgs(GridPanel panel, CellRange range)
        {
            Panel = panel;
            CellRange = range;
        }

        /// <summary>Gets the panel the range stands in.</summary>
        public GridPanel Panel { get; private set; }
        /// <summary>Gets the range.</summary>
        public CellRange CellRange { get; private set; }
        /// <summary>Gets the range's row.</summary>
        public int Row { get { return CellRange.Row; } }
        /// <summary>Gets the range's column.</summary>
        public int Column { get { return CellRange.Column; } }
        /// <summary>Gets the kind of cells of the range's panel.</summary>
        public CellType CellType { get { return Panel.CellType; } }
    }

    /// <summary>
    /// Where a point of the grid falls: the panel, row and column.
    /// </summary>
    public class HitTestInfo
    {
        internal HitTestInfo(GridPanel panel, int row, int column)
        {
            Panel = panel;
            Row = row;
            Column = column;
        }

        /// <summary>Gets the panel under the point (null outside the panels).</summary>
        public GridPanel Panel { get; private set; }
        /// <summary>Gets the row under the point (-1 for none).</summary>
        public int Row { get; private set; }
        /// <summary>Gets the column under the point (-1 for none).</summary>
        public int Column { get; private set; }
        /// <summary>Gets the kind of cell under the point.</summary>
        public CellType CellType { get { return Panel == null ? CellType.None : Panel.CellType; } }
    }
}
