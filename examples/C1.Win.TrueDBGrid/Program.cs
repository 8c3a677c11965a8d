using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;

// Binds a C1TrueDBGrid to a DataTable of orders, changes one order's amount through the grid (the change
// reaches the table) and turns on the filter bar with a filter on the customer column.
// With an argument the grid is saved to that PNG file and the form closed.
// With --print-pages [page.png] the grid over 100 orders is laid out by its print engine into pages: the page
// count and the rows of the first page are printed (and the first page saved as a PNG when a file is given).
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        bool printPages = args.Length > 0 && args[0] == "--print-pages";
        var orders = new DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Customer", typeof(string));
        orders.Columns.Add("Amount", typeof(decimal));
        string[] customers = { "Alfreds", "Berglunds", "Bottom-Dollar", "Blondel", "Chop-suey", "Ernst Handel" };
        for (int i = 0; i < (printPages ? 100 : customers.Length); i++)
            orders.Rows.Add(10248 + i, customers[i % customers.Length], 25m * (i + 1));

        var form = new Form { Text = "C1TrueDBGrid", ClientSize = new Size(420, 200) };
        C1TrueDBGrid grid;
        try { grid = new C1TrueDBGrid(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            grid = new C1TrueDBGrid();
        }
        grid.Dock = DockStyle.Fill;
        form.Controls.Add(grid);
        grid.DataSource = orders;

        form.Shown += (s, e) =>
        {
            if (printPages)
            {
                grid.PrintInfo.PageHeader = "Orders\\tPage \\p of \\P";
                var doc = grid.PrintInfo.MakeDocument();
                Console.WriteLine("Pages: " + doc.Pages.Count);
                var text = doc.Pages[0].GetText();
                // The page header's three parts, the column headers, then three cells per row.
                Console.WriteLine("Page 1: header \"" + text[0] + " | " + text[1] + "\", columns " + text[3] + " " + text[4] + " " + text[5]
                    + ", rows " + (text.Count - 6) / 3 + " (orders " + text[6] + " to " + text[text.Count - 3] + ")");
                if (args.Length > 1)
                    using (var page = doc.Pages[0].ToBitmap(96))
                        page.Save(args[1]);
                form.Close();
                return;
            }

            grid[0, 2] = 99.5m;
            grid.UpdateData();
            Console.WriteLine("Amount of order " + orders.Rows[0]["OrderID"] + " in the table: " + orders.Rows[0]["Amount"]);

            grid.FilterBar = true;
            grid.Columns["Customer"].FilterText = "B";
            Console.WriteLine("Rows after filtering Customer on \"B\": " + grid.Splits[0].Rows.Count);

            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
