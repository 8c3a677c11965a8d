using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using C1.Blazor.Core;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a control that can display tabular data in a grid format.
    /// </summary>
    [C1Control]
    public partial class FlexGrid : C1GridControl
    {
        // Containers PART.
        private GridColumnCollection _columns;
        private GridContentRowCollection _rows;
        private GridColumnCollection _rowHeaderColumns;
        private GridRowCollection _columnHeaderRows;
        private IDataCollection<object> _view;

        private GridMergeManager _mergeManager;

        private const GridHeadersVisibility DEFAULT_HEADERS_VISIBILITY = GridHeadersVisibility.Column;

        private RenderFragment _flexGridRowHeaderColumns;
        private RenderFragment _flexGridColumnHeaderRows;
        private RenderFragment _contextMenu;

        /// <summary>
        /// The changing and changed callbacks raise ItemsSourceChanging and ItemsSourceChanged
        /// around each replacement of the items source.
        /// </summary>
        [C1DependencyProperty(OnChangingCallback = nameof(OnItemsSourceChanging), OnChangingNeedsValues = true, 
            OnChangedCallback = nameof(OnItemsSourceChanged), OnChangedNeedsValues = true)]
        private IEnumerable _itemsSource;

        [C1DependencyProperty]
        private double _minColumnWidth;

        [C1DependencyProperty]
        private double _minRowHeight;

        /// <summary>
        /// Changes to the header grid line brushes refresh the grid immediately; the other
        /// appearance properties without a callback rely on their generated handling.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private C1Color _columnHeaderGridLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private C1Color _rowHeaderGridLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private C1Color _topLeftHeaderGridLinesBrush;

        [C1DependencyProperty]
        private C1Style _columnHeaderStyle;
        [C1DependencyProperty]
        private C1Style _rowHeaderStyle;
        [C1DependencyProperty]
        private C1Style _topLeftHeaderStyle;

        [C1DependencyProperty]
        private C1Style _columnHeaderSelectedStyle;
        [C1DependencyProperty]
        private C1Style _rowHeaderSelectedStyle;

        [C1DependencyProperty]
        private GridAllowMerging _allowMerging;

        [C1DependencyProperty]
        private int _frozenRows;

        [C1DependencyProperty]
        private int _frozenColumns;

        [C1DependencyProperty]        
        private GridColumnOptionsMenuVisibility? _columnOptionsMenuVisibility;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private IValueConverter _groupHeaderConverter;

        /// <summary>
        /// Toggling read-only runs OnIsReadOnlyChanged, so the editing state can be adjusted when
        /// the grid becomes read-only.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsReadOnlyChanged))]
        private bool _isReadOnly;

        [C1DependencyProperty]
        private C1Color _rowBackground;
        [C1DependencyProperty]
        private C1Color _rowForeground;
        [C1DependencyProperty]
        private C1Color _columnHeaderBackground;
        [C1DependencyProperty]
        private C1Color _columnHeaderForeground;
        [C1DependencyProperty]
        private C1Font _columnHeaderFont;
        [C1DependencyProperty]
        private C1Color _rowHeaderBackground;
        [C1DependencyProperty]
        private C1Color _rowHeaderForeground;
        [C1DependencyProperty]
        private C1Font _rowHeaderFont;
        [C1DependencyProperty]
        private C1Color _topLeftHeaderBackground;
        [C1DependencyProperty]
        private C1Color _alternatingRowBackground;
        [C1DependencyProperty]
        private C1Color _alternatingRowForeground;
        [C1DependencyProperty]
        private C1Color _groupRowBackground;
        [C1DependencyProperty]
        private C1Color _groupRowForeground;
        [C1DependencyProperty]
        private C1Color _newRowBackground;
        [C1DependencyProperty]
        private C1Color _newRowForeground;
        [C1DependencyProperty]
        private C1Color _selectionBackground;
        [C1DependencyProperty]
        private C1Color _selectionForeground;
        [C1DependencyProperty]
        private C1Color _cursorBackground;
        [C1DependencyProperty]
        private C1Color _cursorForeground;
        [C1DependencyProperty]
        private C1Color _rowHeaderSelectedBackground;
        [C1DependencyProperty]
        private C1Color _columnHeaderSelectedBackground;
        [C1DependencyProperty]
        private C1Color _rowHeaderSelectedForeground;
        [C1DependencyProperty]
        private C1Color _columnHeaderSelectedForeground;

        [C1DependencyProperty]
        private C1Style _rowStyle;

        [C1DependencyProperty]
        private C1Style _alternatingRowStyle;

        [C1DependencyProperty]
        private C1Style _newRowStyle;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private C1Font _groupRowFont;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private bool _showOutlineBar;

        [C1DependencyProperty]
        private GridGroupRowPosition _groupRowPosition;

        [C1DependencyProperty]
        private GridNewRowPosition _newRowPosition;

        [C1DependencyProperty]
        private string _newRowPlaceholder;

        /// <summary>
        /// Changes to the icon templates refresh the grid so the sort and group icons are rebuilt
        /// with the new template.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private RenderFragment<C1Style> _sortAscendingIconTemplate ;
        
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private RenderFragment<C1Style> _sortDescendingIconTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private RenderFragment<C1Style> _sortIndeterminateIconTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private RenderFragment<C1Style> _groupCollapsedIconTemplate;

        private GridStyle _style;
        
        /// <summary>
        /// Cached effective styles, each combining the matching style property with the current
        /// defaults.
        /// </summary>
        private CachedValue<C1Style> _actualRowStyle;
        private CachedValue<C1Style> _actualAlternatingRowStyle;
        private CachedValue<C1Style> _actualNewRowStyle;
        private CachedValue<C1Style> _actualGroupRowStyle;

        private CachedValue<C1Style> _actualColumnHeaderStyle;
        private CachedValue<C1Style> _actualRowHeaderStyle;
        private CachedValue<C1Style> _actualTopLeftHeaderStyle;

        private CachedValue<C1Style> _actualColumnHeaderSelectedStyle;
        private CachedValue<C1Style> _actualRowHeaderSelectedStyle;

        /// <summary>
        /// Effective values that have been resolved from the public properties; only this class
        /// sets them.
        /// </summary>
        internal double ActualMinColumnWidth { get; private set; }
        internal double ActualMinRowHeight { get; private set; }
        internal GridAllowMerging ActualAllowMerging { get; private set; }
        internal double ActualTreeIndent { get; private set; }

        /// <summary>
        /// Gets or sets the object that controls how to generate FlexGrid cells.
        /// </summary>
        [Parameter]
        public GridCellFactory CellFactory
        {
            get => Adapter as GridCellFactory;
            set
            {
                // A null value is replaced by a fresh default factory, so Adapter always holds a
                // GridCellFactory and the getter's cast never yields null after a set.
                Adapter = value ?? new GridCellFactory();
                (Adapter as GridCellFactory).Parent = null;
            }
        }

        /// <summary>
        /// Gets or sets an object that controls merging operations in a FlexGrid panel.
        /// </summary>
        [Parameter]
        public GridMergeManager MergeManager
        {
            get { return _mergeManager; }
            set
            {
                // The previous manager is detached only when one exists; the grid refreshes after
                // the new manager is attached.
                bool replacing = _mergeManager != null;
                if (replacing)
                {
                    _mergeManager.Grid = null;
                }

                // Attach to grid
                _mergeManager = value != null ? value : new GridMergeManager();
                _mergeManager.Grid = this;
                if (replacing)
                    Refresh();
            }
        }

        // Cursor motion AND edit start
        internal GridKeyboardHandler KeyboardHandler { get => base.KeyboardHandler as GridKeyboardHandler; set => base.KeyboardHandler=value; }

        /// <summary>
        /// Gets the data collection bound to the <see cref="FlexGrid"/>.
        /// </summary>
        public IDataCollection<object> DataCollection { get => _view; }

        /// <summary>
        /// Gets a collection of <see cref="GridColumn"/> objects that define the columns in the <see cref="FlexGrid"/>.
        /// </summary>
        public GridColumnCollection Columns { get => _columns; }

        /// <summary>
        /// Gets a collection of <see cref="GridRow"/> objects that defines the rows in the <see cref="FlexGrid"/>.
        /// </summary>
        public GridRowCollection Rows { get => _rows; }

        /// <summary>
        /// Gets a collection of <see cref="GridColumn"/> objects that define the columns in the row header character panel.
        /// </summary>
        public GridColumnCollection RowHeaderColumns { get => _rowHeaderColumns; }

        /// <summary>
        /// Gets a collection of <see cref="GridRow"/> objects that defines the rows in the column header character panel.
        /// </summary>
        public GridRowCollection ColumnHeaderRows { get => _columnHeaderRows; }

        /// <summary>
        /// Gets an object that represents the <see cref="FlexGrid"/> panel that contains the data area.
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Gets an object that represents the <see cref="FlexGrid"/> panel that contains the column header cells.
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Gets an object that represents the <see cref="FlexGrid"/> panel that contains the row header cells.
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Gets an object that represents the <see cref="FlexGrid"/> panel that contains the top-left header cells.
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.AspNetCore.Components.RenderFragment"/> that contains column declarations for the <see cref="FlexGrid"/>.
        /// </summary>
        [Parameter]
        public RenderFragment FlexGridColumns { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.AspNetCore.Components.RenderFragment"/> that contains row declarations for the <see cref="FlexGrid"/>.
        /// </summary>
        [Parameter]
        public RenderFragment FlexGridRows { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.AspNetCore.Components.RenderFragment"/> that contains column declarations for the row header character panel.
        /// </summary>
        [Parameter]
        public RenderFragment FlexGridRowHeaderColumns
        {
            get => _flexGridRowHeaderColumns;
            set
            {
                // The row header columns are cleared only when a different fragment arrives,
                // because Blazor may pass the same fragment again on every render; clearing each
                // time would drop the columns the fragment declared.
                if (value != _flexGridRowHeaderColumns)
                {
                    // The old declarations are removed before the new fragment is stored, so
                    // columns from the previous fragment do not stay next to the ones the new
                    // fragment declares.
                    RowHeaderColumns.Clear();
                    _flexGridRowHeaderColumns = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.AspNetCore.Components.RenderFragment"/> that contains row declarations for the column header character panel.
        /// </summary>
        [Parameter]
        public RenderFragment FlexGridColumnHeaderRows
        {
            get => _flexGridColumnHeaderRows;
            set
            {
                // As with the row header columns, the column header rows are reset only when the
                // fragment really changes, so a re-render that passes the same fragment keeps the
                // rows it declared.
                if (value != _flexGridColumnHeaderRows)
                {
                    ColumnHeaderRows.Clear();
                    _flexGridColumnHeaderRows = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.AspNetCore.Components.RenderFragment"/> that contains behaviors definitions for the <see cref="FlexGrid"/>.
        /// </summary>
        [Parameter]
        public RenderFragment FlexGridBehaviors { get; set; }

        /// <summary>
        /// The deepest group level currently present in the row collection.
        /// </summary>
        public int MaxGroupLevel => _rows.MaxGroupLevel;

        /// <summary>
        /// ConvertToPanelRange returns a pair; only the range part (Item2) is exposed here, and the
        /// panel part is discarded.
        /// </summary>
        public GridCellRange ViewRange => CellFactory.ConvertToPanelRange(base.ViewRange).Item2;

        [Parameter]
        public GridStyle StyleKind
        {
            get => _style;
            set
            {
                // Setting the same style kind again does nothing, so repeated parameter sets do
                // not reapply the preset or undo values the user set afterwards.
                if (_style != value)
                {
                    _style = value;
                    UpdateStyle();
                }
            }
        }

        /// <summary>
        /// Classic sets a fixed group of properties; every other style kind clears that same group
        /// back to defaults. A property added to one branch must be added to the other as well, or
        /// switching away from Classic will leave it behind.
        /// </summary>
        private void UpdateStyle()
        {
            if(StyleKind == GridStyle.Classic)
            {
                // Classic shows all headers and grid lines, uses a cell-range selection with a
                // marquee, and allows merging everywhere.
                HeadersVisibility = GridHeadersVisibility.All;
                GridLinesVisibility = GridLinesVisibility.All;
                ColumnHeaderGridLinesVisibility = GridLinesVisibility.All;
                RowHeaderGridLinesVisibility = GridLinesVisibility.All;
                TopLeftHeaderGridLinesVisibility = GridLinesVisibility.All;
                ShowMarquee = true;
                SelectionMode = GridSelectionMode.CellRange;
                AllowMerging = GridAllowMerging.All;

                // Classic uses 38 pixels for row, group row and column header heights and for the
                // row header width.
                DefaultRowHeight = new GridLength(38);
                DefaultGroupRowHeight = new GridLength(38);
                DefaultColumnHeaderRowHeight = new GridLength(38);
                DefaultRowHeaderColumnWidth = new GridLength(38);

                Style.BorderStyle = C1.Blazor.Core.C1StyleBorderStyle.Solid;
                Style.BorderWidth = 1;
                Style.BorderColor = Core.ThemeEx.ApplicationTheme.BorderBrush;

                // The new cell style is built from the existing CellStyle, so only the padding is
                // overridden and other cell style settings are kept.
                CellStyle = new C1Style(CellStyle)
                {
                    Padding = ThicknessEx.Create(4, 8)
                };

                // The header and group row styles are replaced outright rather than copied from
                // the current style, so any custom header style set earlier is lost when Classic
                // is applied.
                ColumnHeaderStyle = new C1Style()
                {
                    Color = Core.ThemeEx.ApplicationTheme.ForegroundBrush,
                    ["background-image"] = "linear-gradient(to bottom, rgba(250, 250, 250, 240) , rgba(219, 219, 219, 240))",
                };
                RowHeaderStyle = new C1Style()
                {
                    Color = Core.ThemeEx.ApplicationTheme.ForegroundBrush,
                    ["background-image"] = "linear-gradient(to right, rgba(250, 250, 250, 240) , rgba(219, 219, 219, 240))",
                };
                TopLeftHeaderStyle = new C1Style()
                {
                    Color = Core.ThemeEx.ApplicationTheme.ForegroundBrush,
                    ["background-image"] = "linear-gradient(to right bottom, rgba(250, 250, 250, 240) , rgba(219, 219, 219, 240))",
                };
                GroupRowStyle = new C1Style()
                {
                    Color = Core.ThemeEx.ApplicationTheme.ForegroundBrush,                    
                    ["background-image"] = "linear-gradient(to bottom, rgba(250, 250, 250, 240) , rgba(219, 219, 219, 240))"
                };

                SortIconPosition = GridSortIconPosition.Right;
                SortAscendingIconTemplate = C1.Blazor.Core.C1IconTemplate.TriangleUp;
                GroupExpandedIconTemplate = C1.Blazor.Core.C1IconTemplate.TriangleRightDown;
                GroupCollapsedIconTemplate = C1.Blazor.Core.C1IconTemplate.TriangleRight;

                // Frozen pane separator lines use an opaque grey in Classic.
                FrozenLinesBrush = ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 155, 155, 155));

                // In Classic, pressing Enter moves the cursor down.
                KeyActionEnter = GridEnterAction.MoveDown;
            }
            else // Inherit
            {
                // Clearing values instead of assigning defaults lets each property fall back to
                // its inherited or default value.
                ClearValue(HeadersVisibilityProperty);
                ClearValue(GridLinesVisibilityProperty);
                ClearValue(ColumnHeaderGridLinesVisibilityProperty);
                ClearValue(RowHeaderGridLinesVisibilityProperty);
                ClearValue(TopLeftHeaderGridLinesVisibilityProperty);

                ClearValue(ShowMarqueeProperty);

                // Unlike the Classic branch, CellStyle, the border settings of Style,
                // SortDescendingIconTemplate and similar values are not cleared here, so Classic's
                // padding and border remain after switching away.
                ClearValue(ColumnHeaderStyleProperty);
                ClearValue(RowHeaderStyleProperty);
                ClearValue(TopLeftHeaderStyleProperty);
                ClearValue(GroupRowStyleProperty);

                ClearValue(SelectionModeProperty);

                ClearValue(AllowMergingProperty);

                ClearValue(DefaultRowHeightProperty);
                ClearValue(DefaultGroupRowHeightProperty);
                ClearValue(DefaultColumnHeaderRowHeightProperty);
                ClearValue(DefaultRowHeaderColumnWidthProperty);

                ClearValue(SortIconPositionProperty);
                ClearValue(SortAscendingIconTemplateProperty);
                ClearValue(GroupExpandedIconTemplateProperty);
                ClearValue(GroupCollapsedIconTemplateProperty);

                ClearValue(FrozenLinesBrushProperty);

                ClearValue(KeyActionEnterProperty);
            }
        }

        /// <summary>
        /// Allows you to override the columns created for AutoGenerateColumns.
        /// </summary>
        /// <remarks>
        /// Inside the event handler you can modify the data
        /// type, the header or the binding associated with each column.
        /// If you decide that a column should not be created at all,
        /// set the <b>Cancel</b> property to
        /// <b>true</b> to prevent it.
        /// </remarks>
        [Parameter]
        public EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn { get; set; }

        /// <summary>
        /// Occurs before the <see cref="ItemsSource" /> property changes.
        /// </summary>
        [Parameter]
        public EventHandler ItemsSourceChanging { get; set; }

        /// <summary>
        /// Occurs after the <see cref="ItemsSource" /> property changes.
        /// </summary>
        [Parameter]
        public EventHandler ItemsSourceChanged { get; set; }

        /// <summary>
        /// Occurs when the user starts editing the content of a cell.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> BeginningEdit { get; set; }

        /// <summary>
        /// Occurs when a cell enters edit mode
        /// and gives client code a chance to change the cell editor.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> PrepareCellForEdit { get; set; }

        /// <summary>
        /// Occurs after a cell loses input focus and gives client code
        /// a chance to check or adjust the value
        /// before it is copied to the data source.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> CellEditEnding { get; set; }

        /// <summary>
        /// Occurs after a cell exits edit mode and its content has been
        /// updated.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> CellEditEnded { get; set; }

        /// <summary>
        /// Occurs when the user clicks a cell.
        /// </summary>
        [Parameter]
        public EventHandler<GridInputEventArgs> CellTapped { get; set; }

        /// <summary>
        /// Occurs when the user double clicks a cell.
        /// </summary>
        [Parameter]
        public EventHandler<GridInputEventArgs> CellDoubleTapped { get; set; }

        /// <summary>
        /// Occurs when the user long presses a cell.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellLongPressed;

        /// <summary>
        /// Occurs before the cursor position has changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanging;

        /// <summary>
        /// Occurs after the cursor position has changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanged;

        /// <summary>
        /// Occurs before the selection position has changed.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellRangeEventArgs> SelectionChanging { get; set; }

        /// <summary>
        /// Occurs after the selection position has changed.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellRangeEventArgs> SelectionChanged { get; set; }

        /// <summary>
        /// Occurs before the user changes the size of a column by resizing it manually (using the mouse).
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingColumn;

        /// <summary>
        /// Occurs before the user changes the size of a row by resizing it manually (using the mouse).
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingRow;

        /// <summary>
        /// Occurs after the user changes the size of a column by resizing it manually (using the mouse).
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedColumn;

        /// <summary>
        /// Occurs after the user changes the size of a row by resizing it manually (using the mouse).
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedRow;

        /// <summary>
        /// Occurs when a <see cref="Row"/> "IsCollapsed"
        /// property is about to change.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging { get; set; }

        /// <summary>
        /// Occurs when a <see cref="Row"/> "IsCollapsed"
        /// property has changed.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged { get; set; }

        /// <summary>
        /// Occurs before a new or existing row is added to the grid and allows clients
        /// to provide a new data item.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> BeginningRowEdit { get; set; }

        /// <summary>
        /// Occurs after a new or existing row exits edit mode.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> RowEditEnding { get; set; }

        /// <summary>
        /// Occurs after a new or existing row exits edit mode and its content has been
        /// updated.
        /// </summary>
        [Parameter]
        public EventHandler<GridCellEditEventArgs> RowEditEnded { get; set; }

        /// <summary>
        /// Occurs before the <see cref="ItemsSource" /> property changes.
        /// </summary>
        private void OnItemsSourceChanging() => ItemsSourceChanging?.Invoke(this, new EventArgs());

        /// <summary>
        /// Occurs after the <see cref="ItemsSource" /> property changes.
        /// </summary>
        private void OnItemsSourceChanged() => ItemsSourceChanged?.Invoke(this, new EventArgs());

        /// <summary>
        /// Occurs before a column popup is shown.
        /// </summary>
        [Parameter]
        public EventHandler<GridColumnOptionsLoadingEventArgs> ColumnOptionsLoading { get; set; }

        /// <summary>
        /// Occurs before the creation of a context selection menu.
        /// </summary>
        public event EventHandler<GridSelectionMenuEventArgs> CreatingSelectionMenu;


        /// <summary>
        /// Raises the <see cref="AutoGeneratingColumn" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridAutoGeneratingColumnEventArgs" /> that contains the event data.</param>
        protected virtual void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e) => AutoGeneratingColumn?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanging" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnGroupCollapsedChanging(GridCellRangeEventArgs e) => GroupCollapsedChanging?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnGroupCollapsedChanged(GridCellRangeEventArgs e) => GroupCollapsedChanged?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="BeginningRowEdit" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs" /> that contains the event data.</param>
        protected void OnBeginningRowEdit(GridCellEditEventArgs e) => BeginningRowEdit?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="RowEditEnding" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs" /> that contains the event data.</param>
        protected void OnRowEditEnding(GridCellEditEventArgs e) => RowEditEnding?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="RowEditEnded" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellEditEventArgs" /> that contains the event data.</param>
        protected void OnRowEditEnded(GridCellEditEventArgs e) => RowEditEnded?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="CursorChanging" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected void OnCursorChanging(GridCellRangeEventArgs e) => CursorChanging?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="CursorChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected void OnCursorChanged(GridCellRangeEventArgs e) => CursorChanged?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="SelectionChanging" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnSelectionChanging(GridCellRangeEventArgs e) => SelectionChanging?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="SelectionChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnSelectionChanged(GridCellRangeEventArgs e) => SelectionChanged?.Invoke(this, e);

        // UI Interaction:
        /// <summary>
        /// Raises the <see cref="CellTapped" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridInputEventArgs" /> that contains the event data.</param>
        protected void OnCellTapped(GridInputEventArgs e) => CellTapped?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="CellDoubleTapped" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridInputEventArgs" /> that contains the event data.</param>
        protected void OnCellDoubleTapped(GridInputEventArgs e) => CellDoubleTapped?.Invoke(this, e);


        /// <summary>
        /// Raises the <see cref="CellLongPressed" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridInputEventArgs" /> that contains the event data.</param>
        protected void OnCellLongPressed(GridInputEventArgs e) => CellLongPressed?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="ResizingColumn" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnResizingColumn(GridCellRangeEventArgs e) => ResizingColumn?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="ResizingRow" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnResizingRow(GridCellRangeEventArgs e) => ResizingRow?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="ResizedColumn" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnResizedColumn(GridCellRangeEventArgs e) => ResizedColumn?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="ResizedRow" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellRangeEventArgs" /> that contains the event data.</param>
        protected internal void OnResizedRow(GridCellRangeEventArgs e) => ResizedRow?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="ColumnOptionsLoading" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridColumnOptionsLoadingEventArgs" /> that contains the event data.</param>
        protected internal void OnColumnOptionsLoading(GridColumnOptionsLoadingEventArgs e) => ColumnOptionsLoading?.Invoke(this, e);

        /// <summary>
        /// Raises the <see cref="CreatingSelectionMenu" /> event.
        /// </summary>
        /// <param name="e">A <see cref="GridSelectionMenuEventArgs" /> that contains the event data.</param>
        protected internal void OnCreatingSelectionMenu(GridSelectionMenuEventArgs e) => CreatingSelectionMenu?.Invoke(this, e);

        // Overrides for converting event args:
        protected internal override sealed void OnBeginningEdit(GridControlEditEventArgs e)
        {
            // Base arguments use control-wide cell ranges; they are converted to a panel and
            // panel-local range before being forwarded. Item1.Value assumes the conversion always
            // finds a panel for an edit range, and throws if it does not.
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellEditEventArgs forwardedArgs = new GridCellEditEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2, e.Editor, e.CancelEdits);
            // The editor is passed on by reference and the cancellation state is copied back, so a
            // handler that cancels or swaps the editor affects the base operation.
            BeginningEdit?.Invoke(this, forwardedArgs);
            e.Cancel = forwardedArgs.Cancel;
        }

        protected internal override sealed void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellEditEventArgs forwardedArgs = new GridCellEditEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2, e.Editor, e.CancelEdits);
            PrepareCellForEdit?.Invoke(this, forwardedArgs);
        }

        protected internal override sealed void OnCellEditEnding(GridControlEditEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellEditEventArgs forwardedArgs = new GridCellEditEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2, e.Editor, e.CancelEdits);
            CellEditEnding?.Invoke(this, forwardedArgs);
            e.Cancel = forwardedArgs.Cancel;
        }

        protected internal override sealed void OnCellEditEnded(GridControlEditEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellEditEventArgs forwardedArgs = new GridCellEditEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2, e.Editor, e.CancelEdits);
            CellEditEnded?.Invoke(this, forwardedArgs);
        }

        /// <summary>
        /// Resize notifications are forwarded through the public On overloads, so subclasses that
        /// override those overloads still see the converted arguments.
        /// </summary>
        protected internal override sealed void OnResizingColumn(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2);
            OnResizingColumn(forwardedArgs);
        }

        protected internal override sealed void OnResizingRow(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2);
            OnResizingRow(forwardedArgs);
        }

        protected internal override sealed void OnResizedColumn(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2);
            OnResizedColumn(forwardedArgs);
        }

        protected internal override sealed void OnResizedRow(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.Value, convertedRange.Item2);
            OnResizedRow(forwardedArgs);
        }

        protected internal override sealed void OnSelectionChanging(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            // Selection ranges may fall outside any panel, for example when the selection is
            // cleared, so a missing panel becomes the default value instead of throwing as the
            // edit and resize paths do.
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.GetValueOrDefault(), convertedRange.Item2);
            OnSelectionChanging(forwardedArgs);
            e.Cancel = forwardedArgs.Cancel;
        }

        protected internal override sealed void OnSelectionChanged(GridControlRangeEventArgs e)
        {
            var convertedRange = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs forwardedArgs = new GridCellRangeEventArgs(e.Cancellable, convertedRange.Item1.GetValueOrDefault(), convertedRange.Item2);
            OnSelectionChanged(forwardedArgs);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The base grid output is wrapped in its own region so its internal sequence numbers
            // cannot collide with the fixed sequence numbers used below for the cascading
            // declaration blocks; removing the region would make Blazor's diffing match frames by
            // the wrong numbers.
            builder.OpenRegion(0);
            base.BuildRenderTree(builder);
            builder.CloseRegion();
            // Each declaration fragment is cascaded with the collection it fills, so child column
            // or row components can find their target collection; a block is emitted only when its
            // fragment is set, and the sequence numbers stay fixed per block so toggling one block
            // does not disturb the others.
            if (FlexGridColumns != null)
            {
                builder.OpenComponent<CascadingValue<GridColumnCollection>>(1);
                builder.AddAttribute(2, "Value", Columns);
                builder.AddAttribute(3, "ChildContent", FlexGridColumns);
                builder.CloseComponent();
            }
            if (FlexGridRows != null)
            {
                builder.OpenComponent<CascadingValue<GridRowCollection>>(4);
                builder.AddAttribute(5, "Value", Rows);
                builder.AddAttribute(6, "ChildContent", FlexGridRows);
                builder.CloseComponent();
            }
            if (FlexGridRowHeaderColumns != null)
            {
                builder.OpenComponent<CascadingValue<GridColumnCollection>>(7);
                // Row header column declarations go into the row header panel's columns, not into
                // the main Columns collection.
                builder.AddAttribute(8, "Value", RowHeaders.Columns);
                builder.AddAttribute(9, "ChildContent", FlexGridRowHeaderColumns);
                builder.CloseComponent();
            }
            if (FlexGridColumnHeaderRows != null)
            {
                builder.OpenComponent<CascadingValue<GridRowCollection>>(10);
                // Column header row declarations go into the column header panel's rows, not into
                // the main Rows collection.
                builder.AddAttribute(11, "Value", ColumnHeaders.Rows);
                builder.AddAttribute(12, "ChildContent", FlexGridColumnHeaderRows);
                builder.CloseComponent();
            }
            if (FlexGridBehaviors != null)
            {
                // Behaviors receive the grid itself as the cascaded value, since they attach to
                // the control rather than to a row or column collection.
                builder.OpenComponent<CascadingValue<FlexGrid>>(13);
                builder.AddAttribute(14, "Value", this);
                builder.AddAttribute(15, "ChildContent", FlexGridBehaviors);
                builder.CloseComponent();
            }
            // The context menu is added last so it is rendered after the grid content and the
            // declaration blocks.
            if (_contextMenu != null)
                builder.AddContent(20, _contextMenu);
        }

        private Type ItemType { get; set; }
        private bool IsAutoGenerating { get; set; }
        private GridRowEditingState _editingRowState;
        private bool _isLoadingDesignTimeData;
        private bool _isItemsSourceForDesignTime;
    }
}
