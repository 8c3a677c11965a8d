// Written for the build: the members of FlexGrid that its own files (163) and its rows, columns, cells and behaviours
// call and no WinUI file holds: the row and column collections and the four panels over them, the cell factory and
// merge manager, the bound data collection and the generation of its columns, the row-edit state, the cached styles
// and fonts, and the grid's events with the methods that raise them (in panel coordinates, as the Blazor edition,
// 216's FlexGrid.cs, has them).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.DataCollection;
using C1.WinUI.Grid.Automation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Grid
{
    public partial class FlexGrid
    {
        #region model

        private GridColumnCollection _columns;
        private GridContentRowCollection _rows;
        private GridColumnCollection _rowHeaderColumns;
        private GridRowCollection _columnHeaderRows;
        private GridMergeManager _mergeManager;
        private IDataCollection<object> _view;
        private FilterExpression _viewFilter;
        private GridRowEditingState _editingRowState;
        private bool _isLoadingDesignTimeData;
        private bool _isItemsSourceForDesignTime;
        private FlexGridAutomationPeer _peer;

        private C1.WinUI.Core.C1Font _columnHeaderFont;
        private C1.WinUI.Core.C1Font _rowHeaderFont;
        private C1.WinUI.Core.C1Font _groupRowFont;

        private C1.WinUI.Core.CachedValue<Style> _actualRowStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualAlternatingRowStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualNewRowStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualGroupRowStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualColumnHeaderStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualRowHeaderStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualTopLeftHeaderStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualColumnHeaderSelectedStyle;
        private C1.WinUI.Core.CachedValue<Style> _actualRowHeaderSelectedStyle;

        /// <summary>
        /// Gets the collection of <see cref="GridColumn"/> objects that define the columns of the cells.
        /// </summary>
        public GridColumnCollection Columns => _columns;

        /// <summary>
        /// Gets the collection of <see cref="GridRow"/> objects of the cells: the data rows (bound, group, details)
        /// with the new row and the load-more row.
        /// </summary>
        public GridRowCollection Rows => _rows;

        /// <summary>
        /// Gets the rows of the column headers.
        /// </summary>
        public GridRowCollection ColumnHeaderRows => _columnHeaderRows;

        /// <summary>
        /// Gets the columns of the row headers.
        /// </summary>
        public GridColumnCollection RowHeaderColumns => _rowHeaderColumns;

        /// <summary>
        /// Gets the panel of the data cells (<see cref="Rows"/> by <see cref="Columns"/>).
        /// </summary>
        public GridPanel Cells { get; private set; }

        /// <summary>
        /// Gets the panel of the column headers (<see cref="ColumnHeaderRows"/> by <see cref="Columns"/>).
        /// </summary>
        public GridPanel ColumnHeaders { get; private set; }

        /// <summary>
        /// Gets the panel of the row headers (<see cref="Rows"/> by <see cref="RowHeaderColumns"/>).
        /// </summary>
        public GridPanel RowHeaders { get; private set; }

        /// <summary>
        /// Gets the top-left panel (<see cref="ColumnHeaderRows"/> by <see cref="RowHeaderColumns"/>).
        /// </summary>
        public GridPanel TopLeftCells { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="GridCellFactory"/> that creates the cells; it is the grid control's adapter.
        /// Null sets a new default factory.
        /// </summary>
        public GridCellFactory CellFactory
        {
            get => Adapter as GridCellFactory;
            set => Adapter = value ?? new GridCellFactory();
        }

        /// <summary>
        /// Gets or sets the <see cref="GridMergeManager"/> that merges the cells. Null sets a new default one.
        /// </summary>
        public GridMergeManager MergeManager
        {
            get => _mergeManager;
            set
            {
                if (_mergeManager != null)
                    _mergeManager.Grid = null;
                _mergeManager = value ?? new GridMergeManager();
                _mergeManager.Grid = this;
            }
        }

        /// <summary>
        /// Gets the data collection the grid shows: the <see cref="ItemsSource"/> when it is one, else a collection
        /// over it.
        /// </summary>
        public IDataCollection<object> DataCollection => _view;

        /// <summary>
        /// The deepest group level of the data collection, -1 when it is not grouped.
        /// </summary>
        internal int MaxGroupLevel => _rows?.MaxGroupLevel ?? -1;

        internal double ActualTreeIndent { get; private set; }

        internal double ActualMinColumnWidth { get; private set; }

        internal double ActualMinRowHeight { get; private set; }

        internal GridAllowMerging ActualAllowMerging { get; private set; }

        private bool IsAutoGenerating { get; set; }

        /// <summary>
        /// The selection menu (Cut, Copy, Paste, Delete, Undo) shown at a cell.
        /// </summary>
        private MenuFlyout Flyout { get; set; }

        /// <summary>
        /// WinUI brushes have no frozen (read-only, shareable) state, so a brush is used as it is given.
        /// </summary>
        private static void FreezeBrush(Brush brush)
        {
        }

        #endregion

        #region data source

        private void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            OnItemsSourceChanging(EventArgs.Empty);
        }

        /// <summary>
        /// Binds the rows to the new source: a data collection is shown as it is, another list through a
        /// <see cref="C1DataCollection{T}"/> (which sorts, filters and groups it); then the columns are generated.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // A source that is set by the program replaces the design-time one for good.
            if (!_isLoadingDesignTimeData)
                _isItemsSourceForDesignTime = false;
            if (_view != null)
                _view.CollectionChanged -= OnDataCollectionChanged;
            _view = newValue == null ? null : newValue as IDataCollection<object> ?? new C1DataCollection<object>(newValue);
            _viewFilter = _view?.GetFilterExpression();
            if (_view != null)
                _view.CollectionChanged += OnDataCollectionChanged;
            _rows.SetItemsSource(_view);
            GenerateColumns();
            OnItemsSourceChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A change of the data collection under another filter expression than before tells that it was filtered.
        /// </summary>
        private void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var filter = _view?.GetFilterExpression();
            if (!ReferenceEquals(filter, _viewFilter))
            {
                _viewFilter = filter;
                OnFilterChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the generated columns with a column for each public readable property of the data items (those
        /// not marked [Browsable(false)]), when <see cref="AutoGenerateColumns"/> is set; handlers of
        /// <see cref="AutoGeneratingColumn"/> can change or cancel each. Columns added by the program stay.
        /// </summary>
        private void GenerateColumns()
        {
            if (_columns == null)
                return;
            try
            {
                IsAutoGenerating = true;
                for (int i = _columns.Count - 1; i >= 0; i--)
                {
                    if (_columns[i].IsAutoGenerated)
                        _columns.RemoveAt(i);
                }
                if (!AutoGenerateColumns || _view == null)
                    return;
                var itemType = _view.GetItemType();
                if (itemType == null || itemType == typeof(object))
                    return;
                foreach (var property in itemType.GetRuntimeProperties())
                {
                    if (property.GetMethod == null || !property.GetMethod.IsPublic || property.GetMethod.IsStatic || property.GetIndexParameters().Length > 0)
                        continue;
                    if (property.GetCustomAttribute<BrowsableAttribute>()?.Browsable == false)
                        continue;
                    var e = new GridAutoGeneratingColumnEventArgs(property, new GridColumn(property));
                    OnAutoGeneratingColumn(e);
                    if (e.Cancel || e.Column == null)
                        continue;
                    e.Column.IsAutoGenerated = true;
                    _columns.Add(e.Column);
                }
            }
            finally
            {
                IsAutoGenerating = false;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs before the <see cref="ItemsSource"/> property changes.
        /// </summary>
        public event EventHandler ItemsSourceChanging;

        /// <summary>
        /// Occurs after the <see cref="ItemsSource"/> property changes.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Occurs when the data collection has been filtered.
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Allows you to override the columns created for <see cref="AutoGenerateColumns"/>, or to cancel them.
        /// </summary>
        public event EventHandler<GridAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>
        /// Occurs when the user starts editing the content of a cell.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningEdit;

        /// <summary>
        /// Occurs when a cell enters edit mode and gives client code a chance to change the cell editor.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> PrepareCellForEdit;

        /// <summary>
        /// Occurs before the value of an edited cell is copied to the data source.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnding;

        /// <summary>
        /// Occurs after a cell exits edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnded;

        /// <summary>
        /// Occurs when the user taps a cell.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellTapped;

        /// <summary>
        /// Occurs when the user double taps a cell.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellDoubleTapped;

        /// <summary>
        /// Occurs when the user long presses a cell.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellLongPressed;

        /// <summary>
        /// Occurs before the cursor position changes.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanging;

        /// <summary>
        /// Occurs after the cursor position changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanged;

        /// <summary>
        /// Occurs before the selection changes.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> SelectionChanging;

        /// <summary>
        /// Occurs after the selection changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs before the user resizes a column.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingColumn;

        /// <summary>
        /// Occurs before the user resizes a row.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingRow;

        /// <summary>
        /// Occurs after the user resized a column.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedColumn;

        /// <summary>
        /// Occurs after the user resized a row.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedRow;

        /// <summary>
        /// Occurs before a group row is collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanging;

        /// <summary>
        /// Occurs after a group row was collapsed or expanded.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> GroupCollapsedChanged;

        /// <summary>
        /// Occurs before a new or existing row enters edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningRowEdit;

        /// <summary>
        /// Occurs before a row exits edit mode.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnding;

        /// <summary>
        /// Occurs after a row exited edit mode and its content was committed or cancelled.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> RowEditEnded;

        /// <summary>
        /// Occurs before the selection menu is shown; handlers can change its items.
        /// </summary>
        public event EventHandler<GridSelectionMenuEventArgs> CreatingSelectionMenu;

        protected virtual void OnItemsSourceChanging(EventArgs e) => ItemsSourceChanging?.Invoke(this, e);

        protected virtual void OnItemsSourceChanged(EventArgs e) => ItemsSourceChanged?.Invoke(this, e);

        protected virtual void OnFilterChanged(EventArgs e) => FilterChanged?.Invoke(this, e);

        protected virtual void OnAutoGeneratingColumn(GridAutoGeneratingColumnEventArgs e) => AutoGeneratingColumn?.Invoke(this, e);

        protected virtual void OnCellTapped(GridInputEventArgs e) => CellTapped?.Invoke(this, e);

        protected virtual void OnCellDoubleTapped(GridInputEventArgs e) => CellDoubleTapped?.Invoke(this, e);

        protected virtual void OnCellLongPressed(GridInputEventArgs e) => CellLongPressed?.Invoke(this, e);

        protected virtual void OnCursorChanging(GridCellRangeEventArgs e) => CursorChanging?.Invoke(this, e);

        protected virtual void OnCursorChanged(GridCellRangeEventArgs e) => CursorChanged?.Invoke(this, e);

        protected virtual void OnSelectionChanging(GridCellRangeEventArgs e) => SelectionChanging?.Invoke(this, e);

        protected virtual void OnSelectionChanged(GridCellRangeEventArgs e) => SelectionChanged?.Invoke(this, e);

        protected virtual void OnResizingColumn(GridCellRangeEventArgs e) => ResizingColumn?.Invoke(this, e);

        protected virtual void OnResizingRow(GridCellRangeEventArgs e) => ResizingRow?.Invoke(this, e);

        protected virtual void OnResizedColumn(GridCellRangeEventArgs e) => ResizedColumn?.Invoke(this, e);

        protected virtual void OnResizedRow(GridCellRangeEventArgs e) => ResizedRow?.Invoke(this, e);

        protected internal virtual void OnGroupCollapsedChanging(GridCellRangeEventArgs e) => GroupCollapsedChanging?.Invoke(this, e);

        protected internal virtual void OnGroupCollapsedChanged(GridCellRangeEventArgs e) => GroupCollapsedChanged?.Invoke(this, e);

        protected virtual void OnBeginningRowEdit(GridCellEditEventArgs e) => BeginningRowEdit?.Invoke(this, e);

        protected virtual void OnRowEditEnding(GridCellEditEventArgs e) => RowEditEnding?.Invoke(this, e);

        protected virtual void OnRowEditEnded(GridCellEditEventArgs e) => RowEditEnded?.Invoke(this, e);

        protected virtual void OnCreatingSelectionMenu(GridSelectionMenuEventArgs e) => CreatingSelectionMenu?.Invoke(this, e);

        // The grid control raises its edit, resize and selection events in its own (global) coordinates; the grid
        // raises them in the coordinates of the panel they fall in.

        private GridCellEditEventArgs ToPanelEditArgs(GridControlEditEventArgs e)
        {
            var (type, range) = CellFactory.ConvertToPanelRange(e.CellRange);
            return new GridCellEditEventArgs(e.Cancellable, type.GetValueOrDefault(), range, e.Editor, e.CancelEdits) { Cancel = e.Cancel };
        }

        private GridCellRangeEventArgs ToPanelRangeArgs(GridControlRangeEventArgs e)
        {
            var (type, range) = CellFactory.ConvertToPanelRange(e.CellRange);
            return new GridCellRangeEventArgs(e.Cancellable, type.GetValueOrDefault(), range) { Cancel = e.Cancel };
        }

        protected internal sealed override void OnBeginningEdit(GridControlEditEventArgs e)
        {
            var ea = ToPanelEditArgs(e);
            BeginningEdit?.Invoke(this, ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
            var ea = ToPanelEditArgs(e);
            PrepareCellForEdit?.Invoke(this, ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnCellEditEnding(GridControlEditEventArgs e)
        {
            var ea = ToPanelEditArgs(e);
            CellEditEnding?.Invoke(this, ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnCellEditEnded(GridControlEditEventArgs e)
        {
            CellEditEnded?.Invoke(this, ToPanelEditArgs(e));
        }

        protected internal sealed override void OnResizingColumn(GridControlRangeEventArgs e)
        {
            var ea = ToPanelRangeArgs(e);
            OnResizingColumn(ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnResizingRow(GridControlRangeEventArgs e)
        {
            var ea = ToPanelRangeArgs(e);
            OnResizingRow(ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnResizedColumn(GridControlRangeEventArgs e)
        {
            OnResizedColumn(ToPanelRangeArgs(e));
        }

        protected internal sealed override void OnResizedRow(GridControlRangeEventArgs e)
        {
            OnResizedRow(ToPanelRangeArgs(e));
        }

        protected internal sealed override void OnSelectionChanging(GridControlRangeEventArgs e)
        {
            var ea = ToPanelRangeArgs(e);
            OnSelectionChanging(ea);
            e.Cancel = ea.Cancel;
        }

        protected internal sealed override void OnSelectionChanged(GridControlRangeEventArgs e)
        {
            OnSelectionChanged(ToPanelRangeArgs(e));
        }

        #endregion

        #region cells

        /// <summary>
        /// Gets the range of data cells in view.
        /// </summary>
        public new GridCellRange ViewRange => CellFactory.ConvertToPanelRange(base.ViewRange).range;

        /// <summary>
        /// Selects a range of data cells and scrolls it into view.
        /// </summary>
        public void Select(GridCellRange range)
        {
            Select(range, true);
        }

        #endregion

        #region dragging

        /// <summary>
        /// Whether a row of the cells (or of the column headers) can be dragged: the grid allows dragging rows and the
        /// row does.
        /// </summary>
        protected internal virtual bool CanDragRow(bool isHeader, int row)
        {
            var rows = isHeader ? ColumnHeaderRows : Rows;
            return row >= 0 && row < rows.Count && rows[row].ActualAllowDragging;
        }

        /// <summary>
        /// Whether a column of the cells (or of the row headers) can be dragged: the grid allows dragging columns and
        /// the column does.
        /// </summary>
        protected internal virtual bool CanDragColumn(bool isHeader, int column)
        {
            var columns = isHeader ? RowHeaderColumns : Columns;
            return column >= 0 && column < columns.Count && columns[column].ActualAllowDragging;
        }

        /// <summary>
        /// Whether a dragged column can be dropped at another position: as for rows (CanDropRow), every column it
        /// passes, both ends included, must allow dragging.
        /// </summary>
        protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
        {
            var columns = isHeader ? RowHeaderColumns : Columns;
            for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
            {
                if (i < 0 || i >= columns.Count || !columns[i].ActualAllowDragging)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
