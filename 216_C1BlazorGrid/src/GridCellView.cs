/*
 * Re-exposes the grid-control cell view as a Grid type without adding members.
 */
using C1.Blazor.GridControl;

namespace C1.Blazor.Grid
{
    public class GridCellView : GridControlCellView
    {
    }
}
