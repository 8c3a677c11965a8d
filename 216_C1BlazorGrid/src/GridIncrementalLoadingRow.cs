/*
 * A grid row at the end of an incrementally loaded grid that spans all columns and asks the data
 * collection for more items whenever its cell renders. IsLoading is true during the load and
 * passed to the cell component. Once the collection reports nothing more to load, the row hides
 * itself.
 */
using C1.Blazor.Core;
using C1.Blazor.Grid;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a row shown at the end of incremental loading.
    /// </summary>
    public class GridIncrementalLoadingRow : GridRow
    {
        private bool _isLoading;

        /// <summary>
        /// Gets or sets whether the row should indicate that more data is being loaded.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                // Only a real change runs the hooks, both of which are empty.
                if(_isLoading != value)
                {
                    OnIsLoadingChanging();
                    _isLoading = value;
                    OnIsLoadingChanged();
                }
            }
        }

        private void OnIsLoadingChanging()
        {
        }

        private void OnIsLoadingChanged()
        {
        }

        /// <inheritdoc/>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    // One cell spans every column of the row.
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return base.GetMergedRange(cellType, range, column);
        }

        /// <inheritdoc/>
        protected internal override void PrepareCellStyle(GridCellType cellType, GridColumn column, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, column, style, internalBorders);
            if(cellType == GridCellType.Cell)
            {
                style.BorderWidth = 0d;
                // Borders are removed and the loading cell is centred.
                style.JustifyContent = C1StyleJustifyContent.Center;
            }
        }

        /// <inheritdoc/>
        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridColumn column)
        {
            if (cellType == GridCellType.Cell)
            {
                return new RenderFragment(builder =>
                {
                    builder.OpenComponent<GridIncrementalLoadingCell>(0);
                    builder.AddAttribute(1, "IsLoading", IsLoading);
                    builder.CloseComponent();
                    // Runs on each render of the cell, so a fresh render starts another load while
                    // more items remain.
                    OnLoadMoreItems();
                });
            }
            return base.GetCellContentRenderFragment(cellType, column);
        }

        private async void OnLoadMoreItems()
        {
            // When nothing more can be loaded the row hides itself instead of loading.
            if (Grid.DataCollection.CanLoadMoreItems())
            {
                try
                {
                    IsLoading = true;
                    await Grid.DataCollection.LoadMoreItemsAsync();
                }
                catch
                {
                    // cancelled or disposed
                }
                finally
                {
                    // Any failure is swallowed, and the loading state is always cleared
                    // afterwards.
                    IsLoading = false;
                }
            }
            else
            {
                IsVisible = false;
            }
        }
        /// <summary>
        /// Not counted as a data row.
        /// </summary>
        internal override bool IsDataRow() => false;
    }
}
