using System;
using System.Linq;
using C1.WinUI.Core;
using C1.DataCollection;
using C1.WinUI.Grid;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a row that lets the user load more items into the grid.
    /// </summary>
    public class GridIncrementalLoadingRow : GridRow
    {
        /// <summary>
        /// Kept only as the backing value for IsLoading; the change hooks below have no body.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Gets or sets a value that indicates whether the grid is currently in the process
        /// of incrementally loading more items.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading != value)
                {
                    OnIsLoadingChanging();
                    _isLoading = value;
                    OnIsLoadingChanged();
                }
            }
        }

        void OnIsLoadingChanging()
        {
        }

        void OnIsLoadingChanged()
        {
        }

        /// <summary>
        /// Gets a <see cref="GridCellRange"/> that specifies what cells will be merged with the specified <paramref name="cellType"/>-<paramref name="range"/>-<paramref name="column"/> range.
        /// The method returns cells in the <see cref="GridCellType.Cell"/> area. If the value of the <paramref name="cellType"/> parameter is <see cref="GridCellType.Cell"/>, then this method merges cells in the range to the entire width of the grid from the leftmost to the rightmost column.
        /// </summary>
        /// <param name="cellType"> A <see cref="System.Enum"/> value that indicates the type of cell.The value can be one of the <see cref="GridCellType"/> enumeration.</param>
        /// <param name="range"> A <see cref="C1.WinUI.Grid.GridCellRange"/> that contains cells to be merged.</param>
        /// <param name="column"> A<see cref="C1.WinUI.Grid.GridColumn"/> for which merged range is acquired.</param>
        /// <returns>A<see cref="C1.WinUI.Grid.GridCellRange"/> that contains cells to be merged with the specified <paramref name="cellType"/>-<paramref name="range"/>-<paramref name="column"/> range.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            // Merge only cells in cell merging area, since row header will be empty always
            if (cellType == GridCellType.Cell)
            {
                // The body spans every column as one cell holding the load button.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }

            return base.GetMergedRange(cellType, range, column);
        }

        /// <summary>
        /// Gets the template used to display the content of the specified cell.
        /// </summary>
        /// <param name="cellType">Type of cell to retrieve the data template for.</param>
        /// <param name="col">Column containing the cell.</param>
        /// <returns>The data template used to display the content of the specified cell.</returns>
        protected internal override Object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                return typeof(GridIncrementalLoadingCell);
            }

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a content element for the cell.
        /// </summary>
        /// <param name="cellType">Type of cell being created.</param>
        /// <param name="col">Column containing the cell being created.</param>
        /// <param name="cellContentType">Type of cell to create content.</param>
        /// <returns>A <see cref="FrameworkElement"/> that represents the cell.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                //button cell for users to click when want to load more items.
                return new GridIncrementalLoadingCell();
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the object stored in the <see cref="FrameworkElement.DataContext"/> property to the cell content.
        /// </summary>
        /// <param name="cellContent">The content of the cell.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the cell belongs.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var incrementalLoadingCell = cellContent as GridIncrementalLoadingCell;
            if (incrementalLoadingCell != null)
            {
                incrementalLoadingCell.LoadMoreItems += OnLoadMoreItems;
                incrementalLoadingCell.SetBound(true);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Unbinds the <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="cellContent">The content of the cell.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the cell belongs.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var incrementalLoadingCell = cellContent as GridIncrementalLoadingCell;
            if (incrementalLoadingCell != null)
            {
                incrementalLoadingCell.LoadMoreItems -= OnLoadMoreItems;
                incrementalLoadingCell.SetBound(false);
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        private async void OnLoadMoreItems(object sender, EventArgs e)
        {
            var incrementalLoadingCell = sender as GridIncrementalLoadingCell;

            // When no more can be loaded the row hides itself instead of offering the button.
            if (incrementalLoadingCell != null && Grid.DataCollection.CanLoadMoreItems())
            {
                try
                {
                    // Reset in finally so the cell leaves its loading state even if loading fails;
                    // load exceptions are discarded, as in the parameterless variant.
                    incrementalLoadingCell.SetLoading(true);
                    await Grid.DataCollection.LoadMoreItemsAsync();
                }
                catch
                { }
                finally
                {
                    incrementalLoadingCell.SetLoading(false);
                }
            }
            else
            {
                IsVisible = false;
            }
        }

        /// <summary>
        /// Parameterless variant that reports progress through IsLoading and discards any load
        /// exceptions.
        /// </summary>
        private async void OnLoadMoreItems()
        {
            if (Grid.DataCollection.CanLoadMoreItems())
            {
                try
                {
                    IsLoading = true;
                    await Grid.DataCollection.LoadMoreItemsAsync();
                }
                catch
                { }
                finally
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsVisible = false;
            }
        }

        internal override bool IsDataRow()
        {
            return false;
        }

    }
}
