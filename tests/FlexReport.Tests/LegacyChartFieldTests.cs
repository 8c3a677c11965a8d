using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using C1.Win.Document;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using Xunit;

// A legacy chart field (drawn by the 2D chart control) in the report header of the example's Sales report, charting the
// sum of the amounts by category as bars over the same rows as ChartFieldTests; the same as a 3D bar chart (drawn by the
// 3D chart control); and such a field saved and loaded back, also with only its wizard settings changed.
public class LegacyChartFieldTests
{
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

    static void CollectImages(RenderFragmentCollection fragments, List<RenderImageFragment> images)
    {
        foreach (RenderFragment fragment in fragments)
        {
            var image = fragment as RenderImageFragment;
            if (image != null)
                images.Add(image);
            if (fragment.HasChildFragments)
                CollectImages(fragment.ChildFragments, images);
        }
    }

    [Fact]
    public void Render_LegacyBarChartOfSumsByCategory_PutsTheChartsPictureOnTheFirstPage()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        report.DataSource.Recordset = Sales();
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new ChartField { Name = "LegacyChart", Left = 0, Top = 0, Width = 6000, Height = 2800, ImageType = ChartImageType.Png };
        Chart2DGroup group = field.ChartGroups2D.Group0;
        group.ChartType = Chart2DType.Bar;
        group.ChartData.CategoryGroups.AddNewGroup("Category");
        ChartDataSeries series = group.ChartData.SeriesValues.AddNewSeries();
        series.Label = "Amounts";
        series.DataValues.AddNewValue("Sum(Amount)");
        header.Fields.Add(field);

        report.Render();

        var images = new List<RenderImageFragment>();
        for (int i = 0; i < report.PageCount; i++)
        {
            C1Page page = report.InternalGetPage(i, null);
            if (page.HasFragments)
                CollectImages(page.Fragments, images);
        }
        RenderImageFragment fragment = Assert.Single(images);
        Assert.Equal(0, fragment.Page.PageIndex);
        using (var stream = fragment.RenderObject.Image.GetData())
        using (var bitmap = new Bitmap(stream))
        {
            // 6000 x 2800 twips at 96 dpi; the bars are drawn in the series' colour, the standard palette's first accent.
            Assert.Equal(new Size(400, 186), bitmap.Size);
            int bar = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(0x92, 0xD0, 0x50).ToArgb())
                        bar++;
            Assert.True(bar > 2000, "bar pixels: " + bar);
        }
    }

    [Fact]
    public void Render_Legacy3DBarChartOfSumsByCategory_FillsTheBarsWithTheSeriesColour()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        report.DataSource.Recordset = Sales();
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new ChartField { Name = "Legacy3DChart", Left = 0, Top = 0, Width = 6000, Height = 2800, ImageType = ChartImageType.Png };
        field.VisualizationType = ChartVisualizationType.Chart3D;
        Chart3DGroup group = field.ChartGroups3D.Group0;
        group.ChartType = C1.Win.C1Chart3D.Chart3DTypeEnum.Bar;
        group.ChartData.ColorMode = ChartColorMode.ColorBySeries;
        group.ChartData.CategoryGroups.AddNewGroup("Category");
        group.ChartData.SeriesValues.AddNewSeries().DataValues.AddNewValue("Sum(Amount)");
        header.Fields.Add(field);

        report.Render();

        var images = new List<RenderImageFragment>();
        for (int i = 0; i < report.PageCount; i++)
        {
            C1Page page = report.InternalGetPage(i, null);
            if (page.HasFragments)
                CollectImages(page.Fragments, images);
        }
        RenderImageFragment fragment = Assert.Single(images);
        using (var stream = fragment.RenderObject.Image.GetData())
        using (var bitmap = new Bitmap(stream))
        {
            // The three bars (one per category, of the one series) are filled with the series' colour, the standard
            // palette's first accent; each bar is 80% of its data cell wide, not a sliver that shows only its black edges.
            int bar = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(0x92, 0xD0, 0x50).ToArgb())
                        bar++;
            Assert.True(bar > 100, "bar pixels: " + bar);
        }
    }

    [Fact]
    public void SaveAndLoad_LegacyChartField_ComesBackAsTheSameChart()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        var field = new ChartField { Name = "LegacyChart", Width = 6000, Height = 2800 };
        Chart2DGroup group = field.ChartGroups2D.Group0;
        group.ChartType = Chart2DType.Bar;
        group.ChartData.CategoryGroups.AddNewGroup("Category");
        group.ChartData.SeriesValues.AddNewSeries().DataValues.AddNewValue("Sum(Amount)");
        report.Sections.Header.Fields.Add(field);

        string saved = Path.Combine(Path.GetTempPath(), "FlexReport.Tests." + Guid.NewGuid().ToString("N") + ".flxr");
        try
        {
            report.Save(saved);
            C1FlexReport reread = NewReport();
            reread.Load(saved, "SalesByCategory");
            var again = Assert.IsType<ChartField>(reread.Fields["LegacyChart"]);
            Chart2DGroup againGroup = again.ChartGroups2D.Group0;
            Assert.Equal(Chart2DType.Bar, againGroup.ChartType);
            Assert.Equal("Category", Assert.Single(againGroup.ChartData.CategoryGroups).GroupExpression);
            Assert.Equal("Sum(Amount)", Assert.Single(Assert.Single(againGroup.ChartData.SeriesValues).DataValues).ValueExpression);
        }
        finally
        {
            File.Delete(saved);
        }
    }

    [Fact]
    public void SaveAndLoad_LegacyChartWithOnlyItsWizardSettingsChanged_KeepsThem()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        var field = new ChartField { Name = "WizardChart", Width = 6000, Height = 2800 };
        field.ChartGroups2D.Group0.WizardProps.Lines = false;
        report.Sections.Header.Fields.Add(field);

        string saved = Path.Combine(Path.GetTempPath(), "FlexReport.Tests." + Guid.NewGuid().ToString("N") + ".flxr");
        try
        {
            report.Save(saved);
            C1FlexReport reread = NewReport();
            reread.Load(saved, "SalesByCategory");
            var again = Assert.IsType<ChartField>(reread.Fields["WizardChart"]);
            Assert.False(again.ChartGroups2D.Group0.WizardProps.Lines);
        }
        finally
        {
            File.Delete(saved);
        }
    }
}
