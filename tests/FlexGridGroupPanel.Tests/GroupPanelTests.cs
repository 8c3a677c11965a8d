using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using Xunit;

public class GroupPanelTests
{
    // Routes mouse presses through the grid's own mouse handling.
    class DragGrid : C1FlexGrid
    {
        public void Press(Point p) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        public void Release(Point p) => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
    }

    static DataTable Products()
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Category", typeof(string));
        table.Rows.Add("Chai", "Beverages");
        table.Rows.Add("Chang", "Beverages");
        table.Rows.Add("Ikura", "Seafood");
        table.Rows.Add("Konbu", "Seafood");
        table.Rows.Add("Carnarvon Tigers", "Seafood");
        return table;
    }

    static string[] GroupRows(C1FlexGrid grid) =>
        Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
            .Select(r => grid.GetDataDisplay(r, grid.Cols.Fixed)).Where(s => s != null && s.EndsWith("items)")).ToArray();

    [Fact]
    public void DraggingHeaderToPanelGroupsAndMenuClears()
    {
        using (var form = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
        {
            var grid = Controls.Create(() => new DragGrid());
            grid.Dock = DockStyle.Fill;
            var panel = Controls.Create(() => new C1FlexGridGroupPanel());
            panel.Dock = DockStyle.Top;
            form.Controls.Add(grid);
            form.Controls.Add(panel);
            grid.DataSource = Products();
            panel.FlexGrid = grid;
            form.Show();
            Application.DoEvents();

            // The Category header is pressed with the left button, the mouse goes up over the panel.
            Rectangle header = grid.GetCellRect(0, grid.Cols["Category"].Index, false);
            var start = new Point(header.X + header.Width / 2, header.Y + header.Height / 2);
            grid.Press(start);
            Cursor.Position = panel.PointToScreen(new Point(panel.Width / 2, panel.Height / 2));
            grid.Release(start);
            Application.DoEvents();

            Assert.Equal(new[] { "Category" }, grid.GroupDescriptions.Select(g => g.PropertyName).ToArray());
            // A group row with its count heads each category.
            var groups = GroupRows(grid);
            Assert.Equal(new[] { "Category: Beverages (2 items)", "Category: Seafood (3 items)" }, groups);

            // The panel's menu, opened over its empty part, clears the grouping.
            Cursor.Position = panel.PointToScreen(new Point(panel.Width - 5, panel.Height / 2));
            var menu = panel.ContextMenuStrip;
            menu.Show(panel, new Point(panel.Width - 5, panel.Height / 2));
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Clear Grouping").PerformClick();
            menu.Close();
            Assert.Null(grid.GroupDescriptions);
            Assert.Empty(GroupRows(grid));
        }
    }
}
