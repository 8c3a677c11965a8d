// Written from its callers (203's OLAP grid): a panel of the older WPF grid (the value cells, the column headers, the
// row headers or the top-left corner). A panel shares its rows or columns with the grid's other panels as its place
// implies, keeps the values of its unbound cells, and lays out the cells its grid's cell factory makes, merged as the
// grid's merge manager says.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.FlexGrid
{
    /// <summary>
    /// A panel of cells of the grid.
    /// </summary>
    public class GridPanel : Panel
    {
        readonly Dictionary<KeyValuePair<Row, Column>, object> _values = new Dictionary<KeyValuePair<Row, Column>, object>();

        internal GridPanel(C1FlexGrid grid, CellType cellType, RowCollection rows, ColumnCollection columns)
        {
            Grid = grid;
            CellType = cellType;
            Rows = rows;
            Columns = columns;
            ClipToBounds = true;
            rows.CollectionChanged += RowsOrColumns_CollectionChanged;
            columns.CollectionChanged += RowsOrColumns_CollectionChanged;
        }

        bool _prune;

        // Values of removed rows and columns are dropped at the next layout, not at once: a caller that clears the rows
        // (or columns) and adds the same ones back in another order keeps their values.
        void RowsOrColumns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                _prune = true;
        }

        void PruneValues()
        {
            _prune = false;
            var rows = new HashSet<Row>(Rows);
            var columns = new HashSet<Column>(Columns);
            var stale = new List<KeyValuePair<Row, Column>>();
            foreach (var key in _values.Keys)
                if (!rows.Contains(key.Key) || !columns.Contains(key.Value))
                    stale.Add(key);
            foreach (var key in stale)
                _values.Remove(key);
        }

        /// <summary>Gets the grid the panel belongs to.</summary>
        public C1FlexGrid Grid { get; private set; }
        /// <summary>Gets the kind of cells the panel holds.</summary>
        public CellType CellType { get; private set; }
        /// <summary>Gets the panel's rows.</summary>
        public RowCollection Rows { get; private set; }
        /// <summary>Gets the panel's columns.</summary>
        public ColumnCollection Columns { get; private set; }

        /// <summary>
        /// Gets or sets the value of a cell: a bound value cell reads and writes its item's property, any other cell keeps
        /// its own value (a column header with none shows its column's header on the last header row).
        /// </summary>
        public object this[int row, int column]
        {
            get
            {
                var r = Rows[row];
                var c = Columns[column];
                object value;
                if (_values.TryGetValue(new KeyValuePair<Row, Column>(r, c), out value))
                    return value;
                if (CellType == CellType.Cell)
                {
                    var pd = Grid.GetBoundProperty(r, c);
                    if (pd != null)
                        return pd.GetValue(r.DataItem);
                }
                if (CellType == CellType.ColumnHeader && row == Rows.Count - 1)
                    return c.Header;
                return null;
            }
            set
            {
                var r = Rows[row];
                var c = Columns[column];
                if (CellType == CellType.Cell)
                {
                    var pd = Grid.GetBoundProperty(r, c);
                    if (pd != null && !pd.IsReadOnly)
                    {
                        pd.SetValue(r.DataItem, value);
                        Grid.Invalidate();
                        return;
                    }
                }
                _values[new KeyValuePair<Row, Column>(r, c)] = value;
                Grid.Invalidate();
            }
        }

        /// <summary>Gets the width of the shown columns.</summary>
        public double ExtentWidth
        {
            get
            {
                double w = 0;
                foreach (var c in Columns)
                    if (c.Visible) w += c.ActualWidth;
                return w;
            }
        }

        /// <summary>Gets the height of the shown rows.</summary>
        public double ExtentHeight
        {
            get
            {
                double h = 0;
                foreach (var r in Rows)
                    if (r.Visible) h += r.ActualHeight;
                return h;
            }
        }

        /// <summary>Gets the row at a distance from the panel's top (-1 past the last row).</summary>
        public int GetRowAt(double y)
        {
            double top = 0;
            for (int r = 0; r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                top += Rows[r].ActualHeight;
                if (y < top) return r;
            }
            return -1;
        }

        /// <summary>Gets the column at a distance from the panel's left (-1 past the last column).</summary>
        public int GetColumnAt(double x)
        {
            double left = 0;
            for (int c = 0; c < Columns.Count; c++)
            {
                if (!Columns[c].Visible) continue;
                left += Columns[c].ActualWidth;
                if (x < left) return c;
            }
            return -1;
        }

        /// <summary>Gets the rectangle of a range of cells, in the panel's coordinates.</summary>
        public Rect GetCellRect(CellRange range)
        {
            double x = 0, y = 0, w = 0, h = 0;
            for (int c = 0; c <= range.RightColumn && c < Columns.Count; c++)
            {
                if (!Columns[c].Visible) continue;
                if (c < range.LeftColumn) x += Columns[c].ActualWidth;
                else w += Columns[c].ActualWidth;
            }
            for (int r = 0; r <= range.BottomRow && r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                if (r < range.TopRow) y += Rows[r].ActualHeight;
                else h += Rows[r].ActualHeight;
            }
            return new Rect(x, y, w, h);
        }

        // The cells are made again on each measure: every shown cell once, a merged range once, by its first cell.
        /// <inheritdoc/>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (_prune)
                PruneValues();
            Children.Clear();
            var done = new HashSet<CellRange>();
            for (int r = 0; r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                for (int c = 0; c < Columns.Count; c++)
                {
                    if (!Columns[c].Visible) continue;
                    var range = Grid.GetMergedRange(this, r, c);
                    if (!done.Add(range)) continue;
                    var cell = Grid.CellFactory.CreateCell(Grid, CellType, range);
                    if (cell == null) continue;
                    CellFactory.SetCellRange(cell, range);
                    Children.Add(cell);
                    var rect = GetCellRect(range);
                    cell.Measure(rect.Size);
                }
            }
            return new Size(ExtentWidth, ExtentHeight);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (FrameworkElement cell in Children)
                cell.Arrange(GetCellRect(CellFactory.GetCellRange(cell)));
            return finalSize;
        }
    }
}
