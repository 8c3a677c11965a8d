// The two helpers the pivot grid calls as Extensions.TryGetDataRow and Extensions.ToMediaColor (read by the build
// step as this class: BELVIVAN.Core and BELVIVAN.Grid each hold an Extensions class, and neither has them), and the
// print manager's page images of a grid in the pivot's scale modes.
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Grid;

namespace BELVIVAN.Pivot
{
    internal static class PivotExtensions
    {
        // The page images made for each grid, until the print manager disposes them.
        private static readonly ConditionalWeakTable<C1GridControl, List<FrameworkElement>> _pageImages = new ConditionalWeakTable<C1GridControl, List<FrameworkElement>>();

        /// <summary>
        /// Gets images of the grid's pages at most <paramref name="maxPages"/>, each of <paramref name="pageSize"/>,
        /// with the grid's cells (its scrolling part, or its selection) scaled by <paramref name="scaleMode"/>.
        /// </summary>
        internal static List<FrameworkElement> GetPageImages(this FlexGrid grid, GridScaleMode scaleMode, Size pageSize, int maxPages)
        {
            var mode = (BELVIVAN.Grid.GridScaleMode)(int)scaleMode;
            var range = mode == BELVIVAN.Grid.GridScaleMode.Selection
                ? ((C1GridControl)grid).Selection ?? new GridControlRange(0, 0, 0, 0)
                : new GridControlRange(grid.FrozenRows, grid.FrozenColumns, grid.Rows.Count - grid.FrozenRows, grid.Columns.Count - grid.FrozenColumns);
            var images = grid.GetPageImages(range, mode, pageSize, maxPages);
            _pageImages.GetOrCreateValue(grid).AddRange(images);
            return images;
        }

        /// <summary>
        /// Releases the page images made for the grid: their content is cleared so the copies of its cells can go.
        /// </summary>
        internal static void DisposePageImages(this FlexGrid grid)
        {
            List<FrameworkElement> images;
            if (_pageImages.TryGetValue(grid, out images))
            {
                foreach (var image in images)
                {
                    var panel = image as Panel;
                    if (panel != null)
                    {
                        panel.Children.Clear();
                    }
                }
                _pageImages.Remove(grid);
            }
        }

        /// <summary>
        /// Gets the pivot table's row behind a grid row (its data item, a row or a row view); false for a row with none.
        /// </summary>
        internal static bool TryGetDataRow(GridRow row, out DataRow dataRow)
        {
            var item = row != null ? row.DataItem : null;
            dataRow = item as DataRow ?? (item as DataRowView)?.Row;
            return dataRow != null;
        }

        /// <summary>
        /// Gets the WPF colour of an engine style's colour (the engine keeps System.Drawing colours).
        /// </summary>
        internal static System.Windows.Media.Color ToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
