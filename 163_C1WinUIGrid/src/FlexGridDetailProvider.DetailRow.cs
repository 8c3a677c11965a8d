using System;
using System.Runtime.CompilerServices;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Input;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents row of detail.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class GridDetailRow<TItem> : GridRow where TItem : class
    {
        FlexGridDetailProvider<TItem> _provider;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDetailRow{TItem}"/> class.
        /// </summary>
        /// <param name="provider">Detail provider.</param>
        /// <param name="parentRow">Parent row.</param>
        public GridDetailRow(FlexGridDetailProvider<TItem> provider, GridRow parentRow)
        {
            _provider = provider;
            ParentRow = parentRow;
            IsReadOnly = true;
        }

        /// <summary>
        /// Gets parent row. 
        /// </summary>
        public GridRow ParentRow { get; }

        /// <inheritdoc />
        public override object DataItem
        {
            get
            {
                // Detail rows usually have no item of their own, so they show the parent row's
                // item; the base value is used only when there is no parent row.
                return ParentRow?.DataItem ?? base.DataItem;
            }
        }

        TItem _dataSource;
        /// <summary>
        /// Gets or sets the object bound to the detail grid.
        /// </summary>
        public TItem DataSource 
        {
            // An explicitly assigned source takes precedence; otherwise the row item is used when
            // it is a TItem, and null is returned when it is not.
            get => _dataSource ?? DataItem as TItem;
            set => _dataSource = value;
        }

        /// <summary>
        /// Gets a value of whether detail data is loaded.
        /// </summary>
        public bool IsLoaded { get; internal set; }

        /// <inheritdoc />
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // A null content type for data cells stops them from sharing content type with
            // ordinary cells, so the provider always builds the detail view.
            if (cellType == GridCellType.Cell)
            {
                return null;
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <inheritdoc />
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                return _provider.CreateDetails(this);
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <inheritdoc />
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            // The detail view is built by the provider and has no per-column value to bind, so
            // binding is skipped for data cells.
            if (cellType == GridCellType.Cell)
            {
                // leave empty
                return;
            }
            base.BindCellContent(cellContent, cellType, col);
        }

        /// <inheritdoc />
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            // A data cell in a detail row covers every column of its row, so the details span the
            // full grid width. With 5 columns, the range runs from column 0 to column 4.
            if (cellType == GridCellType.Cell)
            {
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return range;
        }

        /// <summary>
        /// Returning false keeps detail rows from being treated as data rows.
        /// </summary>
        internal override bool IsDataRow()
        {
            return false;
        }

        /// <summary>
        /// A detail row holds no cell values of its own.
        /// </summary>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return null;
        }
    }

    /// <summary>
    /// Event arguments of <see cref="FlexGridDetailProvider.CellCreating"/> event.
    /// </summary>
    public class GridDetailCellCreatingEventArgs : EventArgs
    {

        /// <summary>
        /// Content starts as the default view; handlers may replace it.
        /// </summary>
        internal GridDetailCellCreatingEventArgs(GridRow row, FrameworkElement view)
        {

            Row = row;
            Content = view;
        }

        /// <summary>
        /// Gets the row for the cell to be generated into.
        /// </summary>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets or sets View that should ge generated for details.
        /// </summary>
        public FrameworkElement Content { get; set; }
    }

    /// <summary>
    /// Event arguments of the <see cref="FlexGridDetailProvider.Loading"/> event.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class GridDetailLoadingEventArgs<TItem> : AsyncEventArgs where TItem: class
    {
        internal GridDetailLoadingEventArgs(GridRow parentRow, GridDetailRow<TItem> detailRow)
        {
            ParentRow = parentRow;
            DetailRow = detailRow;
        }

        /// <summary>
        /// Gets parent row.
        /// </summary>
        public GridRow ParentRow { get; }

        /// <summary>
        /// Gets detail row.
        /// </summary>
        public GridDetailRow<TItem> DetailRow { get; }
    }
}
