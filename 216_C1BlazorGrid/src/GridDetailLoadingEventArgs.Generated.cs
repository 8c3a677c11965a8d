/*
 * Event data for DetailLoading: the parent row and its detail row, passed to handlers before the
 * detail row is first shown; handlers can register deferrals, and ShowDetailAsync waits for them.
 */
using C1.Blazor.Core;
using C1.Blazor.Core.Licensing;
using C1.Blazor.Core.Util;
using C1.Blazor.Grid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Grid
{
    public class GridDetailLoadingEventArgs<TItem> : AsyncEventArgs where TItem : class
    {
        internal GridDetailLoadingEventArgs(GridRow parentRow, GridDetailRow<TItem> detailRow)
        {
            ParentRow = parentRow;
            DetailRow = detailRow;
        }

        public GridRow ParentRow { get; }

        public GridDetailRow<TItem> DetailRow { get; }
    }
}
