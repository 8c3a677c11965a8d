using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace C1.Blazor.Grid
{
  /// <summary>
  /// FlexGrid control allows displaying a sequence of objects in a grid.
  /// </summary>
  public partial class FlexGrid : C1GridControl
  {
    internal GridLength ActualDefaultColumnWidth { get; private set; } = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

    internal GridLength ActualDefaultRowHeight { get; private set; } = new GridLength(41d);

    internal GridLength ActualDefaultColumnHeaderRowHeight { get; private set; } = new GridLength(41d);

    internal GridLength ActualDefaultRowHeaderColumnWidth { get; private set; } = new GridLength(41d);

    internal double ActualMaxColumnWidth { get; private set; } = double.PositiveInfinity;

    internal double ActualMaxRowHeight { get; private set; } = double.PositiveInfinity;

    internal GridAutoSizeMode ActualAutoSizeMode { get; private set; } = GridAutoSizeMode.Both;

    internal GridHeadersVisibility ActualHeadersVisibility { get; private set; } = GridHeadersVisibility.Column;

    internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(41d);

    /// <summary>
    /// A value of -1 means no row is being edited; any other value is the index of the row in edit.
    /// </summary>
    private int _editingRow = -1;
    private List<int> _removingRows = new List<int>();
    /// <summary>
    /// The initial count of 1 lets only one caller at a time hold the editing-row lock, which
    /// serializes edit transitions.
    /// </summary>
    private SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);

    /// <summary>
    /// Initializes new instance of <see cref="FlexGrid"/> class.
    /// </summary>
    public FlexGrid()
    {
      // The theme is resolved first so that everything built later in the constructor, including
      // the cached styles created by InitializeModel, can read it.
      Theme = ThemeEx.ForContext(this);
      C1.Blazor.Core.LicenseManager.Validate();
      // The font objects take getters rather than values, so each read picks up the current
      // parameter value and later changes need no rebuild of the font.
      _columnHeaderFont = new C1Font(
        () => ColumnHeaderFontSize,
        () => ColumnHeaderFontFamily,
        () => ColumnHeaderFontWeight,
        () => ColumnHeaderFontStyle);
      _rowHeaderFont = new C1Font(
        () => RowHeaderFontSize,
        () => RowHeaderFontFamily,
        () => RowHeaderFontWeight,
        () => RowHeaderFontStyle);
      _groupRowFont = new C1Font(
        () => GroupRowFontSize,
        () => GroupRowFontFamily,
        () => GroupRowFontWeight,
        () => GroupRowFontStyle);
      // This must run last: it builds the collections, panels and event subscriptions that the
      // rest of the grid assumes are non-null.
      InitializeModel();
    }


    /// <inheritdoc />
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);
      // IsUIInitialized is set only after the first render, so code that needs the rendered UI can
      // check this flag before acting.
      if (firstRender)
      {
        IsUIInitialized = true;
      }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      // A second Dispose call returns here, so base.Dispose runs at most once for an already
      // disposed grid.
      if (IsDisposed)
      {
        return;
      }
      base.Dispose(disposing);
      // The flag is cleared only for an explicit dispose of a grid that was rendered, so later
      // checks see it as no longer rendered.
      if (disposing && IsUIInitialized)
      {
        IsUIInitialized = false;
      }
    }

    /// <summary>
    /// Builds the data model: cell, row and column collections, the four panels that pair them, the
    /// helper services, the change subscriptions and the lazily computed styles.
    /// </summary>
    private void InitializeModel()
    {
      _columns = new GridColumnCollection(this);
      _rows = new GridContentRowCollection(this);
      _columnHeaderRows = new GridRowCollection(this);
      _rowHeaderColumns = new GridColumnCollection(this);
      // The grid always starts with one column header row and one row header column, so headers
      // have a row and column to render into even before any setup. Merging is on for that header
      // row, while resizing and dragging are off.
      _columnHeaderRows.Add(new GridRow { AllowResizing = false, AllowDragging = false, AllowMerging = true });
      _rowHeaderColumns.Add(new GridRowHeaderColumn());
      // Each panel is the cross of one row collection and one column collection. The column
      // headers share Columns with the cells, and the row headers share Rows, so adding a column
      // or row changes both panels that use it.
      Cells = new GridPanel(this, GridCellType.Cell, Rows, Columns);
      ColumnHeaders = new GridPanel(this, GridCellType.ColumnHeader, ColumnHeaderRows, Columns);
      RowHeaders = new GridPanel(this, GridCellType.RowHeader, Rows, RowHeaderColumns);
      TopLeftCells = new GridPanel(this, GridCellType.TopLeft, ColumnHeaderRows, RowHeaderColumns);
      CellFactory = new GridCellFactory();
      MergeManager = new GridMergeManager();
      KeyboardHandler = new GridKeyboardHandler();
      DefaultGroupHeaderConverter = new GroupHeaderConverter(this);
      // Header rows and header columns reuse the same changing and changed handlers as the content
      // rows and columns, so those handlers must cope with events from any of these collections.
      _columns.CollectionChanging += OnColumnsChanging;
      _columns.CollectionChanged += OnColumnsChanged;
      _rows.CollectionChanging += OnRowsChanging;
      _rows.CollectionChanged += OnRowsChanged;
      _columnHeaderRows.CollectionChanging += OnRowsChanging;
      _columnHeaderRows.CollectionChanged += OnRowsChanged;
      _rowHeaderColumns.CollectionChanging += OnColumnsChanging;
      _rowHeaderColumns.CollectionChanged += OnColumnsChanged;
      _rows.PropertyChanged += OnRowsPropertyChanged;
      // ActualTreeIndent starts at 14 until TreeIndent is set, after which OnTreeIndentChanged
      // copies the new value over.
      ActualTreeIndent = 14d;
      // Each style is computed on first use and kept. The Invalidate calls in the change handlers
      // must clear the matching cache, or the old style keeps being used.
      _actualRowStyle = new CachedValue<C1Style>(GetRowStyle);
      _actualAlternatingRowStyle = new CachedValue<C1Style>(GetAlternatingRowStyle);
      _actualNewRowStyle = new CachedValue<C1Style>(GetNewRowStyle);
      _actualGroupRowStyle = new CachedValue<C1Style>(GetGroupRowStyle);
      _actualColumnHeaderStyle = new CachedValue<C1Style>(GetColumnHeaderStyle);
      _actualRowHeaderStyle = new CachedValue<C1Style>(GetRowHeaderStyle);
      _actualTopLeftHeaderStyle = new CachedValue<C1Style>(GetTopLeftHeaderStyle);
      _actualColumnHeaderSelectedStyle = new CachedValue<C1Style>(GetColumnHeaderSelectedStyle);
      _actualRowHeaderSelectedStyle = new CachedValue<C1Style>(GetRowHeaderSelectedStyle);
    }

    /// <summary>
    /// Undoes InitializeModel. Handlers are removed before the collections are set to null, so a
    /// late change event cannot reach a grid whose model has been torn down.
    /// </summary>
    private void FinalizeModel()
    {
      _columns.CollectionChanging -= OnColumnsChanging;
      _columns.CollectionChanged -= OnColumnsChanged;
      _rows.CollectionChanging -= OnRowsChanging;
      _rows.CollectionChanged -= OnRowsChanged;
      _rows.PropertyChanged -= OnRowsPropertyChanged;
      // The content row collection is disposed after its handlers are removed and before its field
      // is set to null.
      _rows.Dispose();
      _columnHeaderRows.CollectionChanging -= OnRowsChanging;
      _columnHeaderRows.CollectionChanged -= OnRowsChanged;
      _rowHeaderColumns.CollectionChanging -= OnColumnsChanging;
      _rowHeaderColumns.CollectionChanged -= OnColumnsChanged;
      _columns = null;
      _rows = null;
      _columnHeaderRows = null;
      _rowHeaderColumns = null;
      // Each panel is disposed before its reference is dropped.
      Cells.Dispose();
      Cells = null;
      ColumnHeaders.Dispose();
      ColumnHeaders = null;
      RowHeaders.Dispose();
      RowHeaders = null;
      TopLeftCells.Dispose();
      TopLeftCells = null;
      GroupHeaderConverter converter = DefaultGroupHeaderConverter as GroupHeaderConverter;
      // The converter is cleared only when it is the instance bound to this grid. A converter
      // whose Grid points to another grid is left untouched.
      if (converter != null && converter.Grid == this)
      {
        converter.Grid = null;
        DefaultGroupHeaderConverter = null;
      }
    }

    private void SetValue(DependencyProperty dp, object value)
    {
      dp.SetValue(this, value, true);
    }

    private object GetValue(DependencyProperty dp)
    {
      return dp.GetValue(this);
    }

    private void ClearValue(DependencyProperty dp)
    {
      dp.ClearValue(this);
    }

    #region Public Properties

    /// <summary>
    /// Get or set item source collection.
    /// </summary>
    [Parameter]
    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether to automatically create columns for each property of the item source objects.
    /// </summary>
    [Parameter]
    public bool AutoGenerateColumns
    {
      get { return (bool)GetValue(AutoGenerateColumnsProperty); }
      set { SetValue(AutoGenerateColumnsProperty, value); }
    }

    [C1DependencyProperty]
    private bool _autoGenerateColumns = true;

    /// <summary>
    /// Changing AutoGenerateColumns regenerates the columns right away, in either direction.
    /// </summary>
    private void OnAutoGenerateColumnsChanged()
    {
      GenerateColumns();
    }

    /// <summary>
    /// Gets or sets the minimum width for all columns.
    /// </summary>
    [Parameter]
    public double MinColumnWidth
    {
      get { return (double)GetValue(MinColumnWidthProperty); }
      set { SetValue(MinColumnWidthProperty, value); }
    }

    /// <summary>
    /// Each size handler below copies the public value into its Actual counterpart, then
    /// invalidates the measured dimensions so the new limit or default takes effect on the next
    /// layout.
    /// </summary>
    private void OnMinColumnWidthChanged()
    {
      ActualMinColumnWidth = MinColumnWidth;
      InvalidateAllColumnsDimensions();
    }

    /// <summary>
    /// Gets or sets the maximum width for all columns.
    /// </summary>
    [Parameter]
    public double MaxColumnWidth
    {
      get { return (double)GetValue(MaxColumnWidthProperty); }
      set { SetValue(MaxColumnWidthProperty, value); }
    }

    [C1DependencyProperty]
    private double _maxColumnWidth = double.PositiveInfinity;

    private void OnMaxColumnWidthChanged()
    {
      ActualMaxColumnWidth = MaxColumnWidth;
      InvalidateAllColumnsDimensions();
    }

    /// <summary>
    /// Gets or sets the minimum height for all rows.
    /// </summary>
    [Parameter]
    public double MinRowHeight
    {
      get { return (double)GetValue(MinRowHeightProperty); }
      set { SetValue(MinRowHeightProperty, value); }
    }

    private void OnMinRowHeightChanged()
    {
      ActualMinRowHeight = MinRowHeight;
      InvalidateAllRowsDimensions();
    }

    /// <summary>
    /// Gets or sets the maximum height for all rows.
    /// </summary>
    [Parameter]
    public double MaxRowHeight
    {
      get { return (double)GetValue(MaxRowHeightProperty); }
      set { SetValue(MaxRowHeightProperty, value); }
    }

    [C1DependencyProperty]
    private double _maxRowHeight = double.PositiveInfinity;

    private void OnMaxRowHeightChanged()
    {
      ActualMaxRowHeight = MaxRowHeight;
      InvalidateAllRowsDimensions();
    }

    /// <summary>
    /// Gets or sets the default size of grid columns.
    /// </summary>
    [Parameter]
    public GridLength DefaultColumnWidth
    {
      get { return (GridLength)GetValue(DefaultColumnWidthProperty); }
      set { SetValue(DefaultColumnWidthProperty, value); }
    }

    [C1DependencyProperty]
    private GridLength _defaultColumnWidth = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

    private void OnDefaultColumnWidthChanged()
    {
      ActualDefaultColumnWidth = DefaultColumnWidth;
      InvalidateAllColumnsDimensions();
    }

    /// <summary>
    /// Gets or sets the default size of grid rows.
    /// </summary>
    [Parameter]
    public GridLength DefaultRowHeight
    {
      get { return (GridLength)GetValue(DefaultRowHeightProperty); }
      set { SetValue(DefaultRowHeightProperty, value); }
    }

    [C1DependencyProperty]
    private GridLength _defaultRowHeight = new GridLength(41d);

    private void OnDefaultRowHeightChanged()
    {
      ActualDefaultRowHeight = DefaultRowHeight;
      InvalidateAllRowsDimensions();
    }

    /// <summary>
    /// Gets or sets the default height for all column header rows.
    /// </summary>
    [Parameter]
    public GridLength DefaultColumnHeaderRowHeight
    {
      get { return (GridLength)GetValue(DefaultColumnHeaderRowHeightProperty); }
      set { SetValue(DefaultColumnHeaderRowHeightProperty, value); }
    }

    [C1DependencyProperty]
    private GridLength _defaultColumnHeaderRowHeight = new GridLength(41d);

    private void OnDefaultColumnHeaderRowHeightChanged()
    {
      ActualDefaultColumnHeaderRowHeight = DefaultColumnHeaderRowHeight;
      // Column header rows are rows, so a change to their default height invalidates row
      // dimensions, not column dimensions.
      InvalidateAllRowsDimensions();
    }

    /// <summary>
    /// Gets or sets the default width for all row header columns.
    /// </summary>
    [Parameter]
    public GridLength DefaultRowHeaderColumnWidth
    {
      get { return (GridLength)GetValue(DefaultRowHeaderColumnWidthProperty); }
      set { SetValue(DefaultRowHeaderColumnWidthProperty, value); }
    }
    
    [C1DependencyProperty]
    private GridLength _defaultRowHeaderColumnWidth = new GridLength(41d);

    private void OnDefaultRowHeaderColumnWidthChanged()
    {
      ActualDefaultRowHeaderColumnWidth = DefaultRowHeaderColumnWidth;
      // Row header columns are columns, so a change to their default width invalidates column
      // dimensions.
      InvalidateAllColumnsDimensions();
    }

    /// <summary>
    /// Gets or sets a <see cref="GridHeadersVisibility"/> that determines whether FlexGrid displays column headers, row headers, or both.
    /// </summary>
    [Parameter]
    public GridHeadersVisibility HeadersVisibility
    {
      get { return (GridHeadersVisibility)GetValue(HeadersVisibilityProperty); }
      set { SetValue(HeadersVisibilityProperty, value); }
    }

    /// <summary>
    /// HeadersVisibility has both a changing and a changed callback, so work can run before and
    /// after the new value is applied.
    /// </summary>
    [C1DependencyProperty(OnChangingCallback = nameof(OnHeadersVisibilityChanging), OnChangedCallback = nameof(OnHeadersVisibilityChanged))]
    private GridHeadersVisibility _headersVisibility = GridHeadersVisibility.Column;

    /// <summary>
    /// Gets or sets a <see cref="GridLinesVisibility"/> that determines whether FlexGrid displays only vertical
    /// grid lines, only horizontal lines, neither, or all grid lines in column headers.
    /// </summary>
    [Parameter]
    public GridLinesVisibility ColumnHeaderGridLinesVisibility
    {
      get { return (GridLinesVisibility)GetValue(ColumnHeaderGridLinesVisibilityProperty); }
      set { SetValue(ColumnHeaderGridLinesVisibilityProperty, value); }
    }

    /// <summary>
    /// Changing grid line visibility only needs a repaint; no layout or style cache is invalidated.
    /// </summary>
    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private GridLinesVisibility _columnHeaderGridLinesVisibility = GridLinesVisibility.Vertical;

    /// <summary>
    /// Gets or sets a <see cref="GridLinesVisibility"/> that determines whether FlexGrid displays only vertical
    /// grid lines, only horizontal lines, neither, or all grid lines in row headers.
    /// </summary>
    [Parameter]
    public GridLinesVisibility RowHeaderGridLinesVisibility
    {
      get { return (GridLinesVisibility)GetValue(RowHeaderGridLinesVisibilityProperty); }
      set { SetValue(RowHeaderGridLinesVisibilityProperty, value); }
    }

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private GridLinesVisibility _rowHeaderGridLinesVisibility = GridLinesVisibility.Vertical;

    /// <summary>
    /// Gets or sets a <see cref="GridLinesVisibility"/> that determines whether FlexGrid displays only vertical
    /// grid lines, only horizontal lines, neither, or all grid lines in top left headers.
    /// </summary>
    [Parameter]
    public GridLinesVisibility TopLeftHeaderGridLinesVisibility
    {
      get { return (GridLinesVisibility)GetValue(TopLeftHeaderGridLinesVisibilityProperty); }
      set { SetValue(TopLeftHeaderGridLinesVisibilityProperty, value); }
    }

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private GridLinesVisibility _topLeftHeaderGridLinesVisibility = GridLinesVisibility.Vertical;

    /// <summary>
    /// Gets or sets a <see cref="C1Color"/> that determines color of grid lines in column headers.
    /// </summary>
    [Parameter]
    public C1Color ColumnHeaderGridLinesBrush
    {
      get { return (C1Color)GetValue(ColumnHeaderGridLinesBrushProperty); }
      set { SetValue(ColumnHeaderGridLinesBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets a <see cref="C1Color"/> that determines color of grid lines in row headers.
    /// </summary>
    [Parameter]
    public C1Color RowHeaderGridLinesBrush
    {
      get { return (C1Color)GetValue(RowHeaderGridLinesBrushProperty); }
      set { SetValue(RowHeaderGridLinesBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets a <see cref="C1Color"/> that determines color of grid lines in top left headers.
    /// </summary>
    [Parameter]
    public C1Color TopLeftHeaderGridLinesBrush
    {
      get { return (C1Color)GetValue(TopLeftHeaderGridLinesBrushProperty); }
      set { SetValue(TopLeftHeaderGridLinesBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets a style of column header cells.
    /// </summary>
    [Parameter]
    public C1Style ColumnHeaderStyle
    {
      get { return (C1Style)GetValue(ColumnHeaderStyleProperty); }
      set { SetValue(ColumnHeaderStyleProperty, value); }
    }

    /// <summary>
    /// Each style handler below first clears the cached style and then refreshes. If the order is
    /// swapped, the refresh renders with the stale cached style.
    /// </summary>
    private void OnColumnHeaderStyleChanged()
    {
      InvalidateColumnHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a style of row header cells.
    /// </summary>
    [Parameter]
    public C1Style RowHeaderStyle
    {
      get { return (C1Style)GetValue(RowHeaderStyleProperty); }
      set { SetValue(RowHeaderStyleProperty, value); }
    }

    private void OnRowHeaderStyleChanged()
    {
      InvalidateRowHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a style of top left header cells.
    /// </summary>
    [Parameter]
    public C1Style TopLeftHeaderStyle
    {
      get { return (C1Style)GetValue(TopLeftHeaderStyleProperty); }
      set { SetValue(TopLeftHeaderStyleProperty, value); }
    }

    private void OnTopLeftHeaderStyleChanged()
    {
      InvalidateTopLeftHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a <see cref="C1.Blazor.Core.C1Style"/> that determines the appearance of selected column header cells.
    /// </summary>
    [Parameter]
    public C1Style ColumnHeaderSelectedStyle
    {
      get { return (C1Style)GetValue(ColumnHeaderSelectedStyleProperty); }
      set { SetValue(ColumnHeaderSelectedStyleProperty, value); }
    }

    /// <summary>
    /// The selected column header style is part of the column header style cache, so that cache is
    /// cleared here.
    /// </summary>
    private void OnColumnHeaderSelectedStyleChanged()
    {
      InvalidateColumnHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a <see cref="C1.Blazor.Core.C1Style"/> that determines the appearance of selected row header cells.
    /// </summary>
    [Parameter]
    public C1Style RowHeaderSelectedStyle
    {
      get { return (C1Style)GetValue(RowHeaderSelectedStyleProperty); }
      set { SetValue(RowHeaderSelectedStyleProperty, value); }
    }

    /// <summary>
    /// The selected row header style is part of the row header style cache, so that cache is
    /// cleared here.
    /// </summary>
    private void OnRowHeaderSelectedStyleChanged()
    {
      InvalidateRowHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets whether cells can be merged.
    /// </summary>
    [Parameter]
    public GridAllowMerging AllowMerging
    {
      get { return (GridAllowMerging)GetValue(AllowMergingProperty); }
      set { SetValue(AllowMergingProperty, value); }
    }

    private void OnAllowMergingChanged()
    {
      ActualAllowMerging = AllowMerging;
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value indicating how columns and rows are automatically sized when the <see cref="FlexGrid.AutoSizeRow"/>, <see cref="FlexGrid.AutoSizeColumn"/>,
    /// <see cref="FlexGrid.AutoSizeRows"/>, <see cref="FlexGrid.AutoSizeColumns"/>, <see cref="FlexGrid.AutoSizeRowAsync"/>, <see cref="FlexGrid.AutoSizeColumnAsync"/>,
    /// <see cref="FlexGrid.AutoSizeRowsAsync"/> and <see cref="FlexGrid.AutoSizeColumnsAsync"/> methods are called or the user double-clicks a splitter cell.
    /// </summary>
    [Parameter]
    public GridAutoSizeMode AutoSizeMode
    {
      get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
      set { SetValue(AutoSizeModeProperty, value); }
    }

    [C1DependencyProperty]
    private GridAutoSizeMode _autoSizeMode = GridAutoSizeMode.Both;

    private void OnAutoSizeModeChanged()
    {
      ActualAutoSizeMode = AutoSizeMode;
    }

    /// <summary>
    /// Gets or sets the number of frozen rows.
    /// </summary>
    [Parameter]
    public int FrozenRows
    {
      get { return (int)GetValue(FrozenRowsProperty); }
      set { SetValue(FrozenRowsProperty, value); }
    }

    /// <summary>
    /// Frozen row and column counts are handed to the adapter rather than applied by this class
    /// directly.
    /// </summary>
    private void OnFrozenRowsChanged()
    {
      Adapter.OnFrozenRowsChanged();
    }

    /// <summary>
    /// Gets or sets the number of frozen columns.
    /// </summary>
    [Parameter]
    public int FrozenColumns
    {
      get { return (int)GetValue(FrozenColumnsProperty); }
      set { SetValue(FrozenColumnsProperty, value); }
    }

    private void OnFrozenColumnsChanged()
    {
      Adapter.OnFrozenColumnsChanged();
    }

    /// <summary>
    /// Gets or sets column options menu visibility for the grid.
    /// </summary>
    [Parameter]
    public GridColumnOptionsMenuVisibility? ColumnOptionsMenuVisibility
    {
      get { return (GridColumnOptionsMenuVisibility?)GetValue(ColumnOptionsMenuVisibilityProperty); }
      set { SetValue(ColumnOptionsMenuVisibilityProperty, value); }
    }

    private void OnColumnOptionsMenuVisibilityChanged()
    {
      // Only column header cells show the options menu, so only that panel is refreshed.
      Refresh(GridCellType.ColumnHeader, null);
    }

    /// <summary>
    /// Gets or sets coverter for grouping headers.
    /// </summary>
    [Parameter]
    public IValueConverter GroupHeaderConverter
    {
      get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
      set { SetValue(GroupHeaderConverterProperty, value); }
    }

    /// <summary>
    /// Gets or sets the default format string that is used when displaying group headers.
    /// </summary>
    [Parameter]
    public string GroupHeaderFormat
    {
      get { return (string)GetValue(GroupHeaderFormatProperty); }
      set { SetValue(GroupHeaderFormatProperty, value); }
    }

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private string _groupHeaderFormat = "{value} ({count:n0} items)";

    /// <summary>
    /// Gets or sets whether the grid is in read-only mode.
    /// </summary>
    [Parameter]
    public bool IsReadOnly
    {
      get { return (bool)GetValue(IsReadOnlyProperty); }
      set { SetValue(IsReadOnlyProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the user can sort columns by clicking column headers.
    /// </summary>
    [Parameter]
    public bool AllowSorting
    {
      get { return (bool)GetValue(AllowSortingProperty); }
      set { SetValue(AllowSortingProperty, value); }
    }

    [C1DependencyProperty] private bool _allowSorting = true;

    /// <summary>
    /// Gets or sets a value indicating whether the user can filter columns interactively.
    /// </summary>
    [Parameter]
    public bool AllowFiltering
    {
      get { return (bool)GetValue(AllowFilteringProperty); }
      set { SetValue(AllowFilteringProperty, value); }
    }

    [C1DependencyProperty] private bool _allowFiltering = true;

    /// <summary>
    /// Gets or sets a value indicating whether the user can group columns.
    /// </summary>
    [Parameter]
    public bool AllowGrouping
    {
      get { return (bool)GetValue(AllowGroupingProperty); }
      set { SetValue(AllowGroupingProperty, value); }
    }

    [C1DependencyProperty] private bool _allowGrouping = true;

    /// <summary>
    /// Gets or sets a value indicating whether to show sorting indicators in column headers.
    /// </summary>
    [Parameter]
    public bool ShowSort
    {
      get { return (bool)GetValue(ShowSortProperty); }
      set { SetValue(ShowSortProperty, value); }
    }

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private bool _showSort = true;

    /// <summary>
    /// Gets or sets the width of the hierarchical indent.
    /// </summary>
    [Parameter]
    public double TreeIndent
    {
      get { return (double)GetValue(TreeIndentProperty); }
      set { SetValue(TreeIndentProperty, value); }
    }

    [C1DependencyProperty]
    private double _treeIndent = DefaultTreeIndent;

    private void OnTreeIndentChanged()
    {
      ActualTreeIndent = TreeIndent;
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value of <see cref="C1Color"/> that determines the background of grid rows.
    /// </summary>
    [Parameter]
    public C1Color RowBackground
    {
      get { return (C1Color)GetValue(RowBackgroundProperty); }
      set { SetValue(RowBackgroundProperty, value); }
    }

    /// <summary>
    /// Each color handler below freezes the new brush first, then clears every cached style that
    /// uses it, then refreshes.
    /// </summary>
    private void OnRowBackgroundChanged()
    {
      FreezeBrush(RowBackground);
      // The row and alternating row styles are both cleared, so neither keeps the old color.
      InvalidateRowStyle();
      InvalidateAlternatingRowStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value of <see cref="C1Color"/> that determines the foreground color of grid rows.
    /// </summary>
    [Parameter]
    public C1Color RowForeground
    {
      get { return (C1Color)GetValue(RowForegroundProperty); }
      set { SetValue(RowForegroundProperty, value); }
    }

    private void OnRowForegroundChanged()
    {
      FreezeBrush(RowForeground);
      InvalidateRowStyle();
      InvalidateAlternatingRowStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value of <see cref="C1Color"/> that determines the background of column header cells.
    /// </summary>
    [Parameter]
    public C1Color ColumnHeaderBackground
    {
      get { return (C1Color)GetValue(ColumnHeaderBackgroundProperty); }
      set { SetValue(ColumnHeaderBackgroundProperty, value); }
    }

    private void OnColumnHeaderBackgroundChanged()
    {
      FreezeBrush(ColumnHeaderBackground);
      InvalidateColumnHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value of <see cref="C1Color"/> that determines the foreground color of column header cells.
    /// </summary>
    [Parameter]
    public C1Color ColumnHeaderForeground
    {
      get { return (C1Color)GetValue(ColumnHeaderForegroundProperty); }
      set { SetValue(ColumnHeaderForegroundProperty, value); }
    }

    private void OnColumnHeaderForegroundChanged()
    {
      FreezeBrush(ColumnHeaderForeground);
      InvalidateColumnHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets the font size to use for the column header text. 
    /// </summary>
    [Parameter]
    public C1StyleFontSize? ColumnHeaderFontSize
    {
      get { return (C1StyleFontSize?)GetValue(ColumnHeaderFontSizeProperty); }
      set { SetValue(ColumnHeaderFontSizeProperty, value); }
    }

    /// <summary>
    /// Gets or sets the font family to use for the column header text. 
    /// </summary>
    [Parameter]
    public string ColumnHeaderFontFamily
    {
      get { return (string)GetValue(ColumnHeaderFontFamilyProperty); }
      set { SetValue(ColumnHeaderFontFamilyProperty, value); }
    }

    /// <summary>
    /// Gets or sets the font weight to use for the column header text.
    /// </summary>
    [Parameter]
    public C1StyleFontWeight ColumnHeaderFontWeight
    {
      get { return (C1StyleFontWeight)GetValue(ColumnHeaderFontWeightProperty); }
      set { SetValue(ColumnHeaderFontWeightProperty, value); }
    }

    /// <summary>
    /// Gets or sets the font style (normal, italic) to use for the column header text.
    /// </summary>
    [Parameter]
    public C1StyleFontStyle ColumnHeaderFontStyle
    {
      get { return (C1StyleFontStyle)GetValue(ColumnHeaderFontStyleProperty); }
      set { SetValue(ColumnHeaderFontStyleProperty, value); }
    }

    /// <summary>
    /// One handler covers size, family, weight and style, because all four feed the same column
    /// header style.
    /// </summary>
    private void OnColumnHeaderFontChanged()
    {
      InvalidateColumnHeaderStyle();
      Refresh();
    }

    /// <summary>
    /// Gets or sets a value of <see cref="C1Color"/> that determines the background of row header cells.
    /// </summary>
    [Parameter]
    public C1Color RowHeaderBackground
    {
      get { return (C1Color)GetValue(RowHeaderBackgroundProperty); }
      set { SetValue(RowHeaderBackgroundProperty, value); }
    }

    [C1DependencyProperty]
    private C1Style _groupRowStyle = DEFAULT_GROUP_ROW_STYLE;

    [C1DependencyProperty]
    private GridLength _defaultGroupRowHeight = new GridLength(41d);

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private GridSortIconPosition _sortIconPosition = GridSortIconPosition.Inline;

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private RenderFragment<C1Style> _groupExpandedIconTemplate = C1IconTemplate.ChevronDown;

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private RenderFragment<C1Style> _editIconTemplate = C1IconTemplate.Edit;

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private RenderFragment<C1Style> _newRowIconTemplate = C1IconTemplate.Asterisk;

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private RenderFragment<C1Style> _filterIconTemplate = C1IconTemplate.Funnel;

    [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
    private RenderFragment<C1Style> _columnOptionsIconTemplate = C1IconTemplate.ThreeDotsHorizontal;

    [C1DependencyProperty]
    private bool _showSelectionMenu = true;
    #endregion Public Properties
  }
}
