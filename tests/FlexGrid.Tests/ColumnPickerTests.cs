using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;
using Xunit;

// The column picker: the header's context menu opens it, and its check boxes hide and show columns.
public class ColumnPickerTests
{
    // A grid that takes a right-click (WM_CONTEXTMENU) as the window would.
    class ContextMenuGrid : C1FlexGrid
    {
        public void RightClick(Point client)
        {
            Cursor.Position = PointToScreen(client);
            var m = Message.Create(Handle, 0x007B /* WM_CONTEXTMENU */, Handle, IntPtr.Zero);
            WndProc(ref m);
        }
    }

    static IEnumerable<Element> Elements(Element e) =>
        new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Elements));

    [Fact]
    public void HidesAndShowsColumn()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(decimal));
            table.Rows.Add("Chai", 18m);
            var grid = Controls.Create(() => new ContextMenuGrid());
            grid.ColumnContextMenuEnabled = true;
            grid.ColumnPickerInfo.ShowColumnMenuItem = true;
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);
            grid.DataSource = table;
            form.Show();
            Application.DoEvents();

            // Right-click the Name header; the column menu's last item opens the picker.
            Rectangle rc = grid.GetCellRect(0, grid.Cols["Name"].Index, false);
            grid.RightClick(new Point(rc.X + rc.Width / 2, rc.Y + rc.Height / 2));
            var menu = (ContextMenuStrip)typeof(C1FlexGridBase).GetProperty("ColumnContextMenuStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
            Assert.NotEqual(0, menu.Items.Count);
            menu.Items[menu.Items.Count - 1].PerformClick();
            menu.Close();
            Application.DoEvents();

            Form picker = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "ColumnPickerForm");
            Assert.True(picker.Visible);
            var view = picker.Controls.OfType<XView>().Single();
            var boxes = Elements(view.Element).OfType<CheckBoxButtonElement>().ToList();
            Assert.Equal(new[] { "Name", "Price" }, boxes.Select(b => b.Text));
            var price = boxes.Single(b => b.Text == "Price");
            Assert.True(price.Checked);

            // Unchecking hides the column, checking shows it again.
            price.OnClick(EventArgs.Empty);
            Assert.False(price.Checked);
            Assert.False(grid.Cols["Price"].Visible);
            price.OnClick(EventArgs.Empty);
            Assert.True(grid.Cols["Price"].Visible);

            picker.Close();
        }
    }
}
