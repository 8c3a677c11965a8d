// Written from its callers (203's OLAP grid, which derives from it, and the OLAP page, which shows the raw data in
// one): the older WPF grid. Four panels (value cells, column headers, row headers, top-left corner) share its rows and
// columns; bound to a list, it makes a column per item property and a row per item. The user sorts by clicking a
// column header and sizes a column by dragging a header's right edge; the grid saves its cells as CSV, text or HTML and
// cuts itself into printed pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BELVIVAN.FlexGrid
{
    /// <summary>
    /// A grid of cells, bound to a list of items or filled in code.
    /// </summary>
    public class C1FlexGrid : Control
    {
        /// <summary>Identifies the <see cref="ItemsSource"/> dependency property.</summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(C1FlexGrid),
            new PropertyMetadata(null, (d, e) => ((C1FlexGrid)d).OnItemsSourceChanged()));

        const double ResizeEdge = 4;

        readonly System.Windows.Controls.Grid _root;
        readonly ScrollViewer _scroller;
        readonly TranslateTransform _columnHeadersOffset = new TranslateTransform();
        readonly TranslateTransform _rowHeadersOffset = new TranslateTransform();
        readonly Dictionary<string, PropertyDescriptor> _properties = new Dictionary<string, PropertyDescriptor>();
        ICollectionView _view;
        CellFactory _cellFactory = new CellFactory();
        IMergeManager _mergeManager;
        HeadersVisibility _headersVisibility = HeadersVisibility.All;
        CellRange _selection = CellRange.Empty;
        GridPanel _resizePanel;
        int _resizeColumn = -1;
        double _resizeStart, _resizeWidth;
        GridPanel _pressedPanel;
        int _pressedColumn = -1;

        internal Brush GridLinesBrush = new SolidColorBrush(Color.FromArgb(0xff, 0xd0, 0xd7, 0xe5));
        internal Brush HeaderBackground = new SolidColorBrush(Color.FromArgb(0xff, 0xf0, 0xf0, 0xf0));
        internal Brush SelectionBackground = new SolidColorBrush(Color.FromArgb(0xff, 0xc4, 0xdd, 0xff));

        /// <summary>
        /// Creates an empty grid with one column header row and one row header column.
        /// </summary>
        public C1FlexGrid()
        {
            var rows = new RowCollection(this);
            var columns = new ColumnCollection(this);
            var headerRows = new RowCollection(this);
            var headerColumns = new ColumnCollection(this);
            headerRows.Add(new Row());
            headerColumns.Add(new Column { Width = new GridLength(24) });
            Rows = rows;
            Columns = columns;
            Cells = new GridPanel(this, CellType.Cell, rows, columns);
            ColumnHeaders = new GridPanel(this, CellType.ColumnHeader, headerRows, columns) { RenderTransform = _columnHeadersOffset };
            RowHeaders = new GridPanel(this, CellType.RowHeader, rows, headerColumns) { RenderTransform = _rowHeadersOffset };
            TopLeftCells = new GridPanel(this, CellType.TopLeft, headerRows, headerColumns);
            MergeManager = new DefaultMergeManager();
            AllowSorting = true;
            AllowResizing = true;

            _root = new System.Windows.Controls.Grid();
            _root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            _root.RowDefinitions.Add(new RowDefinition());
            _root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _root.ColumnDefinitions.Add(new ColumnDefinition());
            _scroller = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = Cells,
            };
            _scroller.ScrollChanged += (s, e) =>
            {
                _columnHeadersOffset.X = -_scroller.HorizontalOffset;
                _rowHeadersOffset.Y = -_scroller.VerticalOffset;
            };
            var columnHeaderClip = new Border { ClipToBounds = true, Child = ColumnHeaders, HorizontalAlignment = HorizontalAlignment.Left };
            var rowHeaderClip = new Border { ClipToBounds = true, Child = RowHeaders, VerticalAlignment = VerticalAlignment.Top };
            Place(TopLeftCells, 0, 0);
            Place(columnHeaderClip, 0, 1);
            Place(rowHeaderClip, 1, 0);
            Place(_scroller, 1, 1);
            AddVisualChild(_root);
            AddLogicalChild(_root);
        }

        void Place(UIElement element, int row, int column)
        {
            System.Windows.Controls.Grid.SetRow(element, row);
            System.Windows.Controls.Grid.SetColumn(element, column);
            _root.Children.Add(element);
        }

        #region ** object model

        /// <summary>Gets or sets the list the grid shows, one row per item.</summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>Gets the view of the items source the grid reads (null when unbound).</summary>
        public ICollectionView CollectionView { get { return _view; } }

        /// <summary>Gets the grid's rows (shared by the value cells and the row headers).</summary>
        public RowCollection Rows { get; private set; }
        /// <summary>Gets the grid's columns (shared by the value cells and the column headers).</summary>
        public ColumnCollection Columns { get; private set; }
        /// <summary>Gets the panel of value cells.</summary>
        public GridPanel Cells { get; private set; }
        /// <summary>Gets the panel of column headers.</summary>
        public GridPanel ColumnHeaders { get; private set; }
        /// <summary>Gets the panel of row headers.</summary>
        public GridPanel RowHeaders { get; private set; }
        /// <summary>Gets the panel of the top-left corner (the column headers' rows by the row headers' columns).</summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>Gets or sets the value of a value cell.</summary>
        public object this[int row, int column]
        {
            get { return Cells[row, column]; }
            set { Cells[row, column] = value; }
        }

        /// <summary>Gets or sets whether the user may not edit the cells.</summary>
        public bool IsReadOnly { get; set; }
        /// <summary>Gets or sets whether the user may drag rows or columns.</summary>
        public AllowDragging AllowDragging { get; set; }
        /// <summary>Gets or sets whether the user may freeze rows or columns.</summary>
        public AllowFreezing AllowFreezing { get; set; }
        /// <summary>Gets or sets whether the user sorts the rows by clicking a column header.</summary>
        public bool AllowSorting { get; set; }
        /// <summary>Gets or sets whether the user sizes columns by dragging a header's edge.</summary>
        public bool AllowResizing { get; set; }
        /// <summary>Gets or sets how the user selects cells.</summary>
        public SelectionMode SelectionMode { get; set; }

        AllowMerging _allowMerging;
        /// <summary>Gets or sets which panels merge cells.</summary>
        public AllowMerging AllowMerging { get { return _allowMerging; } set { _allowMerging = value; Invalidate(); } }

        /// <summary>Gets or sets which headers are shown.</summary>
        public HeadersVisibility HeadersVisibility
        {
            get { return _headersVisibility; }
            set
            {
                _headersVisibility = value;
                var rows = (value & HeadersVisibility.Column) != 0 ? Visibility.Visible : Visibility.Collapsed;
                var columns = (value & HeadersVisibility.Row) != 0 ? Visibility.Visible : Visibility.Collapsed;
                ((FrameworkElement)ColumnHeaders.Parent).Visibility = rows;
                ((FrameworkElement)RowHeaders.Parent).Visibility = columns;
                TopLeftCells.Visibility = rows == Visibility.Visible && columns == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>Gets or sets the factory that makes the cells' elements.</summary>
        public CellFactory CellFactory
        {
            get { return _cellFactory; }
            set { _cellFactory = value ?? new CellFactory(); Invalidate(); }
        }

        /// <summary>Gets or sets what decides which cells merge (null: none merge).</summary>
        public IMergeManager MergeManager
        {
            get { return _mergeManager; }
            set { _mergeManager = value; Invalidate(); }
        }

        /// <summary>Gets the selected range (the cursor cell first).</summary>
        public CellRange Selection { get { return _selection; } }

        /// <summary>Occurs after the user sorted the rows by a column.</summary>
        public event EventHandler<CellRangeEventArgs> SortedColumn;
        /// <summary>Occurs after the user sized a column.</summary>
        public event EventHandler<CellRangeEventArgs> ResizedColumn;

        /// <summary>Raises <see cref="SortedColumn"/>.</summary>
        protected virtual void OnSortedColumn(CellRangeEventArgs e)
        {
            if (SortedColumn != null)
                SortedColumn(this, e);
        }

        /// <summary>Raises <see cref="ResizedColumn"/>.</summary>
        protected virtual void OnResizedColumn(CellRangeEventArgs e)
        {
            if (ResizedColumn != null)
                ResizedColumn(this, e);
        }

        /// <summary>Makes the cells again (after their content or look changed).</summary>
        public void Invalidate()
        {
            if (Rows == null || Rows.IsDeferred || Columns.IsDeferred) return;
            Cells.InvalidateMeasure();
            ColumnHeaders.InvalidateMeasure();
            RowHeaders.InvalidateMeasure();
            TopLeftCells.InvalidateMeasure();
        }

        /// <summary>Selects a cell; <paramref name="scrollIntoView"/> scrolls it into view.</summary>
        public void Select(int row, int column, bool scrollIntoView)
        {
            _selection = new CellRange(row, column);
            Invalidate();
            if (scrollIntoView && row > -1 && column > -1)
            {
                var rect = Cells.GetCellRect(_selection);
                if (rect.Top < _scroller.VerticalOffset || rect.Bottom > _scroller.VerticalOffset + _scroller.ViewportHeight)
                    _scroller.ScrollToVerticalOffset(rect.Top);
                if (rect.Left < _scroller.HorizontalOffset || rect.Right > _scroller.HorizontalOffset + _scroller.ViewportWidth)
                    _scroller.ScrollToHorizontalOffset(rect.Left);
            }
        }

        /// <summary>Gets how a range stands to the selection: holding the cursor cell, overlapping the selection, or neither.</summary>
        public SelectedState GetSelectedState(CellRange range)
        {
            if (!_selection.IsValid) return SelectedState.None;
            if (range.Contains(_selection.Row, _selection.Column)) return SelectedState.Cursor;
            bool overlaps = range.LeftColumn <= _selection.RightColumn && range.RightColumn >= _selection.LeftColumn
                && range.TopRow <= _selection.BottomRow && range.BottomRow >= _selection.TopRow;
            return overlaps ? SelectedState.Selected : SelectedState.None;
        }

        /// <summary>Gets the panel, row and column under the mouse.</summary>
        public HitTestInfo HitTest(MouseEventArgs e)
        {
            foreach (var panel in new[] { Cells, ColumnHeaders, RowHeaders, TopLeftCells })
            {
                if (!panel.IsVisible) continue;
                var p = e.GetPosition(panel);
                var host = panel == Cells ? (FrameworkElement)_scroller : (FrameworkElement)panel.Parent;
                var ph = e.GetPosition(host);
                if (ph.X < 0 || ph.Y < 0 || ph.X >= host.ActualWidth || ph.Y >= host.ActualHeight) continue;
                return new HitTestInfo(panel, panel.GetRowAt(p.Y), panel.GetColumnAt(p.X));
            }
            return new HitTestInfo(null, -1, -1);
        }

        /// <summary>
        /// Sizes rows of the column headers to their text (wrapped at the column widths), plus <paramref name="extra"/>.
        /// </summary>
        public void AutoSizeFixedRows(int firstRow, int lastRow, double extra)
        {
            for (int r = Math.Max(firstRow, 0); r <= lastRow && r < ColumnHeaders.Rows.Count; r++)
            {
                double height = 0;
                foreach (var panel in new[] { ColumnHeaders, TopLeftCells })
                {
                    for (int c = 0; c < panel.Columns.Count; c++)
                    {
                        var col = panel.Columns[c];
                        if (!col.Visible) continue;
                        var value = panel[r, c];
                        if (value == null) continue;
                        var tb = new TextBlock
                        {
                            Text = value.ToString(),
                            TextWrapping = TextWrapping.Wrap,
                            FontFamily = FontFamily,
                            FontSize = FontSize,
                            FontWeight = col.HeaderFontWeight ?? FontWeight,
                            Margin = new Thickness(3, 0, 3, 0),
                        };
                        tb.Measure(new Size(col.ActualWidth, double.PositiveInfinity));
                        height = Math.Max(height, tb.DesiredSize.Height);
                    }
                }
                if (height > 0)
                    ColumnHeaders.Rows[r].Height = height + extra;
            }
        }

        #endregion

        #region ** binding

        void OnItemsSourceChanged()
        {
            if (_view != null)
                _view.CollectionChanged -= View_CollectionChanged;
            var source = ItemsSource;
            _view = source == null ? null : source as ICollectionView ?? CollectionViewSource.GetDefaultView(source);
            if (_view != null)
                _view.CollectionChanged += View_CollectionChanged;
            _selection = CellRange.Empty;
            LoadColumns();
            LoadRows();
        }

        void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadColumns();
            LoadRows();
        }

        // A column per property of the items (the list's own properties when it describes them); the columns are kept
        // when the properties are the same.
        void LoadColumns()
        {
            _properties.Clear();
            PropertyDescriptorCollection props = null;
            if (_view != null)
            {
                var typed = _view.SourceCollection as ITypedList;
                if (typed != null)
                    props = typed.GetItemProperties(null);
                else
                {
                    var first = _view.Cast<object>().FirstOrDefault();
                    if (first != null)
                        props = TypeDescriptor.GetProperties(first);
                }
            }
            var names = new List<string>();
            if (props != null)
            {
                foreach (PropertyDescriptor pd in props)
                {
                    if (pd.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(pd.PropertyType) && !typeof(Array).IsAssignableFrom(pd.PropertyType) && pd.PropertyType != typeof(byte[]))
                        continue;
                    _properties[pd.Name] = pd;
                    names.Add(pd.Name);
                }
            }
            var bound = Columns.Where(c => c.BoundPropertyName != null).Select(c => c.BoundPropertyName).ToList();
            if (bound.SequenceEqual(names)) return;
            using (Columns.DeferNotifications())
            {
                Columns.Clear();
                foreach (var name in names)
                    Columns.Add(new Column { BoundPropertyName = name });
            }
        }

        void LoadRows()
        {
            using (Rows.DeferNotifications())
            {
                Rows.Clear();
                if (_view != null)
                {
                    foreach (var item in _view)
                        Rows.Add(new Row { DataItem = item });
                }
            }
        }

        internal PropertyDescriptor GetBoundProperty(Row row, Column column)
        {
            if (row.DataItem == null || column.BoundPropertyName == null) return null;
            PropertyDescriptor pd;
            if (!_properties.TryGetValue(column.BoundPropertyName, out pd))
            {
                pd = TypeDescriptor.GetProperties(row.DataItem)[column.BoundPropertyName];
                _properties[column.BoundPropertyName] = pd;
            }
            return pd;
        }

        #endregion

        #region ** merging

        internal CellRange GetMergedRange(GridPanel panel, int row, int column)
        {
            var range = new CellRange(row, column);
            var flag = panel.CellType == CellType.Cell ? AllowMerging.Cells
                : panel.CellType == CellType.ColumnHeader ? AllowMerging.ColumnHeaders
                : panel.CellType == CellType.RowHeader ? AllowMerging.RowHeaders
                : AllowMerging.None;
            if (_mergeManager == null || flag == AllowMerging.None || (_allowMerging & flag) == 0)
                return range;
            return _mergeManager.GetMergedRange(this, panel.CellType, range);
        }

        // Merges a cell with its equal neighbours: across its row where the row allows merging, else down its column
        // where the column does.
        sealed class DefaultMergeManager : IMergeManager
        {
            public CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange range)
            {
                var p = CellFactory.GetPanel(grid, cellType);
                int r = range.Row, c = range.Column;
                var value = p[r, c];
                if (value == null) return range;
                if (p.Rows[r].AllowMerging)
                {
                    while (range.Column > 0 && Equals(value, p[r, range.Column - 1])) range.Column--;
                    while (range.Column2 < p.Columns.Count - 1 && Equals(value, p[r, range.Column2 + 1])) range.Column2++;
                }
                else if (p.Columns[c].AllowMerging)
                {
                    while (range.Row > 0 && Equals(value, p[range.Row - 1, c])) range.Row--;
                    while (range.Row2 < p.Rows.Count - 1 && Equals(value, p[range.Row2 + 1, c])) range.Row2++;
                }
                return range;
            }
        }

        #endregion

        #region ** mouse: sorting and sizing columns

        /// <inheritdoc/>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.Handled) return;
            var ht = HitTest(e);
            if (ht.Panel == null) return;
            if ((ht.CellType == CellType.ColumnHeader || ht.CellType == CellType.TopLeft) && AllowResizing)
            {
                int edge = GetResizeColumn(ht.Panel, e.GetPosition(ht.Panel).X);
                if (edge > -1)
                {
                    _resizePanel = ht.Panel;
                    _resizeColumn = edge;
                    _resizeStart = e.GetPosition(this).X;
                    _resizeWidth = ht.Panel.Columns[edge].ActualWidth;
                    CaptureMouse();
                    e.Handled = true;
                    return;
                }
            }
            if (ht.CellType == CellType.ColumnHeader && ht.Column > -1)
            {
                _pressedPanel = ht.Panel;
                _pressedColumn = ht.Column;
            }
            else if (ht.CellType == CellType.Cell && ht.Row > -1 && ht.Column > -1)
            {
                Select(ht.Row, ht.Column, true);
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizePanel != null)
            {
                var width = Math.Max(1, _resizeWidth + e.GetPosition(this).X - _resizeStart);
                _resizePanel.Columns[_resizeColumn].Width = new GridLength(width);
                return;
            }
            var ht = HitTest(e);
            bool atEdge = ht.Panel != null && AllowResizing && (ht.CellType == CellType.ColumnHeader || ht.CellType == CellType.TopLeft)
                && GetResizeColumn(ht.Panel, e.GetPosition(ht.Panel).X) > -1;
            Cursor = atEdge ? Cursors.SizeWE : null;
        }

        /// <inheritdoc/>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_resizePanel != null)
            {
                var panel = _resizePanel;
                var column = _resizeColumn;
                _resizePanel = null;
                _resizeColumn = -1;
                ReleaseMouseCapture();
                OnResizedColumn(new CellRangeEventArgs(panel, new CellRange(-1, column)));
                e.Handled = true;
                return;
            }
            if (_pressedPanel != null)
            {
                var ht = HitTest(e);
                var column = _pressedColumn;
                _pressedPanel = null;
                _pressedColumn = -1;
                if (ht.CellType == CellType.ColumnHeader && ht.Column == column && AllowSorting)
                    SortByColumn(column);
            }
        }

        // The column whose right edge is within a few pixels of x (-1 for none).
        static int GetResizeColumn(GridPanel panel, double x)
        {
            double right = 0;
            for (int c = 0; c < panel.Columns.Count; c++)
            {
                if (!panel.Columns[c].Visible) continue;
                right += panel.Columns[c].ActualWidth;
                if (Math.Abs(x - right) <= ResizeEdge) return c;
            }
            return -1;
        }

        // Sorts the view by the column's property, ascending first, then the other way on each click.
        void SortByColumn(int column)
        {
            var name = Columns[column].BoundPropertyName;
            if (_view == null || !_view.CanSort || name == null) return;
            var direction = ListSortDirection.Ascending;
            var current = _view.SortDescriptions.FirstOrDefault(s => s.PropertyName == name);
            if (current.PropertyName == name && current.Direction == ListSortDirection.Ascending)
                direction = ListSortDirection.Descending;
            using (_view.DeferRefresh())
            {
                _view.SortDescriptions.Clear();
                _view.SortDescriptions.Add(new SortDescription(name, direction));
            }
            OnSortedColumn(new CellRangeEventArgs(ColumnHeaders, new CellRange(-1, column)));
        }

        #endregion

        #region ** saving and printing

        /// <summary>
        /// Saves the shown cells (column headers first, then a line per row with its row headers) as CSV, text or HTML.
        /// </summary>
        public void Save(Stream stream, FileFormat format)
        {
            var lines = new List<List<string>>();
            bool rowHeaders = (_headersVisibility & HeadersVisibility.Row) != 0;
            bool columnHeaders = (_headersVisibility & HeadersVisibility.Column) != 0;
            if (columnHeaders)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    if (!ColumnHeaders.Rows[r].Visible) continue;
                    var line = new List<string>();
                    if (rowHeaders) AddCells(line, TopLeftCells, r);
                    AddCells(line, ColumnHeaders, r);
                    lines.Add(line);
                }
            }
            for (int r = 0; r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                var line = new List<string>();
                if (rowHeaders) AddCells(line, RowHeaders, r);
                AddCells(line, Cells, r);
                lines.Add(line);
            }
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                if (format == FileFormat.Html)
                {
                    writer.WriteLine("<table>");
                    foreach (var line in lines)
                        writer.WriteLine("<tr>" + string.Concat(line.Select(t => "<td>" + System.Net.WebUtility.HtmlEncode(t) + "</td>")) + "</tr>");
                    writer.WriteLine("</table>");
                }
                else
                {
                    var separator = format == FileFormat.Csv ? "," : "\t";
                    foreach (var line in lines)
                        writer.WriteLine(string.Join(separator, line.Select(t => format == FileFormat.Csv ? CsvField(t) : t.Replace('\t', ' '))));
                }
            }
        }

        static void AddCells(List<string> line, GridPanel panel, int row)
        {
            for (int c = 0; c < panel.Columns.Count; c++)
            {
                var col = panel.Columns[c];
                if (!col.Visible) continue;
                var value = panel[row, c];
                string text;
                var formattable = value as IFormattable;
                if (value == null || value == DBNull.Value) text = string.Empty;
                else if (panel.CellType == CellType.Cell && formattable != null && !string.IsNullOrEmpty(col.Format)) text = formattable.ToString(col.Format, System.Globalization.CultureInfo.CurrentCulture);
                else text = value.ToString();
                line.Add(text);
            }
        }

        static string CsvField(string text)
        {
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Cuts the whole grid (all shown rows and columns with their headers) into page images of
        /// <paramref name="pageSize"/>: at its size, scaled to the page's width, or scaled onto one page; at most
        /// <paramref name="maxPages"/> pages.
        /// </summary>
        public List<FrameworkElement> GetPageImages(ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            var pages = new List<FrameworkElement>();
            var image = CreatePrintImage();
            double width = image.Width, height = image.Height;
            if (width <= 0 || height <= 0 || pageSize.Width <= 0 || pageSize.Height <= 0) return pages;
            double scale;
            switch (scaleMode)
            {
                case ScaleMode.ActualSize: scale = 1; break;
                case ScaleMode.PageWidth: scale = pageSize.Width / width; break;
                default: scale = Math.Min(pageSize.Width / width, pageSize.Height / height); break;
            }
            double sliceWidth = pageSize.Width / scale, sliceHeight = pageSize.Height / scale;
            for (double y = 0; y < height && pages.Count < maxPages; y += sliceHeight)
            {
                for (double x = 0; x < width && pages.Count < maxPages; x += sliceWidth)
                {
                    var w = Math.Min(sliceWidth, width - x);
                    var h = Math.Min(sliceHeight, height - y);
                    pages.Add(new Rectangle
                    {
                        Width = w * scale,
                        Height = h * scale,
                        Fill = new VisualBrush(image)
                        {
                            ViewboxUnits = BrushMappingMode.Absolute,
                            Viewbox = new Rect(x, y, w, h),
                            Stretch = Stretch.Fill,
                        },
                    });
                }
            }
            return pages;
        }

        // The whole grid laid out on a canvas: the corner, the column headers, the row headers and the cells.
        Canvas CreatePrintImage()
        {
            bool rowHeaders = (_headersVisibility & HeadersVisibility.Row) != 0;
            bool columnHeaders = (_headersVisibility & HeadersVisibility.Column) != 0;
            double left = rowHeaders ? RowHeaders.ExtentWidth : 0;
            double top = columnHeaders ? ColumnHeaders.ExtentHeight : 0;
            var canvas = new Canvas
            {
                Width = left + Cells.ExtentWidth,
                Height = top + Cells.ExtentHeight,
                Background = Background,
            };
            System.Windows.Documents.TextElement.SetFontFamily(canvas, FontFamily);
            System.Windows.Documents.TextElement.SetFontSize(canvas, FontSize);
            if (rowHeaders && columnHeaders) AddPrintCells(canvas, TopLeftCells, 0, 0);
            if (columnHeaders) AddPrintCells(canvas, ColumnHeaders, left, 0);
            if (rowHeaders) AddPrintCells(canvas, RowHeaders, 0, top);
            AddPrintCells(canvas, Cells, left, top);
            canvas.Measure(new Size(canvas.Width, canvas.Height));
            canvas.Arrange(new Rect(0, 0, canvas.Width, canvas.Height));
            return canvas;
        }

        void AddPrintCells(Canvas canvas, GridPanel panel, double x, double y)
        {
            var done = new HashSet<CellRange>();
            for (int r = 0; r < panel.Rows.Count; r++)
            {
                if (!panel.Rows[r].Visible) continue;
                for (int c = 0; c < panel.Columns.Count; c++)
                {
                    if (!panel.Columns[c].Visible) continue;
                    var range = GetMergedRange(panel, r, c);
                    if (!done.Add(range)) continue;
                    var cell = CellFactory.CreateCell(this, panel.CellType, range);
                    if (cell == null) continue;
                    var rect = panel.GetCellRect(range);
                    cell.Width = rect.Width;
                    cell.Height = rect.Height;
                    Canvas.SetLeft(cell, x + rect.X);
                    Canvas.SetTop(cell, y + rect.Y);
                    canvas.Children.Add(cell);
                }
            }
        }

        #endregion

        #region ** layout

        /// <inheritdoc/>
        protected override int VisualChildrenCount { get { return 1; } }

        /// <inheritdoc/>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException("index");
            return _root;
        }

        /// <inheritdoc/>
        protected override IEnumerator LogicalChildren { get { return new object[] { _root }.GetEnumerator(); } }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return _root.DesiredSize;
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion
    }
}
