using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using C1.Pdf.Reader;
using C1.Win.Document;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using Xunit;

// A shape field in the detail of the example's report (examples/FlexReport/Sales.flxr) over one row, exported to PDF:
// the outline's width as the PDF strokes it.
public class ShapeFieldTests
{
    class StrokeCollector : PdfPageParserBase
    {
        public readonly List<double> Widths = new List<double>();

        public StrokeCollector(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        {
            if (stroke)
                Widths.Add(GraphicsState.LineWidth * GraphicsState.Matrix.M11); // in points: the page is drawn scaled
        }
    }

    [Fact]
    public void Export_RectangleWithTheDefaultOutline_StrokesItOnePointWide()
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
        table.Rows.Add("Beverages", "Product 1", 10);
        report.DataSource.Recordset = table;
        report.Sections.Detail.Fields.Add(new ShapeField { Name = "Box", Left = 500, Top = 0, Width = 2000, Height = 300, Shape = new RectangleShape() });
        report.Render();
        var pdf = new MemoryStream();
        report.Export(new C1PdfFilter { Stream = pdf });
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(pdf.ToArray()));
        var strokes = new StrokeCollector(parser.Pages[0]);
        strokes.Execute();

        // The default outline is one point wide (20 twips: line widths are in twips, the report's unit).
        Assert.Equal(1, Assert.Single(strokes.Widths), 1);
    }

    [Fact]
    public void Load_ShapeFieldsShapeEditedAfterward_NotifiesTheChange()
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
        report.Sections.Detail.Fields.Add(new ShapeField { Name = "Slice", Left = 500, Top = 0, Width = 300, Height = 300, Shape = new PieShape() });
        var loaded = new C1FlexReport();
        loaded.ReportDefinition = report.ReportDefinition;
        var field = (ShapeField)loaded.Fields["Slice"];
        int changes = 0;
        field.PropertyChanged += (sender, e) => changes++;
        ((PieShape)field.Shape).StartAngle = 90;
        Assert.Equal(1, changes);
    }
}
