/*
 * Event data for a checkbox change, adding the new checked state (true, false or null) to the
 * base's cancellable cell-type and range data.
 */
#nullable enable

namespace C1.WinUI.Grid
{
  internal class GridCellCheckedEventArgs : GridCellRangeEventArgs
  {
    internal GridCellCheckedEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, bool? isChecked)
      : base(cancellable, cellType, range)
    {
      IsChecked = isChecked;
    }

    public bool? IsChecked { get; private set; }
  }
}
