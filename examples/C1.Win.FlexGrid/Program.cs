using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;

// Binds a C1FlexGrid to a DataTable of products, sorts it by price (descending) and, once shown,
// edits the first product's name through the grid's editor, then scrolls to the last product (the
// rows don't fit, so the grid shows a vertical scroll bar).
// With an argument the form (with the grid's scroll bar) is saved to that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var table = new DataTable("Products");
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Price", typeof(decimal));
        table.Columns.Add("InStock", typeof(bool));
        table.Rows.Add("Chai", 18m, true);
        table.Rows.Add("Chang", 19m, false);
        table.Rows.Add("Aniseed Syrup", 10m, true);
        table.Rows.Add("Ikura", 31m, true);
        foreach (var name in new[] { "Konbu", "Tofu", "Pavlova", "Tunnbrod", "Ipoh Coffee", "Chocolade", "Maxilaku", "Gnocchi" })
            table.Rows.Add(name, 5m + name.Length, name.Length % 2 == 0);

        var form = new Form { Text = "C1FlexGrid", ClientSize = new Size(420, 240) };
        C1FlexGrid grid;
        try { grid = new C1FlexGrid(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            grid = new C1FlexGrid();
        }
        grid.Dock = DockStyle.Fill;
        form.Controls.Add(grid);
        grid.DataSource = table;

        form.Shown += (s, e) =>
        {
            int price = grid.Cols["Price"].Index, name = grid.Cols["Name"].Index;
            grid.Sort(SortFlags.Descending, price);
            Console.WriteLine("Sorted by price: " + string.Join(", ", Rows(grid, name)));

            int row = grid.Rows.Fixed;
            grid.StartEditing(row, name);
            if (grid.Editor != null)
                grid.Editor.Text = "Ikura Roe";
            grid.FinishEditing();
            Console.WriteLine($"Edited: {grid[row, name]} (table: {table.Select("Price = 31")[0]["Name"]})");

            Console.WriteLine("Scroll bars: " + grid.ScrollBarsVisible);
            grid.ShowCell(grid.Rows.Count - 1, name);
            Console.WriteLine($"Top row after scrolling to the last: {grid.TopRow} ({grid[grid.TopRow, name]})");

            if (args.Length > 0)
            {
                // Taken from the screen: the scroll bar is drawn in the grid's frame, outside what DrawToBitmap paints,
                // when the frame is reported exposed, which may come after the first DoEvents: events are handled a moment.
                for (var start = DateTime.Now; DateTime.Now - start < TimeSpan.FromMilliseconds(300); System.Threading.Thread.Sleep(10))
                    Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    static string[] Rows(C1FlexGrid grid, int col)
    {
        var names = new string[grid.Rows.Count - grid.Rows.Fixed];
        for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
            names[r - grid.Rows.Fixed] = Convert.ToString(grid[r, col]);
        return names;
    }
}
