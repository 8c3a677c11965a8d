using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using C1.Pdf.Reader;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using C1.Win.OblaRex;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

// An older report definition (of the outside report runtime, built in code through its stand-in's object model:
// a page header text, a group by category with the sum of its amounts, detail fields, a page footer "Page N of M"),
// converted by the converter (C1.Win.OblaRex) to a .flxr, which C1FlexReport loads, binds to a dozen rows in memory
// and renders; the page count and each page's text (read back from the PDF export) are printed.
// Run: mono OblaRexExample.exe [out.flxr]
public static class Program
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

    static TextObject Text(string name, int left, int top, int width, params ISCRParagraphElement[] elements)
    {
        var text = new TextObject { Name = name, Left = left, Top = top, Width = width, Height = 300 };
        var paragraph = new ISCRParagraph();
        paragraph.ParagraphElements.AddRange(elements);
        text.Paragraphs.Add(paragraph);
        return text;
    }

    static FieldObject Field(string name, string dataSource, CrFieldValueTypeEnum type, int left, int top, int width)
    {
        return new FieldObject { Name = name, DataSource = dataSource, FieldValueType = type, Left = left, Top = top, Width = width, Height = 300 };
    }

    /// <summary>The older definition: Sales by category, in twips.</summary>
    public static ReportDocument SalesDefinition()
    {
        var document = new ReportDocument();
        var client = document.ReportClientDocument;
        client.SummaryInfo.Title = "SalesByCategory";

        var table = new ISCRTable { Name = "Sales", Alias = "Sales" };
        var category = new DBField("Sales", "Category", CrFieldValueTypeEnum.crFieldValueTypeStringField) { UseCount = 1 };
        var product = new DBField("Sales", "Product", CrFieldValueTypeEnum.crFieldValueTypeStringField) { UseCount = 1 };
        var amount = new DBField("Sales", "Amount", CrFieldValueTypeEnum.crFieldValueTypeInt32sField) { UseCount = 2 };
        table.DataFields.AddRange(new ISCRField[] { category, product, amount });
        client.Database.Tables.Add(table);

        client.DataDefinition.Groups.Add(new ISCRGroup { ConditionField = category });
        client.DataDefinition.Sorts.Add(new ISCRSort { SortField = category, Direction = CrSortDirectionEnum.crSortDirectionAscendingOrder });

        ISCRReportDefinition layout = client.ReportDefinition;
        layout.AddGroupAreas();
        layout.ReportHeaderArea.AddSection(0).Format.EnableSuppress = true;
        layout.ReportFooterArea.AddSection(0).Format.EnableSuppress = true;

        var title = layout.PageHeaderArea.AddSection(500).Add(Text("Title", 0, 0, 6000,
            new ISCRParagraphTextElement { Text = "Sales by category" }));
        title.FontColor.Font.Size = 14;
        title.FontColor.Font.Bold = true;

        layout.get_GroupHeaderArea(0).AddSection(400).Add(
            Field("CategoryName", "GroupName ({Sales.Category})", CrFieldValueTypeEnum.crFieldValueTypeStringField, 0, 0, 4000));

        ISCRSection detail = layout.DetailArea.AddSection(1080);
        detail.Add(Field("ProductName", "{Sales.Product}", CrFieldValueTypeEnum.crFieldValueTypeStringField, 500, 0, 3000));
        detail.Add(Field("ProductAmount", "{Sales.Amount}", CrFieldValueTypeEnum.crFieldValueTypeInt32sField, 4000, 0, 1500));

        ISCRSection groupFooter = layout.get_GroupFooterArea(0).AddSection(400);
        groupFooter.Add(Text("TotalLabel", 500, 0, 3000, new ISCRParagraphTextElement { Text = "Total" }));
        groupFooter.Add(Field("CategoryTotal", "Sum ({Sales.Amount}, {Sales.Category})", CrFieldValueTypeEnum.crFieldValueTypeInt32sField, 4000, 0, 1500));

        layout.PageFooterArea.AddSection(500).Add(Text("PageNumbers", 0, 0, 4000,
            new ISCRParagraphTextElement { Text = "Page " },
            new ISCRParagraphFieldElement { DataSource = "PageNumber" },
            new ISCRParagraphTextElement { Text = " of " },
            new ISCRParagraphFieldElement { DataSource = "PageCount" }));
        return document;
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

    /// <summary>The text of each page of the report, read back from its PDF export.</summary>
    public static string[] PageTexts(C1FlexReport report)
    {
        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        var texts = new string[parser.Pages.Count];
        for (int i = 0; i < texts.Length; i++)
        {
            var collector = new TextCollector(parser.Pages[i]);
            collector.Execute();
            texts[i] = collector.Text.ToString();
        }
        return texts;
    }

    static void Main(string[] args)
    {
        string folder = Path.Combine(Path.GetTempPath(), "OblaRexExample");
        Directory.CreateDirectory(folder);
        string definition = Path.Combine(folder, "SalesByCategory.def");
        string converted = args.Length > 0 ? args[0] : Path.Combine(folder, "SalesByCategory.flxr");
        string log = Path.Combine(folder, "SalesByCategory.log");

        SalesDefinition().SaveAs(definition);
        // The licence check answers "No License" once a process; the converter's reports are made after it.
        NewReport();
        ImportErrorCode result = CrystalFilter.DoImport(definition, converted, log);
        Console.WriteLine("Converted: " + result + " -> " + converted);
        foreach (string line in File.ReadAllLines(log))
            Console.WriteLine("  " + line);

        C1FlexReport report = NewReport();
        report.Load(converted, "SalesByCategory");
        report.DataSource.Recordset = Sales();
        report.Render();
        Console.WriteLine("Rendered pages: " + report.PageCount);
        string[] pages = PageTexts(report);
        for (int i = 0; i < pages.Length; i++)
            Console.WriteLine("Page " + (i + 1) + ": " + pages[i]);
    }
}
