using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.FlexGrid;
using C1.Olap;
using BELVIVAN.Olap.Resources;
using C1.Util.Licensing;
using System.Collections;
// this file contains the C1OlapGrid class

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a grid control that displays the output of a C1OlapPanel control.
    /// </summary>
    [LicenseProvider]
    public class C1OlapGrid : C1FlexGrid, IMergeManager
    {
        // ** private fields

        static BitmapImage _bmpCollapsed;
        static BitmapImage _bmpExpanded;
        Dictionary<CellRange, bool> _mrgRowHeaders = new Dictionary<CellRange, bool>();
        Dictionary<CellRange, bool> _mrgColumnHeaders = new Dictionary<CellRange, bool>();
        bool _dirty = false;

        #region ** dependency properties

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="C1OlapGrid"/> should display detail when the user right-clicks a value cell.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty /* bool */ ShowDetailOnRightClickProperty =
          DependencyProperty.Register("ShowDetailOnRightClick", typeof(bool), typeof(C1OlapGrid), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a reference to the <see cref="C1OlapPanel"/> control 
        /// that owns this grid and provides its data.
        /// The reference in this control should be used to set both C1OlapPanel and 
        /// C1OlapGrid controls to the same value.
        /// </summary>
        public static readonly DependencyProperty /* C1OlapPanel */ DataSourceProperty =
          DependencyProperty.Register("DataSource", typeof(C1OlapPanel), typeof(C1OlapGrid),
            new PropertyMetadata(OnDataSourcePropertyChanged));

        /// <summary>
        /// Gets or sets a color used as the background for subtotal cells.
        /// </summary>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public static readonly DependencyProperty SubtotalBackgroundProperty =
            DependencyProperty.Register("SubtotalBackground", typeof(Brush), typeof(C1OlapGrid),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xff, 0xdc, 0xe6, 0xfa)),
            new PropertyChangedCallback(OnSubtotalBackgroundPropertyChanged)));
        /// <summary>
        /// Gets or sets a value indicating whether the control allows collapsing and expanding subtotals.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty CollapsibleSubtotalsProperty =
            DependencyProperty.Register("CollapsibleSubtotals", typeof(bool), typeof(C1OlapGrid), new PropertyMetadata(true,
            new PropertyChangedCallback(OnCollapsibleSubtotalsPropertyChanged)));
        #endregion

        // ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapGrid"/> control.
        /// </summary>
        public C1OlapGrid() : base()
        {
            // initialize properties
            SetCustomDefaultValues();
        }

        static C1OlapGrid()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FlexGrid), new FrameworkPropertyMetadata(typeof(C1FlexGrid)));
        }

        private void SetCustomDefaultValues()
        {
            // The images are static and loaded once, by the first instance, then shared by all
            // grids.
            if (_bmpCollapsed == null)
            {
                // load images from pack
                _bmpCollapsed = CreateImageSource("collapsed");
                _bmpExpanded = CreateImageSource("expanded");
            }

            // OLAP output is read-only
            this.IsReadOnly = true;

            // use custom cell factory
            this.AllowDragging = AllowDragging.None;
            // The custom factory draws the collapse buttons and the conditional styles.
            this.CellFactory = new OlapCellFactory();

            // validate the control
            C1.Util.Licensing.LicenseHelper.License(typeof(C1OlapGrid), this);

            // assign IMergeManager
            this.MergeManager = this;
            this.AllowFreezing = AllowFreezing.None;
            this.SetResourceReference(StyleProperty, typeof(C1FlexGrid));
        }

        private static BitmapImage CreateImageSource(string name)
        {
            // auto-detect assembly
            var an = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(',')[0];
            // The pack URI uses the assembly's short name, so the resources resolve wherever the
            // assembly is loaded from.
            name = string.Format("/{0};component/Resources/{1}.png", an, name);
            var bi = new BitmapImage { CreateOptions = BitmapCreateOptions.None };
            // UriSource may only be set between BeginInit and EndInit.
            bi.BeginInit();
            bi.UriSource = new Uri(name, UriKind.Relative);
            bi.EndInit();
            return bi;
        }

        // ** overrides

        /// <summary>
        /// Switches the <see cref="C1OlapGrid"/> to Drill-through mode and takes the DataTable bound to grid and 
        /// fill it with the records from data source of OLAP engine which were aggregated into the one aggregated record.
        /// </summary>
        /// <param name="row">Represents the index of the row under test.</param>
        /// <param name="col">Represents the index of the column under test.</param>
        public void ShowDetail(int row, int col)
        {
            // get the data row behind the cell
            var dv = (Rows[row].DataItem as DataRowView);

            // get detail rows
            var olap = this.DataSource.OlapEngine;

            // don't show detail data when cube is connected
            if (olap.isCubeConnected) return;
            var items = olap.GetDetail(dv.GetRow(), olap.OlapTable.Columns[col]);

            var detailGrid = new C1FlexGrid
            {
                ItemsSource = items,
                IsReadOnly = true,
                SelectionMode = BELVIVAN.FlexGrid.SelectionMode.CellRange
            };
            // Headers are renamed to OLAP field captions. A column with no matching field keeps
            // its default header.
            foreach (Column detailCol in detailGrid.Columns)
            {
                try
                {
                    var bindingName = detailCol.BoundPropertyName;
                    detailCol.Header = olap.Fields[bindingName].Caption;
                }
                catch { }

            }

            var w = new C1Window
            {
                FontFamily = this.FontFamily,
                FontSize = this.FontSize,
                Header = string.Format("{0} {1:n0} {2}", BELVIVAN.Olap.Resources.Resources.DetailView, detailGrid.Rows.Count, BELVIVAN.Olap.Resources.Resources.Items),
                Content = detailGrid,
                Width = 600,
                Height = 400
            };
            w.CenterOnScreen();
            w.ModalBackground = Util.ModalBackground;
            // The window is modal, so the grid gets no input until it closes.
            w.ShowModal();
        }

        /// <summary>
        /// Collapses all subtotals in all columns.
        /// </summary>
        public void CollapseAllCols()
        {
            CollapseExpandAllCols(false);
        }

        /// <summary>
        /// Collapses all subtotals in all rows.
        /// </summary>
        public void CollapseAllRows()
        {
            CollapseExpandAllRows(false);
        }

        /// <summary>
        /// Expands all subtotals in all columns.
        /// </summary>
        public void ExpandAllCols()
        {
            CollapseExpandAllCols(true);
        }

        /// <summary>
        /// Expands all subtotals on all rows.
        /// </summary>
        public void ExpandAllRows()
        {
            CollapseExpandAllRows(true);
        }

        /// <summary>
        /// Override this method to update grid after sorting columns.
        /// </summary>
        /// <param name="e"><see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected override void OnSortedColumn(CellRangeEventArgs e)
        {
            // refresh grid
            UpdateGrid();

            // raise event
            base.OnSortedColumn(e);
        }

        /// <summary>
        /// Override this method to assign column width to OLAP field.
        /// </summary>
        /// <param name="e"><see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected override void OnResizedColumn(CellRangeEventArgs e)
        {
            // get OLAP engine
            var ci = e.Column;
            // The width is truncated to whole pixels, for example 120.7 becomes 120.
            var width = (int)e.Panel.Columns[ci].ActualWidth;
            var olap = this.DataSource.OlapEngine;
            var dataTable = olap.OlapTable;

            // handle top-left cells (row field headers)
            if (e.CellType == CellType.TopLeft)
            {
                // Top-left columns beyond the row fields, such as the placeholder when there are
                // none, have no field to store a width in.
                if (ci < olap.RowFields.Count)
                {
                    olap.RowFields[ci].Width = width;
                }
            }
            else
            {

                // handle data columns
                var dataColumn = dataTable.Columns[e.Column];
                var olapKey = olap.GetOlapKey(dataColumn);
                // A zero width is not stored.
                if (olapKey != null && width != 0)
                {
                    var olapField = olap.GetOlapKey(dataColumn).ValueField;
                    if (olapField == null) return;

                    // apply the change to all value fields
                    foreach (C1OlapField vf in olap.ValueFields)
                    {
                        // Every value field gets the new width. Below, only the columns of the
                        // resized field are resized.
                        vf.Width = width;
                    }

                    // apply same width to columns for that field
                    using (this.Columns.DeferNotifications())
                    {
                        // Assumes grid columns line up one-to-one with OLAP table columns.
                        for (var c = 0; c < this.Columns.Count; c++)
                        {
                            dataColumn = dataTable.Columns[c];
                            olapKey = olap.GetOlapKey(dataColumn);
                            if (olapKey != null && olapKey.ValueField.Equals(olapField))
                            {
                                this.Columns[c].Width = new GridLength(width);
                            }
                        }

                        // resize column headers row too
                        AutoSizeFixedRows(0, ColumnHeaders.Rows.Count - 1, 4);
                    }
                }
            }
            // raise event
            base.OnResizedColumn(e);
        }
        /// <summary>
        /// Override <see cref="UIElement.OnMouseRightButtonDown"/> to mark 
        /// the event <see langword="Handled"/>.
        /// When context menu support is disabled,
        /// This prevents ancestor elements in the visual tree from displaying their 
        /// regular context menus.
        /// </summary>
        /// <param name="e">
        /// The <see cref="MouseButtonEventArgs"/> that contains information about 
        /// the event data.
        /// </param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // call base class
            base.OnMouseRightButtonDown(e);

            // if nobody has handled this event yet, handle it here
            if (!e.Handled && ShowDetailOnRightClick)
            {

                // allow other handlers
                // (which probably won't handle this event if the drill-through is on)
                // mark this event as handled so the grid won't show its context menu.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises the MouseRightButtonUp routed event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="MouseButtonEventArgs"/> that contains information about 
        /// the event data.
        /// </param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // call base class
            base.OnMouseRightButtonUp(e);

            // if nobody has handled this event yet, handle it here
            if (!e.Handled && ShowDetailOnRightClick)
            {

                // allow other handlers
                // mark this event as handled so the grid won't show its context menu.
                e.Handled = true;

                // keep track of where the user right-clicked
                var ht = this.HitTest(e);

                // if the user right clicked on a value, show details
                if (ht.Row > -1 && ht.Column > -1 && ht.CellType == CellType.Cell)
                {
                    // The clicked cell is selected first so it shows as current behind the modal
                    // detail window.
                    Select(ht.Row, ht.Column, false);
                    ShowDetail(ht.Row, ht.Column);
                }
            }
        }

        // ** OLAP

        void _olapPanel_Updating(object sender, EventArgs e)
        {
            // detach from source collection
            if (this.CollectionView != null)
            {
                // Detaching before the view is dropped keeps a stale view from calling back into
                // this grid. Updated attaches to the new one.
                this.CollectionView.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionView_CollectionChanged);
            }
            this.ItemsSource = null;

            // clear cell style cache (from OlapCellFactory)
            var cf = this.CellFactory as OlapCellFactory;
            if (cf != null)
            {
                // Cached tallies and styles are keyed by columns and field styles of the previous
                // table, so they must go before new data arrives.
                cf.ClearStyleCache();
            }
        }
        void _olapPanel_Updated(object sender, EventArgs e)
        {
            // update items source
            if (DataSource.OlapEngine.OlapDefaultView.CurrentItem == null && DataSource.OlapEngine.OlapDefaultView.IsEmpty)
                this.ItemsSource = null;
            else
                this.ItemsSource = DataSource.OlapEngine.OlapDefaultView;

            // attach to source collection
            if (this.CollectionView != null)
            {
                this.CollectionView.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionView_CollectionChanged);
            }

            // refresh grid
            CollectionView_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            //autosize the column headers row
            AutoSizeFixedRows(0, ColumnHeaders.Rows.Count - 1, 4);
        }

        void CollectionView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // update headers
            _dirty = true;
            InvalidateArrange();

            // the ColumnGroupDescription might have changed
            // and we need to rebuild everything including the resizing grip logic
            if (sender is System.ComponentModel.ICollectionView)
            {
                // A Reset is left to the dirty flag above. Any other action rebinds ItemsSource so
                // columns are regenerated.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    ItemsSource = null;
                    ItemsSource = sender as System.ComponentModel.ICollectionView;
                }
            }
        }

        /// <summary>
        /// Override this method to update grid before arranging content.
        /// </summary>
        /// <param name="finalSize">
        /// The <see cref="Size"/> that this object determines it needs during layout, 
        /// based on its calculations of child object allotted sizes.
        /// </param>
        /// <returns>The actual size that is used after the layout occurs.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Header rebuilding waits for the layout pass, so several collection notifications in
            // a row cost only one UpdateGrid.
            if (_dirty)
            {
                UpdateGrid();
                _dirty = false;
            }
            return base.ArrangeOverride(finalSize);
        }

        void OnDataSourceChanged(C1OlapPanel oldValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing from the old panel keeps its updates from reaching this grid.
                oldValue.Updating -= new EventHandler(_olapPanel_Updating);
                oldValue.Updated -= new EventHandler(_olapPanel_Updated);
            }
            if (this.DataSource != null)
            {
                this.DataSource.Updating += new EventHandler(_olapPanel_Updating);
                this.DataSource.Updated += new EventHandler(_olapPanel_Updated);
            }
        }

        void OnCollapsibleSubtotalsChanged(bool oldValue)
        {
            Invalidate();
        }

        void OnSubtotalBackgroundChanged(Brush oldValue)
        {
            Invalidate();
        }

        void UpdateGrid()
        {
            // Order matters: headers are sized first, then filled, and merging compares the filled
            // captions.
            SetupHeaders();
            UpdateHeaders();
            MergeHeaders();
        }

        void SetupHeaders()
        {
            // setup column header rows
            var olap = this.DataSource.OlapEngine;
            var panel = this.ColumnHeaders;
            panel.Rows.Clear();
            // At least one header row exists even with no column fields, so column names have
            // somewhere to go.
            for (var r = 0; r < Math.Max(olap.ColumnFields.Count, 1); r++)
            {
                panel.Rows.Add(new Row { AllowMerging = true });
            }
            // The extra row holds value-field captions when several value fields are shown per
            // column group.
            if (olap.ValueFields.Count > 1 && olap.ColumnFields.Count > 0)
            {
                panel.Rows.Add(new Row());
            }

            // row headers panel has one column per row field
            panel = this.RowHeaders;
            panel.Columns.Clear();
            // At least one row-header column exists even without row fields.
            for (var c = 0; c < Math.Max(olap.RowFields.Count, 1); c++)
            {
                panel.Columns.Add(new Column { AllowMerging = true });
            }

            // clear top-left cell and set a few properties
            this.AllowMerging = AllowMerging.RowHeaders | AllowMerging.ColumnHeaders;
            for (var r = 0; r < TopLeftCells.Rows.Count; r++)
            {
                for (var c = 0; c < TopLeftCells.Columns.Count; c++)
                {
                    TopLeftCells[r, c] = null;
                }
            }
        }
        void UpdateHeaders()
        {
            // update headers
            var olap = this.DataSource.OlapEngine;
            var dataTable = olap.OlapTable;
            var totalRows = olap.GetTotalRows();
            var totalColumns = olap.GetTotalColumns();

            // adjust widths of row headers
            for (var i = 0; i < olap.RowFields.Count; i++)
            {
                double width = olap.RowFields[i].Width;
                // A negative width means none was stored, so the default column size is used.
                if (width < 0)
                {
                    width = this.Columns.DefaultSize;
                }
                TopLeftCells.Columns[i].Width = new GridLength(width);
            }

            // With a cube connection, headers are shown only for the areas that have fields. The
            // value cells are hidden when there are no value fields.
            if (olap.isCubeConnected)
            {
                // settings HeadersVisibility as per empty area in pivot table
                if (olap.ColumnFields.Count == 0 && olap.RowFields.Count == 0 && olap.ValueFields.Count == 0)
                {
                    this.HeadersVisibility = HeadersVisibility.None;
                }
                else if (olap.ColumnFields.Count == 0 && olap.ValueFields.Count == 0)
                {
                    this.HeadersVisibility = HeadersVisibility.Row;
                }
                else if (olap.RowFields.Count == 0)
                {
                    this.HeadersVisibility = HeadersVisibility.Column;
                }
                else
                {
                    this.HeadersVisibility = HeadersVisibility.Column | HeadersVisibility.Row;
                }

                // want to avoid the empty area surrounding the gird 
                if (olap.ValueFields.Count == 0)
                {
                    Cells.Visibility = Visibility.Hidden;
                }
                else
                {
                    Cells.Visibility = Visibility.Visible;
                }
            }

            // Columns with no OLAP key show their column name in every header row.
            for (var c = 0; c < dataTable.Columns.Count; c++)
            {
                // column total?
                var isColumnTotal = totalColumns.ContainsKey(dataTable.Columns[c]);

                var key = olap.GetOlapKey(dataTable.Columns[c]);
                if (key == null)
                {
                    // fill all headers with column name
                    for (var r = 0; r < this.ColumnHeaders.Rows.Count; r++)
                    {
                        ColumnHeaders[r, c] = dataTable.Columns[c].ColumnName;
                    }
                }
                else
                {
                    var valueField = olap.GetOlapKey(dataTable.Columns[c]).ValueField;

                    var isCube = olap.isCubeConnected;
                    if (this.Columns.Count > c)
                    {
                        // set size and format for this column
                        var col = this.Columns[c];
                        if (!isCube || valueField != null)
                        {
                            var width = valueField.Width;
                            if (width < 0 )
                            {
                                width = (int)this.Columns.DefaultSize;
                            }
                            col.Width = new GridLength(width);
                            // DateTime columns get no format string; others use the value field's
                            // format.
                            col.Format = valueField.Type == typeof(DateTime) || valueField.Type == typeof(Nullable <DateTime>) ? string.Empty : valueField.Format;
                        }

                        // fill headers
                        for (var r = 0; r < this.ColumnHeaders.Rows.Count; r++)
                        {
                            this.ColumnHeaders[r, c] = GetKeyCaption(key, r);
                        }

                        // style column header as appropriate
                        col.HeaderHorizontalAlignment = HorizontalAlignment.Center;
                        if (isColumnTotal)
                        {
                            col.Background = GetSubtotalBrush(key);
                            col.FontWeight = FontWeights.Bold;
                            col.HeaderFontWeight = FontWeights.Bold;
                        }
                    }
                }
            }
            // Assumes row i of the headers matches row i of the OLAP table and is bound to a
            // DataRowView.
            for (var r = 0; r < dataTable.Rows.Count; r++)
            {
                // row subtotal?
                var row = this.RowHeaders.Rows[r];
                var dv = (row.DataItem as DataRowView);
                var isRowTotal = totalRows.ContainsKey(dv.GetRow());

                // set row header
                var key = olap.GetOlapKey(dv.GetRow());
                for (var c = 0; c < this.TopLeftCells.Columns.Count; c++)
                {
                    this.RowHeaders[r, c] = GetKeyCaption(key, c);
                }

                // style and indent grand total / subtotal rows
                if (isRowTotal)
                {
                    row.Background = GetSubtotalBrush(key);
                    row.FontWeight = FontWeights.Bold;
                    row.HeaderFontWeight = FontWeights.Bold;
                }
            }

            // show the row field captions in the last top-left row
            if (TopLeftCells.Rows.Count > 0)
            {
                // Row field captions go in the bottom top-left row, in line with the lowest
                // column-header row.
                var r = TopLeftCells.Rows.Count - 1;
                for (var c = 0; c < olap.RowFields.Count; c++)
                {
                    TopLeftCells[r, c] = olap.RowFields[c].GetCaption();
                }
            }
        }

        static string GetKeyCaption(C1OlapKey key, int index)
        {
            if (index < key.Values.Length)
            {
                return key.GetFormattedValue(index);
            }
            if (index == key.Fields.Count && key.ValueField != null)
            {
                return key.ValueField.GetCaption();
            }
            // Index rules: header levels covered by the key's values show those values. The level
            // just past the key's fields shows the value-field caption, which fills the extra
            // header row added in SetupHeaders. Any level beyond that shows "Total" for a key with
            // no values and "Subtotal" otherwise.
            return key.Values.Length == 0 ? BELVIVAN.Olap.Resources.Resources.Total : BELVIVAN.Olap.Resources.Resources.Subtotal;
        }

        Brush GetSubtotalBrush(C1OlapKey key)
        {
            SolidColorBrush scb = this.SubtotalBackground as SolidColorBrush;
            if (scb != null)
            {
                scb = new SolidColorBrush(scb.Color);
                // Shading fades with depth: a grand total (no key values) gets opacity 1, a
                // one-level subtotal 0.5 and a two-level subtotal about 0.33. A copy is made so
                // the shared SubtotalBackground brush is not altered for every cell.
                scb.Opacity = 1 / (key.Values.Length + 1.0);
                return scb;
            }
            // Brushes other than SolidColorBrush are returned as they are, with no depth shading.
            return this.SubtotalBackground;
        }

        void MergeHeaders()
        {
            // see which rows and columns are total rows/columns
            var olap = this.DataSource.OlapEngine;
            var totalRows = olap.GetTotalRows();
            var totalColumns = olap.GetTotalColumns();

            // merge row headers
            _mrgRowHeaders.Clear();
            var panel = this.RowHeaders;
            for (var c = 0; c < panel.Columns.Count; c++)
            {
                for (var r = 0; r < panel.Rows.Count; r++)
                {
                    // get range to merge
                    var dv = (base.Rows[r].DataItem as DataRowView);
                    // A total row merges across the remaining row-header columns so its
                    // Total/Subtotal caption spans them. Other rows merge down runs of repeated
                    // captions.
                    var rng = totalRows.ContainsKey(dv.GetRow())
                        ? GetHorizontalRange(panel, r, c)
                        : GetVerticalRange(panel, r, c);

                    // merge if appropriate
                    if (!rng.IsSingleCell)
                    {
                        _mrgRowHeaders.Add(rng, true);
                        // Jumps past the merged cells, so ranges never overlap and no range is
                        // added to the dictionary twice; Add throws on a duplicate key.
                        r = rng.Row2;
                    }
                }
            }

            // merge column headers
            _mrgColumnHeaders.Clear();

            // The loop below indexes OlapTable.Columns by header column, so an empty table ends
            // here with no column merges.
            if (olap.OlapTable.Columns.Count == 0)
            {
                return;
            }
            panel = this.ColumnHeaders;
            for (var r = 0; r < panel.Rows.Count; r++)
            {
                for (var c = 0; c < panel.Columns.Count; c++)
                {
                    // get range to merge
                    var dataColumn = olap.OlapTable.Columns[c];
                    var isColumnTotal = totalColumns.ContainsKey(dataColumn);
                    // With a single value field, a total column merges its caption down the header
                    // rows. Otherwise captions merge across equal neighbours.
                    var rng = isColumnTotal && olap.ValueFields.Count == 1
                        ? GetVerticalRange(panel, r, c)
                        : GetHorizontalRange(panel, r, c);
                    if (rng.IsSingleCell && isColumnTotal && olap.ValueFields.Count > 1)
                    {
                        rng = GetHorizontalRange(panel, r, c);
                    }

                    // merge if appropriate
                    if (!rng.IsSingleCell)
                    {
                        _mrgColumnHeaders.Add(rng, true);
                        // Same skip as for rows: continue after the merged span so ranges do not
                        // overlap.
                        c = rng.Column2;
                    }
                }
            }
        }
        static CellRange GetVerticalRange(GridPanel p, int r, int c)
        {
            var rng = new CellRange(r, c);
            var o = p[r, c];
            for (var rr = r + 1; rr < p.Rows.Count; rr++)
            {
                if (!Equals(o, p[rr, c])) break;
                rng.Row2 = rr;
            }
            return rng;
        }
        static CellRange GetHorizontalRange(GridPanel p, int r, int c)
        {
            var rng = new CellRange(r, c);
            var o = p[r, c];
            for (var cc = c + 1; cc < p.Columns.Count; cc++)
            {
                if (!object.Equals(o, p[r, cc])) break;
                rng.Column2 = cc;
            }
            return rng;
        }

        /// <summary>
        /// Sorts the columns in the grid using the given comparer.
        /// </summary>
        /// <param name="compare">The <see cref="IComparer{Column}"/> used to compare columns.</param>
        public void SortColumns(IComparer<Column> compare)
        {
            var items = new List<Column>();
            for (var i = 0; i < this.Columns.Count; i++)
                items.Add(Columns[i]);

            items.Sort(compare);

            // The same Column objects are re-added in sorted order.
            Columns.Clear();
            for (var i = 0; i < items.Count; i++)
                Columns.Add(items[i]);

            // Merge ranges are positional, so they are rebuilt after the columns move.
            MergeHeaders();
        }

        /// <summary>
        /// Sorts the rows in the grid using the given comparer.
        /// </summary>
        /// <param name="compare">The <see cref="IComparer{Row}"/> used to compare rows.</param>
        public void SortRows(IComparer<Row> compare)
        {
            var items = new List<Row>();
            for (var i = 0; i < this.Rows.Count; i++)
                items.Add(Rows[i]);

            items.Sort(compare);

            Rows.Clear();
            for (var i = 0; i < items.Count; i++)
                Rows.Add(items[i]);

            // Rows moved, so the row-header merges are recomputed.
            MergeHeaders();
        }

        //part of collapse\expand row logic
        internal bool RangeHasCollapsedRows(CellRange rg)
        {
            for (var r = rg.Row; r <= rg.Row2; r++)
            {
                if (this.Rows[r].Visible == false)
                {
                    return true;
                }
            }
            return false;
        }
        void CollapseExpandRows(CellRange range, bool expand)
        {
            // With Ctrl held, the action applies to every group in the same row-header column, not
            // only the clicked one.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                range = GetMergedRows(0, range.Column);
                while (range.IsValid)
                {
                    CollapseExpandRowsInternal(range, expand);
                    // GetMergedRows returns an empty range past the last row, which ends the loop.
                    range = GetMergedRows(range.BottomRow + 1, range.Column);
                }
            }
            else
            {
                CollapseExpandRowsInternal(range, expand);
            }
        }
        void CollapseExpandRowsInternal(CellRange range, bool expand)
        {
            if (range.TopRow < range.BottomRow)
            {
                // Stops before BottomRow, so the group's last row, its subtotal row, stays visible
                // while the detail rows above it are hidden.
                for (var r = range.TopRow; r < range.BottomRow; r++)
                {
                    this.Rows[r].Visible = expand;
                }

                var e = new GroupCellEventArgs(range, CollapseExpandAction.Row);
                if (expand)
                    OnExpaned(e);
                else
                    OnCollapsed(e);

                if (expand && range.LeftColumn < RowHeaders.Columns.Count - 1)
                {
                    var btmRow = range.BottomRow;
                    var lftCol = range.LeftColumn + 1;
                    // btmRow is captured before range is reassigned. Each pass moves r past the
                    // child group just handled, so every merged group in the next header column
                    // within the parent span is expanded too.
                    for (var r = range.TopRow; r <= btmRow; r = range.BottomRow + 1)
                    {
                        range = GetMergedRows(r, lftCol);
                        CollapseExpandRowsInternal(range, expand);
                    }
                }
            }
        }
        CellRange GetMergedRows(int row, int col)
        {
            // Callers loop until this empty range comes back, so it marks the end of the rows.
            if (row >= this.Rows.Count)
            {
                return CellRange.Empty;
            }

            // search above
            var rng = new CellRange(row, col);
            var v0 = RowHeaders[row, col];
            // Groups are runs of equal captions found by scanning up and down, independent of the
            // merge dictionaries; null equals null here.
            for (var r = row - 1; r >= 0; r--)
            {
                var v = RowHeaders[r, col];
                if (!object.Equals(v0, v)) break;
                rng.Row = r;
            }

            // search below
            for (var r = row + 1; r < this.Rows.Count; r++)
            {
                var v = RowHeaders[r, col];
                if (!object.Equals(v0, v)) break;
                rng.Row2 = r;
            }
            return rng;
        }

        //part of collapse\expand column logic
        internal bool RangeHasCollapsedCols(CellRange rg)
        {
            for (var c = rg.Column; c <= rg.Column2; c++)
            {
                if (this.Columns[c].Visible == false)
                {
                    return true;
                }
            }

            return false;
        }
        void CollapseExpandAllCols(bool expand)
        {
            // only if setting is in effect
            if (!CollapsibleSubtotals) return;
            if (this.DataSource != null)
            {
                var olap = DataSource.OlapEngine;
                // Nothing to do unless there are at least two column fields and totals are shown
                // as subtotals. The innermost field level has no groups, hence Count - 1 below.
                if (olap.ColumnFields.Count <= 1 || olap.ShowTotalsColumns != ShowTotals.Subtotals) return;

                // need to find all subtotal column groups
                for (var c = 0; c < olap.ColumnFields.Count - 1; c++)
                {
                    // Header row c holds the groups for column field c, starting from the first
                    // column.
                    var rng = GetMergedCols(c, 0);
                    while (rng.IsValid)
                    {
                        CollapseExpandColsInternal(rng, expand);
                        rng = GetMergedCols(rng.Row, rng.RightColumn + 1);
                    }
                }
            }
        }
        void CollapseExpandAllRows(bool expand)
        {
            // only if setting is in effect
            if (!CollapsibleSubtotals) return;
            if (this.DataSource != null)
            {
                var olap = DataSource.OlapEngine;
                // Same rules as for columns: at least two row fields and subtotal totals, and the
                // innermost level is skipped.
                if (olap.RowFields.Count <= 1 || olap.ShowTotalsRows != ShowTotals.Subtotals) return;

                // need to find all subtotal row groups
                for (var r = 0; r < olap.RowFields.Count - 1; r++)
                {
                    // Row-header column r holds the groups for row field r.
                    var rng = GetMergedRows(0, r);
                    while (rng.IsValid)
                    {
                        CollapseExpandRowsInternal(rng, expand);
                        rng = GetMergedRows(rng.BottomRow + 1, rng.Column);
                    }
                }
            }
        }
        void CollapseExpandCols(CellRange range, bool expand)
        {
            // With Ctrl held, every group in the same column-header row is collapsed or expanded.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                range = GetMergedCols(range.Row, 0);
                while (range.IsValid)
                {
                    CollapseExpandColsInternal(range, expand);
                    range = GetMergedCols(range.Row, range.RightColumn + 1);
                }
            }
            else
            {
                CollapseExpandColsInternal(range, expand);
            }
        }
        void CollapseExpandColsInternal(CellRange range, bool expand)
        {
            if (range.LeftColumn < range.RightColumn)
            {
                var olap = DataSource.OlapEngine;
                var valueFieldCount = olap.ValueFields.Count;

                // The last ValueFields.Count columns of a group are its subtotal columns and stay
                // visible. For example, a group spanning columns 2..7 with 2 value fields hides
                // columns 2..5 and keeps 6 and 7.
                var finalColumnIndex = range.RightColumn - valueFieldCount;
                for (var c = range.LeftColumn; c <= finalColumnIndex; c++)
                {
                    this.Columns[c].Visible = expand;
                }

                var e = new GroupCellEventArgs(range, CollapseExpandAction.Column);
                if (expand)
                    OnExpaned(e);
                else
                    OnCollapsed(e);

                if (expand && range.TopRow < ColumnHeaders.Rows.Count - 1)
                {
                    var rghtCol = range.RightColumn;
                    var topRow = range.TopRow + 1;
                    // Same walk as for rows: rghtCol is fixed first, then each child group in the
                    // next header row is visited once and expanded recursively.
                    for (var c = range.LeftColumn; c <= rghtCol; c = range.RightColumn + 1)
                    {
                        range = GetMergedCols(topRow, c);
                        CollapseExpandColsInternal(range, expand);
                    }
                }
            }
        }
        CellRange GetMergedCols(int row, int col)
        {
            // Past the last column, the empty range ends the callers' loops.
            if (col >= this.Columns.Count)
            {
                return CellRange.Empty;
            }

            // look to the left
            var rng = new CellRange(row, col);
            var v0 = ColumnHeaders[rng.Row, rng.Column];
            for (var c = col - 1; c >= 0; c--)
            {
                var v = ColumnHeaders[row, c];
                if (!object.Equals(v0, v)) break;
                rng.Column = c;
            }

            // look to the right
            for (var c = col + 1; c < Columns.Count; c++)
            {
                var v = ColumnHeaders[row, c];
                if (!object.Equals(v0, v)) break;
                rng.Column2 = c;
            }
            return rng;
        }

        #region ** object model

        /// <summary>
        /// This event fires when <see cref="C1OlapGrid"/> grouping row or column has been collapsed.
        /// </summary>
        public event EventHandler<GroupCellEventArgs> Collapsed;

        /// <summary>
        /// Raises the <see cref="Collapsed"/> event.
        /// </summary>
        /// <param name="e"><see cref="GroupCellEventArgs"/> that contains the event data.</param>
        void OnCollapsed(GroupCellEventArgs e)
        {
            if (Collapsed != null)
            {
                Collapsed(this, e);
            }
        }

        /// <summary>
        /// This event fires when <see cref="C1OlapGrid"/> grouping row or column has been expanded.
        /// </summary>
        public event EventHandler<GroupCellEventArgs> Expaned;

        /// <summary>
        /// Raises the <see cref="Expaned"/> event.
        /// </summary>
        /// <param name="e"><see cref="GroupCellEventArgs"/> that contains the event data.</param>
        void OnExpaned(GroupCellEventArgs e)
        {
            if (Expaned != null)
            {
                Expaned(this, e);
            }
        }

        #endregion

        #region ** IMergeManager implementation

        /// <summary>
        /// Allow the merge manager to override the merged range at the given cell.
        /// </summary>
        /// <param name="grid">C1FlexGrid that is being rendered.</param>
        /// <param name="cellType">The type of cells being rendered.</param>
        /// <param name="range">C1FlexGrid original cell range.</param>
        /// <returns>C1FlexGrid MergeManager will have chance to override which cells are being merged together.</returns>
        public CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange range)
        {
            var mg = cellType == CellType.RowHeader ? _mrgRowHeaders :
                     cellType == CellType.ColumnHeader ? _mrgColumnHeaders : null;
            if (mg != null)
            {
                foreach (var m in mg.Keys)
                {
                    // The first stored range that contains the cell wins, and each call scans
                    // every merge for that header type.
                    if (m.Contains(range))
                        return m;
                }
            }
            return range;
        }

        #endregion

        #region ** dependency properties

        #region ** ShowDetailOnRightClick
        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="C1OlapGrid"/>
        /// should display detail when the user right-clicks a value cell.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowDetailOnRightClick
        {
            get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
            set { SetValue(ShowDetailOnRightClickProperty, value); }
        }
        #endregion

        #region ** DataSource
        /// <summary>
        /// Gets or sets a reference to the <see cref="C1OlapPanel"/> control 
        /// that owns this grid and provides its data.
        /// The reference in this control should be used to set both C1OlapPanel and 
        /// C1OlapGrid controls to the same value.
        /// </summary>
        public C1OlapPanel DataSource
        {
            get { return (C1OlapPanel)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        private static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1OlapGrid;
            // OldValue is null the first time a panel is assigned; OnDataSourceChanged allows for
            // that.
            var oldValue = (C1OlapPanel)e.OldValue;
            c.OnDataSourceChanged(oldValue);
        }

        #endregion

        #region ** SubtotalBackground

        /// <summary>
        /// Gets or sets a color used as the background for subtotal cells.
        /// </summary>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public Brush SubtotalBackground
        {
            get { return (Brush)GetValue(SubtotalBackgroundProperty); }
            set { SetValue(SubtotalBackgroundProperty, value); }
        }

        private static void OnSubtotalBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1OlapGrid;
            var oldValue = (Brush)e.OldValue;
            c.OnSubtotalBackgroundChanged(oldValue);
        }

        #endregion

        #region ** CollapsibleSubtotals

        /// <summary>
        /// Gets or sets a value indicating whether the control allows collapsing and expanding subtotals.
        /// </summary>
        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
            set { SetValue(CollapsibleSubtotalsProperty, value); }
        }

        private static void OnCollapsibleSubtotalsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1OlapGrid;
            var oldValue = (bool)e.OldValue;
            c.OnCollapsibleSubtotalsChanged(oldValue);
        }
        #endregion

        #endregion

        // ** subclasses

        // custom cell factory to handle styles and collapse buttons
        /// <summary>
        /// Represents a cell factory that displays <see cref="C1OlapGrid"/> content.
        /// </summary>
        public class OlapCellFactory : CellFactory
        {
            Dictionary<DataColumn, C1OlapTally> _conditionalRanges = new Dictionary<DataColumn, C1OlapTally>();
            Dictionary<C1OlapFieldStyle, CellStyle> _conditionalCellStyles = new Dictionary<C1OlapFieldStyle, CellStyle>();
            /// <summary>
            /// When overridden in a derived class, creates content for a column header cell.
            /// </summary>
            /// <param name="grid">Source C1FlexGrid.</param>
            /// <param name="bdr">Border control to use as cell surface.</param>
            /// <param name="range">Current CellRange object.</param>
            public override void CreateColumnHeaderContent(C1FlexGrid grid, System.Windows.Controls.Border bdr, CellRange range)
            {
                base.CreateColumnHeaderContent(grid, bdr, range);
                var tb = bdr.Child as System.Windows.Controls.TextBlock;
                var text = (grid.ColumnHeaders[range.Row, range.Column] ?? string.Empty).ToString();
                if (string.IsNullOrEmpty(text) && tb != null)
                {
                    tb.Text = text;
                }
            }

            /// <summary>
            /// Create a new cell element for the given range.
            /// </summary>
            /// <param name="grid">Source C1FlexGrid.</param>
            /// <param name="cellType">Type of the cell.</param>
            /// <param name="range">Current CellRange object.</param>
            public override FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange range)
            {
                // calculate default border
                var bdr = base.CreateCell(grid, cellType, range) as System.Windows.Controls.Border;

                // customize it if this is a row subtotals header
                var grd = grid as C1OlapGrid;
                var dataSource = grd.DataSource;
                if (dataSource != null)
                {
                    var olap = dataSource.OlapEngine;
                    // A row-header range gets a button only if it spans several rows, is not in
                    // the last row-header column (that level has no children), subtotals are shown
                    // and collapsing is enabled.
                    var isRangeForRowSubtotals = cellType == CellType.RowHeader && range.RowSpan > 1 && range.Column < grid.RowHeaders.Columns.Count - 1 && olap.ShowTotalsRows == ShowTotals.Subtotals && grd.CollapsibleSubtotals;
                    // A leaf column group spans exactly one column per value field, so only wider
                    // ranges are groups with something to collapse.
                    var isRangeForColSubtotals = cellType == CellType.ColumnHeader && range.ColumnSpan > olap.ValueFields.Count && range.Row < grid.ColumnHeaders.Rows.Count - 1 && olap.ShowTotalsColumns == ShowTotals.Subtotals && grd.CollapsibleSubtotals;
                    if (isRangeForRowSubtotals || isRangeForColSubtotals)
                    {
                        var child = bdr.Child;
                        // The original content is detached first because a WPF element can have
                        // only one parent, and it is re-added inside the stack panel.
                        bdr.Child = null;
                        var stk = new System.Windows.Controls.StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                        var img = new System.Windows.Controls.Image { Stretch = System.Windows.Media.Stretch.None, VerticalAlignment = VerticalAlignment.Center };
                        if (isRangeForRowSubtotals)
                        {
                            // prepare arrow image for Row header
                            img.Source = grd.RangeHasCollapsedRows(range) ? _bmpCollapsed : _bmpExpanded;
                            // A Row tag tells the click handler to collapse rows; a Column tag
                            // means columns.
                            img.Tag = grd.Rows[range.Row];
                        }
                        else
                        {
                            // prepare arrow image for ColumnHeader
                            img.Source = grd.RangeHasCollapsedCols(range) ? _bmpCollapsed : _bmpExpanded;
                            img.Tag = grd.Columns[range.Column];
                        }
                        img.MouseLeftButtonDown += img_MouseLeftButtonDown;
                        stk.Children.Add(img);
                        stk.Children.Add(child);
                        bdr.Child = stk;
                    }
                }
                return bdr;
            }
            /// <summary>
            /// Adjust style of cell to reflect conditional styles defined in OLAP panel.
            /// </summary>
            /// <param name="grid">Source C1FlexGrid.</param>
            /// <param name="cellType">Type of the cell.</param>
            /// <param name="range">Current CellRange object.</param>
            /// <param name="bdr">Border control to use as cell surface.</param>
            public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange range, System.Windows.Controls.Border bdr)
            {
                // only value cells get conditional styles
                if (cellType != CellType.Cell)
                    return;

                // apply conditional styles to unselected cells
                var g = grid as C1OlapGrid;
                // Selected cells keep the selection look, so conditional styles apply only to
                // unselected cells.
                if (grid.GetSelectedState(range) == SelectedState.None && g.DataSource != null)
                {
                    var olap = g.DataSource.OlapEngine;
                    var dv = (g.Rows[range.Row].DataItem as DataRowView);
                    if (dv == null) return;
                    var dataColumn = olap.OlapTable.Columns[range.Column];
                    // Total rows and total columns keep their subtotal shading and get no
                    // conditional style.
                    if (olap.GetTotalRows().ContainsKey(dv.GetRow()) || olap.GetTotalColumns().ContainsKey(dataColumn))
                    {
                        return;
                    }

                    var olapField = olap.GetOlapKey(dataColumn).ValueField;
                    if (olapField == null || (olapField.StyleHigh.IsEmpty && olapField.StyleLow.IsEmpty && olapField.Style.IsEmpty))
                    {
                        return;
                    }

                    var minValue = 0d;
                    var maxValue = 0d;
                    if (olapField.StyleHigh.ConditionType == ConditionType.Percentage ||
                        olapField.StyleLow.ConditionType == ConditionType.Percentage)
                    {
                        // Percentage conditions need the column's range. Min and max cover only
                        // detail rows, because total rows would stretch it. Otherwise both stay 0.
                        var tally = GetColumnTally(dataColumn, olap.GetTotalRows());
                        minValue = tally.GetAggregate(Subtotal.Min);
                        maxValue = tally.GetAggregate(Subtotal.Max);
                    }

                    // set conditional style
                    CellStyle cellStyle = null;
                    var val = GetDouble(g[range.Row, range.Column]);
                    // Precedence: the high style, then the low style, then the plain style when it
                    // is set.
                    if (olapField.StyleHigh.AppliesTo(val, minValue, maxValue)) cellStyle = GetCellStyle(olapField.StyleHigh);
                    else if (olapField.StyleLow.AppliesTo(val, minValue, maxValue)) cellStyle = GetCellStyle(olapField.StyleLow);
                    else if (!olapField.Style.IsEmpty) cellStyle = GetCellStyle(olapField.Style);
                    if (cellStyle != null)
                    {
                        cellStyle.Apply(bdr);
                    }
                }
            }
            /// <summary>
            /// Clear style cache.
            /// Be sure to call this everytime the source data Olap engine is updated.
            /// </summary>
            public void ClearStyleCache()
            {
                // called when the owner grid updates
                _conditionalRanges.Clear();
                _conditionalCellStyles.Clear();
            }

            #region ** image handler

            void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                // kill other events
                e.Handled = true;

                // get image, cells
                var img = sender as System.Windows.Controls.Image;
                var stk = img.Parent as System.Windows.Controls.StackPanel;
                var border = stk.Parent as System.Windows.Controls.Border;
                var rng = new CellRange(border);

                // get row/column
                var row = img.Tag as Row;
                if (row != null)
                {
                    // get grid and extend range as necessary
                    var grid = row.Grid as C1OlapGrid;
                    rng = grid.GetMergedRows(rng.Row, rng.Column);

                    // have to update grid
                    var isCollapsed = grid.RangeHasCollapsedRows(rng);
                    grid.CollapseExpandRows(rng, isCollapsed);
                }
                var col = img.Tag as Column;
                if (col != null)
                {
                    // get grid and extend range as necessary
                    var grid = col.Grid as C1OlapGrid;
                    rng = grid.GetMergedCols(rng.Row, rng.Column);

                    // have to update grid
                    var isCollapsed = grid.RangeHasCollapsedCols(rng);
                    grid.CollapseExpandCols(rng, isCollapsed);
                }
            }

            #endregion

            #region ** private

            // gets the cell style for a given cell
            CellStyle GetCellStyle(C1OlapFieldStyle fs)
            {
                CellStyle cs = null;
                // Styles are cached per C1OlapFieldStyle instance, so each distinct condition
                // builds its brushes once.
                if (!_conditionalCellStyles.TryGetValue(fs, out cs))
                {
                    cs = new CellStyle();
                    if (fs.BackColor != null)
                    {
                        cs.Background = new SolidColorBrush(fs.BackColor.Value);
                    }
                    if (fs.ForeColor != null)
                    {
                        cs.Foreground = new SolidColorBrush(fs.ForeColor.Value);
                    }
                    if (fs.FontBold != null)
                    {
                        // FontWeight is set only when bold is true; false leaves the cell's
                        // existing weight.
                        if (fs.FontBold.Value)
                        {
                            cs.FontWeight = FontWeights.Bold;
                        }
                    }
                    _conditionalCellStyles[fs] = cs;
                }
                return cs;
            }

            // gets a C1OlapTally for a given column (cache to produce better performance)
            C1OlapTally GetColumnTally(DataColumn dataColumn, Dictionary<DataRow, bool> totalRows)
            {
                C1OlapTally tally = null;
                // The tally is computed once per column and reused until ClearStyleCache. Without
                // that clear it would keep the old table's min and max.
                if (!_conditionalRanges.TryGetValue(dataColumn, out tally))
                {
                    tally = new C1OlapTally();
                    foreach (DataRow row in dataColumn.Table.Rows)
                    {
                        if (!totalRows.ContainsKey(row))
                        {
                            tally.AddValue(GetDouble(row[dataColumn]), 1);
                        }
                    }
                    _conditionalRanges[dataColumn] = tally;
                }
                return tally;
            }
            //as GridPanel.GetDouble is private, so created again
            static Double GetDouble(object value)
            {
                if (value is double d)
                    return d;

                // Strings parse with the current UI culture; text that fails to parse gives 0.
                if (value is string s)
                {
                    double dVal = 0;
                    if (double.TryParse(s, System.Globalization.NumberStyles.Any,
                                        System.Globalization.CultureInfo.CurrentUICulture, out dVal))
                        return dVal;
                }
                // Any other type, including null, DBNull and boxed integers, yields 0.
                return 0;
            }
            #endregion
        }
    }
}
