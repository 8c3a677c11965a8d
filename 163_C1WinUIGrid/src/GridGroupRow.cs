using C1.DataCollection;
using C1.WinUI.Core;
using C1.WinUI.Grid.CellFactories;
using C1.WinUI.Grid.Groups;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace C1.WinUI.Grid
{
    // A repeat of GridGroupRowPosition in GridEnums.cs, which also has None; left out.
#if GRIDGROUPROW_POSITION
    /// <summary>
    /// Specifies the position of group rows.
    /// </summary>
    public enum GridGroupRowPosition
    {
        /// <summary>
        /// New group rows appear above grouped records.
        /// </summary>
        AboveData,
        /// <summary>
        /// New group rows appear below grouped records.
        /// </summary>
        BelowData
    }
#endif

    /// <summary>
    /// Represents a row that groups other rows together based on the value of one of the columns.
    /// </summary>
    public class GridGroupRow : GridRow
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow()
          : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow(IDataCollectionGroup<Object, Object> group, int index)
          : base()
        {
            // The group from the data collection; rows made with the parameterless constructor
            // have none and fall back to base behaviour.
            _group = group;
            DataIndex = index;
        }
        #endregion

        #region object model
        /// <summary>
        /// Gets the model object used to generate this row.
        /// </summary>
        public override object DataItem
        {
            get
            {
                // Exposes the group object itself as this row's data item when there is one.
                return _group ?? base.DataItem;
            }
        }

        /// <summary>
        /// Gets the index of this item in the grid's <see cref="IDataCollection{T}"/>.
        /// </summary>
        public int DataIndex { get; internal set; }
        #endregion

        #region grid bits
        /// <summary>
        /// Determines how cell merging handles this row or column.
        /// </summary>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            // Only body cells merge: each run of adjacent columns without an aggregate becomes one
            // cell, while aggregate columns stay separate. With columns None, None, Sum, None,
            // columns 0–1 merge, column 2 stands alone and column 3 stays by itself.
            if (cellType == GridCellType.Cell)
            {
                if (Grid.Columns[range.Column].Aggregate == GridAggregate.None)
                {
                    while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None) range.Column--;
                    // Column2 grows only while both it and the next column have no aggregate, so
                    // the span stops before the first aggregate column.
                    while (range.Column2 < Grid.Columns.Count - 1 && Grid.Columns[range.Column2].Aggregate == GridAggregate.None
                                                                && Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None) range.Column2++;
                }
            }
            return range;
        }

        /// <summary>
        /// Gets the cell's value.
        /// </summary>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            // The first column carries the group key; other columns show an aggregate over the
            // direct data rows only, leaving nested group rows out.
            if (cellType == GridCellType.Cell && column.Index == 0 && _group != null)
            {
                return _group.Group;
            }
            else if (column.Aggregate != GridAggregate.None)
            {
                return Tally.GetValue(column, GetChildrenRows(false));
            }
            return null;
        }

        /// <summary>
        /// Returns the correct text for this cell.
        /// </summary>
        protected internal override string GetCellText(GridCellType cellType, GridColumn column)
        {
            // Every cell type gets the group header text, not the per-column value.
            return GroupContent;
        }
        #endregion

        #region implementation
        private IDataCollectionGroup<Object, Object> _group;
        private bool _isCollapsed = false;
        private GridGroupRowPosition _groupRowPosition = 0;

        internal string GroupPath
        {
            get
            {
                var groupDescriptions = Grid.DataCollection.GetGroupDescriptions();
                // Level selects the matching group description; levels past the last description
                // give null.
                return Level < groupDescriptions.Count ? groupDescriptions[Level].GroupPath : null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            get
            {
                // Compares the column binding with the group path, so a group on a path that no
                // column binds has no associated column.
                return _group == null ? null : Grid.Columns.FirstOrDefault((c) => c.Binding == GroupPath);
            }
        }

        /// <summary>
        /// Gets the name corresponding to the group.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (AssociatedColumn != null)
                {
                    return AssociatedColumn.ActualHeader;
                }
                else
                {
                    return GroupPath;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating the aggregate text to display.
        /// </summary>
        public string GroupText
        {
            get
            {
                var groupValue = GetCellValue(GridCellType.Cell, Grid.Columns[0]);
                if (AssociatedColumn != null)
                {
                    return AssociatedColumn.GetFormattedString(groupValue);
                }
                else
                {
                    return (groupValue ?? "").ToString();
                }
            }
        }

        /// <summary>
        /// Returns how many children rows are in this group.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Counts only data rows; nested group rows are not included.
                return GetChildrenRows(false).Count();
            }
        }

        internal string GroupContent
        {
            get
            {
                return Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, null) as string;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                // Assigning the same value does nothing, so no collapse events are raised.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the location of new <see cref="C1.WinUI.Grid.GridGroupRow"/> objects.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get
            {
                return _groupRowPosition;
            }
            set
            {
                if (_groupRowPosition != value)
                {
                    _groupRowPosition = value;
                    // The whole cell row is refreshed, since the position changes the expand
                    // direction of the group cell.
                    Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
                }
            }
        }

        /// <summary>
        /// Prepares the given cell.
        /// </summary>
        /// <param name="cellType">The type of the cell to prepare.</param>
        /// <param name="col">The column of the cell to prepare.</param>
        /// <param name="cell">The cell to prepare.</param>
        /// <param name="internalBorders">The internal borders of the cell.</param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, col, cell, internalBorders);

            if (cellType == GridCellType.Cell)
            {
                // Any grid line setting gives horizontal borders, and vertical borders only when
                // the vertical flag is set; internalBorders then masks out sides inside a merged
                // range.
                var hasH = Grid.GridLinesVisibility != GridLinesVisibility.None;
                var hasV = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
                cell.BorderThickness = ThicknessEx.Create(hasV ? Grid.GridLinesWidth : 0, hasH ? Grid.GridLinesWidth : 0, hasV ? Grid.GridLinesWidth : 0, hasH ? Grid.GridLinesWidth : 0).Multiply(internalBorders);
                cell.Style = Grid.ActualGroupRowStyle;
            }
        }

        /// <summary>
        /// Gets the data template used to display the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Type of cell to retrieve the data template for.</param>
        /// <param name="col">Column containing the cell.</param>
        /// <returns>The type of element matching the datatemplate to be used in <see cref="GridGroupRow.CreateCellContent"/>.</returns>
        protected internal override Object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell && col.Index == 0)
            {
                return typeof(GridGroupRowCell);
            }
            else if (col.Aggregate == GridAggregate.None)
            {
                // Columns without an aggregate get no content; CreateCellContent returns null for
                // them.
                return typeof(object);
            }
            else
            {
                return typeof(TextBlock);
            }
        }

        /// <summary>
        /// Creates a content element for the cell.
        /// </summary>
        /// <param name="cellType">Type of cell being created.</param>
        /// <param name="col">Column containing the cell being created.</param>
        /// <param name="cellContentType">Cell content type.Use when you need specific type of cell content for the cell.</param>
        /// <returns>A FrameworkElement that represents the cell.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType == typeof(GridGroupRowCell))
            {
                // The arrow points down when the group row sits above its items.
                return new GridGroupRowCell() { ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData };
            }
            if (col.Aggregate == GridAggregate.None)
                return null;
            var result = new TextBlock();
            result.SetMargin(Grid.CellPadding);

            return result;
        }

        /// <summary>
        /// Binds a cell to its content.
        /// </summary>
        /// <param name="cellContent">The cell to which the content will be bound.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the cell belongs.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var textBlock = cellContent as TextBlock;
            if (textBlock != null)
            {
                var cellValue = GetCellValue(cellType, col);
                textBlock.SetText(GetFormattedString(col, cellValue));
                textBlock.SetLineBreakMode(LineBreakModeEx.Clip);
                textBlock.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Center);
                textBlock.SetMargin(Grid.CellPadding);
            }
            else
            {
                var groupCell = cellContent as GridGroupRowCell;
                if (groupCell != null)
                {
                    groupCell.GroupText = GroupContent;
                    groupCell.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
                    groupCell.IsCollapsed = IsCollapsed;
                    // Paired with the removal in UnbindCellContent so that recycled cells do not
                    // toggle groups they no longer show.
                    groupCell.IsCollapsedChanged += OnGroupToggled;
                    groupCell.GroupExpandedIconTemplate = Grid.GroupExpandedIconTemplate;
                    groupCell.GroupCollapsedIconTemplate = Grid.GroupCollapsedIconTemplate;
                }
            }
        }

        /// <summary>
        /// Applies number format to the specified aggregates only.
        /// </summary>
        private string GetFormattedString(GridColumn col, Object aggValue)
        {
            if (col.Aggregate == GridAggregate.Average || col.Aggregate == GridAggregate.Maximum || col.Aggregate == GridAggregate.Minimum ||
                col.Aggregate == GridAggregate.Range || col.Aggregate == GridAggregate.Sum)
            {
                return col.GetFormattedString(aggValue);
            }
            else
            {
                // Count and the deviation aggregates ignore the column format and use plain
                // ToString.
                return aggValue == null ? null : aggValue.ToString();
            }
        }

        /// <summary>
        /// Unbinds the FrameworkElement.
        /// </summary>
        /// <param name="cellContent">The content of the cell.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the cell belongs.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var groupCell = cellContent as GridGroupRowCell;
            if (groupCell != null)
            {
                groupCell.IsCollapsedChanged -= OnGroupToggled;
            }
        }

        void OnGroupToggled(object sender, EventArgs e)
        {
            var groupCell = sender as GridGroupRowCell;
            // Goes through the IsCollapsed setter, so toggling to the state it already has is a
            // no-op.
            IsCollapsed = groupCell.IsCollapsed;
        }

        /// <summary>
        /// Determines whether the cell's content can be edited. Always returns false.
        /// </summary>
        /// <param name="column">Column containing the cell.</param>
        /// <returns>false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }

        internal IEnumerable<GridRow> ChildrenRows
        {
            get
            {
                return GetChildrenRows(true);
            }
        }

        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            // Children are the rows that follow when the header is above, or the ones before it
            // when it is below, walking up to the next group at the same or a higher level.
            var isAbove = Grid == null || GroupRowPosition != GridGroupRowPosition.BelowData;
            var index = Index + (isAbove ? 1 : -1);
            while (index >= 0 && index < Grid.Rows.Count)
            {
                var row = Grid.Rows[index];
                var group = row as GridGroupRow;
                if (group != null && group.Level <= Level) break;
                if (includeSubGroups || group == null)
                {
                    yield return row;
                }
                index = index + (isAbove ? 1 : -1);
            }
        }

        internal override GridLength ActualDefaultHeight
        {
            get
            {
                return GridLengthEx.Cascade(new Func<GridLength>[] { () => Height, () => Rows.ActualDefaultGroupSize });
            }
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var childRow = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // For groups below their data the walk runs backwards, so the first child found is the
            // last row. With children at rows 7, 8, 9 the first found is 9 and the start is 9 - 3
            // + 1 = 7.
            startingRow = childRow != null ? 
                            GroupRowPosition != GridGroupRowPosition.BelowData ? childRow.Index : childRow.Index - count + 1
                            : 0;
        }

        /// <summary>
        /// Cancellable: nothing changes if a handler cancels or the current edit cannot be
        /// finished.
        /// </summary>
        private void SetCollapsed(bool collapsed)
        {
            var ea = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(ea);
            if (!ea.Cancel && Grid.FinishEditing(false))
            {
                int count, startingRow;
                GetChildrenPositions(out count, out startingRow);

                OnPropertyChanging("IsCollapsed");
                // Built from the state before the change, so the cell factory gets the old
                // visibility to animate from.
                var rc = GridCellFactoryNotifyChange.CreateVisibilityChange(false, startingRow, count, _isCollapsed, Rows.AnimationsEnabled);
                        
                Grid.CellFactory.OnRowsChanging(rc);
                // Set between OnRowsChanging and OnRowsChanged so the factory sees the before and
                // after states around the swap.
                _isCollapsed = collapsed;
                OnPropertyChanged("IsCollapsed");
                Grid.ShowGridSelectionMenu(false);
                Grid.CellFactory.OnRowsChanged(rc);

                ea = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
                Grid.OnGroupCollapsedChanged(ea);
            }
        }
        #endregion

        #region implement INotifyPropertyChanged
        /// <summary>Notifies listeners that a property value has changed.</summary>
        protected override void OnPropertyChanged(String propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "IsCollapsed")
            {
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
            }
        }

        internal void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var col in Grid.Columns)
            {
                // Count does not depend on values, so only aggregates bound to the changed
                // property are refreshed; the notice then goes up to enclosing groups.
                if (col.Aggregate != GridAggregate.None && col.Aggregate != GridAggregate.Count && col.Binding == e.PropertyName)
                {
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
                }
            }
            Parent?.OnDataItemPropertyChanged(sender, e);
        }

        internal void OnChildrenRowsChanged()
        {
            if (Grid != null)
            {
                foreach (var col in Grid.Columns)
                {
                    // Group key column and aggregate columns depend on the children; the change
                    // then goes up to the parent groups as well.
                    if (col.Index == 0 || col.Aggregate != GridAggregate.None)
                    {
                        Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
                    }
                }
                Parent?.OnChildrenRowsChanged();
            }
        }
        #endregion
    }
}
