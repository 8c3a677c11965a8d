using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using Xunit;

// The example's report (examples/FlexReport/Sales.flxr), whose page header is drawn on a canvas in the RTF page header.
public class RtfHeaderExportTests
{
    [Fact]
    public void ExportRtf_Sales_WritesThePageHeadersText()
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
        table.Rows.Add("Beverages", "Product 1", 10);
        report.DataSource.Recordset = table;
        report.Render();

        var rtf = new MemoryStream();
        report.Export(new RtfFilter { Stream = rtf });
        string text = Encoding.ASCII.GetString(rtf.ToArray());
        int header = text.IndexOf("{\\header", StringComparison.Ordinal);
        Assert.True(header >= 0, text);
        int title = text.IndexOf("Sales by category", header, StringComparison.Ordinal);
        Assert.True(title > header, text);
        // The title's text box is a shape instance that RTF readers draw: {\shp{\*\shpinst ...}}.
        int shape = text.LastIndexOf("{\\shp{", title, StringComparison.Ordinal);
        Assert.True(shape > header && text.IndexOf("{\\shp{\\*\\shpinst", shape, StringComparison.Ordinal) == shape, text);
        Assert.Contains("Product 1", text);
    }
}
