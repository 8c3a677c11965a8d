/*
 * Turns the grid's new-row entry into a placeholder row. Until the row enters the Editing or
 * Finishing state, a non-blank Placeholder replaces every data cell with one left-aligned
 * TextBlock, and GetMergedRange stretches that cell across all columns. While the row is in the
 * Normal state, its header shows an icon instead of the column's header content. In every other
 * case, each cell method defers to GridRow, which defers to the column. The row keeps its own data
 * item, set through SetDataItem, in place of the base unbound-value dictionary.
 */
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents the New Row element in an <see cref="FlexGrid"/> control.
    /// </summary>
    public class GridNewRow : GridRow
    {
        /// <summary>
        /// Returned by DataItem and null until SetDataItem assigns it.
        /// </summary>
        private object _dataItem;
        private string _placeholder;

        internal GridNewRow() : base() { }

        /// <inheritdoc/>
        public override object DataItem => _dataItem;

        /// <summary>
        /// Gets or sets a placeholder text which is displayed at the cell where editing is supported.
        /// </summary>
        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                _placeholder = value;
                // The null-conditional skips building the range when the row is detached, so
                // Grid.CellFactory is only read when a grid exists.
                Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
            }
        }

        /// <inheritdoc/>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, col, cell, internalBorders);
            // Runs after the base call so the new-row style replaces the even or odd row style
            // that the base assigned.
            if (cellType == GridCellType.Cell)
                cell.Style = Grid.ActualNewRowStyle;
        }

        /// <inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // The same test appears in CreateCellContent and BindCellContent. The content
                // type, the created element and its binding must agree, so change all three
                // together.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.GetCellContentType(cellType, col);
                }
                return typeof(TextBlock);
            }
            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                // A custom NewRowIconTemplate wins; otherwise the asterisk template is used.
                return Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk;
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <inheritdoc/>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.CreateCellContent(cellType, col, cellContentType);
                }
                return new TextBlock();
            }
            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                var e = DataTemplateEx.CreateContent<C1Icon>(Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk);
                // If the template yields no icon, null is returned without sizing.
                if (e == null) return e;
                // Gives the icon the grid's fixed default square size rather than the cell's size.
                e.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                return e;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <inheritdoc/>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var e = cellContent as TextBlock;
            if (cellType == GridCellType.Cell)
            {
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    base.BindCellContent(cellContent, cellType, col);
                    return;
                }
                // Only the placeholder text is shown here; the column's own binding is skipped for
                // this cell.
                LabelEx.SetText(e, Placeholder ?? "");
                LabelEx.SetAlignments(e, HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                LabelEx.SetMargin(e, Grid.CellPadding);
                return;
            }
            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                // The icon needs no binding, and returning early keeps the column from binding
                // header content into it.
                return;
            }
            base.BindCellContent(cellContent, cellType, col);
        }

        /// <inheritdoc/>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            if (cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder))
            {
                if (EditingState == GridRowEditingState.Normal || EditingState == GridRowEditingState.Beginning)
                {
                    // For a grid with 5 columns and this row at index 3, the result spans (3,0) to
                    // (3,4), so the placeholder renders as one cell across the whole row.
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }
            return base.GetMergedRange(cellType, range, column);
        }

        internal override bool IsDataRow() => false;

        /// <inheritdoc/>
        protected internal override bool AllowEditing(GridColumn column) => true;

        /// <summary>
        /// Only stores the item; no refresh or change notification follows.
        /// </summary>
        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
