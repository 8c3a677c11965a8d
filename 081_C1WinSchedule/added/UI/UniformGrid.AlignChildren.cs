// The element layer arranges a grid's cells again whenever its bounds are set (GridPanel.AlignChildren, which
// gives the width its columns leave to the last automatic column only): a uniform grid (the day names, the
// month's weeks and days, the slots) splits its new bounds evenly among its columns and rows again, as its
// Layout does, so no day takes the whole width; cells not measured yet are laid out first.
using System.Drawing;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
    internal partial class UniformGrid
    {
        protected override void AlignChildren(Graphics g)
        {
            if (Rows.Count == 0)
                return;
            UpdateColumnWidths();
            UpdateRowHeights();
            UpdateRowColumnPositions();
            foreach (GridRow row in Rows)
            {
                for (int j = 0; j < row.Children.Count && j < Columns.Count; j++)
                {
                    GridColumn column = Columns[j];
                    // A cell not measured yet (a day cell's title) is laid out first, as a grid's cells are.
                    if (row.Children[j].IsDirty)
                        row.Children[j].Layout(g);
                    row.Children[j].SetBounds(g, new Rectangle(column.Left, 0, column.Width, row.Height));
                }
            }
        }
    }
}
