using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexPivot;
using C1.Win.TreeView;

// A pivot panel bound to a table of a dozen sales (region, product, date, amount): region on rows,
// product on columns, sum of amount as values; the pivot grid and chart show the view, and a slicer
// filters it by product. Once the engine has updated, the grid's totals are printed beside sums done
// by hand; then "Pears" is chosen in the slicer and the filtered totals are printed.
// With an argument the form is drawn into that PNG file and closed. With --page the pivot page is shown
// instead (PageExample.cs).
static class Program
{
    static DataTable Sales()
    {
        var t = new DataTable("Sales");
        t.Columns.Add("Region", typeof(string));
        t.Columns.Add("Product", typeof(string));
        t.Columns.Add("Date", typeof(DateTime));
        t.Columns.Add("Amount", typeof(double));
        string[] regions = { "North", "South", "West" };
        string[] products = { "Apples", "Pears", "Plums" };
        for (int i = 0; i < 12; i++)
            t.Rows.Add(regions[i % 3], products[(i / 3) % 3], new DateTime(2024, 1 + i % 3, 1 + i), 10.0 * (i + 1));
        return t;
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

    static void PrintGrid(C1FlexPivotGrid grid)
    {
        for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
        {
            var line = grid[r, 0] + ":";
            for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                line += " " + grid[0, c] + "=" + grid[r, c];
            Console.WriteLine(line);
        }
    }

    static C1CheckList FindCheckList(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            var list = c as C1CheckList ?? FindCheckList(c);
            if (list != null) return list;
        }
        return null;
    }

    [STAThread]
    static void Main(string[] args)
    {
        var table = Sales();
        if (args.Length > 0 && args[0] == "--page")
        {
            PageExample.Run(table, Create, PrintGrid, args.Length > 1 ? args[1] : null);
            return;
        }
        var form = new Form { Text = "FlexPivot", ClientSize = new Size(1000, 520) };
        var panel = Create(() => new C1FlexPivotPanel());
        var grid = Create(() => new C1FlexPivotGrid());
        var chart = Create(() => new FlexPivotChart());
        var slicer = Create(() => new C1FlexPivotSlicer());
        panel.Dock = DockStyle.Left;
        panel.Width = 260;
        slicer.Dock = DockStyle.Right;
        slicer.Width = 140;
        grid.Dock = DockStyle.Top;
        grid.Height = 200;
        chart.Dock = DockStyle.Fill;
        form.Controls.Add(chart);
        form.Controls.Add(grid);
        form.Controls.Add(slicer);
        form.Controls.Add(panel);

        panel.DataSource = table;
        grid.DataSource = panel;
        chart.DataSource = panel;
        var engine = panel.PivotEngine;
        engine.BeginUpdate();
        engine.RowFields.Add("Region");
        engine.ColumnFields.Add("Product");
        engine.ValueFields.Add("Amount");
        engine.EndUpdate();
        slicer.DataSource = panel;
        slicer.FieldName = "Product";

        int updates = 0;
        engine.Updated += (s, e) =>
        {
            updates++;
            if (updates == 1)
            {
                Console.WriteLine("View: " + engine.GetViewTitle());
                PrintGrid(grid);
                foreach (var region in new[] { "North", "South", "West" })
                    Console.WriteLine("By hand: " + region + " = " + table.Compute("SUM(Amount)", "Region = '" + region + "'"));
            }
            else if (updates == 2)
            {
                Console.WriteLine("After choosing Pears in the slicer:");
                PrintGrid(grid);
            }
        };

        // Once the form is shown and the view built, "Pears" is chosen in the slicer; with an argument
        // the filtered form is then drawn into the file and closed.
        var timer = new Timer { Interval = 300 };
        bool chosen = false;
        timer.Tick += (s, e) =>
        {
            // Pending paints run first, so the view is drawn before "Pears" is chosen and the filtered form before the copy.
            Application.DoEvents();
            if (updates == 1 && !chosen)
            {
                chosen = true;
                var list = FindCheckList(slicer);
                list.SuspendSelection();
                list.UnselectAll();
                list.Items.First(i => i.DisplayText == "Pears").Selected = true;
                list.ResumeSelection();
            }
            if (updates < 2) return;
            timer.Stop();
            if (args.Length == 0) return;
            // Taken from the screen: Mono's DrawToBitmap paints a control without its children.
            using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                bmp.Save(args[0]);
            }
            form.Close();
        };
        form.Shown += (s, e) => timer.Start();
        Application.Run(form);
    }
}
