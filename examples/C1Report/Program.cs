using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using C1.C1Report;

// Loads an older-format report definition (Sales.xml: sales grouped by region with a sum per region and a grand
// total), gives it an in-memory table, renders it and prints its pages and totals. With an argument, page 1 is
// also saved into that PNG file.
static class Program
{
    static int Main(string[] args)
    {
        var table = new DataTable("Sales");
        table.Columns.Add("Region", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(decimal));
        string[] regions = { "North", "South", "East", "West" };
        for (int i = 0; i < 60; i++)
            table.Rows.Add(regions[(i * 7) % 4], "Product " + (char)('A' + i % 26), 100m + (i * 37) % 250);

        // The chart field draws with the WinForms chart; as with every licensed control, the first chart of a
        // process reports the missing licence, and later ones run unlicensed.
        try { new C1.Win.C1Chart.C1Chart().Dispose(); }
        catch (System.ComponentModel.LicenseException ex) { Console.WriteLine("Licence: " + ex.Message); }

        var report = new C1Report();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.xml"), "Sales by Region");
        Console.WriteLine($"Report '{report.ReportName}': {report.Groups.Count} group, {report.Sections.Count} sections, {report.Fields.Count} fields");
        Console.WriteLine($"Definition's connection string (kept as text): {report.DataSource.ConnectionString}");
        report.DataSource.Recordset = table;
        // Mono's libgdiplus records no metafile, the chart's default picture: the chart is drawn as a PNG there.
        ((C1.C1Report.CustomFields.Chart)report.Fields["RegionChart"]).ImageType = C1.C1Report.CustomFields.ImageTypeEnum.Png;
        report.Render();

        Console.WriteLine($"Pages: {report.PageCount}");
        foreach (ReportPage page in report.Pages)
        {
            foreach (PageItem item in page.Items)
            {
                if (item.Field == null) continue;
                switch (item.Field.Name)
                {
                    case "RegionName": Console.Write($"  page {page.PageNumber}: {item.Text}"); break;
                    case "RegionTotal": Console.WriteLine($" total {item.Text}"); break;
                    case "GrandTotal": Console.WriteLine($"  Grand total {item.Text} (table: {table.Compute("Sum(Amount)", null):N2})"); break;
                    case "RegionChart": Console.WriteLine($"  Chart on page {page.PageNumber}: " + (item.Image != null ? $"image {item.Image.Width}x{item.Image.Height}" : "not drawn")); break;
                }
            }
        }
        if (args.Length > 0)
        {
            using (var bmp = report.Pages[0].ToImage(96))
                bmp.Save(args[0], ImageFormat.Png);
            Console.WriteLine("Page 1 saved to " + args[0]);
        }
        return 0;
    }
}
