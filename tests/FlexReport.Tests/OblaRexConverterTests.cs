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
using Xunit;

// The converter of older report definitions (129, C1.Win.OblaRex): a definition of the outside report runtime, built
// through its stand-in (stubs/CrystalDecisions), converts to a .flxr that the report engine loads and renders.
public class OblaRexConverterTests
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

    static FieldObject Field(string name, string dataSource, CrFieldValueTypeEnum type, int left)
    {
        return new FieldObject { Name = name, DataSource = dataSource, FieldValueType = type, Left = left, Width = 2000, Height = 300 };
    }

    // Sales grouped by category with the sum of each group's amounts, and "Page N of M" at the foot of each page.
    static string SaveSalesDefinition(string folder)
    {
        var document = new ReportDocument();
        var client = document.ReportClientDocument;
        client.SummaryInfo.Title = "Sales";
        var table = new ISCRTable { Name = "Sales", Alias = "Sales" };
        var category = new DBField("Sales", "Category", CrFieldValueTypeEnum.crFieldValueTypeStringField) { UseCount = 1 };
        table.DataFields.Add(category);
        table.DataFields.Add(new DBField("Sales", "Amount", CrFieldValueTypeEnum.crFieldValueTypeInt32sField) { UseCount = 1 });
        client.Database.Tables.Add(table);
        client.DataDefinition.Groups.Add(new ISCRGroup { ConditionField = category });

        ISCRReportDefinition layout = client.ReportDefinition;
        layout.AddGroupAreas();
        layout.get_GroupHeaderArea(0).AddSection(400).Add(Field("Name", "GroupName ({Sales.Category})", CrFieldValueTypeEnum.crFieldValueTypeStringField, 0));
        layout.DetailArea.AddSection(1440).Add(Field("Amount", "{Sales.Amount}", CrFieldValueTypeEnum.crFieldValueTypeInt32sField, 3000));
        ISCRSection groupFooter = layout.get_GroupFooterArea(0).AddSection(400);
        groupFooter.Add(Field("Total", "Sum ({Sales.Amount}, {Sales.Category})", CrFieldValueTypeEnum.crFieldValueTypeInt32sField, 3000));
        // A single line (the runtime's default line style) under the total.
        groupFooter.Add(new LineObject { Name = "Rule", Top = 350, Width = 5000 });
        var pageNumbers = new TextObject { Name = "Pages", Width = 3000, Height = 300 };
        var paragraph = new ISCRParagraph();
        paragraph.ParagraphElements.Add(new ISCRParagraphTextElement { Text = "Page " });
        paragraph.ParagraphElements.Add(new ISCRParagraphFieldElement { DataSource = "PageNumber" });
        paragraph.ParagraphElements.Add(new ISCRParagraphTextElement { Text = " of " });
        paragraph.ParagraphElements.Add(new ISCRParagraphFieldElement { DataSource = "PageCount" });
        pageNumbers.Paragraphs.Add(paragraph);
        layout.PageFooterArea.AddSection(500).Add(pageNumbers);

        string fileName = Path.Combine(folder, "Sales.def");
        document.SaveAs(fileName);
        return fileName;
    }

    static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "OblaRexConverterTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void DoImport_GroupedDefinition_ConvertsToAFlxrThatRendersTheGroupSumsAndPageNumbers()
    {
        string folder = NewFolder();
        string definition = SaveSalesDefinition(folder), converted = Path.Combine(folder, "Sales.flxr");
        NewReport();

        Assert.Equal(ImportErrorCode.Success, CrystalFilter.DoImport(definition, converted, Path.Combine(folder, "Sales.log")));

        C1FlexReport report = NewReport();
        report.Load(converted, "Sales");
        var sales = new DataTable("Sales");
        sales.Columns.Add("Category", typeof(string));
        sales.Columns.Add("Amount", typeof(int));
        for (int i = 0; i < 12; i++)
            sales.Rows.Add(i % 2 == 0 ? "Even" : "Odd", 10 * (i + 1));
        report.DataSource.Recordset = sales;
        report.Render();
        Assert.Equal(2, report.PageCount);

        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        var text = new StringBuilder();
        for (int i = 0; i < parser.Pages.Count; i++)
        {
            var collector = new TextCollector(parser.Pages[i]);
            collector.Execute();
            text.Append(collector.Text);
        }
        // Even: 10 + 30 + ... + 110 = 360; Odd: 20 + 40 + ... + 120 = 420.
        Assert.Contains("Even", text.ToString());
        Assert.Contains("360", text.ToString());
        Assert.Contains("420", text.ToString());
        Assert.Contains("Page 1 of 2", text.ToString());
        Assert.Contains("Page 2 of 2", text.ToString());
    }

    [Fact]
    public void DoImport_SingleLine_ConvertsToASolidLine()
    {
        string folder = NewFolder();
        string converted = Path.Combine(folder, "Sales.flxr");
        NewReport();
        Assert.Equal(ImportErrorCode.Success, CrystalFilter.DoImport(SaveSalesDefinition(folder), converted, null));

        C1FlexReport report = NewReport();
        report.Load(converted, "Sales");
        var rule = (ShapeField)report.Groups[0].SectionFooter.Fields["Rule"];
        Assert.Equal(C1.Win.Document.DashStyle.Solid, rule.Line.Style);
    }

    [Fact]
    public void DoImport_TextInTheObjectsFont_KeepsTheFontOnItsText()
    {
        string folder = NewFolder();
        string definition = Path.Combine(folder, "Title.def"), converted = Path.Combine(folder, "Title.flxr");
        var document = new ReportDocument();
        var title = new TextObject { Name = "Title", Width = 6000, Height = 400 };
        title.FontColor.Font.Size = 14;
        title.FontColor.Font.Bold = true;
        var paragraph = new ISCRParagraph();
        paragraph.ParagraphElements.Add(new ISCRParagraphTextElement { Text = "Sales" });
        title.Paragraphs.Add(paragraph);
        document.ReportClientDocument.ReportDefinition.PageHeaderArea.AddSection(500).Add(title);
        document.SaveAs(definition);
        NewReport();
        Assert.Equal(ImportErrorCode.Success, CrystalFilter.DoImport(definition, converted, null));

        C1FlexReport report = NewReport();
        report.Load(converted, "Title");
        var text = (ParagraphText)((ParagraphField)report.Sections.PageHeader.Fields["Title"]).Content[0];
        Assert.Equal(14, text.Font.Size);
        Assert.True(text.Font.Bold);
    }

    [Fact]
    public void DoImport_LinkedTables_JoinsEveryTableInTheQuery()
    {
        string folder = NewFolder();
        string definition = Path.Combine(folder, "Orders.def"), converted = Path.Combine(folder, "Orders.flxr");
        var document = new ReportDocument();
        ISCRDatabase database = document.ReportClientDocument.Database;
        // The first table takes part in no link; Details links to Orders once Orders is joined to Customers.
        foreach (string name in new[] { "Notes", "Orders", "Customers", "Details" })
        {
            var table = new ISCRTable { Name = name, Alias = name };
            table.DataFields.Add(new DBField(name, "ID", CrFieldValueTypeEnum.crFieldValueTypeInt32sField) { UseCount = 1 });
            database.Tables.Add(table);
        }
        foreach (var link in new[] { new[] { "Orders", "Customers" }, new[] { "Details", "Orders" } })
            database.TableLinks.Add(new TableLink { JoinType = CrTableJoinTypeEnum.crTableJoinTypeEqualJoin, SourceTableAlias = link[0], TargetTableAlias = link[1],
                SourceFieldNames = { "ID" }, TargetFieldNames = { "ID" } });
        document.SaveAs(definition);
        NewReport();
        Assert.Equal(ImportErrorCode.Success, CrystalFilter.DoImport(definition, converted, null));

        C1FlexReport report = NewReport();
        report.Load(converted, "Orders");
        string from = report.DataSource.RecordSource.Substring(report.DataSource.RecordSource.IndexOf("from"));
        Assert.Contains("[Details]", from);
        Assert.Contains("[Notes]", from);
    }

    [Fact]
    public void DoImport_ReportFileOfTheRuntime_AnswersGeneralErrorAndLogsWhy()
    {
        string folder = NewFolder();
        string rpt = Path.Combine(folder, "Old.rpt"), log = Path.Combine(folder, "Old.log"), converted = Path.Combine(folder, "Old.flxr");
        // A compound file, the container of the runtime's own report format, which is not read.
        File.WriteAllBytes(rpt, new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 0, 0, 0, 0 });

        Assert.Equal(ImportErrorCode.GeneralError, CrystalFilter.DoImport(rpt, converted, log));
        Assert.StartsWith("Error: ", File.ReadAllText(log));
        Assert.False(File.Exists(converted));
    }
}
