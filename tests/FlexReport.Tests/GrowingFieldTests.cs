using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using C1.Win.FlexReport;
using Xunit;

// Fields that grow with their text, in the example's report (examples/FlexReport/Sales.flxr, two pages as loaded):
// each field is measured at its width in the report's twips, so a long text wraps and the detail grows onto more pages.
public class GrowingFieldTests
{
    static readonly string LongText = string.Join(" ", Enumerable.Repeat("wrapping words", 30));

    static C1FlexReport LoadSales()
    {
        C1FlexReport report;
        try
        {
            report = new C1FlexReport();
        }
        catch (LicenseException)
        {
            // The first licence check of the process answers "No License"; the report is then made as the licensing allows.
            report = new C1FlexReport();
        }
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        var table = new DataTable("Sales");
        table.Columns.Add("Category", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(int));
        string[] categories = { "Beverages", "Condiments", "Produce" };
        for (int i = 0; i < 12; i++)
            table.Rows.Add(categories[i % 3], "Product " + (i + 1), 10 * (i + 1));
        report.DataSource.Recordset = table;
        report.Sections.Detail.AutoHeight = AutoSizeBehavior.CanGrow;
        return report;
    }

    static int RenderedPages(C1FlexReport report, FieldBase field)
    {
        report.Sections.Detail.Fields.Add(field);
        report.Render();
        return report.PageCount;
    }

    [Fact]
    public void Render_LongTextInAGrowingParagraphField_WrapsAndGrowsOntoMorePages()
    {
        var field = new ParagraphField { Name = "LongParagraph", Left = 0, Top = 0, Width = 2000, Height = 300, AutoHeight = AutoSizeBehavior.CanGrow };
        field.Content.Add(LongText);
        int pages = RenderedPages(LoadSales(), field);
        Assert.True(pages > 2, "pages: " + pages);
    }

    [Fact]
    public void Render_LongTextOfAGrowingCheckBoxField_WrapsAndGrowsOntoMorePages()
    {
        var field = new CheckBoxField { Name = "LongCheckBox", Left = 0, Top = 0, Width = 2000, Height = 300, AutoHeight = AutoSizeBehavior.CanGrow };
        field.Text.Value = LongText;
        int pages = RenderedPages(LoadSales(), field);
        Assert.True(pages > 2, "pages: " + pages);
    }

    [Fact]
    public void Render_LongTextInAGrowingPlainField_WrapsAndGrowsOntoMorePages()
    {
        var field = new Field { Name = "LongField", Left = 0, Top = 0, Width = 2000, Height = 300, AutoHeight = AutoSizeBehavior.CanGrow, Text = LongText };
        int pages = RenderedPages(LoadSales(), field);
        Assert.True(pages > 2, "pages: " + pages);
    }
}
