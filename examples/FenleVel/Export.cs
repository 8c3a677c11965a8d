// --export file.pdf|file.rtf|file.xls: makes a print document in code (a heading, a paragraph that goes on to a second
// page, a table, a page header with the page number), lays it out into pages and exports them in the format the extension
// names.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.FenleVel;

static class ExportExample
{
    public static void Run(string path)
    {
        var doc = new C1PrintDocument();
        doc.DocumentInfo.Title = "Quarterly report";
        doc.PageLayouts.Default.PageHeader = new RenderText(doc) { Text = "Quarterly report - page [PageNo] of [PageCount]" };
        var heading = new RenderText(doc) { Text = "Quarterly report" };
        heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
        doc.Body.Children.Add(heading);
        doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("The quick brown fox jumps over the lazy dog.", 140)) });
        var table = new RenderTable(doc);
        table.Style.GridLines = LineDef.Default;
        string[,] rows = { { "Region", "Sales" }, { "North", "1200" }, { "South", "950" } };
        for (int r = 0; r < rows.GetLength(0); r++)
            for (int c = 0; c < rows.GetLength(1); c++)
                table.Cells[r, c].Text = rows[r, c];
        doc.Body.Children.Add(table);
        // A small chart drawn in code below the table.
        var chart = new Bitmap(120, 60);
        using (var g = Graphics.FromImage(chart))
        {
            g.Clear(Color.White);
            g.FillRectangle(Brushes.SteelBlue, 10, 10, 40, 50);
            g.FillRectangle(Brushes.Orange, 70, 25, 40, 35);
        }
        doc.Body.Children.Add(new RenderImage(chart));
        doc.Export(path);
        Console.WriteLine("Exported {0} pages to {1} ({2} bytes)", doc.Pages.Count, path, new FileInfo(path).Length);
    }
}
