using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using C1.Pdf.Reader;
using C1.Win.Document.Export;
using C1.Win.FlexReport;

// A banded report (Sales.flxr: a page header, a group per category with its count and sum, a detail line per row,
// "Page N of M" in the page footer) bound to a dozen rows in memory, rendered into pages and exported to PDF; the
// PDF is read back with the PDF reader and each page's text is printed.
// Run: mono FlexReportExample.exe [out.pdf]
static class Program
{
    public static DataTable Sales()
    {
        var table = new DataTable("Sales");
        table.Columns.Add("Category", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(int));
        string[] categories = { "Beverages", "Condiments", "Produce" };
        for (int i = 0; i < 12; i++)
            table.Rows.Add(categories[i % 3], "Product " + (i + 1), 10 * (i + 1));
        return table;
    }

    public static C1FlexReport NewReport()
    {
        try
        {
            return new C1FlexReport();
        }
        catch (LicenseException)
        {
            // The first licence check of the process answers "No License"; the report is then made as the licensing allows.
            return new C1FlexReport();
        }
    }

    class TextCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();

        public TextCollector(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }
    }

    public static string PageText(C1.Pdf.Reader.PdfPage page)
    {
        var collector = new TextCollector(page);
        collector.Execute();
        return collector.Text.ToString();
    }

    static void Main(string[] args)
    {
        string definition = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr");
        C1FlexReport report = NewReport();
        report.Load(definition, "SalesByCategory");
        report.DataSource.Recordset = Sales();
        report.Render();
        Console.WriteLine("Rendered pages: " + report.PageCount);

        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        if (args.Length > 0)
            File.WriteAllBytes(args[0], pdf.ToArray());

        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        for (int i = 0; i < parser.Pages.Count; i++)
            Console.WriteLine("PDF page " + (i + 1) + ": " + PageText(parser.Pages[i]));
    }
}
