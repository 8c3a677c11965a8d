using System.Collections.Generic;
using System.Linq;
using C1.Blazor.Core;
using C1.DataCollection;
using System;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a column that hosts <see cref="C1CheckBox"/> controls in its cells.
    /// </summary>
    internal class GridCheckBoxColumn : GridColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCheckBoxColumn" /> class.
        /// </summary>
        public GridCheckBoxColumn()
        {
            // defaults
            HeaderHorizontalAlignment = C1HorizontalAlignment.Center;
            HorizontalAlignment = C1HorizontalAlignment.Center;
        }

        /// <summary>
        /// Occurs when <see cref="C1CheckBox"/> in a cell is checked or unchecked by the user.
        /// </summary>
        public event EventHandler<GridCellCheckedEventArgs> CellChecked;

        /// <summary>
        /// Gets the merged cell range.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="range">The cell range to be merged.</param>
        /// <param name="row">Instance of <see cref="GridRow"/> that contains the specified cell.</param>
        /// <returns>
        /// Instance of <see cref="GridCellRange"/>.
        /// </returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridRow row)
        {
            // The header cell merges down through all column-header rows, from row 0 to
            // ColumnHeaderRowsCount - 1.
            if (cellType == GridCellType.ColumnHeader)
                // stretch header cell to the whole column
                return new GridCellRange(0, range.Column, this.Grid.CellFactory.ColumnHeaderRowsCount - 1, range.Column2);

            return base.GetMergedRange(cellType, range, row);
        }

        /// <summary>
        /// Prepares the cell's visual content.
        /// </summary>
        /// <param name="cellType">Type of the cell to be prepared.</param>
        /// <param name="row">Instance of <see cref="GridRow"/> that contains the specified cell.</param>
        /// <param name="style">Cell's style.</param>
        /// <param name="internalBorders">Cell's internal borders.</param>
        protected internal override void PrepareCellStyle(GridCellType cellType, GridRow row, C1Style style, C1Thickness internalBorders)
        {
            if (cellType == GridCellType.ColumnHeader || cellType == GridCellType.TopLeft)
                style.JustifyContent = HeaderHorizontalAlignment.ToJustifyContent();
            else
                style.JustifyContent = HorizontalAlignment.ToJustifyContent();
        }

        /// <summary>
        /// Returns render fragment that renders a <see cref="C1CheckBox"/> with IsChecked value bound to
        /// value of the cell.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="row">Instance of <see cref="GridRow"/> that contains the specified cell.</param>
        /// <returns>
        /// Render fragment.
        /// </returns>
        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridRow row)
        {
            return (builder) =>
            {
                builder.OpenComponent<C1CheckBox>(0);

                // For the header this is the aggregate value: true, false, or null for mixed
                // states.
                object isChecked = this.Grid.GetCellValue(cellType, row, this);
                builder.AddAttribute(1, "IsChecked", isChecked);
                builder.AddAttribute<bool?>(2, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this.Grid, e =>
                {
                    // Row.Index is read when the event fires, not when the cell is rendered. A
                    // negative index, as in header cells, is ignored here.
                    OnIsCheckedChanged(cellType, row.Index, e);
                }));
                builder.AddAttribute(3, "IsReadOnly", ActualIsReadOnly);

                builder.CloseComponent();
            };
        }

        private void OnIsCheckedChanged(GridCellType cellType, int index, bool? value)
        {
            if (index >= 0)
                OnCellChecked(cellType, new GridCellRange(index, Index), value);
        }

        /// <summary>
        /// Returns current cell value.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="row">The row.</param>
        /// <returns>Instance of <see cref="System.Object"/>. May be bool? or null.</returns>
        public override object GetCellValue(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                // Walks every data item across all group levels. The header is true only if all
                // items are true, false only if all are false, and null otherwise. Any read
                // failure or a null collection gives null. With no items, the first All is
                // vacuously true, so the header shows checked.
                if (GetDataItems(this.Grid.DataCollection)?.All(dataItem => true.Equals(GetCellValue(dataItem))) ?? false)
                {
                    return true;
                }
                else if (GetDataItems(this.Grid.DataCollection)?.All(dataItem => false.Equals(GetCellValue(dataItem))) ?? false)
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            return base.GetCellValue(cellType, row);
        }

        /// <summary>
        /// Sets current cell value.
        /// </summary>
        /// <param name="cellType">Type of the cell where the new value should be set.</param>
        /// <param name="row">The row.</param>
        /// <param name="value">The new value.</param>
        public override void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            // A null or non-bool value is treated as unchecked.
            OnCellChecked(cellType, new GridCellRange(row.Index, Index), (value as bool?) ?? false);
        }

        /// <summary>
        /// Handlers can cancel the change before anything is applied. Async void means callers do
        /// not wait for the cell edit to finish.
        /// </summary>
        private async void OnCellChecked(GridCellType cellType, GridCellRange range, bool? isChecked)
        {
            var args = new GridCellCheckedEventArgs(true, cellType, range, isChecked);
            OnCellChecked(args);
            if (!args.Cancel)
            {
                if (cellType == GridCellType.ColumnHeader)
                {
                    // An indeterminate header click changes nothing. Pending edits must commit
                    // first, otherwise the bulk update is abandoned.
                    if (isChecked.HasValue && this.Grid.FinishEditing(false) && this.Grid.DataCollection != null)
                    {
                        foreach (var item in GetDataItems(this.Grid.DataCollection))
                        {
                            SetCellValue(item, isChecked);
                        }
                        // A single refresh after the loop avoids redrawing once for each item.
                        this.Grid.Refresh();
                    }
                }
                else if (cellType == GridCellType.Cell)
                {
                    this.Grid.Select(range);
                    // The value goes through the grid's editor, so the normal edit-and-commit path
                    // applies the change. If editing cannot start, the click is dropped.
                    if (await this.Grid.StartEditingAsync(range.Row, range.Column))
                    {
                        var checkBox = this.Grid.ActiveEditor as C1CheckBox;
                        if (checkBox != null)
                        {
                            checkBox.IsChecked = isChecked;
                        }
                    }
                }
            }
        }

        private IEnumerable<object> GetDataItems(IDataCollection<object> collection)
        {
            // Descends one level per group description, so only the leaf items are yielded and
            // group objects are never included.
            if (collection == null)
                return null;
            return GetDataItems(collection, collection.GetGroupDescriptions().Count, 0);
        }

        private IEnumerable<object> GetDataItems(IDataCollection<object> collection, int groupsCount, int level)
        {
            if (groupsCount == level)
            {
                foreach (var item in collection)
                {
                    yield return item;
                }
            }
            else
            {
                foreach (var group in collection)
                {
                    foreach (var item in GetDataItems((IDataCollection<object>)group, groupsCount, level + 1))
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="CellChecked"/> event.
        /// </summary>
        /// <param name="e">Instance of <see cref="GridCellCheckedEventArgs"/>.</param>
        protected void OnCellChecked(GridCellCheckedEventArgs e)
        {
            CellChecked?.Invoke(this, e);
        }
    }
}
