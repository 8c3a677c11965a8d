using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.FlexPivot;

// The pivot page (--page): the same sales with region on rows, product on columns and the sum of amount; its grid
// totals are printed, the products are taken off the columns, and the toolbar's Undo puts them back (printed again).
// With a file name after --page the page is drawn into that PNG and closed.
static class PageExample
{
    public static void Run(System.Data.DataTable table, Func<Func<FlexPivotPage>, FlexPivotPage> create, Action<C1FlexPivotGrid> printGrid, string png)
    {
        var form = new Form { Text = "FlexPivot page", ClientSize = new Size(1000, 560) };
        var page = create(() => new FlexPivotPage());
        page.Dock = DockStyle.Fill;
        form.Controls.Add(page);
        page.DataSource = table;
        var engine = page.PivotEngine;
        CalviNix undo = null;
        foreach (CalviNixLink link in page.ToolBar.CommandLinks)
            if (link.Command.Name == "_cmdUndo") undo = link.Command;

        int updates = 0;
        engine.Updated += (s, e) =>
        {
            updates++;
            Console.WriteLine(updates == 1 ? "Page view:" : updates == 2 ? "Without products on columns:" : "After Undo:");
            printGrid(page.FlexPivotGrid);
        };
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            if (updates == 1 && engine.ColumnFields.Count == 1)
                engine.ColumnFields.Clear();
            else if (updates == 2 && undo.Enabled)
                undo.PerformClick();
            if (updates < 3) return;
            timer.Stop();
            if (png == null) return;
            using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                bmp.Save(png);
            }
            form.Close();
        };
        form.Shown += (s, e) =>
        {
            engine.BeginUpdate();
            engine.RowFields.Add("Region");
            engine.ColumnFields.Add("Product");
            engine.ValueFields.Add("Amount");
            engine.EndUpdate();
            timer.Start();
        };
        Application.Run(form);
    }
}
