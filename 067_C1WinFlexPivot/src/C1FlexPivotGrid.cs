using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using C1.Win.FlexGrid;
using C1.PivotEngine;
using C1.PivotEngine.Internal;
using C1.Win.FlexPivot.Localization;
using C1.Win.Themes.Shared;
using C1.Win.Command;
using C1.Win.FlexPivot.UI;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Represents a custom grid control for visualizing FlexPivot data.
    /// </summary>
    [System.ComponentModel.Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584", typeof(System.ComponentModel.Design.IDesigner)), DefaultProperty("DataSource"), System.Drawing.ToolboxBitmap(typeof(C1.Win.FlexPivot.C1FlexPivotGrid), "C1FlexPivotGrid.png"), C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid", "Represents a custom grid control for visualizing FlexPivot data.")]
    public partial class C1FlexPivotGrid : C1.Win.FlexGrid.C1FlexGrid
    {
        #region Fields

        private C1FlexPivotPanel _fpPanel = null;
        private bool _showDetailOnRightClick = false;                
        private bool _collapsibleSubtotals = true;
        private System.Drawing.Point _scrollPosition;
        private CellRange _selection;
        private Color _subTotalBackground = System.Drawing.Color.Empty;
        private Color _subTotalForeground = System.Drawing.Color.Empty;
        private CellStyle _styleTot;
        private CellStyle _styleColHdr;
        private CellStyle _styleColHdrTot;
        private Image _imgExpanded;
        private Image _imgCollapsed;
        private object _theme;
        private const string EMPTYCELL = " ";
        private Color _themeSubtotalBackground = System.Drawing.Color.Empty;
        private Color _themeSubtotalForeground = System.Drawing.Color.Empty;
        private Dictionary<PivotFieldStyle, CellStyle> _conditionalCellStyles = new Dictionary<PivotFieldStyle, CellStyle>();
        private Dictionary<System.Data.DataColumn, PivotTally> _conditionalRanges = new Dictionary<System.Data.DataColumn, PivotTally>();
        private string _kpiTheme;
        private Hashtable _icons;
        //context menu
        CalviNix _cCopy;
        CalviNix _cShowDetails;
        CalviNix _cFieldSettings;
        C1ContextMenu _c1ContextMenu;
        CalviNixHolder _commandHolder;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexPivotGrid"/> class.
        /// </summary>
        public C1FlexPivotGrid()
        {
            // set default to light icons
            SetKpiIcons("kpiLight");
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1FlexPivotGrid), this);
            // initialize collapse/expand images
            var ns = Styles != null ? Styles.Normal : null;
            this._imgCollapsed = Glyphs.GetIconImage(GlyphEnum.Collapsed, ns);
            this._imgExpanded = Glyphs.GetIconImage(GlyphEnum.Expanded, ns);
            // initialize subtotal styles
            CreateSubtotalStyles();
            // auto-size row headers
            Cols[0].Width = Cols.DefaultSizeDisplay;
            // set grid properties
            this.AutoResize = false;            
            this.AllowSorting = true;       // allow sorting the grid
            this.AllowDragging = C1.Win.FlexGrid.AllowDraggingEnum.None;        // disable dragging in grid
            this.AutoSearch = C1.Win.FlexGrid.AutoSearchEnum.FromCursor;       // search keys from the current row
            this.AllowEditing = false;      // disable editing
            this.AutoClipboard = true;      // enable clipboard functionality(auto copy by ctrl+c)
            this.ClipboardCopyMode = C1.Win.FlexGrid.ClipboardCopyModeEnum.DataAndHeadersNoFormatting; // clipboard copy mode
            this.AllowMerging = C1.Win.FlexGrid.AllowMergingEnum.FixedOnly; // allow merging of fixed cells
            this.DrawMode = C1.Win.FlexGrid.DrawModeEnum.OwnerDraw;  //allow using custom cell drawing

            this.InitContextMenu();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Shows the About box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Gets or sets the value that determines the structure of the grid.
        /// </summary>
        [DefaultValue(null)]
        public C1FlexPivotPanel DataSource
        {
            get
            {
                return _fpPanel;
            }
            set
            {
                // The handlers are removed from the old panel before switching, so a replaced
                // panel no longer triggers updates on this grid.
                if (_fpPanel != null)
                {
                    base.DataSource = null;
                    _fpPanel.Updating -= new EventHandler(_pivot_Updating);
                    _fpPanel.Updated -= new EventHandler(_pivot_Updated);
                }

                _fpPanel = value;

                if (_fpPanel != null)
                {
                    base.DataSource = _fpPanel.FlexPivotDefaultView;
                    _fpPanel.Updating += new EventHandler(_pivot_Updating);
                    _fpPanel.Updated += new EventHandler(_pivot_Updated);
                }
            }
        }

        /// <summary>
        /// Gets or sets the table of values shown by the grid.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DataMember
        {
            get { return base.DataMember; }
            set { base.DataMember = value; }
        }

        /// <summary>
        /// Provides a way to access detail records corresponding to an intersection cell in the Pivot (Rows/Columns).
        /// </summary>
        /// <param name="row">The row index in the grid.</param>
        /// <param name="col">The column index in the grid.</param>
        /// <returns>The collection of detail records corresponding to an intersection cell.</returns>
        public DataTable GetDetail(int row, int col)
        {
            if (_fpPanel != null)
            {
                C1PivotEngine pe = _fpPanel.PivotEngine;

                // GetDetail expects a data row and a data column. A fixed row has no DataRowView,
                // and the cast would then fail.
                DataRowView dr = (DataRowView)base.Rows[row].DataSource;
                DataColumn dc = pe.PivotTable.Columns[base.Cols[col].Name];

                DataView dv = pe.GetDetail(dr.Row, dc) as DataView;

                if (dv != null)
                {
                    return dv.Table;
                }                

                // OLAP cube - create data table from tuples.
                DataTable dt = pe.GetDataTable(false);

                foreach (object t in pe.GetDetail(dr.Row, dc))
                {
                    DataRow drNew = pe.GetDataRow(dt, t);
                    dt.Rows.Add(drNew);
                }

                return dt;
            }
            return null;
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Collapses all subtotals and grand totals in the grid column headers. Applies only when grid's CollapsibleSubtotal property is set to true.
        /// </summary>
        public void CollapseAllCols()
        {
            CollapseExpandAllCols(false);
        }

        /// <summary>
        /// Collapses all subtotals and grand totals in the grid rows. Applies only when grid's CollapsibleSubtotal property is set to true.
        /// </summary>
        public void CollapseAllRows()
        {
            CollapseExpandAllRows(false);
        }

        /// <summary>
        /// Expands all subtotals and grand totals in the grid column headers. Applies only when grid's CollapsibleSubtotal property is set to true.
        /// </summary>
        public void ExpandAllCols()
        {
            CollapseExpandAllCols(true);
        }

        /// <summary>
        /// Expands all subtotals and grand totals in the grid rows. Applies only when grid's CollapsibleSubtotal property is set to true.
        /// </summary>
        public void ExpandAllRows()
        {
            CollapseExpandAllRows(true);
        }

        #endregion Public Methods

        #region Public Grid Properties

        /// <summary>
        /// If true, then pressing right mouse click shows detail table.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid.ShowDetailOnRightClick", "Whether the grid should show detail records when users right-click a cell.")]
        [DefaultValue(false)]
        public bool ShowDetailOnRightClick
        {
            get { return _showDetailOnRightClick; }
            set
            {
                _showDetailOnRightClick = value;
            }
        }

        /// <summary>
        /// Determines whether the grid should have hierarchical, drill down subtotals or standard, all the same level subtotals. If true, then subtotal 
        /// grouping is hierarchical and allow user to expand(show details) and collapse(hide details).        
        /// </summary>        
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid.CollapsibleSubtotals", "Whether the grid should allow users to collapse and expand subtotal groups.")]
        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get
            {
                return _collapsibleSubtotals;
            }
            set
            {
                if (value != CollapsibleSubtotals)
                {
                    _collapsibleSubtotals = value;
                    UpdateGrid();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to paint the background of cells that contain totals.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "Empty")]
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid.SubtotalBackground", "Gets or sets the color used to paint the background of cells that contain totals.")]
        public Color SubtotalBackground
        {
            get
            {
                return _subTotalBackground;
            }
            set
            {
                if (_subTotalBackground != value)
                {
                    _subTotalBackground = value;
                    UpdateSubtotalBackground();
                    UpdateGrid();
                }
            }
        }

        void UpdateSubtotalBackground()
        {
            if (_styleTot != null)
            {
                if (_subTotalBackground != Color.Empty)
                {
                    _styleTot.BackColor = _subTotalBackground;
                }
                else
                {
                    // An empty colour means use the default, ControlLight for the background and
                    // WindowText for the text.
                    _styleTot.BackColor = SystemColors.ControlLight;
                }
            }
        }
        ///<summary>
        /// Gets or sets the color used to paint the foreground of cells that contain totals.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "Empty")]
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid.SubtotalForeground", "Gets or sets the color used to paint the foreground of cells that contain totals.")]
        public Color SubtotalForeground
        {
            get
            {
                return _subTotalForeground;
            }
            set
            {
                _subTotalForeground = value;
                UpdateSubtotalForeground();
                UpdateGrid();
            }
        }

        void UpdateSubtotalForeground()
        {
            if (_styleTot != null)
            {
                if (_subTotalForeground != Color.Empty)
                {
                    _styleTot.ForeColor = _subTotalForeground;
                }
                else
                {
                    _styleTot.ForeColor = SystemColors.WindowText;
                }
            }
        }

        ///<summary>
        /// Fires on Show Details... click in context menu.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("ShowDetails", "Fires on Show Details... click in context menu.")]
        public event RowColEventHandler ShowDetails;

        /// <summary>
        /// Raises the ShowDetails event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnShowDetails(C1.Win.FlexGrid.RowColEventArgs e)
        {
            if (ShowDetails != null)
            {
                ShowDetails(this, e);
            }
        }
        #endregion Public Grid Properties

        #region Theming
        /// <summary>
        /// Changes visual appearance of controls.
        /// </summary>
        /// <param name="newTheme">C1ThemeController that constructs the visual appearance of controls.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ThemeChanged(object newTheme)
        {
            base.ThemeChanged(newTheme);
            _c1ContextMenu.ThemeChanged(newTheme);
            _theme = newTheme;            
            if (newTheme != null)
            {
                C1.Win.Themes.Shared.C1ThemeProxy proxy = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme);
                C1.Win.Themes.Shared.ThemeSolidBrush tsb = proxy.GetBrush("C1FlexGrid\\Styles\\Subtotal1\\Background", null) as C1.Win.Themes.Shared.ThemeSolidBrush;
                Color thBack = (tsb == null) ? Color.Empty : tsb.Color;
                // A theme colour replaces the subtotal colour only while the user has not changed
                // it from the last theme colour, so an explicit setting survives a theme change.
                if (_themeSubtotalBackground == SubtotalBackground)
                {
                    SubtotalBackground = thBack;
                }
                _themeSubtotalBackground = thBack;

                Color thFore = proxy.GetColor("C1FlexGrid\\Styles\\Subtotal1\\ForeColor", System.Drawing.Color.Empty);
                if (_themeSubtotalForeground == SubtotalForeground)
                {
                    SubtotalForeground = thFore;
                }
                _themeSubtotalForeground = thFore;
            }
            else
            {
                if (_themeSubtotalBackground == SubtotalBackground)
                {
                    SubtotalBackground = Color.Empty;
                }
                if (_themeSubtotalForeground == SubtotalForeground)
                {
                    SubtotalForeground = Color.Empty;
                }
                _themeSubtotalBackground = Color.Empty;
                _themeSubtotalForeground = Color.Empty;
            }

            // update collapse/expand images
            var ns = Styles != null ? Styles.Normal : null;
            this._imgCollapsed = Glyphs.GetIconImage(GlyphEnum.Collapsed, ns);
            this._imgExpanded = Glyphs.GetIconImage(GlyphEnum.Expanded, ns);

            //theme kpi icons
            SetKpiIcons(isDarkColor(this.BackColor) ? "kpiDark" : "kpiLight");
        }
        #endregion Theming

        #region Overrides
        /// <summary>
        /// Override Dispose() to handle the DataSourceChanged event of the grid.
        /// </summary>
        /// <param name="disposing">Value indicating whether data source was changed.</param>
        protected override void Dispose(bool disposing)
        {
            if (this._fpPanel != null)
            {
                this._fpPanel.Updating -= new EventHandler(_pivot_Updating);
                this._fpPanel.Updated -= new EventHandler(_pivot_Updated);
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Allows to handle drawing of the specific cell, i.e. values in the conditionally formatted grid.
        /// </summary>
        /// <param name="e">Contains the information for owner-drawn cell(row, col, style).</param>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            base.OnOwnerDrawCell(e);

            // Header cells, grids with no panel, and rows with no data (drv == null) keep the base
            // drawing.
            if (e.Row < Rows.Fixed || e.Col < Cols.Fixed || _fpPanel == null)
            {
                return;
            }

            DataRowView drv = base.Rows[e.Row].DataSource as DataRowView;
            if (drv == null)
            {
                return;
            }

            C1PivotEngine pe = _fpPanel.PivotEngine;
            // Data columns are offset by the fixed row-header columns. For example, grid column 3
            // with Cols.Fixed 2 is pivot column 1.
            DataColumn dc = pe.PivotTable.Columns[e.Col - Cols.Fixed];            
            PivotField valueField = pe.GetPivotKey(dc)?.ValueField;

            // Checking if column is KPI column.
            if (valueField is KpiField)
            {
                KpiField kpi = valueField as KpiField;
                double actualValue = GetDouble(this.GetData(e.Row, e.Col));
                e.Text = EMPTYCELL;

                Image[] kpiImages = (Image[])_icons[kpi.KpiGraphics];
                e.Image = kpiImages != null ? (actualValue < 0 ? kpiImages[0] : ((actualValue == 0 ? kpiImages[1] : kpiImages[2]))) : null;

                // The base method runs a second time so the changed Text and Image are drawn.
                // Returning stops the conditional styles below from changing a KPI cell.
                base.OnOwnerDrawCell(e);
                return;
            }          

            // try to get actual row and column keys to access aggregates
            PivotKey pkRow = pe.GetPivotKey(drv.Row);
            // A key shorter than the list of row fields belongs to a subtotal or total row, and
            // those are not conditionally formatted. The same check is made for columns below.
            if (pkRow == null || pkRow.Values.Length < pe.RowFields.Count)
            {
                return;
            }

            PivotKey pkCol = pe.GetPivotKey(dc);
            if (pkCol == null || pkCol.Values.Length < pe.ColumnFields.Count)
            {
                return;
            }

            // do not process totals
            if (valueField == null ||
                (valueField.StyleHigh.IsEmpty && valueField.StyleLow.IsEmpty && valueField.Style.IsEmpty))
            {
                return;
            }

            // get row/column max/min
            double maxCol = 0, minCol = 0;
            // The column min and max are only needed for percent-of-difference conditions. Working
            // them out scans the whole column, so the result is cached by GetColumnTally.
            if (valueField.StyleHigh.ConditionType == ConditionType.PercentOfDifference ||
                valueField.StyleLow.ConditionType == ConditionType.PercentOfDifference)
            {
                PivotTally tallyCol = GetColumnTally(dc);
                maxCol = tallyCol.GetAggregate(C1.PivotEngine.Subtotal.MaxValue);
                minCol = tallyCol.GetAggregate(C1.PivotEngine.Subtotal.MinValue);
            }

            double val = GetDouble(this[e.Row, e.Col]);

            // check if high conditional style applies
            if (valueField.StyleHigh.AppliesTo(val, maxCol, minCol))
            {
                e.Style = GetCellStyle(valueField.StyleHigh);
            }

            // check if low conditional style applies
            else if (valueField.StyleLow.AppliesTo(val, maxCol, minCol))
            {
                e.Style = GetCellStyle(valueField.StyleLow);
            }

            // check if regular conditional style applies
            else if (!valueField.Style.IsEmpty)
            {
                e.Style = GetCellStyle(valueField.Style);
            }
        }
        /// <summary>
        /// Signals that initialization is complete and creates the subtotal styles.
        /// </summary>
        public override void EndInit()
        {
            // call base
            base.EndInit();

            // create subtotal styles (must be after base to get grid's font)
            CreateSubtotalStyles();
        }
        #endregion Overrides

        #region Hidden Grid properties

        // restrict allowing sorting
        /// <summary>
        /// Gets or sets a value that indicates whether the user can sort a column by clicking a column header.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotGrid.AllowSorting", "Gets or sets whether the grid can be sorted by clicking the column headers.")]
        [DefaultValue(true)]
        public bool AllowSorting
        {
            get { return (C1.Win.FlexGrid.AllowSortingEnum)base.AllowSorting != FlexGrid.AllowSortingEnum.None; }
            set { base.AllowSorting = value ? C1.Win.FlexGrid.AllowSortingEnum.MultipleColumns : C1.Win.FlexGrid.AllowSortingEnum.None; }
        }

        // restrict allow autoresizing
        /// <summary>
        /// Gets or sets a value indicating whether or not the <see cref="C1FlexGrid"/> should adjust all 
        /// the column widths when there is a size change.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        public bool AutoResize
        {
            get { return base.AutoResize; }
            set { base.AutoResize = value; }
        }

        // restrict merging of fixed cells
        /// <summary>
        /// Gets or sets a value indicating whether merging of fixed cells is allowed.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(C1.Win.FlexGrid.AllowMergingEnum.Custom)]
        public C1.Win.FlexGrid.AllowMergingEnum AllowMergingFixed
        {
            get { return base.AllowMergingFixed; }
            set { base.AllowMergingFixed = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the users can drag rows and/or columns with the mouse.
        /// </summary>
        [DefaultValue(C1.Win.FlexGrid.AllowDraggingEnum.None)]
        [Browsable(false)]
        public new C1.Win.FlexGrid.AllowDraggingEnum AllowDragging
        {
            get { return base.AllowDragging; }
            set { base.AllowDragging = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether typing text will move the selection to the next cell.
        /// </summary>
        [DefaultValue(C1.Win.FlexGrid.AutoSearchEnum.FromCursor)]
        [Browsable(false)]
        public new C1.Win.FlexGrid.AutoSearchEnum AutoSearch
        {
            get { return base.AutoSearch; }
            set { base.AutoSearch = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the contents of the cells can be edited.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        public new bool AllowEditing
        {
            get { return base.AllowEditing; }
            set { base.AllowEditing = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines how editing starts.
        /// </summary>
        [Browsable(false)]
        public new C1.Win.FlexGrid.EditFlags EditOptions
        {
            get { return base.EditOptions; }
            set { base.EditOptions = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can copy range contents to the clipboard with Ctrl+C.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public new bool AutoClipboard
        {
            get { return base.AutoClipboard; }
            set { base.AutoClipboard = value; }
        }

        /// <summary>
        /// Gets or sets whether the grid copies formatted or raw text to the clipboard.
        /// </summary>
        [DefaultValue(C1.Win.FlexGrid.ClipboardCopyModeEnum.DataAndHeadersNoFormatting)]
        [Browsable(false)]
        public new C1.Win.FlexGrid.ClipboardCopyModeEnum ClipboardCopyMode
        {
            get { return base.ClipboardCopyMode; }
            set { base.ClipboardCopyMode = value; }
        }

        //AllowAddNew.
        /// <summary>
        /// Gets or sets a value indicating whether grid user can add new rows.
        /// </summary>
        [Browsable(false)]
        public new bool AllowAddNew
        {
            get { return base.AllowAddNew; }
            set { base.AllowAddNew = value; }
        }

        //AllowDelete.
        /// <summary>
        /// Gets or sets a value indicating whether grid user can delete rows.
        /// </summary>
        [Browsable(false)]
        public new bool AllowDelete
        {
            get { return base.AllowDelete; }
            set { base.AllowDelete = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the user can move fixed rows/columns outside the fixed area.
        /// </summary>
        [Browsable(false)]
        public new C1.Win.FlexGrid.AllowFreezingEnum AllowFreezing
        {
            get { return base.AllowFreezing; }
            set { base.AllowFreezing = value; }
        }
        #endregion Hidden Grid properties


        #region Implementation

        private void _pivot_Updating(object sender, EventArgs e)
        {
            // Remember the scroll position and selection before the pivot engine rebuilds its
            // table, so _pivot_Updated can restore them. BeginUpdate here is paired with the
            // EndUpdate in _pivot_Updated, so painting stays suspended for the whole rebuild.
            this._scrollPosition = base.ScrollPosition;
            this._selection = this.Selection;
            this.BeginUpdate();
            // Fixed-cell merging stays off while the table is rebuilt and goes back to Custom in
            // _pivot_Updated. SetupHeaders and UpdateHeaders write a caption into every fixed
            // cell, and they need to see each cell on its own before MergeHeaders groups them.
            this.AllowMergingFixed = C1.Win.FlexGrid.AllowMergingEnum.None; // it is needed for populating fixed cells
            // clear conditional caches
            this._conditionalCellStyles.Clear();
            this._conditionalRanges.Clear();
        }

        private void _pivot_Updated(object sender, EventArgs e)
        {
            // UpdateGrid has to run before merging goes back to Custom: MergeHeaders builds the
            // custom merged ranges from captions that UpdateGrid has just written.
            this.UpdateGrid();
            this.AllowMergingFixed = C1.Win.FlexGrid.AllowMergingEnum.Custom;
            base.ScrollPosition = this._scrollPosition;
            // The saved selection may point past the new table, so it is only restored when it is
            // still valid.
            if (this._selection.IsValid)
            {
                this.Select(this._selection, false);
            }
            // This closes the BeginUpdate opened in _pivot_Updating.
            this.EndUpdate();
        }

        /// <summary>
        /// Raises the DataRefresh event.
        /// </summary>
        /// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
        protected override void OnDataRefresh(ListChangedEventArgs e)
        {
            base.OnDataRefresh(e);

            // add support for grouping by limiting number of headers and subtotals
            if (this.Redraw && e.ListChangedType == ListChangedType.Reset)
            {
                this.UpdateGrid();
            }
        }

        /// <summary>
        /// Handles the BeforeSort event to handle special cases.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnBeforeSort(SortColEventArgs e)
        {
            // Each click moves the column through ascending, then descending, then unsorted, then
            // ascending again.
            switch (base.Cols[e.Col].Sort)
            {
                case SortFlags.Ascending:
                    e.Order = SortFlags.Descending;
                    break;
                case SortFlags.Descending:
                    e.Order = SortFlags.None;
                    break;
                default:
                    e.Order = SortFlags.Ascending;
                    break;
            }
            // call base
            base.OnBeforeSort(e);
        }

        /// <summary>
        /// Updates grid after sorting.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnAfterSort(SortColEventArgs e)
        {
            // update grid
            this.UpdateGrid();
            // call base 
            base.OnAfterSort(e);
        }

        /// <summary>
        /// Updates widths after a column has been resized.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnAfterResizeColumn(RowColEventArgs e)
        {
            // check that we're linked to pivot
            if (_fpPanel == null)
            {
                return; 
            }

            // get new width
            int scrollWidth = base.Cols[e.Col].Width;

            // get PivotEngine and PivotTable
            C1PivotEngine pe = _fpPanel.PivotEngine;
            DataTable pt = pe.PivotTable;

            // check row headers first
            if (e.Col < this.Cols.Fixed)
            {
                // row header column width
                if (pe.RowFields.Count > e.Col)
                {
                    pe.RowFields[e.Col].Width = scrollWidth;
                }
            }
            // check column headers next
            else
            {
                // data area column width
                DataColumn dc = pt.Columns[e.Col - Cols.Fixed];
                PivotKey pk = pe.GetPivotKey(dc);

                if (pk != null)
                {
                    PivotField vf = pk.ValueField;
                    if (vf == null)
                    {
                        // Columns with no value field have no width to share.
                        return; // not needed
                    }
                    vf.Width = scrollWidth;

                    // update all columns that correspond to same value field
                    this.BeginUpdate();
                    for (int col = Cols.Fixed; col < Cols.Count; col++)
                    {
                        dc = pt.Columns[col - Cols.Fixed];
                        pk = pe.GetPivotKey(dc);
                        // A column whose key has no value field would throw here, since ValueField
                        // is dereferenced without a null check.
                        if (pk != null && pk.ValueField.Equals(vf))
                        {
                            base.Cols[col].Width = scrollWidth;
                        }
                    }

                    //need to update the row's height after resizing
                    AutoSizeRows(
                        0, 0,
                        Rows.Fixed - 1,
                        Cols.Count - 1);

                    this.EndUpdate();
                }
            }
            // call base
            base.OnAfterResizeColumn(e);
        }
        /// <summary>
        /// Raises the mouse down event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool handled = false;
            if (this._fpPanel != null)
            {
                // When ShowDetailOnRightClick is set, a right-click opens the detail form directly
                // and the context menu never appears. A right-click outside a data cell falls
                // through to the base handler.
                if (ShowDetailOnRightClick && e.Button == MouseButtons.Right)
                {
                    HitTestInfo hti = base.HitTest();
                    if (CanShowDetail(hti))
                    {
                        this.Select(hti.Row, hti.Column);
                        this.ShowDetailsForm(hti.Row, hti.Column);
                        handled = true;
                    }
                }
                else if (e.Button == MouseButtons.Right && e.Clicks == 1 && this.ContextMenuStrip == null)
                {
                    // show context menu
                    this.ShowContextMenu(e.Location);
                    handled = true;
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // check we've clicked in collapse/expand image
                    HitTestInfo hti = base.HitTest();
                    if (hti.Type == HitTestTypeEnum.RowHeader || hti.Type == HitTestTypeEnum.ColumnHeader)
                    {
                        Image img = base.GetCellImage(hti.Row, hti.Column);
                        if (img != null)
                        {
                            // get cell rectangle
                            Rectangle rc = GetCellRectDisplay(hti.Row, hti.Column, true, true);
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rc.X = rc.Right - img.Width;
                            }
                            rc.Width = img.Width;
                            rc.Inflate(0, -(rc.Height - img.Height) / 2);

                            // check if mouse was over image
                            if (rc.Contains(hti.Point))
                            {
                                // update collapsed/expanded state
                                this.BeginUpdate();
                                CellRange rg = base.GetMergedRange(hti.Row, hti.Column);
                                // The glyph shown tells the current state: the collapsed image
                                // means the next click expands.
                                bool expand = img == _imgCollapsed;
                                if (hti.Type == HitTestTypeEnum.RowHeader)
                                {
                                    this.CollapseExpandRows(rg, expand);
                                }
                                else
                                {
                                    this.CollapseExpandCols(rg, expand);
                                }

                                this.EndUpdate();
                                // Selecting after EndUpdate lets the grid draw the new layout
                                // before it scrolls to the clicked header.
                                base.Select(hti.Row, hti.Column);
                                handled = true;
                            }
                        }

                        // select multiple row/col headers upon click
                        if (!handled)
                        {
                            CellRange range = base.GetMergedRange(hti.Row, hti.Column);
                            if (range.IsValid && !range.IsSingleCell && Select(hti))
                            {
                                handled = true;
                            }
                        }
                    }
                }
            }

            if (!handled)
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Handles the font changed event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            // call base (will apply new CellStyle.Font to all cells)
            base.OnFontChanged(e);

            // update styles applied to total rows and cols
            if (_styleTot != null)
            {
                // The bold total fonts are built from the grid font, so they have to be rebuilt
                // after it changes. The header captions are then rewritten.
                _styleTot.Font = new Font(this.Font, FontStyle.Bold);
                _styleColHdrTot.Font = new Font(this.Font, FontStyle.Bold);
                if (_fpPanel != null)
                {
                    UpdateHeaders();
                }
            }

            //update contextMenu font
            _c1ContextMenu.Font = this.Font;
        }

        #region Subtotals

        /// <summary>
        /// Anything that is not a boxed double, including null and DBNull, counts as 0. That
        /// affects both the KPI icon choice and the min and max ranges.
        /// </summary>
        static double GetDouble(object value)
        {
            return (value is double) ? (double)value : 0;
        }
        private void CreateSubtotalStyles()
        {
            // These styles are created both in the constructor and again in EndInit. EndInit picks
            // up the grid's font after designer initialisation.
            this._styleTot = base.Styles.Add("Totals"); // style for subtotal settings
            this._styleTot.Font = new Font(this.Font, FontStyle.Bold);
            this._styleTot.BackColor = SystemColors.ControlLight;

            this._styleColHdr = base.Styles.Add("ColumnHeaders"); // style for column header settings
            this._styleColHdr.TextAlign = C1.Win.FlexGrid.TextAlignEnum.CenterCenter;
            this._styleColHdr.WordWrap = true;

            this._styleColHdrTot = base.Styles.Add("ColumnHeaderTotals", this._styleColHdr); // style for total column header settings based on ColumnHeaders
            this._styleColHdrTot.Font = new Font(this.Font, FontStyle.Bold);

            // apply color settings for subtotals
            UpdateSubtotalBackground();
            UpdateSubtotalForeground();
        }

        private void UpdateGrid()
        {
            // check panel and grid properly initialized
            if (_fpPanel == null || base.DataSource == null)
            {
                return;
            }

            // update grid
            BeginUpdate();
            try
            {
                SetupHeaders();
                UpdateHeaders();
                MergeHeaders();
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Fixed rows are one per column field, plus one for value-field captions when there are
        /// two or more value fields. Fixed columns are one per row field. Each is at least 1, so
        /// the corner cell always exists.
        /// </summary>
        private void SetupHeaders()
        {
            C1PivotEngine pe = _fpPanel.PivotEngine;

            // define dimensions of fixed area in the grid (column headers and row headers areas)
            int ch = pe.ColumnFields.Count; //column headers
            if (pe.ValueFields.Count > 1)   //value fields is placed above data fields when there is more than 1 value field
            {
                ch++;
            }
            Rows.Fixed = Math.Max(1, ch);  //leave at least one for empty cells
            Cols.Fixed = Math.Max(1, pe.RowFields.Count); // row headers            

            // fill in fixed area with empty strings to avoid "0"s
            for (int row = 0; row < Rows.Fixed; row++)
            {
                for (int col = 0; col < Cols.Fixed; col++)
                {
                    SetData(row, col, EMPTYCELL);
                }
            }

            // leave an empty cell in the upper corner (when connected to OLAP cube only) 
            if (pe.isCubeConnected && pe.IsCubeViewDefined)
            {
                Rows[0].Visible = true;
                Cols[0].Visible = true;
                
                // hide corner cell if there's no row or column fields defined
                if (pe.ColumnFields.Count == 0 && pe.ValueFields.Count == 0)
                {
                    Rows[0].Visible = false;
                    // and hide first fake column if not defined
                    if (Cols.Count > pe.RowFields.Count)
                    {
                        Cols[pe.RowFields.Count].Visible = false;
                    }
                }
                else if (pe.RowFields.Count == 0 && pe.ValueFields.Count == 0)
                {
                    Cols[0].Visible = false;
                    if (Rows.Count > pe.ColumnFields.Count)
                    {
                        Rows[pe.ColumnFields.Count].Visible = false;
                    }
                }
                else
                {
                    if (pe.RowFields.Count == 0 && pe.ColumnFields.Count == 0)
                    {
                        Cols[0].Visible = false;
                    }
                    else if (pe.RowFields.Count == 0)
                    {
                        Cols[0].Visible = false;
                    }
                }
            }
        }

        private void UpdateHeaders()
        {
            C1PivotEngine pe = _fpPanel.PivotEngine;

            DataTable pt = pe.PivotTable; // pivot table
            Dictionary<DataRow, bool> trows = pe.GetTotalRows(); // total rows
            Dictionary<DataColumn, bool> tcols = pe.GetTotalColumns(); // total columns

            // set column widths and formats
            for (int ci = 0; ci < pe.RowFields.Count; ci++)
            {
                // A negative width on a row field means no width has been set, and the grid
                // default is used.
                int width = (pe.RowFields[ci].Width < 0) ? Cols.DefaultSizeDisplay : pe.RowFields[ci].Width;
                this.Cols[ci].Width = width;
            }
            for (int c = 0; c < Cols.Count; c++)
            {
                Column col = base.Cols[c];
                // Fixed columns and unbound columns have no matching pivot column and are skipped.
                DataColumn dc = pt.Columns[col.Name];
                if (dc != null)
                {
                    // check totals column
                    bool tot = tcols.ContainsKey(dc);
                    PivotKey pk = pe.GetPivotKey(dc);
                    if (pk != null)
                    {
                        PivotField vf = pe.GetPivotKey(dc).ValueField;
                        // set widths and formats only when not in OLAP mode
                        if (pe.isCubeConnected == false)
                        {
                            col.Width = vf.Width;
                            col.Format = vf.Format;
                        }
                        // set header style(fixed new)
                        if (tot)
                        {
                            col.StyleFixedNew.MergeWith(this._styleColHdrTot);
                            col.Style.MergeWith(this._styleColHdrTot);
                        }
                        else
                        {
                            col.StyleFixedNew.MergeWith(this._styleColHdr);
                        }
                        // copy column names to fixed row(s)
                        for (int ri = 0; ri < Rows.Fixed; ri++)
                        {
                            this[ri, c] = this.GetKeyCaption(pk, ri);
                        }
                    }
                }
            }

            // set new style for row(normal and fixed) total and subtotal
            for (int r = 0; r < pt.Rows.Count; r++)
            {
                // Data rows begin after the fixed rows, so pivot row r is grid row r + Rows.Fixed.
                Row row = base.Rows[r + Rows.Fixed];
                DataRowView drv = row.DataSource as DataRowView;

                // apply style to subtotal rows
                if (trows.ContainsKey(drv.Row))
                {
                    row.StyleFixedNew.MergeWith(this._styleTot);
                    row.StyleNew.MergeWith(this._styleTot);
                }

                // refresh fixed row captions
                PivotKey pk = pe.GetPivotKey(drv.Row);
                for (int c = 0; c < Cols.Fixed; c++)
                {
                    row[c] = this.GetKeyCaption(pk, c);
                }
            }

            // update row headers caption
            if (Rows.Fixed > 0)
            {
                // The last fixed row, just above the data, labels the row-header columns with the
                // row field names.
                Row headerRow = base.Rows[Rows.Fixed - 1];
                for (int c = 0; c < pe.RowFields.Count; c++)
                {
                    headerRow[c] = pe.RowFields[c].GetCaption();
                }
            }
        }

        private PivotTally GetColumnTally(DataColumn dataColumn)
        {
            Dictionary<DataRow, bool> rows = _fpPanel.PivotEngine.GetTotalRows();

            PivotTally tally = null;
            if (!this._conditionalRanges.TryGetValue(dataColumn, out tally))
            {
                tally = new PivotTally();
                // The range leaves out total rows, so that subtotals do not widen min and max.
                // Cells that are not numeric count as 0.
                foreach (DataRow row in dataColumn.Table.Rows)
                {
                    if (!rows.ContainsKey(row))
                    {
                        tally.AddValue(GetDouble(row[dataColumn]), 1);
                    }
                }
                this._conditionalRanges[dataColumn] = tally;
            }

            return tally;
        }

        private CellStyle GetCellStyle(PivotFieldStyle fs)
        {
            CellStyle style = null;
            if (!this._conditionalCellStyles.TryGetValue(fs, out style))
            {
                // Each style gets an unnamed entry in the grid's style collection, and it is
                // reused through the cache until the next pivot update clears the cache.
                style = Styles.Add(string.Empty);
                ApplyFieldStyle(style, fs);
                this._conditionalCellStyles[fs] = style;
            }
            return style;
        }

        private void ApplyFieldStyle(CellStyle cs, PivotFieldStyle fs)
        {
            if (fs.BackColor.HasValue)
            {
                cs.BackColor = fs.BackColor.Value;
            }
            if (fs.ForeColor.HasValue)
            {
                cs.ForeColor = fs.ForeColor.Value;
            }
            if (fs.FontBold.HasValue)
            {
                if (fs.FontBold.Value)
                {
                    // Only true adds bold. A FontBold of false leaves the font as it was.
                    cs.Font = new Font(this.Font, this.Font.Style | FontStyle.Bold);
                }
            }
        }

        /// <summary>
        /// index is the header level. Levels the key has values for show that value. The level
        /// right after the last field shows the value field's caption. Any deeper level shows
        /// "Subtotal" when the key has values, or "Total" for the grand total.
        /// </summary>
        private string GetKeyCaption(PivotKey key, int index)
        {
            if (index < key.Values.Length)
            {
                return key.GetFormattedValue(index);
            }
            if (index == key.Fields.Count && key.ValueField != null)
            {
                return key.ValueField.GetCaption();
            }
            // Any value is treated as text, and equal captions decide the merges.
            return (key.Values.Length > 0) ? Strings.Subtotal : Strings.Total;
        }

        private void MergeHeaders()
        {
            C1PivotEngine pe = _fpPanel.PivotEngine;

            Dictionary<DataRow, bool> trows = pe.GetTotalRows(); // total rows
            Dictionary<DataColumn, bool> tcols = pe.GetTotalColumns(); // total columns

            // clear merged ranges
            base.MergedRanges.Clear();

            // merge fixed columns
            // for each row
            for (int r = Rows.Fixed; r < Rows.Count; r++)
            {
                // Each group of row headers in a column may only extend as far as the group in the
                // column to its left. maxRow starts at the last grid row and shrinks as each
                // column is processed.
                int maxRow = Rows.Count - 1;    // define merge range max row boundary
                DataRowView drv = base.Rows[r].DataSource as DataRowView;
                // A total row merges sideways across the row-header columns, because its caption
                // repeats there. Any other row merges downward over equal captions, which forms
                // the group.
                bool trow = drv != null ? trows.ContainsKey(drv.Row) : false;
                int br = r;
                for (int c = 0; c < Cols.Fixed - 1; c++)
                {
                    // extend vertical(new rank) or horizontal(collapse) merge range
                    CellRange rg = trow ?
                        GetHorizontalRange(br, c, Cols.Count - 1) :
                        GetVerticalRange(br, c, maxRow);

                    // allow collapse/expand subtotal ranges
                    if (!rg.IsSingleCell)
                    {
                        // do not expand single cells (with image)
                        rg.Image = null;

                        // add images to collapse/expand subtotal ranges if defined (only when grand total rows/columns are visible)
                        if (CollapsibleSubtotals && pe.ShowTotalsRows == ShowTotals.GrandTotalsAndSubTotals && rg.r1 != rg.r2)
                        {
                            rg.Image = RangeHasCollapsedRows(rg) ? _imgCollapsed : _imgExpanded;
                        }
                        base.MergedRanges.Add(rg);
                    }

                    // maximum merge range row boundary(ends with dataitem)
                    maxRow = Math.Min(maxRow, rg.r2);
                    // The outer loop variable is moved forward here, so the next pass begins after
                    // the rows this group has used. At the end the loop's r++ moves on to the next
                    // group.
                    r = maxRow;
                }
            }

            // Pivots has to display n-1 subtotal rows except when number of rows and number of grouping fields > 1,
            // it has to display n as the last cell should be clickable to expand subtotals/details
            int mvr = Rows.Fixed - 1;
            if (pe.ValueFields.Count > 1)
            {
                mvr--;
            }

            // merge fixed rows
            for (int r = 0; r < Rows.Fixed; r++)
            {
                for (int c = Cols.Fixed; c < Cols.Count; c++)
                {
                    // try to extend previously merged data column below current row and above next data row boundary
                    if (pe.PivotTable.Columns.Count == 0)
                    {
                        break; // no data found
                    }

                    DataColumn dc = pe.PivotTable.Columns[c - Cols.Fixed];
                    bool tcol = tcols.ContainsKey(dc);
                    // The range merged in the row above sets the right-hand limit for this row.
                    // That keeps the column headers nested the same way the row headers are.
                    int mergedRange = r > 0 ? base.MergedRanges.IndexOf(r - 1, c) : -1;
                    CellRange rgUp = mergedRange < 0 ? new CellRange() : base.MergedRanges[mergedRange];
                    int maxCol = rgUp.IsValid ? rgUp.c2 : Cols.Count - 1;

                    // try merge horizontally(start new rank) for data columns or merge vertically(collapse) for totals columns
                    CellRange rg = tcol ?
                        GetVerticalRange(r, c, Rows.Count - 1) :
                        GetHorizontalRange(r, c, rgUp.IsValid || r == 0 ? maxCol : c); // no up range limit for cells in first fixed row
                    
                    // fix for single value and totals
                    if (rg.IsSingleCell && tcol && pe.ValueFields.Count > 1)    
                    {
                        rg = GetHorizontalRange(r, c, Cols.Count - 1);
                    }

                    // allow collapse/expand subtotal ranges
                    if (!rg.IsSingleCell)
                    {
                        // do not expand single cells (with image)
                        rg.Image = null;

                        // add image to collapse/expand subtotal ranges if defined (only when grand total rows/columns are visible)
                        if (CollapsibleSubtotals && pe.ShowTotalsColumns == ShowTotals.GrandTotalsAndSubTotals && rg.c1 != rg.c2 && r < mvr)
                        {
                            rg.Image = RangeHasCollapsedCols(rg) ? _imgCollapsed : _imgExpanded;
                        }

                        // add merged range
                        base.MergedRanges.Add(rg);
                        // Skip the columns that this range has absorbed. The loop's c++ then moves
                        // to the first column after it.
                        c = rg.c2;
                    }

                }
            }
        }
        #endregion

        #region helpers
        private bool RangeHasCollapsedRows(CellRange rg)
        {
            for (int r = rg.r1; r <= rg.r2; r++)
            {
                if (!Rows[r].Visible)
                {
                    return true;
                }
            }
            return false;
        }
        private bool RangeHasCollapsedCols(CellRange rg)
        {
            for (int c = rg.c1; c <= rg.c2; c++)
            {
                if (!Cols[c].Visible)
                {
                    return true;
                }
            }
            return false;
        }
        private CellRange GetVerticalRange(int r, int c, int maxRow)
        {
            CellRange rg = GetCellRange(r, c);  // get range starting with current row
            object value = this[r, c];          // value to compare
            for (int r1 = r + 1; r1 <= maxRow; r1++)  // allow searching for only fixed or whole grid (using rows count)
            {
                // Object.Equals compares boxed values by content, so equal numbers or strings
                // merge even when they are separate objects.
                if (!Object.Equals(value, this[r1, c]))
                {
                    break;
                }
                rg.r2 = r1; // extend range
            }
            return rg;
        }
        private CellRange GetHorizontalRange(int r, int c, int maxCol)
        {
            CellRange rg = GetCellRange(r, c);  // get range starting with current column
            object value = this[r, c];          // value to compare
            for (int c1 = c + 1; c1 <= maxCol; c1++)
            {
                if (!Object.Equals(value, this[r, c1]))
                {
                    break;
                }
                rg.c2 = c1; // extend range
            }
            return rg;
        }
        #endregion

        #region collapsing/expanding subtotal headers
        private void CollapseExpandAllCols(bool expand)
        {
            if (CollapsibleSubtotals && _fpPanel != null)
            {
                var pt = _fpPanel.PivotEngine;
                if (pt.ColumnFields.Count > 1 && pt.ShowTotalsColumns == ShowTotals.GrandTotalsAndSubTotals)
                {
                    this.BeginUpdate();

                    // Only the outer column fields get glyphs. The innermost level has no
                    // children, so it is left out.
                    for (int rf = 0; rf < pt.ColumnFields.Count - 1; rf++)
                    {
                        // iterate each merge cell range in row field and collapse expand all cells
                        for (var rg = base.GetMergedRange(rf, Cols.Fixed); rg.IsValid; rg = base.GetMergedRange(rg.r1, rg.RightCol + 1))
                        {
                            this.CollapseExpandColsInternal(rg, expand);
                        }
                    }

                    this.EndUpdate();
                }
            }
        }
        private void CollapseExpandAllRows(bool expand)
        {
            if (CollapsibleSubtotals && _fpPanel != null)
            {
                var pt = _fpPanel.PivotEngine;
                if (pt.RowFields.Count > 1 && pt.ShowTotalsRows == ShowTotals.GrandTotalsAndSubTotals)
                {
                    this.BeginUpdate();

                    // The innermost row field is left out because it has nothing below it to
                    // collapse.
                    for (int rf = 0; rf < pt.RowFields.Count - 1; rf++)
                    {
                        // iterate each merge cell range in row field and collapse expand all cells
                        for (var rg = base.GetMergedRange(Rows.Fixed, rf); rg.IsValid; rg = base.GetMergedRange(rg.BottomRow + 1, rg.c1))
                        {
                            this.CollapseExpandRowsInternal(rg, expand);
                        }
                    }

                    this.EndUpdate();
                }
            }
        }

        private void CollapseExpandRows(CellRange range, bool expand)
        {
            // Holding Ctrl applies the same collapse or expand to every sibling range in the
            // clicked column, starting from the first data row.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                range = base.GetMergedRange(Rows.Fixed, range.c1);
                for (; range.IsValid; range = base.GetMergedRange(range.BottomRow + 1, range.c1))
                {
                    this.CollapseExpandRowsInternal(range, expand);
                }
            }
            else
            {
                this.CollapseExpandRowsInternal(range, expand);
            }
        }
        private void CollapseExpandRowsInternal(CellRange range, bool expand)
        {
            // A collapse hides every row of the range except the bottom one, which holds the
            // subtotal, so a range of one row has nothing to hide. For example, for rows 4..7,
            // rows 4, 5 and 6 are hidden and row 7 stays visible.
            if (range.TopRow < range.BottomRow)
            {
                // The merged range is a copy of a CellRange struct. The Image set here changes the
                // glyph stored in the grid's range only if the range object is shared with
                // MergedRanges. The glyph that was read earlier decides what happens on the next
                // click.
                var img = expand ? this._imgExpanded : this._imgCollapsed;
                range.Image = img;
                for (int r = range.TopRow; r < range.BottomRow; r++)
                {
                    this.Rows[r].Visible = expand;
                }

                // check child ranges
                if (expand && range.LeftCol < Cols.Fixed - 1)
                {
                    int br = range.BottomRow;
                    int col = range.LeftCol + 1;
                    for (int row = range.TopRow; row <= br; row++)
                    {
                        img = base.GetCellImage(row, col);
                        if (img != null)
                        {
                            range = base.GetMergedRange(row, col);
                            this.CollapseExpandRowsInternal(range, img == this._imgExpanded);
                            // Skip to the end of the child range. The loop's row++ then moves to
                            // the next sibling range.
                            row = range.BottomRow;
                        }
                    }
                }
            }
        }

        private void CollapseExpandCols(CellRange range, bool expand)
        {
            // Holding Ctrl applies the action to every range in the clicked header row, starting
            // from the first data column.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                range = base.GetMergedRange(range.r1, Cols.Fixed);
                for (; range.IsValid; range = base.GetMergedRange(range.r1, range.RightCol + 1))
                {
                    this.CollapseExpandColsInternal(range, expand);
                }
            }
            else
            {
                this.CollapseExpandColsInternal(range, expand);
            }
        }

        private void CollapseExpandColsInternal(CellRange range, bool expand)
        {

            if (range.LeftCol < range.RightCol)
            {
                C1PivotEngine pe = _fpPanel.PivotEngine;
                int vf = pe.ValueFields.Count;
                Image img = expand ? this._imgExpanded : this._imgCollapsed;
                range.Image = img;
                // The last vf columns of the range are its total columns, one for each value
                // field, and they stay visible. For example, with 2 value fields and columns
                // 3..10, columns 3..8 are hidden and columns 9 and 10 stay visible.
                int lastCol = range.RightCol - vf; // allow showing totals for currently expanded range
                for (int c = range.LeftCol; c <= lastCol; c++)
                {
                    this.Cols[c].Visible = expand;
                }

                // check child ranges
                if (expand && range.TopRow < Rows.Fixed - 1)
                {
                    int bc = range.RightCol;
                    int row = range.TopRow + 1;
                    for (int c = range.LeftCol; c <= bc; c++)
                    {
                        img = base.GetCellImage(row, c);
                        if (img != null)
                        {
                            range = base.GetMergedRange(row, c);
                            this.CollapseExpandColsInternal(range, img == this._imgExpanded);
                            c = range.RightCol;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Grid Cell Details
        private void ShowDetailsForm(int row, int col)
        {
            var e = new RowColEventArgs(row, col);

            // raise the event
            this.OnShowDetails(e);

            // perform default operation when it was not canceled
            if (e.Cancel)
            {
                return;
            }

            DataTable dt = GetDetail(row, col);
            // GetDetail returns null when no panel is attached. Callers here reach this method
            // only when a panel is set.
            if (dt.Rows.Count == 0)
                return;

            C1FlexGrid gridDetails = new C1FlexGrid();
            gridDetails.Font = this.Font;            
            gridDetails.DataSource = dt;
            gridDetails.Dock = DockStyle.Fill;
            gridDetails.AllowEditing = false;
            gridDetails.AutoClipboard = true;
            gridDetails.ClipboardCopyMode = ClipboardCopyModeEnum.DataOnly;
            // The first column of the detail grid is its row-header column, sized to a square
            // using the row height.
            gridDetails.Cols[0].Width = gridDetails.Rows[0].HeightDisplay; // row headers

            Form frmDetails = new Form();
            // The dialog is made twice as wide as its default height.
            frmDetails.Width = 2 * frmDetails.Height;
            frmDetails.StartPosition = FormStartPosition.CenterParent;
            frmDetails.Text = string.Format(Strings.DetailView, dt.Rows.Count);
            frmDetails.ShowIcon = false;
            frmDetails.Controls.Add(gridDetails);

            // apply theme
            if (_theme != null)
            {
                // The detail dialog gets the same theme as the grid.
                C1ThemeProxy proxy = new C1ThemeProxy(_theme);
                proxy.ApplyThemeToControlTree(frmDetails);
            }

            frmDetails.ShowDialog(this);
        }
        #endregion Grid Cell Details

        #region Context Menu

        private void InitContextMenu()
        {
            //create commands           
            _cCopy = new CalviNix();
            _cShowDetails = new CalviNix();
            _cFieldSettings = new CalviNix();
            //set captions to menu commands
            _cCopy.Text = C1.Win.FlexPivot.Localization.Strings.Copy;
            _cShowDetails.Text = C1.Win.FlexPivot.Localization.Strings.ShowDetail;
            _cFieldSettings.Text = C1.Win.FlexPivot.Localization.Strings.FieldSettings;
            //set images for commands
            this._cCopy.Image = global::C1.Win.FlexPivot.Properties.Resources.copy_16x16;
            this._cShowDetails.Image = global::C1.Win.FlexPivot.Properties.Resources.search_16x16;
            this._cFieldSettings.Image = global::C1.Win.FlexPivot.Properties.Resources.fieldsettings_16x16;
            //set event handlers
            _cCopy.Click += _cCopy_Click;
            _cShowDetails.Click += _cShowDetails_Click;
            _cFieldSettings.Click += _cFieldSettings_Click;

            //Creating ContextMenu       
            _commandHolder = CalviNixHolder.CreateCommandHolder(this);
            _c1ContextMenu = _commandHolder.CreateCommand(typeof(C1.Win.Command.C1ContextMenu)) as C1ContextMenu;            
            _c1ContextMenu.CommandLinks.AddRange(new CalviNixLink[] { new CalviNixLink(_cCopy), new CalviNixLink(_cShowDetails), new CalviNixLink(_cFieldSettings) });
        }

        private void ShowContextMenu(Point location)
        {
            HitTestInfo hti = base.HitTest(location);
            bool inCellRange = this.InSelection(hti);
            if (!inCellRange)
            {
                this.Select(hti);
            }
            // The check is repeated after selecting, because the clicked point may be one that
            // cannot be selected, such as an empty area.
            inCellRange = this.InSelection(hti);

            PivotField field = this.GetField(hti);

            _cCopy.Enabled = inCellRange;
            _cShowDetails.Enabled = inCellRange && this.CanShowDetail(hti);            
            _cFieldSettings.Enabled = field != null && !field.GetReadOnly();
            _cFieldSettings.UserData = field;
            _c1ContextMenu.ShowContextMenu(this, location);
        }

        private bool InSelection(HitTestInfo ht)
        {
            if (!this.Selection.IsValid)
            {
                return false;
            }
            CellRange range = this.BuildSelectionRange(ht);
            if (!range.IsValid)
            {
                return false;
            }

            return this.Selection.Contains(range.r1, range.c1) && this.Selection.Contains(range.r2, range.c2);
        }

        private bool Select(HitTestInfo ht)
        {
            CellRange range = this.BuildSelectionRange(ht);
            if (!range.IsValid)
            {
                return false;
            }

            this.Select(range, false);
            return true;
        }

        private CellRange BuildSelectionRange(HitTestInfo ht)
        {
            CellRange rg;
            if (ht.Row < Rows.Fixed && ht.Column < Cols.Fixed)
            {
                // A click on the corner selects the whole data area.
                return GetCellRange(Rows.Fixed, Cols.Fixed, Rows.Count - 1, Cols.Count - 1);
            }
            else if (ht.Type == HitTestTypeEnum.Cell)
            {
                return GetCellRange(ht.Row, ht.Column);
            }
            else if (ht.Type == HitTestTypeEnum.RowHeader)
            {
                rg = GetMergedRange(ht.Row, ht.Column);
                if (rg.IsValid)
                {
                    // A row header selects the data cells of all the rows its merged range spans.
                    // A column header does the same for the columns below it.
                    return GetCellRange(rg.TopRow, Cols.Fixed, rg.BottomRow, Cols.Count - 1);
                }
                else
                {
                    return GetCellRange(ht.Row, Cols.Fixed, ht.Row, Cols.Count - 1);
                }
            }
            else if (ht.Type == HitTestTypeEnum.ColumnHeader)
            {
                rg = GetMergedRange(ht.Row, ht.Column);
                if (rg.IsValid)
                {
                    return GetCellRange(Rows.Fixed, rg.LeftCol, Rows.Count - 1, rg.RightCol);
                }
                else
                {
                    return GetCellRange(Rows.Fixed, ht.Column, Rows.Count - 1, ht.Column);
                }
            }
            return new CellRange();
        }
        private bool CanShowDetail(HitTestInfo ht)
        {
            if (_fpPanel == null)
            {
                return false;
            }
            if (_fpPanel.PivotEngine.isCubeConnected)
            {
                return false;
            }
            if (ht.Type != HitTestTypeEnum.Cell)
            {
                return false;
            }
            return true;
        }

        private PivotField GetField(HitTestInfo ht)
        {
            if (_fpPanel == null)
            {
                return null;
            }

            C1PivotEngine pe = _fpPanel.PivotEngine;
            if (pe.isCubeConnected)
            {
                return null;
            }

            // When key columns are shown, the row-header area has twice as many columns: one key
            // column for each row field.
            int showKeyColumnsOffset = pe.ShowKeyColumns && pe.RowFields.Count > 0 ? pe.RowFields.Count : 0;

            if (ht.Column < pe.RowFields.Count + showKeyColumnsOffset) // row fields if Row Fields or Key Columns is shown
            {
                // With a single value field there is no value-caption row, so the column-field
                // area is one row shorter.
                int valueFieldsOffset = pe.ValueFields.Count > 1 ? 0 : -1;

                if (ht.Row < (pe.ColumnFields.Count + valueFieldsOffset) && ht.Column < pe.RowFields.Count) // return null for column fields
                {
                    return null;
                }

                CellRange cr = base.GetMergedRange(ht.Row, ht.Column);
                // A cell merged across columns is a subtotal or total caption, and it belongs to
                // no single field.
                if (cr.IsValid && cr.LeftCol != cr.RightCol)
                {
                    return null;
                }

                if (ht.Column == -1)
                {
                    return null;
                }

                return pe.RowFields[ht.Column < showKeyColumnsOffset ? ht.Column : ht.Column - showKeyColumnsOffset];
            }
            else if (ht.Type == HitTestTypeEnum.ColumnHeader)
            {
                if (ht.Row < pe.ColumnFields.Count)
                {
                    CellRange cr = base.GetMergedRange(ht.Row, ht.Column);
                    // A cell merged down belongs to a total column and has no single column field.
                    if (cr.IsValid && cr.TopRow != cr.BottomRow)
                    {
                        return null;
                    }

                    return pe.ColumnFields[ht.Row];
                }
                else
                {
                    return GetValueField(ht);
                }
            }
            else if (ht.Type == HitTestTypeEnum.Cell)
            {
                return GetValueField(ht);
            }
            return null;
        }

        private PivotField GetValueField(HitTestInfo ht)
        {
            C1PivotEngine pe = _fpPanel.PivotEngine;
            string colName = base.Cols[ht.Column].Name;
            if (!pe.PivotTable.Columns.Contains(colName))
            {
                return null;
            }
            DataColumn dc = pe.PivotTable.Columns[colName];
            if (dc == null)
            {
                return null;
            }
            PivotKey pk = pe.GetPivotKey(dc);
            if (pk == null)
            {
                return null;
            }
            return pk.ValueField;
        }
        #endregion

        #region Themes

        private void SetKpiIcons(string kpiTheme)
        {
            // This avoids reloading the images on every theme change when the brightness of the
            // background has not changed.
            if (_kpiTheme == kpiTheme)
            {
                return;
            }

            _kpiTheme = kpiTheme;

            // Each KPI style maps to three images, in the order negative, zero, positive, as used
            // in OnOwnerDrawCell.
            _icons = new Hashtable
            {
                { KpiGraphics.Flag, new Image[] { GetKpiImage("kpi_roadsign1"), GetKpiImage("kpi_roadsign2"), GetKpiImage("kpi_roadsign3") } },
                { KpiGraphics.TrafficLight, new Image[] { GetKpiImage("kpi_trafficlight_1"), GetKpiImage("kpi_trafficlight_2"), GetKpiImage("kpi_trafficlight_3") } },
                { KpiGraphics.LinearScale, new Image[] { GetKpiImage("kpi_cylinder1"), GetKpiImage("kpi_cylinder2"), GetKpiImage("kpi_cylinder3") } },
                { KpiGraphics.VarianceArrow, new Image[] { GetKpiImage("kpi_variancearrow1"), GetKpiImage("kpi_variancearrow2"), GetKpiImage("kpi_variancearrow3") } },
                { KpiGraphics.Gauge, new Image[] { GetKpiImage("kpi_gauge1"), GetKpiImage("kpi_gauge2"), GetKpiImage("kpi_gauge3") } },
                { KpiGraphics.StandardArrow, new Image[] { GetKpiImage("kpi_standardarrow1"), GetKpiImage("kpi_standardarrow2"), GetKpiImage("kpi_standardarrow3") } },
                { KpiGraphics.StatusArrowAscending, new Image[] { GetKpiImage("kpi_statusarrowascending1"), GetKpiImage("kpi_statusarrowascending2"), GetKpiImage("kpi_statusarrowascending3") } },
                { KpiGraphics.StatusArrowDescending, new Image[] { GetKpiImage("kpi_statusarrowdescending1"), GetKpiImage("kpi_statusarrowdescending2"), GetKpiImage("kpi_statusarrowdescending3") } },
            };            
        }

        private Image GetKpiImage(string res)
        {
            // The resource name is built from the current KPI theme folder. A resource that is
            // missing gives a null image, and that KPI cell is drawn with no icon.
            using (Stream img = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("C1.Win.FlexPivot.Resources." + this._kpiTheme + "." + res + ".png"))
            {
                if (img == null)
                {
                    return null;
                }
                using (Image src = Image.FromStream(img))
                {
                    return new Bitmap(src);
                }
            }
        }

        private bool isDarkColor(Color color)
        {
            // One channel at or below 128 is enough to treat the colour as dark, and so is an
            // alpha of 128 or less.
            return color.R <= 128 || color.G <= 128 || color.B <= 128 || !(color.A > 128);
        }

        #endregion

        #region Context Menu 
        void _cCopy_Click(object sender, ClickEventArgs e)
        {
            base.Copy();
        }

        void _cShowDetails_Click(object sender, ClickEventArgs e)
        {
            // Details are shown for the top-right cell of the selection. The menu item is enabled
            // only when the clicked cell is a data cell inside the selection.
            ShowDetailsForm(this.Selection.TopRow, this.Selection.RightCol);
        }

        void _cFieldSettings_Click(object sender, ClickEventArgs e)
        {
            // The field was stored when the menu opened, because the selection may change before
            // the click.
            PivotField field = _cFieldSettings.UserData as PivotField;

            // Invoke the FieldSettings dialog
            if (field != null)
            {
                this._fpPanel.ShowFieldSettings(field, null);
            }
        }
        #endregion
    }
}
