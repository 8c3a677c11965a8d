using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;

// A C1FlexGridGroupPanel above a C1FlexGrid bound to a table of products. The grid is grouped by
// Category (as a drop of the Category header on the panel does): the panel shows the group and the
// grid shows a group row with its count above each category's products. Then the grouping is
// cleared again. With an argument the grouped form is saved to that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var table = new DataTable("Products");
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Category", typeof(string));
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("Chai", "Beverages", 18m);
        table.Rows.Add("Chang", "Beverages", 19m);
        table.Rows.Add("Aniseed Syrup", "Condiments", 10m);
        table.Rows.Add("Ikura", "Seafood", 31m);
        table.Rows.Add("Konbu", "Seafood", 6m);
        table.Rows.Add("Carnarvon Tigers", "Seafood", 62.5m);

        var form = new Form { Text = "C1FlexGridGroupPanel", ClientSize = new Size(420, 300) };
        var grid = Create(() => new C1FlexGrid());
        grid.Dock = DockStyle.Fill;
        // Group captions run on over the row's other cells (by default each stays in its own cell).
        grid.AllowMerging = AllowMergingEnum.Nodes;
        var panel = Create(() => new C1FlexGridGroupPanel());
        panel.Dock = DockStyle.Top;
        form.Controls.Add(grid);
        form.Controls.Add(panel);
        grid.DataSource = table;
        panel.FlexGrid = grid;

        form.Shown += (s, e) =>
        {
            grid.GroupDescriptions = new List<GroupDescription> { new GroupDescription("Category") };
            Application.DoEvents();
            Console.WriteLine("Grouped by Category:");
            Print(grid);
            if (args.Length > 0)
            {
                // Taken from the screen, as the grid example does.
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
            }
            grid.GroupDescriptions = null;
            Console.WriteLine("Grouping cleared: " + (grid.Rows.Count - grid.Rows.Fixed) + " rows");
            if (args.Length > 0)
                form.Close();
        };
        Application.Run(form);
    }

    static void Print(C1FlexGrid grid)
    {
        for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
        {
            var row = grid.Rows[r];
            if (row.IsNode)
                Console.WriteLine("  [" + grid.GetDataDisplay(r, grid.Cols.Fixed) + "]");
            else
                Console.WriteLine("    " + grid[r, "Name"]);
        }
    }

    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return create();
        }
    }
}
