/*
 * A grid row holding the details of the parent row above it. It reuses the parent's data item and
 * renders the provider's ChildContent in one cell spanning all columns. It is read-only, is not
 * treated as a data row and returns no cell values. Its visibility and IsLoaded flag are set by
 * the provider.
 */
using C1.Blazor.Core;
using C1.Blazor.Core.Licensing;
using C1.Blazor.Core.Util;
using C1.Blazor.Grid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Grid
{
    public class GridDetailRow<TItem> : GridRow where TItem : class
    {
        private FlexGridDetailProvider<TItem> _provider;

        public GridDetailRow(FlexGridDetailProvider<TItem> provider, GridRow parentRow)
        {
            this._provider = provider;
            this.ParentRow = parentRow;
            IsReadOnly = true;
        }

        public GridRow ParentRow { get; }

        public override object DataItem
        {
            get
            {
                // Falls back to the row's own item only when there is no parent row or the
                // parent's item is null.
                return ParentRow?.DataItem ?? base.DataItem;
            }
        }

        private TItem _dataSource;
        public TItem DataSource
        {
            get
            {
                // An explicitly set DataSource takes precedence; otherwise the data item is used
                // when it is a TItem, and null is returned when it is not.
                return this._dataSource ?? (DataItem as TItem);
            }

            set
            {
                _dataSource = value;
            }
        }

        /// <summary>
        /// Set by the provider once DetailLoading and its deferrals complete.
        /// </summary>
        public bool IsLoaded { get; internal set; }

        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridColumn column)
        {
            if(cellType == GridCellType.Cell)
            {
                return (b) =>
                {
                    // Renders the provider's ChildContent template with DataSource as its context.
                    b.AddContent<TItem>(0, _provider.ChildContent, DataSource);
                };
            }
            return base.GetCellContentRenderFragment(cellType, column);
        }

        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            if (cellType == GridCellType.Cell)
            {
                // Spans from column 0 to the last column, so the details take the full row width.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return range;
        }

        internal override bool IsDataRow()
        {
            return false;
        }

        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return null;
        }
    }
}
