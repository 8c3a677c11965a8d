// Written from its callers (203's OLAP grid and page): the rows and columns of the older WPF grid and their
// collections. A row or column belongs to the grid whose collection holds it; changing how it looks redraws the grid.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.FlexGrid
{
    /// <summary>
    /// What rows and columns share: visibility, merging and how their cells look.
    /// </summary>
    public abstract class RowCol
    {
        bool _visible = true;
        bool _allowMerging;
        Brush _background, _foreground;
        FontWeight? _fontWeight, _headerFontWeight;

        /// <summary>Gets the grid that holds this row or column.</summary>
        public C1FlexGrid Grid { get; internal set; }

        /// <summary>Gets or sets whether the row or column is shown.</summary>
        public bool Visible { get { return _visible; } set { _visible = value; Invalidate(); } }
        /// <summary>Gets or sets whether its cells merge with neighbours of equal content.</summary>
        public bool AllowMerging { get { return _allowMerging; } set { _allowMerging = value; Invalidate(); } }
        /// <summary>Gets or sets the background of its cells (null: the grid's).</summary>
        public Brush Background { get { return _background; } set { _background = value; Invalidate(); } }
        /// <summary>Gets or sets the foreground of its cells (null: the grid's).</summary>
        public Brush Foreground { get { return _foreground; } set { _foreground = value; Invalidate(); } }
        /// <summary>Gets or sets the font weight of its value cells (null: the grid's).</summary>
        public FontWeight? FontWeight { get { return _fontWeight; } set { _fontWeight = value; Invalidate(); } }
        /// <summary>Gets or sets the font weight of its header cells (null: the grid's).</summary>
        public FontWeight? HeaderFontWeight { get { return _headerFontWeight; } set { _headerFontWeight = value; Invalidate(); } }

        internal void Invalidate()
        {
            if (Grid != null)
                Grid.Invalidate();
        }
    }

    /// <summary>
    /// A row of the grid; a bound row stands for an item of the grid's items source.
    /// </summary>
    public class Row : RowCol
    {
        double _height = -1;

        /// <summary>Gets or sets the item of the items source this row shows (null for an unbound row).</summary>
        public object DataItem { get; set; }

        /// <summary>Gets or sets the row's height in pixels (negative: the collection's default size).</summary>
        public double Height { get { return _height; } set { _height = value; Invalidate(); } }

        /// <summary>Gets the height the row is laid out with.</summary>
        public double ActualHeight
        {
            get
            {
                if (_height >= 0) return _height;
                return Grid != null ? Grid.Rows.DefaultSize : RowCollection.DefaultRowSize;
            }
        }
    }

    /// <summary>
    /// A column of the grid; a bound column shows a property of the items.
    /// </summary>
    public class Column : RowCol
    {
        GridLength _width = GridLength.Auto;
        string _format;
        object _header;
        HorizontalAlignment? _headerAlignment;

        /// <summary>Gets or sets the column's width (Auto: the collection's default size).</summary>
        public GridLength Width { get { return _width; } set { _width = value; Invalidate(); } }

        /// <summary>Gets the width the column is laid out with, in pixels.</summary>
        public double ActualWidth
        {
            get
            {
                if (_width.IsAbsolute) return _width.Value;
                return Grid != null ? Grid.Columns.DefaultSize : ColumnCollection.DefaultColumnSize;
            }
        }

        /// <summary>Gets or sets the format string of the column's values.</summary>
        public string Format { get { return _format; } set { _format = value; Invalidate(); } }

        /// <summary>Gets or sets the column's header (null: the bound property's name).</summary>
        public object Header { get { return _header ?? BoundPropertyName; } set { _header = value; Invalidate(); } }

        /// <summary>Gets or sets the alignment of the column's header text.</summary>
        public HorizontalAlignment? HeaderHorizontalAlignment { get { return _headerAlignment; } set { _headerAlignment = value; Invalidate(); } }

        /// <summary>Gets or sets the name of the item property the column shows (null for an unbound column).</summary>
        public string BoundPropertyName { get; set; }
    }

    /// <summary>
    /// A collection of rows or columns; it gives its items to the grid that owns it.
    /// </summary>
    public abstract class RowColCollection<T> : ObservableCollection<T> where T : RowCol
    {
        readonly C1FlexGrid _grid;
        int _deferred;

        internal RowColCollection(C1FlexGrid grid, double defaultSize)
        {
            _grid = grid;
            DefaultSize = defaultSize;
        }

        /// <summary>Gets or sets the size of rows or columns that have none of their own.</summary>
        public double DefaultSize { get; set; }

        /// <summary>
        /// Holds back the grid's redraw until the returned object is disposed; then the grid is redrawn once.
        /// </summary>
        public IDisposable DeferNotifications()
        {
            _deferred++;
            return new Deferral(this);
        }

        internal bool IsDeferred { get { return _deferred > 0; } }

        /// <inheritdoc/>
        protected override void InsertItem(int index, T item)
        {
            item.Grid = _grid;
            base.InsertItem(index, item);
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, T item)
        {
            item.Grid = _grid;
            base.SetItem(index, item);
        }

        /// <inheritdoc/>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (_grid != null && !IsDeferred)
                _grid.Invalidate();
        }

        sealed class Deferral : IDisposable
        {
            RowColCollection<T> _owner;

            public Deferral(RowColCollection<T> owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                if (_owner == null) return;
                _owner._deferred--;
                if (_owner._deferred == 0 && _owner._grid != null)
                    _owner._grid.Invalidate();
                _owner = null;
            }
        }
    }

    /// <summary>The rows of a grid or of one of its panels.</summary>
    public class RowCollection : RowColCollection<Row>
    {
        internal const double DefaultRowSize = 24;

        internal RowCollection(C1FlexGrid grid) : base(grid, DefaultRowSize)
        {
        }
    }

    /// <summary>The columns of a grid or of one of its panels.</summary>
    public class ColumnCollection : RowColCollection<Column>
    {
        internal const double DefaultColumnSize = 80;

        internal ColumnCollection(C1FlexGrid grid) : base(grid, DefaultColumnSize)
        {
        }
    }
}
