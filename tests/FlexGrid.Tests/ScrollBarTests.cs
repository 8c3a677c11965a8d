using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using Xunit;

public class ScrollBarTests
{
    static C1FlexGrid Grid(Form form, int rows)
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        for (int i = 0; i < rows; i++)
            table.Rows.Add("Item " + i);
        var grid = Controls.Create(() => new C1FlexGrid());
        grid.Dock = DockStyle.Fill;
        form.Controls.Add(grid);
        grid.DataSource = table;
        form.Show();
        Application.DoEvents();
        return grid;
    }

    // A press of the left button on the window's frame at a client point, as the windowing system sends it.
    static void PressFrame(Control c, Point client)
    {
        Cursor.Position = c.PointToScreen(client);
        var xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        var msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
        var send = xplat.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
            new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
        send.Invoke(null, new object[] { c.Handle, Enum.ToObject(msg, 0x00A1), (IntPtr)7, IntPtr.Zero }); // WM_NCLBUTTONDOWN, HTVSCROLL
        Application.DoEvents();
    }

    [Fact]
    public void RowsThatDoNotFitShowAVerticalBarBesideTheCells()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(form, 40);
            Assert.Equal(ScrollBars.Vertical, grid.ScrollBarsVisible);
            // The bar takes its room from the client area, so no cell lies under it.
            Assert.True(grid.ClientSize.Width <= grid.Width - SystemInformation.VerticalScrollBarWidth);
        }
    }

    [Fact]
    public void APressBelowTheThumbPagesDownAndMovesTheTopRow()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(form, 40);
            Assert.Equal(grid.Rows.Fixed, grid.TopRow);
            PressFrame(grid, new Point(grid.ClientSize.Width + SystemInformation.VerticalScrollBarWidth / 2, grid.ClientSize.Height - 30));
            Assert.True(grid.TopRow > grid.Rows.Fixed + 5, "top row " + grid.TopRow);
            Assert.True(grid.ScrollPosition.Y < 0);
        }
    }

    [Fact]
    public void APressOnTheUpArrowLeavesTheColumnHeaderAsItWas()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(form, 40);
            // The current (first) row lies a row and a half above the view: a line up brings half of it under the header.
            int headerHeight = grid.Rows[0].HeightDisplay, rowHeight = grid.Rows[1].HeightDisplay;
            grid.ScrollPosition = new Point(0, -(headerHeight + rowHeight + rowHeight / 2));
            Application.DoEvents();
            Func<Bitmap> header = () =>
            {
                var bmp = new Bitmap(grid.ClientSize.Width, headerHeight);
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(grid.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                return bmp;
            };
            using (Bitmap before = header())
            {
                // The up arrow: a line up, which takes the window-shift path.
                PressFrame(grid, new Point(grid.ClientSize.Width + SystemInformation.VerticalScrollBarWidth / 2, 5));
                using (Bitmap after = header())
                    for (int x = 0; x < before.Width; x++)
                        for (int y = 0; y < before.Height; y++)
                            Assert.True(before.GetPixel(x, y) == after.GetPixel(x, y), "header pixel " + x + "," + y);
            }
        }
    }
}
