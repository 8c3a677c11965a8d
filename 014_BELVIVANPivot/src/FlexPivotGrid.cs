using System;
using System.Collections;
using System.Collections.Generic;
using C1.DataCollection;
using C1.PivotEngine;
using C1.PivotEngine.Internal;
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Pivot.Resources;
using BELVIVAN.TreeView;
using BELVIVAN.TreeView.Behaviors;
using BELVIVAN.TreeView.Editors;
using System.ComponentModel.Design;
using C1.Util.Licensing;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using C1.CodeGeneration;
using System.Windows.Automation.Peers;
using System.Linq;

namespace BELVIVAN.Pivot
{
    #region FlexPivotGrid Class

    /// <summary>
	/// Represents a PivotTable like grid.
	/// </summary>
	/// <seealso cref="FlexPivotPanel"/>
    [C1Control(SetDefaultStyleKey = false)]
    public class FlexPivotGrid : FlexGrid, IComponent, IDisposable
    {
        #region class FlexPivotCellFactory

        /// <summary>
        /// Represents a cell factory for <see cref="FlexPivotGrid"/> controls.
        /// </summary>
        public class FlexPivotCellFactory : GridCellFactory
        {
            #region fields

            // images cached by the factory
            private Hashtable _icons;
            // DataView that holds document currently being edited
            private C1PivotEngine _cachedEngine;
            // cache conditional ranges for performance
            private Dictionary<DataColumn, PivotTally> _conditionalRanges = new Dictionary<DataColumn, PivotTally>();
            // cache cell styles for performance
            private Dictionary<PivotFieldStyle, Style> _conditionalCellStyles = new Dictionary<PivotFieldStyle, Style>();

            #endregion

            #region ctor

            /// <summary>
            /// Initializes a new instance of the <see cref="FlexPivotCellFactory"/> class.
            /// </summary>
            public FlexPivotCellFactory()
            {
                // Each KPI style maps to three images, indexed by the sign of the cell value:
                // negative is 0, zero is 1 and positive is 2, as used in BindCellContent. The
                // images are loaded once per factory.
                _icons = new Hashtable
                    {
                        {KpiGraphics.Roadsigns,         new BitmapImage[] { CreateImageSource("kpi_roadsign1"),           CreateImageSource("kpi_roadsign2"),        CreateImageSource("kpi_roadsign3")}},
                        {KpiGraphics.TrafficLights,     new BitmapImage[] { CreateImageSource("kpi_trafficlight_1"),      CreateImageSource("kpi_trafficlight_2"),   CreateImageSource("kpi_trafficlight_3")}},
                        {KpiGraphics.Cylinder,          new BitmapImage[] { CreateImageSource("kpi_cylinder1"),           CreateImageSource("kpi_cylinder2"),        CreateImageSource("kpi_cylinder3")}},
                        {KpiGraphics.VarianceArrow,     new BitmapImage[] { CreateImageSource("kpi_variancearrow1"),      CreateImageSource("kpi_variancearrow2"),   CreateImageSource("kpi_variancearrow3")}},
                        {KpiGraphics.Gauge,             new BitmapImage[] { CreateImageSource("kpi_gauge1"),              CreateImageSource("kpi_gauge2"),           CreateImageSource("kpi_gauge3")}},
                        {KpiGraphics.StandardArrow,     new BitmapImage[] { CreateImageSource("kpi_standardarrow1"),      CreateImageSource("kpi_standardarrow2"),   CreateImageSource("kpi_standardarrow3")}},
                        {KpiGraphics.StatusArrowAsc,    new BitmapImage[] { CreateImageSource("kpi_statusarrowascending1"), CreateImageSource("kpi_statusarrowascending2"), CreateImageSource("kpi_statusarrowascending3")}},
                        {KpiGraphics.StatusArrowDesc,   new BitmapImage[] { CreateImageSource("kpi_statusarrowdescending1"), CreateImageSource("kpi_statusarrowdescending2"), CreateImageSource("kpi_statusarrowdescending3")}}
                    };
            }

            /// <summary>
            /// The engine is taken from ItemsSource on first use and kept until ClearStyleCaches
            /// resets it. Returns null while no ItemsSource is set, and callers fall back to base
            /// behaviour.
            /// </summary>
            private C1PivotEngine GetEngine()
            {
                // get cached engine
                if (_cachedEngine == null)
                {
                    var flex = this.Grid as FlexPivotGrid;
                    var pp = flex.ItemsSource;
                    if (pp == null)
                    {
                        return null;
                    }
                    _cachedEngine = pp.C1PivotEngine;
                }
                return _cachedEngine;
            }

            /// <summary>
            /// Clears the style caches that accumulate over time.
            /// </summary>
            public void ClearStyleCaches()
            {
                // Resetting the engine together with both caches makes the next pivot layout
                // rebuild tallies and styles against its new columns.
                _cachedEngine = null;
                _conditionalRanges.Clear();
                _conditionalCellStyles.Clear();
            }

            #endregion

            #region overrides

            /// <summary>
            /// Gets an object that identifies the type of content to be displayed in a cell.
            /// </summary>
            /// <param name="cellType">The grid panel the cell belongs to.</param>
            /// <param name="range">The cell on the grid panel.</param>
            /// <returns>An object that identifies the type of content to be dispayed in a cell.</returns>
            // called to create a cell, cache result to avoid calling CreateCellContent for each cell 
            public override object GetCellContentType(GridCellType cellType, GridCellRange range)
            {
                var grid = this.Grid as FlexPivotGrid;
                var pv = GetEngine();
                if (pv == null)
                {
                    return base.GetCellContentType(cellType, range);
                }
                // Headers use the merged range so that the column and size tests below see the
                // whole group, not the single cell.
                var rng = grid.MergeManager.GetMergedRange(cellType, range);


                // Without collapsible subtotals, the only custom content is the KPI icon in data
                // cells.
                if (cellType != GridCellType.RowHeader && cellType != GridCellType.ColumnHeader && !grid.CollapsibleSubtotals)
                {
                    // Get KPI type for the column (since Type is not always defined when a cell has subtotal)
                    if (cellType == GridCellType.Cell && pv.PivotTable.Columns.Count > rng.Column)
                    {
                        var columnKpi = pv.PivotTable.Columns[rng.Column];
                        if (pv.GetPivotKey(columnKpi)?.ValueField is KpiField)
                            return typeof(KpiField);
                    }                   

                    return base.GetCellContentType(cellType, range);
                }

                // Get KPI type for the column (since Type is not always defined when a cell has subtotal)
                if (cellType == GridCellType.Cell && pv.PivotTable.Columns.Count > rng.Column)
                {
                    var columnKpi = pv.PivotTable.Columns[rng.Column];
                    if (pv.GetPivotKey(columnKpi)?.ValueField is KpiField)
                        return typeof(KpiField);
                }

                // Use image cell for all row headers that are merged if:
                // - row subtotals
                // - multiple rows merged and not the last one
                // - not the last column
                // - the property is set
                // Use image cell for all column headers that are merged if:
                // - column subtotals
                // - multiple cols merged and not the last one
                // - not the last row
                // - the property is set
                if (pv.ShowTotalsRows != ShowTotals.Subtotals && pv.ShowTotalsColumns != ShowTotals.Subtotals)
                {
                    return base.GetCellContentType(cellType, range);
                }
                // Spans of the merged range; for example, rows 3..5 give nRows = 3.
                var nRows = rng.Row2 - rng.Row + 1;
                var nCols = rng.Column2 - rng.Column + 1;
                // A row group is collapsible only if it spans at least two rows, is not in the
                // last row-header column (that column has no child level), and row subtotals are
                // on.
                var isRow =
                    (cellType == GridCellType.RowHeader && 
                     nRows > 1 && rng.Column < grid.RowHeaders.Columns.Count - 1 &&
                     pv.ShowTotalsRows == ShowTotals.Subtotals && 
                     grid.CollapsibleSubtotals);
                // A column group counts as collapsible only if it spans more columns than there
                // are value fields, is not on the last header row, and column subtotals are on.
                // For example, with 2 value fields, a header spanning 2 columns gets no toggle,
                // while one spanning 4 does.
                var isCol =
                    (cellType == GridCellType.ColumnHeader && 
                     nCols > pv.ValueFields.Count && rng.Row < grid.ColumnHeaders.Rows.Count - 1 &&
                     pv.ShowTotalsColumns == ShowTotals.Subtotals && 
                     grid.CollapsibleSubtotals);
                if (isRow || isCol)
                {
                    return typeof(ImageCell);
                }

                // not merged header or inside data, return default
                return base.GetCellContentType(cellType, range);
            }
            /// <summary>
            /// Creates the actual cell element.
            /// </summary>
            /// <param name="cellType">The grid panel the cell belongs to.</param>
            /// <param name="range">The cell on the grid panel.</param>
            /// <param name="cellContentType">A value returned by the GetCellContentType method.</param>
            /// <returns>A FrameworkElement that represents a cell.</returns>
            public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
            {
                return cellContentType as Type == typeof(ImageCell)
                    ? new ImageCell()
                    : (cellContentType as System.Type == typeof(KpiField)
                        ? new System.Windows.Controls.Image()
                        : base.CreateCellContent(cellType, range, cellContentType)
                    );
            }
            /// <summary>
            /// Binds the cell content to the data.
            /// </summary>
            /// <param name="cellType">The grid panel the cell belongs to.</param>
            /// <param name="range">The cell on the grid panel.</param>
            /// <param name="cellContent">Element to be configured.</param>
            public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
            {
                var grid = this.Grid as FlexPivotGrid;
                var ic = cellContent as ImageCell;
                if (ic != null)
                {
                    var txt = Grid.GetCellText(cellType, range);
                    ic.TextBlock.Text = txt;
                    var rng = grid.MergeManager.GetMergedRange(cellType, range);
                    if (cellType == GridCellType.RowHeader)
                    {
                        var data = new ImageTagData(rng, true);
                        ic.Tag = data;
                        ic.IsCollapsed = grid.RangeHasCollapsedRows(rng);
                    }
                    else
                    {
                        var data = new ImageTagData(rng, false);
                        ic.Tag = data;
                        ic.IsCollapsed = grid.RangeHasCollapsedCols(rng);
                    }
                    // IsCollapsed is set before the handler is attached, because setting it raises
                    // IsCollapsedChanged when the value differs; this way syncing the glyph to the
                    // grid's current row or column visibility never triggers a collapse or expand.
                    ic.IsCollapsedChanged += OnIsCollapsedChanged;
                }
                else if (cellContent as System.Windows.Controls.Image != null)
                {
                    var pv = GetEngine();
                    // GetDouble gives 0 for any value not boxed as double, so empty or non-double
                    // cells show the middle icon.
                    double d = GetDouble(Grid.GetCellValue(cellType, range));
                    DataColumn dataColumn = pv.PivotTable.Columns[range.Column];
                    var k = pv.GetPivotKey(dataColumn)?.ValueField as KpiField;
                    // The Hashtable indexer returns null for a KpiGraphics value with no entry,
                    // which leaves the image empty.
                    var icons = _icons[k.KpiGraphics] as BitmapImage[];
                    (cellContent as System.Windows.Controls.Image).Source = icons == null ? null : (
                        d < 0 ? icons[0] : (d == 0 ? icons[1] : icons[2])
                        );
                }
                else
                {
                    base.BindCellContent(cellType, range, cellContent);
                }
            }
            /// <summary>
            /// Prepares a cell for viewing.
            /// </summary>
            /// <param name="cellType">The grid panel the cell belongs to.</param>
            /// <param name="range">The cell on the grid panel.</param>
            /// <param name="cell">Element to be configured.</param>
            /// <param name="internalBorders">Thickness used to display internal borders.</param>
            public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
            {
                // call base
                base.PrepareCell(cellType, range, cell, internalBorders);

                // append custom style to data cells
                if (cellType != GridCellType.Cell)
                {
                    return;
                }
                var grid = this.Grid as FlexPivotGrid;
                // Selected cells keep the grid's selection look instead of the conditional
                // colours.
                if (grid.GetSelectedState(range.Row, range.Column) != GridSelectedState.None || grid.ItemsSource == null)
                {
                    return;
                }
                var pivotEngine = this.GetEngine();
                if (pivotEngine.PivotTable.Columns.Count == 0)
                {
                    return;
                }
                var dc = pivotEngine.PivotTable.Columns[range.Column];
                var right = pivotEngine.GetPivotKey(dc)?.ValueField;
                if (right == null || right.StyleHigh.IsEmpty && right.StyleLow.IsEmpty && right.Style.IsEmpty)
                {
                    return;
                }
                // skip if totals
                DataRow row;
                // Uses the DataRow behind the grid row when there is one; otherwise falls back to
                // the PivotTable row with the same index.
                if (!Extensions.TryGetDataRow(grid.Rows[range.Row], out row))
                    row = pivotEngine.PivotTable.Rows[range.Row];
                // Subtotal and grand-total cells never get conditional styles.
                if (pivotEngine.GetTotalRows().ContainsKey(row) ||
                    pivotEngine.GetTotalColumns().ContainsKey(dc))
                {
                    return;
                }

                // calc average
                double max = 0, avg = 0;
                // Max and average are only computed when an AboveAverage condition is used;
                // otherwise both are passed as 0.
                if (right.StyleHigh.ConditionType == ConditionType.AboveAverage ||
                    right.StyleLow.ConditionType == ConditionType.AboveAverage)
                {
                    // The tally is built once per column and cached until ClearStyleCaches. It
                    // leaves out total rows, so subtotals do not skew the average.
                    var agg = GetColumnTally(dc, pivotEngine.GetTotalRows());
                    max = agg.GetAggregate(Subtotal.Max);
                    avg = agg.GetAggregate(Subtotal.Average);
                }

                var value = GetDouble(grid[range.Row, range.Column]);
                // StyleHigh wins over StyleLow, and the plain field Style applies only when
                // neither condition matches.
                if (right.StyleHigh.AppliesTo(value, max, avg))
                {
                    ApplyCellStyle(right.StyleHigh, cell);
                }
                else if (right.StyleLow.AppliesTo(value, max, avg))
                {
                    ApplyCellStyle(right.StyleLow, cell);
                }
                else if (!right.Style.IsEmpty)
                {
                    ApplyCellStyle(right.Style, cell);
                }
            }

            private void ApplyCellStyle(PivotFieldStyle fs, GridCellView cell)
            {
                Style style = null;
                // Styles are cached per PivotFieldStyle. A new one is merged from the style of the
                // first cell it is built for, and later cells with the same field style reuse that
                // instance.
                if (!this._conditionalCellStyles.TryGetValue(fs, out style))
                {
                    style = new Style();
                    style.Merge(cell.Style);
                    // appy colors
                    if (fs.BackColor != null)
                        style.AddSetter(Control.BackgroundProperty, new SolidColorBrush(Extensions.ToMediaColor(fs.BackColor.Value)));
                    if (fs.ForeColor != null)
                        style.AddSetter(Control.ForegroundProperty, new SolidColorBrush(Extensions.ToMediaColor(fs.ForeColor.Value)));

                    // apply font bold
                    if (fs.FontBold != null)
                    {
                        // FontBold false adds no setter, so the cell keeps its inherited weight
                        // and only bold is ever forced.
                        if (fs.FontBold == true)
                            style.AddSetter(Control.FontWeightProperty, FontWeights.Bold);
                    }
                    this._conditionalCellStyles[fs] = style;
                }
                cell.Style = style;
            }

            private PivotTally GetColumnTally(DataColumn dataColumn, Dictionary<DataRow, bool> totalRows)
            {
                PivotTally pt = null;
                if (!this._conditionalRanges.TryGetValue(dataColumn, out pt))
                {
                    pt = new PivotTally();
                    // Every table row except totals adds its value once with weight 1; non-double
                    // values add 0.
                    foreach (DataRow row in dataColumn.Table.Rows)
                    {
                        if (!totalRows.ContainsKey(row))
                            pt.AddValue(GetDouble(row[dataColumn]), 1);
                    }
                    this._conditionalRanges[dataColumn] = pt;
                }
                return pt;
            }

            /// <summary>
            /// Only a boxed double is read. Null, DBNull and other numeric types all give 0.0.
            /// </summary>
            private static double GetDouble(object value)
            {
                return value is double ? (double)value : 0.0;
            }

            /// <summary>
            /// Releases resources used by a cell previosly bound to data.
            /// </summary>
            /// <param name="cellType">The grid panel the cell belongs to.</param>
            /// <param name="range">The cell on the grid panel.</param>
            /// <param name="cellContent">Element to be reused.</param>
            public override void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
            {
                var grid = this.Grid as FlexPivotGrid;
                var ic = cellContent as ImageCell;
                if (ic != null)
                {
                    // A recycled ImageCell must drop the handler so that clicking it later does
                    // not also act on the range it was bound to before. The base unbind is skipped
                    // for ImageCell because the base factory did not create it.
                    ic.IsCollapsedChanged -= OnIsCollapsedChanged;
                }
                else
                {
                    base.UnbindCellContent(cellType, range, cellContent);
                }
            }

            // called after tap on '+' or '-' sign
            void OnIsCollapsedChanged(object sender, EventArgs e)
            {
                var ic = sender as ImageCell;
                var data = ic.Tag as ImageTagData;
                if(data.IsRow)
                {
                    (this.Grid as FlexPivotGrid).CollapseExpandRows(data.ClickedRange, !ic.IsCollapsed);
                }
                else
                {
                    (this.Grid as FlexPivotGrid).CollapseExpandCols(data.ClickedRange, !ic.IsCollapsed);
                }
            }
            #endregion
            #region ** custom classes
            // custum type for row header images
            private class ImageTagData
            {
                internal GridCellRange ClickedRange;
                internal bool IsRow;
                internal ImageTagData(GridCellRange range, bool isRow)
                {
                    this.ClickedRange = range;
                    this.IsRow = isRow;
                }
            }
            // cell containing a clickable image and a string
            private class ImageCell : StackPanel
            {
                const double ALPHA = 0.5;
                Image _img;
                bool _isCollapsed;
                /// <summary>
                /// Initializes a new instance of the <see cref="T:StackPanel"/> class.
                /// </summary>
                public ImageCell()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal;

                    _img = new Image();
                    // Relies on the static bitmaps that InitializeModel loads in the FlexPivotGrid
                    // constructor.
                    _img.Source = _bmpExpanded;
                    _img.Width = 25;
                    _img.Height = 15;
                    _img.VerticalAlignment = VerticalAlignment.Center;
                    _img.Stretch = Stretch.None;
                    _img.MouseLeftButtonDown += new MouseButtonEventHandler(img_MouseLeftButtonDown);
                    _img.MouseEnter += new MouseEventHandler(img_MouseEnter);
                    _img.MouseLeave += new MouseEventHandler(img_MouseLeave);
                    _img.Opacity = ALPHA;
                    Children.Add(_img);

                    TextBlock = new TextBlock();
                    TextBlock.VerticalAlignment = VerticalAlignment.Center;
                    Children.Add(TextBlock);
                }
                public TextBlock TextBlock { get; private set; }

                #region events

                public event EventHandler IsCollapsedChanged;

                #endregion

                #region public

                public bool IsCollapsed
                {
                    get
                    {
                        return _isCollapsed;
                    }
                    set
                    {
                        if (_isCollapsed != value)
                        {
                            _isCollapsed = value;
                            _img.Source = value ? _bmpCollapsed : _bmpExpanded;
                            // Raised only on a real change, after the glyph has been swapped.
                            if (IsCollapsedChanged != null)
                                IsCollapsedChanged(this, EventArgs.Empty);
                        }
                    }
                }

                #endregion

                #region private

                void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
                {
                    var img = sender as Image;
                    var imgCell = img.Parent as ImageCell;
                    // The image is a direct child of the ImageCell, so Parent is the cell. Marking
                    // the click handled keeps it from reaching handlers further up the route.
                    imgCell.IsCollapsed = !imgCell.IsCollapsed;
                    e.Handled = true;
                }

                void img_MouseEnter(object sender, MouseEventArgs e)
                {
                    var img = sender as Image;
                    img.Opacity = 1.0;
                }

                void img_MouseLeave(object sender, MouseEventArgs e)
                {
                    var img = sender as Image;
                    img.Opacity = ALPHA;
                }

                #endregion
            }
            #endregion
        }

        #endregion
        #region class FlexPivotGridMergeManager
        internal class FlexPivotGridMergeManager : GridMergeManager
        {
            private Dictionary<GridCellRange, bool> _mrgRowHeaders = new Dictionary<GridCellRange, bool>();
            private Dictionary<GridCellRange, bool> _mrgColumnHeaders = new Dictionary<GridCellRange, bool>();

            /// <summary>
            /// Gets the dictionary of row headers cache.
            /// </summary>
            internal Dictionary<GridCellRange, bool> RowHeaders
            {
                get
                {
                    return _mrgRowHeaders;
                }
            }

            /// <summary>
            /// Gets the dictionary of column headers cache.
            /// </summary>
            internal Dictionary<GridCellRange, bool> ColumnHeaders
            {
                get
                {
                    return _mrgColumnHeaders;
                }
            }

            // total range of a cell
            /// <summary>
            /// Gets the merged range for the specified cell.
            /// </summary>
			/// <param name="cellType">Specifies the cellType.</param>
            /// <param name="range">The range of the cell.</param>
            /// <returns>A GridCellRange object that contains the cell range.</returns>
            public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
            {
                // Only header panels are merged here; data cells always come back as themselves.
                var map = cellType == GridCellType.RowHeader ? _mrgRowHeaders : (cellType == GridCellType.ColumnHeader ? _mrgColumnHeaders : null);
                if (map != null)
                {
                    // A linear scan that returns the first cached range containing the cell, or
                    // the cell itself if none does. Values in these maps are always true, so only
                    // the keys matter.
                    foreach (var r in map.Keys)
                    {
                        if (r.Contains(range))
                        {
                            return r;
                        }
                    }
                }
                return range;
            }
        }
        #endregion
        #region ctor

        static BitmapImage _bmpCollapsed;
        static BitmapImage _bmpExpanded;
        const int DEFAULT_COL_WIDTH = 100;

        static BitmapImage CreateImageSource(string name)
        {
            // Resources are resolved through a relative pack URI in this assembly, named by the
            // text before the first comma of its full name.
            var asmName = Assembly.GetExecutingAssembly().FullName.Split(',')[0];
            name = String.Format("/{0};component/Resources/{1}.png", asmName, name);
            var bmp = new BitmapImage() { CreateOptions = BitmapCreateOptions.None };
            bmp.BeginInit();
            bmp.UriSource = new Uri(name, UriKind.Relative);
            bmp.EndInit();
            return bmp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPivotGrid"/> class.
        /// </summary>
        public FlexPivotGrid()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(FlexPivotGrid), this);
            InitializeModel();
        }

        private void InitializeModel()
        {
            // load the collapse/expand images once
            if (_bmpCollapsed == null)
            {
                _bmpCollapsed = CreateImageSource("collapsed");
                _bmpExpanded = CreateImageSource("expanded");
            }
            base.IsReadOnly = true;
            base.HeadersVisibility = GridHeadersVisibility.All;
            base.GridLinesVisibility = GridLinesVisibility.All;
            base.RowHeaderGridLinesVisibility = GridLinesVisibility.All;
            base.AllowDragging = GridAllowDragging.None;
            base.CellFactory = new FlexPivotCellFactory();
            base.SelectionMode = GridSelectionMode.CellRange;
            base.ShowSelectionMenu = false;
            base.NewRowPosition = GridNewRowPosition.None;
            base.MergeManager = new FlexPivotGridMergeManager();
            // Uses the FlexGrid style resource, matching SetDefaultStyleKey = false on the class.
            this.SetResourceReference(FrameworkElement.StyleProperty, typeof(FlexGrid));
            this.CellTapped += OnCellTapped;
        }


        /// <summary>
        /// Shows the detail corresponding to the specified cell.
        /// </summary>
        /// <param name="row">The row which corresponds to the specified cell totals.</param>
        /// <param name="col">The column which corresponds to the specified cell totals.</param>
        public void ShowDetail(int row, int col)
        {
            var pv = this.ItemsSource.C1PivotEngine;
            DataTable dt = pv.PivotTable;
            DataRow dr;
            if (!Extensions.TryGetDataRow(this.Rows[row], out dr))
                dr = dt.Rows[row];
            // The grid row index maps to a DataRow from the grid row when possible, otherwise to
            // the PivotTable row at that index.
            var lst = pv.GetDetail(dr, pv.PivotTable.Columns[col]);
            //
            var g = new FlexGrid();
            g.ItemsSource = lst;
            g.IsReadOnly = true;
            g.SelectionMode = GridSelectionMode.Row;
            foreach (var c in g.Columns)
            {
                // Columns whose binding is not found as a pivot field keep their default header;
                // any failure in the lookup is ignored.
                try
                {
                    var field = c.Binding;
                    c.Header = pv.Fields[field].Caption;
                }
                catch { }
            }
            //
            var w = new Window();
            w.Owner = Application.Current.MainWindow;
            w.Resources = this.ThemeResources;
            w.FontFamily = this.FontFamily;
            w.FontSize = this.FontSize;
            // The count is formatted with n0, so 1234 reads as "1,234" in an en-US culture.
            w.Title = string.Format("{0} {1:n0} {2}", BELVIVAN.Pivot.Resources.Resources.DetailView, g.Rows.Count, BELVIVAN.Pivot.Resources.Resources.Items);
            w.Content = g;
            g.Foreground = this.Foreground;
            g.Background = this.Background;
            g.FontSize = this.FontSize;
            g.FontFamily = this.FontFamily;

            w.Width = 600;
            w.Height = 400;
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Opens modally, owned by the main window, so the call returns only after the window
            // is closed.
            w.ShowDialog();
        }

        /// <summary>
        /// Collapses all column headers.
        /// </summary>
        public void CollapseAllCols()
        {
            CollapseExpandAllCols(false);
        }

        /// <summary>
        /// Collapses all the row headers.
        /// </summary>
        public void CollapseAllRows()
        {
           CollapseExpandAllRows(false);
        }

        /// <summary>
        /// Expands all the column headers.
        /// </summary>
        public void ExpandAllCols()
        {
            CollapseExpandAllCols(true);
        }

        /// <summary>
        /// Expands all the row headers.
        /// </summary>
        public void ExpandAllRows()
        {
            CollapseExpandAllRows(true);
        }

        // show detail on right mouse click
        private void OnCellTapped(object sender, GridInputEventArgs e)
        {
            if (ShowDetailOnRightClick)
            {
                if (e.CellType == GridCellType.Cell && e.Event.IsRightTapped && e.CellRange.Row > -1 && e.CellRange.Column > -1)
                {
                    // The tapped cell is selected first so it stays highlighted behind the detail
                    // window.
                    this.Select(e.CellRange.Row, e.CellRange.Column, false, false);
                    ShowDetail(e.CellRange.Row, e.CellRange.Column);
                    e.Cancel = true; // or tablet will display menu
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user can add rows to the row source.
        /// </summary>
        /// <returns>Always false for a FlexPivotGrid.</returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public new bool AllowAddNew
        {
            // These hide the base setters only for callers typed as FlexPivotGrid; InitializeModel
            // sets the matching base values.
            get { return false; }
        }


        /// <summary>
        /// Gets a GridNewRowPosition object that determines the position of the new row.
        /// </summary>
        /// <returns>Always <see cref="GridNewRowPosition.None"/> for a FlexPivotGrid.</returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public new GridNewRowPosition NewRowPosition
        {
            get { return GridNewRowPosition.None; }
        }

        /// <summary>
        /// Gets a value indicating whether to display the grid menu for the selected cells.
        /// </summary>
        /// <returns>Always false for a FlexPivotGrid.</returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public new bool ShowSelectionMenu
        {
            get { return false; }
        }

        #endregion

        #region event handling
        // handle events to activate/deactivate owner
        void FlexPivotPanel_Updating(object sender, EventArgs e)
        {
            // Detaches from the current view before the panel rebuilds. This pairs with the
            // subscription in FlexPivotPanel_Updated, so only one ListChanged handler is ever
            // attached. Removing a new delegate instance works because delegates compare by target
            // and method.
            this.ItemsSource.C1PivotEngine.PivotDefaultView.ListChanged
                -= new ListChangedEventHandler(DefaultView_ListChanged);
            // base.ItemsSource is the grid's own data binding, separate from the FlexPivotPanel
            // held in this.ItemsSource.
            base.ItemsSource = null;
            
            // clear caches
            var factory = this.CellFactory as FlexPivotCellFactory;
            if (factory != null)
            {
                factory.ClearStyleCaches();
            }
        }

        void FlexPivotPanel_Updated(object sender, EventArgs e)
        {
            // Rebinds to the rebuilt view, then refreshes headers and fits the column header rows
            // to the wrapped captions.
            base.ItemsSource = this.ItemsSource.C1PivotEngine.PivotDefaultView;
            this.ItemsSource.C1PivotEngine.PivotDefaultView.ListChanged
                += new ListChangedEventHandler(DefaultView_ListChanged);
            UpdateGrid();
            this.AutoSizeRows(0, ColumnHeaderRows.Count - 1, true);
        }

        void DefaultView_ListChanged(object sender, ListChangedEventArgs e)
        {
            // A Reset keeps the current binding. Any other change clears and rebinds the view so
            // the rows are rebuilt before the headers are updated.
            if (e.ListChangedType != ListChangedType.Reset)
            {
                base.ItemsSource = null;
                base.ItemsSource = ItemsSource?.C1PivotEngine.PivotDefaultView;
            }
            UpdateGrid();
        }
        private void UpdateGrid()
        {
            if (ItemsSource == null)
            {
                return;
            }
            this.SetupHeaders();
            this.UpdateHeaders();
            // Must run after UpdateHeaders, because merge ranges are found by comparing the
            // captions it writes. SetupHeaders must run first so the header rows and columns
            // exist.
            this.MergeHeaders();
            this.AllowMerging = GridAllowMerging.All;
            this.Refresh();
        }
        #endregion

        #region private

        // set up headers for the pivot grid
        private void SetupHeaders()
        {
            var pv = ItemsSource.C1PivotEngine;

            using (this.ColumnHeaders.Rows.DisableAnimations())
            {
                var ch = this.ColumnHeaders;
                ch.Rows.Clear();
                // One header row per column field, at least one. A value caption row is added when
                // there are several value fields and at least one column field. For example, 2
                // column fields and 3 value fields give 3 header rows.
                for (var i = 0; i < Math.Max(pv.ColumnFields.Count, 1); i++)
                {
                    ch.Rows.Add(new GridRow()
                        {
                            AllowMerging = true
                        });
                }
                if (pv.ValueFields.Count > 1 && pv.ColumnFields.Count > 0)
                {
                    ch.Rows.Add(new GridRow());
                }
            }
            using (this.RowHeaders.Columns.DisableAnimations())
            {
                var rh = this.RowHeaders;
                rh.Columns.Clear();
                // One row-header column per row field, at least one, which UpdateHeaders relies on
                // when it sets TopLeftCells widths.
                for (var i = 0; i < Math.Max(pv.RowFields.Count, 1); i++)
                {
                    rh.Columns.Add(new GridColumn()
                        {
                            AllowMerging = true
                        });
                }
                // make sure not having old data at unused cell
                for (var r = 0; r < this.TopLeftCells.Rows.Count; r++)
                {
                    for (var c = 0; c < this.TopLeftCells.Columns.Count; c++)
                    {
                        this.TopLeftCells[r, c] = null;
                    }
                }
            }
            // SOLUTION: do it always to update the visiblilty when user switch from none to tiles without refresh
            if (pv.isCubeConnected && pv.IsCubeViewDefined)
            {
                // Row 0 and column 0 are made visible again on every call, so switching cube
                // layouts never leaves them hidden from an earlier one.
                Rows[0].IsVisible = true;
                Columns[0].IsVisible = true;

                if (pv.ColumnFields.Count == 0 && pv.ValueFields.Count == 0)
                {
                    Rows[0].IsVisible = false;
                    if (Columns.Count > pv.RowFields.Count)
                        Columns[pv.RowFields.Count].IsVisible = false;
                }
                else if (pv.RowFields.Count == 0 && pv.ValueFields.Count == 0)
                {
                    Columns[0].IsVisible = false;
                    if (Rows.Count > pv.ColumnFields.Count)
                        Rows[pv.ColumnFields.Count].IsVisible = false;
                }
                else
                {
                    if (pv.RowFields.Count == 0 && pv.ColumnFields.Count == 0)
                    {
                        Columns[0].IsVisible = false;
                        return;
                    }
                    if (pv.RowFields.Count == 0)
                    {
                        Columns[0].IsVisible = false;
                    }
                }
            }
        }

        // update values of the various headers
        private void UpdateHeaders()
        {
            var pv = ItemsSource.C1PivotEngine;
            var pt = pv.PivotTable;
            var rowTotals = pv.GetTotalRows();
            var colTotals = pv.GetTotalColumns();

            // update width of row header cells
            for (var fld = 0; fld < pv.RowFields.Count; fld++)
            {
                var w = pv.RowFields[fld].Width;
                // A negative field width means unset and falls back to DEFAULT_COL_WIDTH (100).
                if (w < 0)
                    w = DEFAULT_COL_WIDTH;
                TopLeftCells.Columns[fld].Width = new GridLength(w);
            }

            // update column headers
            int columns = pt.Columns.Count;
            bool isCube = pv.isCubeConnected;
            for (var c = 0; c < columns; c++)
            {
                var dc = pt.Columns[c];
                var isTotal = colTotals.ContainsKey(dc);
                var k = pv.GetPivotKey(dc);

                // create all header cells on the first column
                if (k == null)
                {
                    // should happen earlier on, in SetupHeaders
                    for (var r = 0; r < ColumnHeaders.Rows.Count; r++)
                    {
                        ColumnHeaders[r, c] = dc.ColumnName;
                    }
                    continue;
                }

                // set column width and format
                var vf = pv.GetPivotKey(pt.Columns[c]).ValueField;
                if (Columns.Count > c)
                {
                    var col = Columns[c];
                    // Width and format are taken from the value field only when not connected to a
                    // cube. A width of 0 or less keeps the current width.
                    if (vf != null && !isCube) // not needed for cube
                    {
                        var width = vf.Width;
                        if (width > 0)
                            col.Width = new GridLength(width);
                        // DateTime columns get no format string from the value field.
                        col.Format = vf.Type == typeof(DateTime) || vf.Type == typeof(DateTime?)
                             ? string.Empty : vf.Format;
                    }
                    //
                    for (var r = 0; r < ColumnHeaders.Rows.Count; r++)
                    {
                        ColumnHeaders[r, c] = GetKeyCaption(k, r);
                    }
                    col.HeaderHorizontalAlignment = HorizontalAlignment.Center;
                    col.WordWrap = true;
                    if (isTotal)
                    {
                        col.Background = GetSubtotalBrush(k);
                    }
                }
            }

            // update row headers
            for (var r = 0; r < RowHeaders.Rows.Count; r++)
            {
                var row = RowHeaders.Rows[r];
                DataRow dr;
                if (!Extensions.TryGetDataRow(row, out dr))
                {
                    //if non table row like placeholder, skip
                    if (pt.Rows.Count < 1)
                        continue;
                    dr = pt.Rows[r];
                }
                var isTotal = rowTotals.ContainsKey(dr);
                var k = pv.GetPivotKey(dr);

                // show keys in cells
                for (var c = 0; c < TopLeftCells.Columns.Count; c++)
                {
                    RowHeaders[r, c] = GetKeyCaption(k, c);
                }

                // set row background based on total vs data
                if (isTotal)
                {
                    row.Background = GetSubtotalBrush(k);
                }
            }

            // show field names in cells
            if (this.TopLeftCells.Rows.Count > 0)
            {
                // Row field captions go in the bottom row of the top-left area, above the
                // row-header columns.
                var start = this.TopLeftCells.Rows.Count - 1;
                for (var fld = 0; fld < pv.RowFields.Count; fld++)
                {
                    var cap = pv.RowFields[fld].GetCaption();
                    this.TopLeftCells[start, fld] = cap;
                }
            }
        }

        // get a caption for the given part of a key
        static string GetKeyCaption(PivotKey key, int index)
        {
            // Key values fill the header cells first. The position just after the key's fields
            // shows the value field caption. Remaining positions read Subtotal when the key has
            // some values, or Total when it has none, which is the grand total.
            if (index < key.Values.Length)
            {
                return key.GetFormattedValue(index);
            }
            if (index == key.Fields.Count && key.ValueField != null)
            {
                return key.ValueField.GetCaption();
            }
            if (key.Values.Length != 0)
            {
                return BELVIVAN.Pivot.Resources.Resources.Subtotal;
            }
            return BELVIVAN.Pivot.Resources.Resources.Total;
        }

        // get a shaded variation of the SubtotalBackground brush for a key
        private Brush GetSubtotalBrush(PivotKey key)
        {
            var sb = this.SubtotalBackground as SolidColorBrush;
            if (sb != null)
            {
                sb = new SolidColorBrush(sb.Color);
                // Opacity is 1/(n+1) for n key values: a grand total (0 values) is 1.0, one level
                // is 0.5, two levels about 0.33, so deeper subtotals are lighter. A copy is shaded
                // so the shared SubtotalBackground brush is not changed.
                sb.Opacity = 1.0 / ((double)key.Values.Length + 1.0);
                return sb;
            }
            // Brushes other than SolidColorBrush are returned unshaded.
            return this.SubtotalBackground;
        }

        // merge the various headers
        private void MergeHeaders()
        {
            var pe = ItemsSource.C1PivotEngine;
            var rowTotals = pe.GetTotalRows();
            var colTotals = pe.GetTotalColumns();
            var dt = pe.PivotTable;

            // get merge manager and reset it
            var mm = this.MergeManager as FlexPivotGridMergeManager;
            var rh = mm.RowHeaders;
            var ch = mm.ColumnHeaders;
            rh.Clear();

            // build row header merge ranges
            var p = RowHeaders;
            if (dt.Rows.Count > 0)
            {
                int lastRow;
                for (var c = 0; c < p.Columns.Count; c++)
                {
                    for (var r = 0; r < p.Rows.Count; r++)
                    {
                        // get range on the header for the given cell
                        var range = rowTotals.ContainsKey(dt.Rows[r])
                            ? GetHorizontalRange(p, r, c)
                            : GetVerticalRange(p, r, c);

                        // cache if multiple cells
                        if (!range.IsSingleCell)
                        {
                            rh.Add(range, true);
                            // Skips the cells this range already covers; the loop's r++ then lands
                            // on the first row after it.
                            r = range.Row2;
                        }
                    }
                }

                lastRow = this.RowHeaders.Rows.Count - 1;
                if (pe.ValueFields.Count > 1)
                {
                    // don't merge values rows above them
                    lastRow--;
                }
            }
            // build column header merge ranges
            ch.Clear();
            if (dt.Columns.Count == 0)
                return;

            p = this.ColumnHeaders;
            for (var r = 0; r < p.Rows.Count; r++)
            {
                for (var c = 0; c < p.Columns.Count; c++)
                {
                    var dc = dt.Columns[c];
                    var isTotal = colTotals.ContainsKey(dc);
                    var vertical = GetVerticalRange(p, r, c);
                    var horizontal = GetHorizontalRange(p, r, c);
                    // With one value field, a total column merges down through the header rows.
                    // With several, it merges across its value columns.
                    var range = (isTotal && pe.ValueFields.Count == 1) ? vertical : horizontal;
                    if(range.IsSingleCell && isTotal && pe.ValueFields.Count > 1) 
                    {
                        range = horizontal;
                    }
                    // try to merge only when more than one cell in the range
                    if (!range.IsSingleCell)
                    {
                        ch.Add(range, true);
                        // Continues after the merged range so covered cells are not merged again.
                        c = range.Column2;
                    }
                }
            }
        }


        // return a range of cells with the same content as the given cell
        static GridCellRange GetVerticalRange(GridPanel p, int r, int c)
        {
            // Extends down while the next cell equals this one by object.Equals, where two nulls
            // count as equal. For example, captions A, A, B from row 0 give rows 0..1.
            var range = new GridCellRange(r, c);
            var value = p[r, c];
            for (var i = r + 1; i < p.Rows.Count; i++)
            {
                if (!object.Equals(value, p[i, c]))
                {
                    break;
                }
                range.Row2 = i;
            }
            return range;
        }
        static GridCellRange GetHorizontalRange(GridPanel p, int r, int c)
        {
            // Same as GetVerticalRange, extending to the right along the row.
            var range = new GridCellRange(r, c);
            var value = p[r, c];
            for (var i = c + 1; i < p.Columns.Count; i++)
            {
                if (!object.Equals(value, p[r, i]))
                {
                    break;
                }
                range.Column2 = i;
            }
            return range;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Sorts the columns of the FlexPivotGrid using the specified sorting criteria.
        /// </summary>
        /// <param name="compare">The type implementing the IComparer interface to use for sorting.</param>
        public void SortColumns(IComparer<GridColumn> compare)
        {
           List<GridColumn> columns = new List<GridColumn>();
           for (var i = 0; i < this.Columns.Count; i++)
           {
               columns.Add(this.Columns[i]);
           }

           // List<T>.Sort is not stable, so rows or columns the comparer treats as equal may
           // change order.
           columns.Sort(compare);

           this.Columns.Clear();
           for (var i = 0; i < columns.Count; i++)
           {
               this.Columns.Add(columns[i]);
           }
        }

        /// <summary>
        /// Sorts the rows of the FlexPivotGrid using the specified sorting criteria.
        /// </summary>
        /// <param name="compare">The type implementing the IComparer interface to use for sorting.</param>
        public void SortRows(IComparer<GridRow> compare)
        {
            List<GridRow> rows = new List<GridRow>();
            for (var i = 0; i < this.Rows.Count; i++)
            {
                rows.Add(this.Rows[i]);
            }

            rows.Sort(compare);

            this.Rows.Clear();
            for (var i = 0; i < rows.Count; i++)
            {
                this.Rows.Add(rows[i]);
            }
        }

        #endregion

        #region Collapse/Expand - Rows

        internal bool RangeHasCollapsedRows(GridCellRange rg)
        {
            for (int i = rg.Row; i <= rg.Row2; i++)
            {
                if (!this.Rows[i].IsVisible)
                    return true;
            }
            return false;
        }
        private void CollapseExpandRows(GridCellRange range, bool expand)
        {
            // With Shift held, every group in the same header column is toggled, walking from row
            // 0 group by group. GetMergedRows returns null past the last row, which ends the walk.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                // all other rows too
                var rg = GetMergedRows(0, range.Column);
                while (rg != null)
                {
                    CollapseExpandRowsInternal(rg, expand);
                    rg = GetMergedRows(rg.Row2 + 1, rg.Column);
                }
            }
            else
            {
                CollapseExpandRowsInternal(range, expand);
            }
        }
        private void CollapseExpandRowsInternal(GridCellRange range, bool expand)
        {
            // only collapse multiple rows
            if (range.Row < range.Row2)
            {
                // Hides Row through Row2-1 only, so the last row of the group stays visible and
                // the group still shows its header and one line.
                for (int i = range.Row; i < range.Row2; i++)
                {
                    this.Rows[i].IsVisible = expand;
                }

                var args = new GroupCellEventArgs(range, CollapseExpandAction.Row);
                if (expand)
                    OnExpaned(args);
                else
                    OnCollapsed(args);

                // Only expanding cascades into the next header column, so nested groups come back
                // open. Collapsing leaves child state alone because their rows are already hidden.
                if (expand && range.Column < RowHeaders.Columns.Count - 1)
                {
                    // if tree, iterate childs and expand them
                    var rows = range.Row2;
                    var col = range.Column + 1;
                    // Each pass gets the child group that starts at row, then continues after that
                    // child's Row2, because range is reassigned to the child. The loop ends once
                    // the parent's original Row2 (rows) is passed.
                    for (var row = range.Row; row <= rows; row = range.Row2 + 1)
                    {
                        range = GetMergedRows(row, col);
                        CollapseExpandRowsInternal(range, expand);
                    }
                }
            }
        }

        private GridCellRange GetMergedRows(int row, int col)
        {
            // Returns null when row is past the end, which ends the group walks. Otherwise it
            // returns the run of equal captions above and below the row in header column col.
            if (row >= Rows.Count)
                return null;

            GridCellRange rg = new GridCellRange(row, col);
            var val = this.RowHeaders[row, col];
            // expand up
            for (int r = row - 1; r >= 0; r--)
            {
                var v = this.RowHeaders[r, col];
                if (!object.Equals(val, v))
                    break;
                rg.Row = r;
            }
            // expand down
            for (int r = row + 1; r < this.Rows.Count; r++)
            {
                var v = this.RowHeaders[r, col];
                if (!object.Equals(val, v))
                    break;
                rg.Row2 = r;
            }
            return rg;
        }
        #endregion

        #region Collapse/Expand - Columns

        internal  bool RangeHasCollapsedCols(GridCellRange rg)
        {
            for (int i = rg.Column; i <= rg.Column2; i++)
            {
                if (!this.Columns[i].IsVisible)
                    return true;
            }
            return false;
        }
        private void CollapseExpandAllCols(bool expand)
        {
            if (CollapsibleSubtotals && ItemsSource != null)
            {
                var pe = ItemsSource.C1PivotEngine;
                // Runs only with more than one column field and column subtotals on. The last
                // header level is left out because it has no child level to hide.
                if (pe.ColumnFields.Count > 1 && pe.ShowTotalsColumns == ShowTotals.Subtotals)
                {
                    // all columns except the last one 
                    for (var fld = 0; fld < pe.ColumnFields.Count - 1; fld++)
                    {
                        var rg = GetMergedCols(fld, 0);
                        while (rg != null)
                        {
                            CollapseExpandColsInternal(rg, expand);
                            rg = GetMergedCols(rg.Row, rg.Column2 + 1);
                        }
                    }
                }
            }
        }

        private void CollapseExpandAllRows(bool expand)
        {
            if (CollapsibleSubtotals && ItemsSource != null)
            {
                var pe = ItemsSource.C1PivotEngine;
                // Runs only with more than one row field and row subtotals on. The last row-header
                // column is left out because it has no child level.
                if (pe.RowFields.Count > 1 && pe.ShowTotalsRows == ShowTotals.Subtotals)
                {
                    // all rows except the last one 
                    for (var fld = 0; fld < pe.RowFields.Count - 1; fld++)
                    {
                        var rg = GetMergedRows(0, fld);
                        while (rg != null)
                        {
                            CollapseExpandRowsInternal(rg, expand);
                            rg = GetMergedRows(rg.Row2 + 1, rg.Column);
                        }
                    }
                }
            }
        }

        private void CollapseExpandCols(GridCellRange range, bool expand)
        {
            // With Shift held, every group in the same header row is toggled, walking from column
            // 0.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                // all other cols too
                var rg = GetMergedCols(range.Row, 0);
                while (rg != null)
                {
                    CollapseExpandColsInternal(rg, expand);
                    rg = GetMergedCols(range.Row, rg.Column2 + 1);
                }
            }
            else
            {
                CollapseExpandColsInternal(range, expand);
            }
        }
        private void CollapseExpandColsInternal(GridCellRange range, bool expand)
        {
            if (range.Column < range.Column2)
            {
                var pe = ItemsSource.C1PivotEngine;
                //the number of value fields in the flexgrid
                int valueFieldCount = pe.ValueFields.Count;
                int columnCount = range.Column2 - valueFieldCount;

                // Hides Column through Column2 minus the value field count, so the group's last
                // ValueFields.Count columns stay visible. For example, with a range of 0..5 and 2
                // value fields, columns 0..3 are hidden and 4..5 remain.
                for (int c = range.Column; c <= columnCount; c++)
                    this.Columns[c].IsVisible = expand;

                var args = new GroupCellEventArgs(range, CollapseExpandAction.Column);
                if (expand)
                    OnExpaned(args);
                else
                    OnCollapsed(args);

                //continue if the next row is smaller than the number of variable fields
                if (expand && range.Row < ColumnHeaders.Rows.Count - 1)
                {
                    var col2 = range.Column2;
                    var row = range.Row + 1;
                    // Same walk as for rows, one header row down: each child group is expanded in
                    // turn, then the loop moves past its Column2 until the parent's original
                    // Column2 is passed.
                    for (var col = range.Column; col <= col2; col = range.Column2 + 1)
                    {
                        range = GetMergedCols(row, col);
                        CollapseExpandColsInternal(range, expand);
                    }
                }
            }
        }

        private GridCellRange GetMergedCols(int row, int col)
        {
            // Returns null when col is past the last column. Otherwise it returns the run of equal
            // captions left and right of col in header row row.
            if (col >= Columns.Count)
                return null;

            GridCellRange rg = new GridCellRange(row, col);
            var val = this.ColumnHeaders[rg.Row, rg.Column];
            // expand left
            for (int c = col - 1; c >= 0; c--)
            {
                var v = this.ColumnHeaders[row, c];
                if (!object.Equals(val, v))
                    break;
                rg.Column = c;
            }
            // expand right
            for (int c = col + 1; c < this.Columns.Count; c++)
            {
                var v = this.ColumnHeaders[row, c];
                if (!object.Equals(val, v))
                    break;
                rg.Column2 = c;
            }
            return rg;
        }
        #endregion

        #region Collapsed/Expand Events
        /// <summary>
        /// Occurs when a row or column is collapsed.
        /// </summary>
        public event EventHandler<GroupCellEventArgs> Collapsed;

		private void OnCollapsed(GroupCellEventArgs e)
        {
            if (Collapsed != null)
                Collapsed(this, e);
        }

        /// <summary>
        /// Occurs when a row or column is expanded.
        /// </summary>
        public event EventHandler<GroupCellEventArgs> Expaned;

		private void OnExpaned(GroupCellEventArgs e)
        {
            if (Expaned != null)
                Expaned(this, e);
        }
        #endregion
        #region PropertyChanged Methods
        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        [DefaultValue(true)]
        [C1DependencyProperty()]
        private bool _showDetailOnRightClick = true;
        [C1DependencyProperty()]
        private ResourceDictionary _themeResources;
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private FlexPivotPanel _itemsSource;
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        [C1DependencyProperty()]
        private Brush _subtotalBackground = new SolidColorBrush(Color.FromArgb(255, 220, 230, 250));
        [DefaultValue(true)]
        [C1DependencyProperty()]
		private bool _collapsibleSubtotals = true;    
        #endregion

        #region Overrides Methods

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            IsUIInitialized = IsUIInitialized || false;
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether this component was disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Gets or sets the ISite of the <see cref="FlexPivotGrid"/>.
        /// </summary>
        public ISite Site { get; set; }
        /// <summary>
        /// Occurs when the component disposes.
        /// </summary>
        public event EventHandler Disposed;
        /// <summary>
        /// Releases all the resources used by this <see cref="FlexPivotGrid"/> instance.
        /// </summary>
        /// <remarks>
        /// After disposing, you should not use the <see cref="FlexPivotGrid"/> object.
        /// </remarks>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #region Dependency Properties

        #region ShowDetailOnRightClick
        /// <summary>
		/// Identifies the ShowDetailOnRightClick dependency property.
		/// </summary>
        public static readonly DependencyProperty ShowDetailOnRightClickProperty =
            DependencyPropertyEx.Register<FlexPivotGrid, bool>("ShowDetailOnRightClick", true,
            null,
            (c, o, n) =>
            {
                return;
            });
        /// <summary>
        /// Gets or sets a value indicating whether to show the detail on right click.
        /// </summary>
        /// <remarks>
		/// When this member is true pressing the right mouse button generates a view with detailed information. 
		/// </remarks>
        [DefaultValue(true)]
        public bool ShowDetailOnRightClick
        {
            get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
            set { SetValue(ShowDetailOnRightClickProperty, value); }
        }
        #endregion
        #region ThemeResources
        /// <summary>
		/// Identifies the ThemeResources dependency property. 
		/// </summary>
        public static readonly DependencyProperty ThemeResourcesProperty =
            DependencyPropertyEx.Register<FlexPivotGrid, ResourceDictionary>("ThemeResources", null,
            null,
            (c, o, n) =>
            {
                return;
            });
        /// <summary>
        /// Gets or sets the theme resources.
        /// </summary>
        public ResourceDictionary ThemeResources
        {
            get { return (ResourceDictionary)GetValue(ThemeResourcesProperty); }
            set { SetValue(ThemeResourcesProperty, value); }
        }
        #endregion
        #region ItemsSource
        /// <summary>
		/// Identifies the ItemsSource dependency property. 
		/// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<FlexPivotGrid, FlexPivotPanel>("ItemsSource", null,
            null,
            (c, o, n) =>
            {
                // Moves the Updating and Updated handlers from the old panel to the new one and
                // builds the headers right away.
                c.OnItemsSourceChanged(o, n);
                return;
            });
        /// <summary>
        /// Gets or sets the items source which is a FlexPivotPanel.
        /// </summary>
        public FlexPivotPanel ItemsSource
        {
            get { return (FlexPivotPanel)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        private void OnItemsSourceChanged(FlexPivotPanel oldValue, FlexPivotPanel newValue)
        {
            if (oldValue != null)
            {
                oldValue.Updating -= FlexPivotPanel_Updating;
                oldValue.Updated -= FlexPivotPanel_Updated;
            }
            var factory = this.CellFactory as FlexPivotCellFactory;
            if (factory != null)
            {
                factory.ClearStyleCaches();
            }
            if (this.ItemsSource != null)
            {
                this.ItemsSource.Updating += FlexPivotPanel_Updating;
                this.ItemsSource.Updated += FlexPivotPanel_Updated;
                UpdateGrid();
            }
        }
        #endregion
        #region SubtotalBackground Dependency Property
        /// <summary>
        /// Identifies the <see cref="SubtotalBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubtotalBackgroundProperty =
            DependencyPropertyEx.Register<FlexPivotGrid, Brush>("SubtotalBackground", new SolidColorBrush(Color.FromArgb(255, 220, 230, 250)),
            null,
            (c, o, n) =>
            {
                c.OnSubtotalBackgroundChanged();
                return;
            });
        /// <summary>
        /// Gets or sets the color of the subtotal area.
        /// </summary>
        /// <value>
        /// A <see cref="System.Windows.Media.Brush"/>. The default is Brush class.
        /// </value>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public Brush SubtotalBackground
        {
            get { return (Brush)GetValue(SubtotalBackgroundProperty); }
            set { SetValue(SubtotalBackgroundProperty, value); }
        }
        private void OnSubtotalBackgroundChanged()
        {
            this.Refresh();
        }
        #endregion
        #region CollapsibleSubtotals Dependency Property
        /// <summary>
        /// Identifies the <see cref="CollapsibleSubtotalsProperty"/> property.
        /// </summary>
        public static readonly DependencyProperty CollapsibleSubtotalsProperty =
            DependencyPropertyEx.Register<FlexPivotGrid, bool>("CollapsibleSubtotals", true,
            null,
            (c, o, n) =>
            {
                // Refresh re-runs the cell factory so header cells switch between toggle cells and
                // plain text.
                c.OnCollapsibleSubtotalsChanged();
                return;
            });
        /// <summary>
        /// Gets or sets a value indicating whether subtotals are collapsible.
        /// </summary>
        /// <value>
        /// A <see cref="System.Boolean"/> value. The default is true.
        /// </value>
        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
            set { SetValue(CollapsibleSubtotalsProperty, value); }
        }
        private void OnCollapsibleSubtotalsChanged()
        {
            this.Refresh();
        }
        #endregion
        #endregion
    }
    #endregion
}
