/*
 * Wraps another cell factory so that a data cell looks selected when its row's checklist value is
 * true, not when the grid selects it; after the inner factory runs, selected cells get a merged
 * style.
 */
#nullable enable
using Microsoft.UI.Xaml;
using C1.WinUI.Core;

namespace C1.WinUI.Grid
{
    internal class CheckListCellFactory : GridWrapCellFactory
    {
        private CheckListBehavior _behavior;

        public CheckListCellFactory(CheckListBehavior behavior, GridCellFactory innerFactory) : base(innerFactory)
        {
            _behavior = behavior;
        }

        protected internal override void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            base.ApplySelectionState(cellType, range, cell);
            if (cellType == GridCellType.Cell)
            {
                var gridRow = Grid.Rows[range.Row];
                // Only a boolean true counts as selected; null or any non-boolean value leaves the
                // cell unselected.
                bool selected = Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, gridRow) is bool value && value;
                cell.IsSelected = selected;
                if (selected)
                {
                    bool isCursor = range.Intersects(Grid.CursorRange);
                    // A new style keeps the cell's own setters, then merges in the cursor style or
                    // the selection style.
                    Style style = new Style(typeof(GridCellView));
                    style.Merge(cell.Style);
                    if (isCursor)
                    {
                        style.Merge(Grid.ActualCursorStyle);
                    }
                    else
                    {
                        style.Merge(Grid.ActualSelectionStyle);
                    }
                    cell.Style = style;
                }
            }
        }


    }
}
