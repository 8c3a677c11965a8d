namespace C1.Blazor.Grid
{
    // FlexGrid's header-visibility callbacks, named by its HeadersVisibility dependency property (FlexGrid.DependencyProperties.cs).
    public partial class FlexGrid
    {
        /// <summary>
        /// Showing or hiding headers adds or removes whole header rows and columns, so both header collections are
        /// announced as reset; paired with <see cref="OnHeadersVisibilityChanged"/>.
        /// </summary>
        private void OnHeadersVisibilityChanging()
        {
            CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(true));
            CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateResetChange(true));
        }

        private void OnHeadersVisibilityChanged()
        {
            // Updated before the notices go out, so the cell factory rebuilds the headers from the new value.
            ActualHeadersVisibility = HeadersVisibility;
            CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateResetChange(true));
            CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateResetChange(true));
        }
    }
}
