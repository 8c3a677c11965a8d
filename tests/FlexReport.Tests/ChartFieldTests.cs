using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using C1.Win.Document;
using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexChart;
using Xunit;

// A FlexChart field in the report header of the example's Sales report (examples/FlexReport/Sales.flxr), charting the
// sum of the amounts by category over the same rows as ReportRenderTests.
public class ChartFieldTests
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

    static void CollectCharts(RenderFragmentCollection fragments, List<RenderFlexChartFragment> charts)
    {
        foreach (RenderFragment fragment in fragments)
        {
            var chart = fragment as RenderFlexChartFragment;
            if (chart != null)
                charts.Add(chart);
            if (fragment.HasChildFragments)
                CollectCharts(fragment.ChildFragments, charts);
        }
    }

    [Fact]
    public void Render_FlexChartFieldOfSumsByCategory_PutsTheChartOfTheDataOnTheFirstPage()
    {
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        report.DataSource.Recordset = Sales();
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new FlexChartField { Name = "SalesChart", Left = 0, Top = 0, Width = 6000, Height = 2800 };
        field.CategoryGroups.Add(new DataGroup { Name = "ByCategory", GroupExpression = "Category" });
        field.Series.Add(new Series { Name = "Amounts", YExpression = "Sum(Amount)" });
        header.Fields.Add(field);

        report.Render();

        var charts = new List<RenderFlexChartFragment>();
        for (int i = 0; i < report.PageCount; i++)
        {
            C1Page page = report.InternalGetPage(i, null);
            if (page.HasFragments)
                CollectCharts(page.Fragments, charts);
        }
        RenderFlexChartFragment fragment = Assert.Single(charts);
        Assert.Equal(0, fragment.Page.PageIndex);
        Assert.True(fragment.GetPageBounds().Width > 0 && fragment.GetPageBounds().Height > 0);

        var chart = Assert.IsType<C1.Win.Document.FlexChart.Chart>(fragment.RenderObject.Chart);
        Assert.Equal(new object[] { "Beverages", "Condiments", "Produce" }, chart.XItems);
        var series = Assert.IsType<C1.Win.Document.FlexChart.Series>(Assert.Single(chart.Series));
        // Beverages are rows 1, 4, 7, 10: 10 + 40 + 70 + 100; Condiments 20 + 50 + 80 + 110; Produce 30 + 60 + 90 + 120.
        Assert.Equal(new double[] { 220, 260, 300 }, series.Columns[0].Values);
    }

    static C1.Win.Document.FlexChart.Chart RenderedChart(C1FlexReport report)
    {
        report.Render();
        var charts = new List<RenderFlexChartFragment>();
        for (int i = 0; i < report.PageCount; i++)
        {
            C1Page page = report.InternalGetPage(i, null);
            if (page.HasFragments)
                CollectCharts(page.Fragments, charts);
        }
        return Assert.IsType<C1.Win.Document.FlexChart.Chart>(Assert.Single(charts).RenderObject.Chart);
    }

    [Fact]
    public void Render_SeriesWithTwoYExpressionsAndNoX_ChartsEachYInItsColumn()
    {
        // Without category groups the series' values are read row by row (DataHandlerBuilder): column 0 is Y[0], column 1
        // the X column (empty here), column 2 Y[1].
        C1FlexReport report = NewReport();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        report.DataSource.Recordset = Sales();
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new FlexChartField { Name = "AmountsChart", Left = 0, Top = 0, Width = 6000, Height = 2800, XLabelExpression = "Product" };
        field.Series.Add(new Series { Name = "Amounts", YExpressions = new[] { "Amount", "Amount * 2" } });
        header.Fields.Add(field);

        var chart = RenderedChart(report);
        var series = Assert.IsType<C1.Win.Document.FlexChart.Series>(Assert.Single(chart.Series));
        Assert.Equal(3, series.Columns.Count);
        Assert.Equal(10, series.Columns[0].Values[0]);
        Assert.Null(series.Columns[1].Values);
        Assert.Equal(20, series.Columns[2].Values[0]);
        Assert.Equal(240, series.Columns[2].Values[11]);
    }

    [Fact]
    public void Clone_AxesAndLegendOfAChartField_CopyTheirSettings()
    {
        var field = new FlexChartField();
        field.AxisX.Title = "Products";
        field.AxisY.Title = "Amounts";
        field.Legend.Title = "Series";

        var axisX = Assert.IsType<AxisX>(field.AxisX.Clone());
        var axisY = Assert.IsType<AxisY>(field.AxisY.Clone());
        var legend = Assert.IsType<Legend>(field.Legend.Clone());

        Assert.Equal("Products", axisX.Title);
        Assert.Equal("Amounts", axisY.Title);
        Assert.Equal("Series", legend.Title);
    }

    [Fact]
    public void DataLabel_Clone_CopiesTheLabelForTheSameField()
    {
        var field = new FlexChartField();
        field.DataLabel.Content = "{y}";
        var copy = (DataLabel)field.DataLabel.Clone();
        Assert.Equal("{y}", copy.Content);
        Assert.Same(field, copy.Field);
    }
}
