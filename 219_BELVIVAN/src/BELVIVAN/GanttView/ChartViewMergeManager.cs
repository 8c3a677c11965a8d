using BELVIVAN.GanttView;
using BELVIVAN.Grid;

#nullable enable

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Usually, merge functions are very important concepts in timetable controls
    /// Because it adjusts the continuous cell area and connection must be recalculated when the zoom level or resolution is changed.
    /// But this library needs only full painting.
    /// </summary>
    internal class ChartViewMergeManager : GridMergeManager
    {
        /// <summary>
        /// Gets a merged range of cells.
        /// Body cells are merged into one range that covers every row and column,
        /// so that only one cell is displayed in the entire control area.
        /// </summary>
        /// <param name="cellType">
        /// Cell Type
        /// </param>
        /// <param name="rg">
        /// Cell Range structure whose merge area is calculated (Read Only)
        /// </param>
        /// <returns>
        /// Combined cell range structure
        /// </returns>
        public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange rg)
        {
            // Body cells all merge into one range covering every row and column. Header cells keep
            // their own range.
            if (cellType == GridCellType.Cell)
            {
                rg.Column = 0;
                rg.Column2 = Grid.Columns.Count - 1;
                rg.Row = 0;
                rg.Row2 = Grid.Rows.Count - 1;
            }
            return rg;
        }
    }
}
