using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using C1.Pdf.Reader;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using Xunit;

// The banded report of the example (examples/FlexReport/Sales.flxr: page header, group by category with a count and
// a sum, detail, "Page N of M" footer) over a dozen rows in memory: rendered into pages, exported to PDF and read back.
public class ReportRenderTests
{
    class TextCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();

        public TextCollector(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }
    }

    static string PageText(C1.Pdf.Reader.PdfPage page)
    {
        var collector = new TextCollector(page);
        collector.Execute();
        return collector.Text.ToString();
    }

    static C1FlexReport NewReport()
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

    static DataTable Sales()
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

    static C1FlexReport LoadSales()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        report.DataSource.Recordset = Sales();
        return report;
    }

    [Fact]
    public void Render_SalesByCategory_PrintsGroupTotalsAndPageNumbersOfTheData()
    {
        C1FlexReport report = LoadSales();
        report.Render();
        Assert.Equal(2, report.PageCount);

        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        Assert.Equal(2, parser.Pages.Count);
        string first = PageText(parser.Pages[0]), second = PageText(parser.Pages[1]);

        Assert.StartsWith("Sales by category", first);
        Assert.StartsWith("Sales by category", second);
        // Beverages are rows 1, 4, 7, 10: 10 + 40 + 70 + 100.
        Assert.Contains("Total Beverages: 4 items, sum 220", first);
        Assert.Contains("Total Condiments: 4 items, sum 260", first);
        Assert.Contains("Total Produce: 4 items, sum 300", second);
        Assert.EndsWith("Page 1 of 2", first);
        Assert.EndsWith("Page 2 of 2", second);
    }

    [Fact]
    public void Render_WeightedAvgWhereAValueIsNoNumber_LeavesThatRecordsWeightOut()
    {
        // Beverages are 10, 40, 70, 100; the 10 is turned into text, so the average is that of the other three.
        C1FlexReport report = LoadSales();
        ((TextField)report.Fields["CategoryTotals"]).Text = "=Category & \" avg \" & WeightedAvg(IIf(Amount > 10, Amount, \"x\"), 1)";
        Assert.Contains("Beverages avg 70", RenderedText(report));
    }

    [Fact]
    public void Render_SumOfNumbersAsTextInAGermanReport_ReadsThemWithTheReportsDecimalComma()
    {
        // Beverages are 10, 40, 70, 100; each becomes "10,5" and so on, 10.5 with a decimal comma.
        C1FlexReport report = LoadSales();
        report.Culture = new System.Globalization.CultureInfo("de-DE");
        ((TextField)report.Fields["CategoryTotals"]).Text = "=Category & \" sum \" & Sum(Amount & \",5\") & \".\"";
        Assert.Contains("Beverages sum 222.", RenderedText(report));
    }

    [Fact]
    public void Export_SalesOnLetterPaper_WritesLetterSizedPdfPages()
    {
        // The report lays its pages out in twips (Layout.PageSize); the PDF's page box is in points.
        C1FlexReport report = LoadSales();
        report.Render();
        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));

        Assert.Equal(612, parser.Pages[0].PageRectangle.Width, 1);
        Assert.Equal(792, parser.Pages[0].PageRectangle.Height, 1);
    }

    [Fact]
    public void Render_GroupHeaderWithPageBreakBefore_StartsEachCategoryOnAPage()
    {
        // A section's forced break (SectionBrick.VBuildBreaks) is the render object's LayoutBreak.
        C1FlexReport report = LoadSales();
        report.Groups[0].SectionHeader.ForcePageBreak = C1.Win.Document.LayoutBreak.PageBefore;
        report.Render();
        Assert.Equal(3, report.PageCount);
    }

    [Fact]
    public void Render_CategoriesOfExactlyRecordsPerPage_StartEachOnAPage()
    {
        C1FlexReport report = LoadSales();
        report.RecordsPerPage = 4;
        report.Render();
        Assert.Equal(3, report.PageCount);
    }

    [Fact]
    public void Render_ExpressionThatFails_IsReportedThroughReportErrorWithItsText()
    {
        C1FlexReport report = LoadSales();
        ((TextField)report.Fields["ProductAmount"]).Text = "=Amount * Product";
        var messages = new System.Collections.Generic.List<string>();
        report.ReportError += (sender, e) => { messages.Add(e.Exception.Message); e.Handled = true; };
        report.Render();

        Assert.Equal(2, report.PageCount);
        Assert.Equal(12, messages.Count);
        Assert.StartsWith("Exception while evaluating expression 'Amount * Product'", messages[0]);
    }

    [Fact]
    public void Render_TwoGroupsWithFootersRepeatedPerColumn_EndsAColumnWithEachFooterOnce()
    {
        // Both groups hold all the rows, so their footers stand only where a column ends and after the last row.
        C1FlexReport report = LoadSales();
        DataTable table = Sales();
        foreach (DataRow row in table.Rows)
            row["Category"] = "Beverages";
        report.DataSource.Recordset = table;
        report.Layout.Columns = 2;
        Group inner = report.Groups.Add("All", "Category", SortEnum.Ascending);
        inner.SectionFooter.Height = 400;
        inner.SectionFooter.Fields.Add(new TextField { Name = "InnerEnd", Left = 0, Top = 0, Width = 2000, Height = 300, Text = "Inner end" });
        ((TextField)report.Fields["CategoryTotals"]).Text = "Outer end";
        foreach (Group group in report.Groups)
        {
            group.SectionFooter.Visible = true;
            group.SectionFooter.Repeat = true;
            group.SectionFooter.UseColumnLayout = true;
        }
        report.Render();

        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        string first = PageText(parser.Pages[0]);
        int outer = first.Split(new[] { "Outer end" }, StringSplitOptions.None).Length - 1;
        int inners = first.Split(new[] { "Inner end" }, StringSplitOptions.None).Length - 1;
        Assert.True(outer > 0, first);
        Assert.Equal(outer, inners);
    }

    [Fact]
    public void Render_LongTextInAGrowingField_WrapsAndGrowsOntoMorePages()
    {
        // A field set to grow is measured at its width in the report's twips: a long text wraps and the field grows.
        C1FlexReport report = LoadSales();
        Section detail = report.Sections.Detail;
        detail.AutoHeight = AutoSizeBehavior.CanGrow;
        var field = new TextField { Name = "LongText", Left = 0, Top = 0, Width = 2000, Height = 300, AutoHeight = AutoSizeBehavior.CanGrow };
        field.Text = string.Join(" ", System.Linq.Enumerable.Repeat("wrapping words", 30));
        detail.Fields.Add(field);
        report.Render();
        Assert.True(report.PageCount > 2, "pages: " + report.PageCount);
    }

    static string RenderedText(C1FlexReport report)
    {
        report.Render();
        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        var text = new StringBuilder();
        foreach (C1.Pdf.Reader.PdfPage page in parser.Pages)
            text.Append(PageText(page));
        return text.ToString();
    }

    [Fact]
    public void Render_DataSetWithTheTableNamedByRecordSource_PrintsTheTablesRows()
    {
        // A data set holds several lists: RecordSource names the one to print (DataSource.Open, IListSource branch).
        C1FlexReport report = LoadSales();
        var data = new DataSet();
        data.Tables.Add(Sales());
        report.DataSource.Recordset = data;
        report.DataSource.RecordSource = "Sales";
        string text = RenderedText(report);
        Assert.Contains("Total Beverages: 4 items, sum 220", text);
        Assert.Contains("Total Produce: 4 items, sum 300", text);
    }

    [Fact]
    public void Render_CalculatedFieldsWhereOneIsNamedAsAColumn_PutsEachValueInItsOwnColumn()
    {
        // "Amount" is a column already, so it gets no column of its own; "Doubled" still gets the values of its expression.
        C1FlexReport report = LoadSales();
        report.DataSource.CalculatedFields.Add(new CalculatedField("Amount", typeof(int), "Amount"));
        report.DataSource.CalculatedFields.Add(new CalculatedField("Doubled", typeof(int), "Amount * 2"));
        ((TextField)report.Fields["ProductAmount"]).Text = "=\"x2=\" & Doubled";
        string text = RenderedText(report);
        Assert.Contains("Product 1x2=20", text);
        Assert.Contains("Product 12x2=240", text);
    }

    [Fact]
    public void Render_SubreportWithACalculatedFieldOverAnXmlFile_CalculatesItForEveryMasterRecord()
    {
        // Inside a report the subreport's fetched table is cached and opened again for each category, with that category's
        // filter: every open must calculate the field for its own rows.
        string xml = Path.Combine(Path.GetTempPath(), "FlexReportTests-" + Guid.NewGuid().ToString("N") + ".xml");
        var data = new DataSet("SalesData");
        data.Tables.Add(Sales());
        data.WriteXml(xml, XmlWriteMode.WriteSchema);
        try
        {
            C1FlexReport sub = NewReport();
            sub.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            sub.Groups.Clear();
            sub.DataSource.DataProvider = DataProvider.XmlFile;
            sub.DataSource.ConnectionString = xml;
            sub.DataSource.RecordSource = "Sales";
            sub.DataSource.CalculatedFields.Add(new CalculatedField("Doubled", typeof(int), "Amount * 2"));
            ((TextField)sub.Fields["ProductAmount"]).Text = "=\"x2=\" & Doubled";

            C1FlexReport report = LoadSales();
            report.Sections.Detail.Visible = false;
            Section header = report.Groups[0].SectionHeader;
            header.AutoHeight = AutoSizeBehavior.CanGrow;
            var field = new SubreportField { Name = "Products", Left = 0, Top = 400, Width = 8000, Height = 300, Subreport = sub };
            field.SubreportFilter.Expression = "\"Category = '\" & Category & \"'\"";
            header.Fields.Add(field);

            string text = RenderedText(report);
            Assert.Contains("Product 1x2=20", text);
            Assert.Contains("Product 2x2=40", text);
            Assert.Contains("Product 3x2=60", text);
        }
        finally
        {
            File.Delete(xml);
        }
    }

    [Fact]
    public void Load_WithoutAReportName_LoadsTheFirstReportOfTheFile()
    {
        // The file's first element under Reports is its FormatVersion; the report is the first Report element.
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), null);
        Assert.Equal("SalesByCategory", report.ReportName);
        report.DataSource.Recordset = Sales();
        report.Render();
        Assert.Equal(2, report.PageCount);
    }

    [Fact]
    public void Load_LegacyReportWithoutALayout_ImportsItsRightToLeft()
    {
        // A report of the older format (no FormatVersion) is imported; RightToLeft is a child of the Report element.
        string file = Path.Combine(Path.GetTempPath(), "FlexReportTests-" + Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(file, "<Reports><Report><Name>Legacy</Name><RightToLeft>1</RightToLeft></Report></Reports>");
        try
        {
            C1FlexReport report = NewReport();
            report.Load(file, "Legacy");
            Assert.Equal("Legacy", report.ReportName);
            Assert.True(report.RightToLeft);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void MoveGroup_ThirdToFirst_KeepsEachGroupWithItsSectionsAndFields()
    {
        C1FlexReport report = LoadSales();
        report.Groups.Add("ByProduct", "Product", SortEnum.Ascending);
        report.Groups.Add("ByAmount", "Amount", SortEnum.Ascending);
        var names = new[] { "ByCategory", "ByProduct", "ByAmount" };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(names[i], report.Groups[i].Name);
            report.Groups[i].SectionHeader.Name = names[i] + "Header";
            report.Groups[i].SectionHeader.Fields.Add(new TextField { Name = names[i] + "Field", Width = 1000, Height = 300 });
        }

        report.Groups.Move(2, 0);

        var moved = new[] { "ByAmount", "ByCategory", "ByProduct" };
        for (int i = 0; i < 3; i++)
        {
            Group group = report.Groups[i];
            Assert.Equal(moved[i], group.Name);
            Assert.Equal(moved[i] + "Header", group.SectionHeader.Name);
            Assert.Equal(group.SectionHeader.Type, report.Fields[moved[i] + "Field"].Section);
        }
    }
}
