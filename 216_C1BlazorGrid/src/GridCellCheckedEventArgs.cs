/*
 * Carries the requested checked state of a grid cell range, alongside the base range event data.
 */
namespace C1.Blazor.Grid
{
    internal class GridCellCheckedEventArgs : GridCellRangeEventArgs
    {
        internal GridCellCheckedEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, bool? isChecked)
            : base(cancellable, cellType, range)
        {
            IsChecked = isChecked;
        }

        /// <summary>
        /// Nullable, so a third unset state travels alongside true and false; only the constructor
        /// assigns it.
        /// </summary>
        public bool? IsChecked { get; private set; }
    }
}
