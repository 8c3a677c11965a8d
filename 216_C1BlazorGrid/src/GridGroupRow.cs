/*
 * A grid row that heads one group of the data collection, drawing the group header with a collapse
 * toggle in the first column and aggregate values in the others. The row holds no list of
 * children: GetChildrenRows walks Grid.Rows from Index, down or up depending on GroupRowPosition,
 * until it meets a group row at the same or a shallower Level. Collapsing goes through
 * SetCollapsed, which raises a cancellable changing event, requires editing to finish, and
 * brackets the state change with cell factory notifications covering the children's positions.
 * Tally computes aggregates over the non-group rows of that walk from each row's cell values. Item
 * and children notifications refresh the affected cells and are passed up to Parent.
 */
using C1.Blazor.Core;
using C1.Blazor.Grid;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a group row in <see cref="FlexGrid"/>.
    /// </summary>
    public class GridGroupRow : GridRow
    {
        /// <summary>
        /// Null when the parameterless constructor is used; then DataItem falls back to the base
        /// value and AssociatedColumn is null.
        /// </summary>
        private IDataCollectionGroup<object, object> _group;
        private bool _isCollapsed;
        private GridGroupRowPosition _groupRowPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/>.
        /// </summary>
        public GridGroupRow()
            :base()
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/>.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="index">The order number of the group.</param>
        public GridGroupRow(IDataCollectionGroup<object, object> group, int index)
            :base()
        {
            _group = group;
            // DataIndex holds the group's order number in the collection.
            DataIndex = index;
        }

        /// <inheritdoc/>
        public override object DataItem => (object)_group ?? base.DataItem;


        /// <summary>
        /// Gets the order number of the group in grid's collectionView associated data collection.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets the path of the current group.
        /// </summary>
        internal string GroupPath
        {
            get
            {
                // Level picks the description: level 0 uses the first group description; a level
                // past the end gives null.
                IReadOnlyList<GroupDescription> descriptions = Grid.DataCollection.GetGroupDescriptions();
                if (Level < descriptions.Count)
                {
                    return descriptions[Level].GroupPath;
                }
                return null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            get
            {
                // The column whose binding equals GroupPath; null when there is no group or no
                // column bound to that path.
                return _group != null ? Grid.Columns.FirstOrDefault(c => c.Binding == GroupPath) : null;
            }
        }

        /// <summary>
        /// Gets or sets a value that is the name of the group row.
        /// </summary>
        public string GroupName
        {
            get
            {
                // Falls back to the raw group path when no column is bound to it.
                return AssociatedColumn != null ? AssociatedColumn.ActualHeader : GroupPath;
            }
        }

        /// <summary>
        /// Gets or sets a value that is formatted value of the group row by the associated column.
        /// </summary>
        public string GroupText
        {
            get
            {
                // For column 0 GetCellValue returns the group key; it is formatted by the
                // associated column when one exists, otherwise ToString is used, with an empty
                // string for null.
                var val = GetCellValue(GridCellType.Cell, Grid.Columns[0]);
                return AssociatedColumn != null ? 
                    AssociatedColumn.GetFormattedString(val) :
                    ((val ?? "")).ToString();
            }
        }

        /// <summary>
        /// Gets a value that indicates the number of regular rows in the group excluding rows in child groups.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Counts every non-group row the walk yields, so data rows under nested sub-groups
                // are included and only the sub-group header rows are left out.
                return GetChildrenRows(false).Count();
            }
        }

        /// <summary>
        /// Gets the <see cref="GroupName"/> and the <see cref="ItemsCount"/> in a formatted string.
        /// </summary>
        internal string GroupContent => Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, CultureInfo.CurrentUICulture) as string;

        /// <summary>
        /// Gets or sets a value indicating whether the group row is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                // An equal value does nothing; a different one can still be refused inside
                // SetCollapsed, leaving _isCollapsed unchanged.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the position of the group row is above or below the child rows.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get
            {
                return _groupRowPosition;
            }
            set
            {
                if(_groupRowPosition != value)
                {
                    _groupRowPosition = value;
                    // Grid can be null before the row is attached; the whole row is redrawn so the
                    // toggle direction follows the new position.
                    Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
                }
            }
        }

        /// <inheritdoc/>
        protected internal override void PrepareCellStyle(GridCellType cellType, GridColumn column, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, column, style, internalBorders);
            if(cellType == GridCellType.Cell)
            {
                // The second and fourth border values apply whenever grid lines are not None,
                // while the first and third also need the Horizontal flag; the result is scaled by
                // internalBorders.
                bool gridLinesVisibilityNone = Grid.GridLinesVisibility != GridLinesVisibility.None;
                bool horizontal = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);

                style.BorderWidth = ThicknessEx.Multiply(ThicknessEx.Create(
                    horizontal ? Grid.GridLinesWidth : 0d,
                    gridLinesVisibilityNone ? Grid.GridLinesWidth : 0d,
                    horizontal ? Grid.GridLinesWidth : 0d,
                    gridLinesVisibilityNone ? Grid.GridLinesWidth : 0d), internalBorders);

                style.Merge(Grid.ActualGroupRowStyle); 
                if(column.Index == 0)
                {
                    // The first column carries the group header, and its justification is cleared.
                    style.JustifyContent = null;
                }
            }
        }

        /// <inheritdoc/>
        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridColumn column)
        {
            // Only the first data cell gets the header component; other cells fall back to the
            // base rendering, which draws aggregates or the text from GetCellText.
            if(cellType == GridCellType.Cell && column.Index == 0)
            {
                return new RenderFragment(builder =>
                {
                    builder.OpenComponent<GridGroupRowCell>(0);
                    builder.AddAttribute(1, "GroupText", GroupContent);
                    // The toggle points downward when the header sits above its data.
                    builder.AddAttribute(3, "ExpandDown", GroupRowPosition == GridGroupRowPosition.AboveData);
                    builder.AddAttribute(4, "GroupExpandedIconTemplate", Grid.GroupExpandedIconTemplate);
                    builder.AddAttribute(5, "GroupCollapsedIconTemplate", Grid.GroupCollapsedIconTemplate);
                    builder.AddAttribute(6, "IsCollapsed", IsCollapsed);
                    // The toggle writes back through the IsCollapsed setter, so clicks go through
                    // SetCollapsed and its events.
                    builder.AddAttribute(7, "IsCollapsedChanged", EventCallback.Factory.CreateInferred(Grid, __value => IsCollapsed = __value, IsCollapsed));
                    builder.CloseComponent();
                });
            }
            return base.GetCellContentRenderFragment(cellType, column);
        }

        /// <inheritdoc/>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }

        /// <summary>
        /// Gets all children rows (including rows in child group(s)).
        /// </summary>
        internal IEnumerable<GridRow> ChildrenRows => GetChildrenRows();

        /// <summary>
        /// Steps one row at a time from the header toward its data, downward when the header is
        /// above (or there is no grid) and upward when below. It stops at the list end or at a
        /// group row whose Level is not deeper than this one. Example: [G(level 0), D1, S(level 1),
        /// D2, G2(level 0)] from G yields D1, S, D2; with includeSubGroups false it yields D1, D2.
        /// </summary>
        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            bool above = Grid == null || GroupRowPosition != GridGroupRowPosition.BelowData;

            int i = Index + (above ? 1 : -1);
            while (i >= 0 && i < Grid.Rows.Count)
            {
                GridRow row = Grid.Rows[i];

                if (row is GridGroupRow groupRow)
                {
                    if (groupRow.Level <= Level)
                    {
                        yield break;
                    }
                }

                // Deeper group rows never end the walk; they are only left out when
                // includeSubGroups is false.
                if (includeSubGroups || !(row is GridGroupRow))
                {
                    yield return row;
                }
                i += above ? 1 : -1;
            }
        }

        /// <inheritdoc/>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            // Non-aggregate cells merge with adjacent non-aggregate cells, while aggregate columns
            // keep their own cells. Example with aggregates [None, None, Sum, None]: a range at
            // column 1 widens to 0..1; a range at column 3 stays 3..3, since column 2 is Sum and 3
            // is last.
            if(cellType == GridCellType.Cell && Grid.Columns[range.Column].Aggregate == GridAggregate.None)
            {
                while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None)
                {
                    range.Column--;
                }
                while (range.Column2 < Grid.Columns.Count - 1 && Grid.Columns[range.Column2].Aggregate == GridAggregate.None && Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None)
                {
                    range.Column2++;
                }
            }
            return range;
        }

        /// <inheritdoc/>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            // Column 0 shows the group key even when it has an aggregate.
            if (cellType == GridCellType.Cell && column.Index == 0 && _group != null)
            {
                return _group.Group;
            }
            if (column.Aggregate != GridAggregate.None)
            {
                // Aggregates use only non-group rows of the walk.
                return Tally.GetValue(column, GetChildrenRows(false));
            }
            return null;
        }

        /// <inheritdoc/>
        protected internal override string GetCellText(GridCellType cellType, GridColumn column)
        {
            // Every cell reports the same converted header text, whatever the column.
            return GroupContent;
        }

        internal override GridLength ActualDefaultHeight =>
            GridLengthEx.Cascade(() => Height, () => Rows.ActualDefaultGroupSize);

        /// <summary>
        /// Changing the flag requires an uncancelled changing event and a successful
        /// FinishEditing(false). The visibility change is built with the old _isCollapsed and sent
        /// to the cell factory before the flag is set, then sent again after it changes, so the
        /// factory sees both states.
        /// </summary>
        private void SetCollapsed(bool collapsed)
        {
            GridCellRangeEventArgs args = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(args);
            if (!args.Cancel && Grid.FinishEditing(false))
            {
                // Positions are read by walking Grid.Rows, which does not depend on the collapsed
                // flag.
                GetChildrenPositions(out int count, out int startingRow);

                OnPropertyChanging(nameof(IsCollapsed));
                var info = GridCellFactoryNotifyChange.CreateVisibilityChange(false, startingRow, count, _isCollapsed, Rows.AnimationsEnabled);
                Grid.CellFactory.OnRowsChanging(info);

                _isCollapsed = collapsed;
                OnPropertyChanged(nameof(IsCollapsed));

                Grid.ShowGridSelectionMenu(false);

                Grid.CellFactory.OnRowsChanged(info);

                GridCellRangeEventArgs args2 = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
                // The changed event is raised only after the cell factory has been told the rows
                // changed.
                Grid.OnGroupCollapsedChanged(args2);
            }
        }

        /// <summary>
        /// The first child comes from the walk, so for a header below its data it is the row just
        /// above the header. Example: header at 10 below data with children at 9, 8, 7: firstRow is
        /// 9, count 3, start 9 - 3 + 1 = 7. With no children count and start are 0.
        /// </summary>
        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var firstRow = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // estimate the minimum starting index of the children rows
            startingRow = firstRow != null ? 
                (GroupRowPosition != GridGroupRowPosition.BelowData ? 
                    firstRow.Index : 
                    firstRow.Index - count + 1)
                : 0;
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsCollapsed))
            {
                // Collapsing redraws the header cell so the toggle icon switches.
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
            }
        }
        /// <summary>
        /// Refreshes only aggregate columns bound to the changed property; Count is skipped because
        /// it counts rows, not values. Passing the call to Parent refreshes enclosing groups'
        /// totals too.
        /// </summary>
        internal void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var column in Grid.Columns.Where(c => c.Aggregate != GridAggregate.None && c.Aggregate != GridAggregate.Count && c.Binding == e.PropertyName))
            {
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, column.Index));
            }
            Parent?.OnDataItemPropertyChanged(sender, e);
        }
        internal void OnChildrenRowsChanged()
        {
            if (Grid != null)
            {
                // Column 0 holds the header text, and aggregate columns depend on the child rows,
                // so both are redrawn before the parent group does the same.
                foreach (var column in Grid.Columns.Where(c => c.Index == 0 || c.Aggregate != GridAggregate.None))
                {
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, column.Index));
                }
                Parent?.OnChildrenRowsChanged();
            }
        }
    }

    /// <summary>
    /// Aggregate calculation shared by group rows, reading each row's cell value for one column.
    /// </summary>
    internal static class Tally
    {
        /// <summary>
        /// Computes one aggregate over the rows; values that cannot be read as numbers count only
        /// for Count.
        /// </summary>
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            var aggregate = c.Aggregate;

            // count is the number of numeric values; rowCount is every row visited.
            decimal count = 0,
                rowCount = 0,
                min = 0,
                max = 0,
                sum = 0,
                sum2 = 0;

            // Sums of squares are needed only for the variance and deviation aggregates.
            bool doSquares = false;
            bool hasValue = false;
            switch (aggregate)
            {
                case GridAggregate.VarPop:
                case GridAggregate.StdPop:
                case GridAggregate.Var:
                case GridAggregate.Std:
                    doSquares = true;
                    break;
            }

            foreach (var r in rows)
            {
                object v = r.GetCellValue(GridCellType.Cell, c);
                // Empty strings are treated as missing and skipped.
                if (object.Equals(v, string.Empty)) v = null;
                // true counts as 1 and false as 0.
                if (v is bool) v = (bool)v ? 1 : 0; // count bool as numbers
                if (v is DateTime) v = null; // but do not count datetime
                if (v != null && TryConvertToDecimal(ref v))
                {
                    var val = (decimal)v;

                    // The first numeric value seeds min and max; with no numbers min, max and sum
                    // all stay 0.
                    if (!hasValue)
                    {
                        max = min = val;
                        hasValue = true;
                    }
                    if (val < min) min = val;
                    if (val > max) max = val;
                    sum += val;
                    if (doSquares) sum2 += val * val;
                    count++;
                }
                // Every row counts here, numeric or not, so Count returns the row count.
                rowCount++;
            }

            // With no numbers the average is 0 instead of a division by zero.
            var avg = count == 0 ? 0 : sum / count;

            switch (aggregate)
            {
                case GridAggregate.Average:
                    return avg;
                case GridAggregate.Count:
                    return rowCount;
                case GridAggregate.Maximum:
                    return max;
                case GridAggregate.Minimum:
                    return min;
                case GridAggregate.Range:
                    return max - min;
                case GridAggregate.Sum:
                    return sum;

                case GridAggregate.VarPop:
                    // Mean of squares minus square of mean. Example: 2, 4, 6 give sum 12, sum2 56,
                    // avg 4, so VarPop = 56/3 − 16 ≈ 2.667, Var = 2.667 × 3 / 2 = 4, Std = 2,
                    // StdPop ≈ 1.633. With one value or none the result is 0.
                    return count > 1 ? (sum2 / count - avg * avg) : 0;

                case GridAggregate.StdPop:
                    // Math.Sqrt needs double, so the value is converted there and back.
                    return count > 1 ? (decimal)Math.Sqrt((double)(sum2 / count - avg * avg)) : 0;

                case GridAggregate.Var:   // var = varpop*count/(count-1)
                    return count > 1 ? ((sum2 / count - avg * avg) * count / (count - 1)) : 0;

                case GridAggregate.Std:  // std = stdpop*sqrt(count/(count-1))
                    return count > 1 ? (decimal)Math.Sqrt((double)((sum2 / count - avg * avg) * count / (count - 1))) : 0;
            }
            // Any aggregate not listed, None included, gives 0.
            return 0;
        }

        // converts nullable and other numeric types to decimal

        static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal) return true;
            var t = val.GetType();
            // Numeric types, as judged by IsNumeric, go through Convert.ToDecimal.
            if (t.IsNumeric())
            {
                val = Convert.ToDecimal(val);
                return true;
            }
            if (t == typeof(string))
            {
                decimal d;
                // Parsed with the current culture; strings that do not parse are skipped.
                if (decimal.TryParse((string)val, out d))
                {
                    val = d;
                    return true;
                }
            }
            return false;
        }
    }
}
