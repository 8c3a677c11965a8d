using C1.WinUI.Core;
using C1.WinUI.GridControl;
using Windows.Foundation;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Contains information about the cell of a <see cref="FlexGrid"/> at a hit point.
    /// </summary>
    public class GridHitTestInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridHitTestInfo"/> class.
        /// </summary>
        /// <param name="grid">A <see cref="FlexGrid"/> to access methods, events.</param>
        /// <param name="inputEventArgs">The pointer point for hit testing including view's point and device's point,which cannot be null.</param>
        protected internal GridHitTestInfo(FlexGrid grid, C1.WinUI.Core.GaldaZoEventArgs inputEventArgs)
        {
            // If no cell is hit, CellType and CellRange stay null, and Row and Column report -1.
            if(grid.TryHitCell(inputEventArgs, out var range))
            {
                // The factory maps the grid-wide hit range to a panel and a panel-relative range.
                // Item1 is assumed non-null whenever a cell was hit.
                var t = grid.CellFactory.ConvertToPanelRange(range);
                this.CellType = t.Item1.Value;
                this.CellRange = t.Item2;
            }
        }

        /// <summary>
        /// Gets or sets the cell range in hit point.
        /// </summary>
        public GridCellRange CellRange { get; set; }
        /// <summary>
        /// Gets or sets the cell type in the grid according to the hit point.
        /// </summary>
        public GridCellType? CellType { get; set; }

        /// <summary>
        /// Gets the first row index of <see cref="CellRange"/> value.
        /// </summary>
        public int Row
        {
            get
            {
                return CellRange?.Row ?? -1;
            }
        }

        /// <summary>
        /// Gets the first column index of <see cref="CellRange"/> value.
        /// </summary>
        public int Column
        {
            get
            {
                return CellRange?.Column ?? -1;
            }
        }
    }
}
