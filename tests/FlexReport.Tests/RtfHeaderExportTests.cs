using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using Xunit;

// The example's report (examples/FlexReport/Sales.flxr), whose page header is drawn on a canvas in the RTF page header
// (or, paged, on each page's canvas).
public class RtfHeaderExportTests
{
    static string ExportSales(int rows, bool paged)
    {
        C1FlexReport report;
        try
        {
            report = new C1FlexReport();
        }
        catch (LicenseException)
        {
            report = new C1FlexReport();
        }
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        var table = new DataTable("Sales");
        table.Columns.Add("Category", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(int));
        for (int i = 0; i < rows; i++)
            table.Rows.Add("Beverages", "Product " + (i + 1), 10 * (i + 1));
        report.DataSource.Recordset = table;
        report.Render();

        var rtf = new MemoryStream();
        report.Export(new RtfFilter { Stream = rtf, Paged = paged });
        return Encoding.ASCII.GetString(rtf.ToArray());
    }

    [Fact]
    public void ExportRtf_Sales_WritesThePageHeadersText()
    {
        string text = ExportSales(1, false);
        int header = text.IndexOf("{\\header", StringComparison.Ordinal);
        Assert.True(header >= 0, text);
        int title = text.IndexOf("Sales by category", header, StringComparison.Ordinal);
        Assert.True(title > header, text);
        // The title's text box is a shape instance that RTF readers draw: {\shp{\*\shpinst ...}}.
        int shape = text.LastIndexOf("{\\shp{", title, StringComparison.Ordinal);
        Assert.True(shape > header && text.IndexOf("{\\shp{\\*\\shpinst", shape, StringComparison.Ordinal) == shape, text);
        Assert.Contains("Product 1", text);
    }

    [Fact]
    public void ExportRtf_SalesPaged_BreaksThePageBeforeTheSecondPagesCanvas()
    {
        string text = ExportSales(20, true);
        int first = text.IndexOf("{\\shpgrp", StringComparison.Ordinal);
        int second = text.IndexOf("{\\shpgrp", first + 1, StringComparison.Ordinal);
        Assert.True(first >= 0 && second > first, text);
        Assert.Matches(@"\\page(?![a-z])", text.Substring(first, second - first));
    }
}
