using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexChart;
using C1.Win.FlexReport.FlexDesigner;
using Xunit;

// A FlexChart field in the report the designer shows gets the chart field's designer (which draws a sample chart of
// the field's groups and series), not the plain field designer; a legacy chart field gets the legacy chart field's
// designer (its 2D/3D chart editor), which draws the field's chart.
public class ChartFieldDesignerTests
{
    static T Licensed<T>(Func<T> make)
    {
        try
        {
            return make();
        }
        catch (LicenseException)
        {
            // The first licence check of the process answers "No License"; the object is then made as the licensing allows.
            return make();
        }
    }

    [Fact]
    public void Designer_FlexChartField_GetsTheChartFieldDesigner()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new FlexChartField { Name = "SalesChart", Left = 0, Top = 0, Width = 6000, Height = 2800 };
        field.CategoryGroups.Add(new DataGroup { Name = "ByCategory", GroupExpression = "Category" });
        field.Series.Add(new Series { Name = "Amounts", YExpression = "Sum(Amount)" });
        header.Fields.Add(field);

        using (var form = new Form())
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Size = new System.Drawing.Size(800, 600);
            form.Show();
            Application.DoEvents();

            Assert.IsType<FlexChartFieldDesigner>(designer.ObjectDesigners[field]);
        }
    }
    // Three category groups give 4 x 2 x 2 sample categories, each nested branch labelled from "A" again.
    [Fact]
    public void Designer_FlexChartField_ThreeCategoryGroups_LabelsEachBranchFromA()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new FlexChartField { Name = "SalesChart", Left = 0, Top = 0, Width = 6000, Height = 2800 };
        foreach (var g in new[] { "Category", "Region", "Year" })
            field.CategoryGroups.Add(new DataGroup { Name = "By" + g, GroupExpression = g });
        field.Series.Add(new Series { Name = "Amounts", YExpression = "Sum(Amount)" });
        header.Fields.Add(field);

        using (var form = new Form())
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Show();
            Application.DoEvents();

            var fd = designer.ObjectDesigners[field];
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(FlexChartFieldBaseDesigner).GetMethod("BuildChart", flags).Invoke(fd, null);
            var xItems = ((C1.Win.Document.FlexChart.Chart)typeof(FlexChartFieldBaseDesigner).GetField("m_Chart", flags).GetValue(fd)).XItems;
            Assert.Equal(16, xItems.Distinct().Count());
            Assert.Equal("D - B - B", xItems[15]);
        }
    }
    [Fact]
    public void Designer_LegacyChartField_GetsTheLegacyChartFieldDesigner()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new ChartField { Name = "LegacyChart", Left = 0, Top = 0, Width = 6000, Height = 2800 };
        Chart2DGroup group = field.ChartGroups2D.Group0;
        group.ChartType = Chart2DType.Bar;
        group.ChartData.CategoryGroups.AddNewGroup("Category");
        group.ChartData.SeriesValues.AddNewSeries().DataValues.AddNewValue("Sum(Amount)");
        header.Fields.Add(field);

        using (var form = new Form())
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Size = new System.Drawing.Size(800, 600);
            form.Show();
            Application.DoEvents();

            Assert.IsType<ChartFieldDesigner>(designer.ObjectDesigners[field]);
        }
    }
    // The chart editor's fill swatches draw every gradient style a legacy chart field holds (the editor's styles were
    // another chart model's names, read by what they draw): a horizontal one runs left to right, a vertical one top to
    // bottom.
    [Fact]
    public void ChartEditor_GradientSwatch_DrawsEveryFieldGradientStyleInItsDirection()
    {
        var rect = new System.Drawing.Rectangle(0, 0, 100, 50);
        foreach (ChartGradientStyle style in Enum.GetValues(typeof(ChartGradientStyle)))
        {
            if (style == ChartGradientStyle.None)
                continue;
            using (var brush = C1.Win.FlexReport.FlexObjectDesigners.Chart.Utils.CreateGradientBrush(System.Drawing.Color.Red, System.Drawing.Color.Blue, rect, style))
                Assert.True(brush != null, style + " draws no swatch");
        }
        using (var bitmap = new System.Drawing.Bitmap(100, 50))
        using (var g = System.Drawing.Graphics.FromImage(bitmap))
        {
            using (var brush = C1.Win.FlexReport.FlexObjectDesigners.Chart.Utils.CreateGradientBrush(System.Drawing.Color.Red, System.Drawing.Color.Blue, rect, ChartGradientStyle.Horizontal))
                g.FillRectangle(brush, rect);
            Assert.True(bitmap.GetPixel(2, 25).R > 200 && bitmap.GetPixel(97, 25).B > 200);
            using (var brush = C1.Win.FlexReport.FlexObjectDesigners.Chart.Utils.CreateGradientBrush(System.Drawing.Color.Red, System.Drawing.Color.Blue, rect, ChartGradientStyle.Vertical))
                g.FillRectangle(brush, rect);
            Assert.True(bitmap.GetPixel(50, 1).R > 200 && bitmap.GetPixel(50, 48).B > 200);
        }
    }
    // The series style page is one control shown for each series in turn: a hatch-filled series shown after a
    // gradient-filled one keeps its hatch when its fill is applied.
    [Fact]
    public void ChartEditor_SeriesStylePage_HatchSeriesAfterGradientSeries_KeepsItsHatch()
    {
        var field = new ChartField();
        Chart2DGroup group = field.ChartGroups2D.Group0;
        group.ChartType = Chart2DType.Bar;
        var gradient = group.ChartData.SeriesValues.AddNewSeries();
        gradient.FillStyle.FillType = ChartFillType.Gradient;
        gradient.FillStyle.GradientStyle = ChartGradientStyle.Horizontal;
        var hatch = group.ChartData.SeriesValues.AddNewSeries();
        hatch.FillStyle.FillType = ChartFillType.Hatch;
        hatch.FillStyle.HatchStyle = C1.Win.C1Chart.HatchStyleEnum.Cross;
        using (var page = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ChartSeriesStyleEditorControl())
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(C1.Win.FlexReport.FlexObjectDesigners.Chart.ChartEditorControl).GetField("_field", flags).SetValue(page, field);
            page.SetSeries(group, gradient, System.Drawing.Color.Black);
            page.SetSeries(group, hatch, System.Drawing.Color.Black);
            page.GetType().GetMethod("InternalApplyChanges", flags).Invoke(page, new[] { page.GetType().GetField("btnFill", flags).GetValue(page) });
            Assert.Equal(ChartFillType.Hatch, hatch.FillStyle.FillType);
        }
    }
}
