using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a row within a grid.
    /// </summary>
    public partial class GridRow : GridRowCol, INotifyPropertyChanged
    {
        internal const double DEFAULT_ROW_HEIGHT = 40.0d;
        internal const double DEFAULT_ROW_MINHEIGHT = 0;
        internal const double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;

        private Dictionary<GridColumn, object> _unboundValues;
        private bool _isVisible = true;
        private GridLength _height = GridLengthEx.Default;
        private GridRowCollection _rows;
        private int? _level;

        private Brush _backgroundColor;
        private Brush _textColor;
        private Brush _headerBackgroundColor;
        private Brush _headerTextColor;
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRow"/> class.
        /// </summary>
        public GridRow()
        {
            // -1 means unset: ActualMinHeight and ActualMaxHeight then fall back to the
            // collection's sizes, while 0 or more is taken as an explicit limit.
            MinHeight = -1;
            MaxHeight = -1;
        }

        /// <inheritdoc/>
        protected virtual void OnAttached()
        {
        }

        /// <inheritdoc/>
        protected virtual void OnDetached()
        {
        }

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> that contains the row.
        /// </summary>
        public FlexGrid Grid => Rows?.Grid;

        /// <summary>
        /// Gets the <see cref="GridRowCollection"/> object that contains the row.
        /// </summary>
        protected internal GridRowCollection Rows
        {
            // The setter calls OnDetached for the old collection before OnAttached for the new
            // one, so an override never sees two collections at once. Setting null only detaches.
            get => _rows;
            internal set
            {
                if (_rows != null)
                {
                    OnDetached();
                }
                _rows = value;
                if (_rows != null)
                {
                    OnAttached();
                }
            }
        }

        /// <summary>
        /// Gets a value that represents the value in the <see langword="DataItem"/> associated with this row.
        /// </summary>
        public virtual object DataItem => UnboundValues;

        /// <summary>
        /// Created lazily on first read, so rows that never hold unbound values allocate nothing.
        /// </summary>
        internal Dictionary<GridColumn, object> UnboundValues
        {
            get
            {
                if (_unboundValues == null)
                {
                    _unboundValues = new Dictionary<GridColumn, object>();
                }
                return _unboundValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this row is visible.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible != value)
                {
                    // The layout is told about the change both before and after the flag flips.
                    // The changing call passes !IsVisible, which is the new value at that point,
                    // because the field still holds the old one.
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this row can be resized at runtime.
        /// </summary>
        public bool AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether this row can be reordered at runtime.
        /// </summary>
        public bool AllowDragging { get; set; } = true;

        /// <summary>
		/// Gets or sets the parent <see cref="GridGroupRow"/> of this item.
		/// </summary>
        public GridGroupRow Parent { get; internal set; }

        /// <summary>
        /// Gets or sets the level of this item in multi-level GroupRows.
        /// </summary>
        public int Level
        {
            // An explicit value wins; otherwise the depth is one more than the parent group's, so
            // a top-level row is 0 and a row under one group is 1.
            get
            {
                if (_level.HasValue)
                {
                    return _level.Value;
                }
                if (Parent != null)
                {
                    return Parent.Level + 1;
                }
                return 0;
            }
            set { _level = value; }
        }

        /// <summary>
        /// Gets or sets the size of the row.
        /// </summary>
        public GridLength Height
        {
            get => _height;
            set
            {
                if (!GridLengthEx.IsSame(_height, value))
                {
                    _height = value;
                    // Notifies the cell factory so the layout is recomputed for this index, in the
                    // header or data area as appropriate.
                    Grid?.CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(IsHeader, Index));
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum height of the row.
        /// </summary>
        public double MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the row.
        /// </summary>
        public double MaxHeight { get; set; }

        /// <summary>
        /// Gets the actual height of the row.
        /// </summary>
        public double ActualHeight
        {
            get
            {
                if (Grid == null)
                {
                    return 0.0;
                }
                // A row outside the grid's data rows is treated as a header row when looking up
                // its rendered height.
                var headerRow = Rows != Grid.Rows;
                return Grid.CellFactory.GetRowInfo(headerRow, Index).RenderHeight;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the row is currently visible.
        /// </summary>
        public bool ActualVisible
        {
            get
            {
                // Hidden if any ancestor group row is hidden, not only if this row is.
                return IsVisible && (Parent == null || Parent.ActualVisible);
            }
        }

        internal virtual double ActualMinHeight => MinHeight >= 0 ? MinHeight : Rows.ActualMinSize;

        internal virtual double ActualMaxHeight => MaxHeight >= 0 ? MaxHeight : Rows.ActualMaxSize;

        internal virtual GridLength ActualDefaultHeight => GridLengthEx.Cascade(() => Height, () => Rows.ActualDefaultSize);

        /// <summary>
        /// Header rows always report Normal; only data rows ask the grid for their state by index.
        /// </summary>
        internal GridRowEditingState EditingState => IsHeader ? GridRowEditingState.Normal : Grid.GetRowEditingState(Index);

        /// <summary>
        /// Gets or sets a value indicating whether this row merges its cell.
        /// </summary>
        public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this row can be edited in edit mode.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Throws if the row is detached, since Grid is then null.
        /// </summary>
        private bool IsHeader => Rows == Grid.ColumnHeaderRows;

        /// <summary>
        /// Checks every ancestor, so a row under a collapsed grandparent group counts as collapsed.
        /// </summary>
        internal bool ParentIsCollapsed => Parent != null && (Parent.IsCollapsed || Parent.ParentIsCollapsed);
        internal bool ActualIsVisible => IsVisible && !ParentIsCollapsed;

        /// <summary>
        /// Both the grid-wide flag and the row's own setting must allow resizing.
        /// </summary>
        internal bool ActualAllowResizing => Grid.AllowResizing.HasFlag(DataGridResizeFlags.Rows) && AllowResizing;

        internal bool ActualAllowDragging => Grid.AllowDragging.HasFlag(DataGridDragFlags.Rows) && AllowDragging;

        /// <summary>
        /// Gets and sets the background brush of a row.
        /// </summary>
        public Brush Background
        {
            get => _backgroundColor;
            set
            {
                // The refresh range is offset by the column header rows because grid control rows
                // include them, and it covers only the data columns, not the row header.
                _backgroundColor = value;
                ((C1GridControl)Grid)?.Refresh(new GridControlRange(Grid.CellFactory.ColumnHeaderRowsCount + Index, Grid.CellFactory.RowHeaderColumnsCount, 1, Grid.CellFactory.CellsColumnsCount));
            }
        }

        /// <summary>
        /// Gets and sets the foreground brush of a row.
        /// </summary>
        public Brush Foreground
        {
            get => _textColor;
            set
            {
                _textColor = value;
                ((C1GridControl)Grid)?.Refresh(new GridControlRange(Grid.CellFactory.ColumnHeaderRowsCount + Index, Grid.CellFactory.RowHeaderColumnsCount, 1, Grid.CellFactory.CellsColumnsCount));
            }
        }

        /// <summary>
        /// Gets and sets the background brush of a row header.
        /// </summary>
        public Brush HeaderBackground
        {
            get => _headerBackgroundColor;
            set
            {
                // Covers only the row header columns of this row.
                _headerBackgroundColor = value;
                ((C1GridControl)Grid)?.Refresh(new GridControlRange(Grid.CellFactory.ColumnHeaderRowsCount + Index, 0, 1, Grid.CellFactory.RowHeaderColumnsCount));
            }
        }

        /// <summary>
        /// Gets and sets the foreground brush of a row header.
        /// </summary>
        public Brush HeaderForeground
        {
            get => _headerTextColor;
            set
            {
                _headerTextColor = value;
                ((C1GridControl)Grid)?.Refresh(new GridControlRange(Grid.CellFactory.ColumnHeaderRowsCount + Index, 0, 1, Grid.CellFactory.RowHeaderColumnsCount));
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether text wrapping is enabled for this row.
        /// If <see langword="null"/>, row stays same as the Grid's WordWrap property.
        /// </summary>
        public bool? WordWrap { get; set; }

        /// <inheritdoc/>
        protected internal virtual void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell, Thickness internalBorders)
        {
            if (cellType == GridCellType.Cell)
            {
                // Even-indexed rows take the row style and odd-indexed rows the alternating style.
                cell.Style = Index % 2 == 0 ? Grid.ActualRowStyle : Grid.ActualAlternatingRowStyle;
                // Only the first column is indented for tree levels. For example, level 2 with an
                // indent of 20 gives 40 left padding.
                double tree = cellType == GridCellType.Cell && col.Index == 0 ? Level * Grid.ActualTreeIndent : 0;
                cell.Padding = ThicknessEx.Create(tree, 0.0, 0, 0);
            }
            // The column prepares the cell after the row style, and the row's own brushes are
            // applied last so they override both.
            col.PrepareCell(cellType, this, cell, internalBorders);
            if (cellType == GridCellType.Cell && Background != null)
                cell.Background = Background;
            if (cellType == GridCellType.RowHeader && HeaderBackground != null)
                cell.Background = HeaderBackground;
        }

        /// <inheritdoc/>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            return col.GetCellContentType(cellType, this);
        }

        /// <inheritdoc/>
        protected internal virtual FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            return col.CreateCellContent(cellType, cellContentType, this);
        }

        /// <inheritdoc/>
        protected internal virtual void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            col.BindCellContent(cellContent, cellType, this);
            var textBlock = cellContent as TextBlock;
            if (textBlock != null)
            {
                // Runs after the column binding so the row colour overrides the column's.
                if (cellType == GridCellType.Cell && !BrushEx.IsDefaultBrush(Foreground))
                    LabelEx.SetForeground(textBlock, Foreground);
                if (cellType == GridCellType.RowHeader && !BrushEx.IsDefaultBrush(HeaderForeground))
                    LabelEx.SetForeground(textBlock, HeaderForeground);
                if (WordWrap.HasValue)
                    LabelEx.SetLineBreakMode(textBlock, WordWrap.Value ? LineBreakModeEx.Wrap : LineBreakModeEx.Truncate);
            }
        }

        /// <inheritdoc/>
        protected internal virtual void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var textBlock = cellContent as TextBlock;
            if (textBlock != null)
            {
                // Cleared only when this row had set a brush, so that a recycled TextBlock does
                // not keep this row's colour. The row's own settings are removed before the column
                // unbinds.
                if (cellType == GridCellType.Cell && Foreground != null)
                {
                    LabelEx.SetForeground(textBlock, null);
                }
                if (cellType == GridCellType.RowHeader && HeaderForeground != null)
                {
                    LabelEx.SetForeground(textBlock, null);
                }
            }
            col.UnbindCellContent(cellContent, cellType, this);
        }

        internal virtual bool IsDataRow() => true;

        /// <inheritdoc/>
        protected internal virtual object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return column.GetCellValue(cellType, this);
        }

        /// <inheritdoc/>
        protected internal virtual string GetCellText(GridCellType cellType, GridColumn column)
        {
            return column.GetCellText(cellType, this);
        }

        /// <inheritdoc/>
        protected internal virtual void SetCellValue(GridCellType cellType, GridColumn column, object value)
        {
            column.SetCellValue(cellType, this, value);
        }

        /// <inheritdoc/>
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            return column.GetMergedRange(cellType, range, this);
        }

        /// <inheritdoc/>
        protected internal virtual bool AllowEditing(GridColumn column)
        {
            if (IsReadOnly)
                return false;
            return column.AllowEditing(this);
        }

        /// <inheritdoc/>
        protected internal FrameworkElement CreateCellEditor(GridColumn column)
        {
            return column.CreateCellEditor(this);
        }

        /// <inheritdoc/>
        protected internal object GetEditorValue(GridColumn column, FrameworkElement editor)
        {
            return column.GetEditorValue(this, editor);
        }

        internal void OnEditEnded(GridCellRange range, GridColumn column, FrameworkElement editor, bool editCancelled)
        {
            column.OnEditEnded(range, this, editor, editCancelled);
        }

        private void OnIsVisibleChanging()
        {
            // A row not yet placed in a collection has a negative index, so the layout is not
            // notified.
            if (Index >= 0)
            {
                Grid?.CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, !IsVisible, Rows.AnimationsEnabled));
            }
            OnPropertyChanging("IsVisible");
        }

        private void OnIsVisibleChanged()
        {
            if (Index >= 0)
            {
                Grid?.CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, IsVisible, Rows.AnimationsEnabled));
            }
            OnPropertyChanged("IsVisible");
        }

        /// <summary>
        /// Fallback order: the row's own brush, then the grid's row-header brush, then the grid's
        /// foreground.
        /// </summary>
        internal Brush ActualRowHeaderForeground => BrushEx.Cascade(() => HeaderForeground, () => Grid.RowHeaderForeground, () => Grid.Foreground);

        internal void OnColumnsChanging(NotifyCollectionChangedEventArgs e)
        {
            // Nothing to remove if no unbound value was ever stored, and this avoids creating the
            // dictionary.
            if (_unboundValues == null)
                return;
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                // For a Replace, only the old columns' values are dropped, so the new columns
                // start empty.
                foreach (var col in e.OldItems.Cast<GridColumn>())
                {
                    UnboundValues.Remove(col);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset gives no list of old items, so every stored value is discarded.
                UnboundValues.Clear();
            }
        }



    }
}
