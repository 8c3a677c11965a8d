using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;
using C1.Win.FlexPivot;
using Xunit;

namespace FlexPivot.Tests
{
    public class PanelTests
    {
        static double Number(object value) => value is double d ? d : System.Convert.ToDouble(value);

        [Fact]
        public void GridShowsRegionByProductTotalsThatMatchHandSums()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
                    var grid = Controls.Create(() => new C1FlexPivotGrid());
                    form.Controls.Add(grid);
                    grid.DataSource = panel;
                    Controls.BuildView(panel);

                    // Header row: the row field's caption, then one column per product and the total.
                    var products = Enumerable.Range(grid.Cols.Fixed, grid.Cols.Count - grid.Cols.Fixed).Select(c => (string)grid[0, c]).ToList();
                    Assert.Equal(new[] { "Apples", "Pears", "Plums", "Total" }, products);
                    for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                    {
                        var region = (string)grid[r, 0];
                        string regionOrAll = region == "Total" ? null : region;
                        for (int i = 0; i < 3; i++)
                            Assert.Equal(Sales.Sum(regionOrAll, products[i]), Number(grid[r, grid.Cols.Fixed + i]), 6);
                        Assert.Equal(Sales.Sum(regionOrAll, null), Number(grid[r, grid.Cols.Fixed + 3]), 6);
                    }
                    Assert.Equal(5, grid.Rows.Count); // header, three regions, total
                }
            });
        }

        [Fact]
        public void BarChartShowsOneSeriesPerProductWithEachRegionsBarAtItsLabel()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
                    var chart = Controls.Create(() => new FlexPivotChart());
                    form.Controls.Add(chart);
                    chart.DataSource = panel;
                    chart.ChartType = C1.Win.FlexPivot.ChartType.Bar;
                    Controls.BuildView(panel);
                    Application.DoEvents();

                    var flex = (FlexChart)chart.Chart;
                    Assert.Equal(new[] { "Apples", "Pears", "Plums" }, flex.Series.Cast<Series>().Select(s => s.Name.Trim()));
                    // Bars are plotted bottom-up: each label's index on the category axis is the X of its region's bar.
                    var labels = (System.Collections.Generic.List<string>)flex.AxisY.DataSource;
                    foreach (Series series in flex.Series)
                    {
                        var points = (System.Collections.Generic.List<System.Drawing.PointF>)series.DataSource;
                        foreach (var region in new[] { "North", "South", "West" })
                        {
                            var x = labels.IndexOf(region);
                            var point = points.Single(p => p.X == x);
                            Assert.Equal(Sales.Sum(region, series.Name.Trim()), point.Y, 3);
                        }
                    }
                }
            });
        }

        [Fact]
        public void ChartTitleClearedBeforeADataSourceIsSetLeavesNoTitle()
        {
            Controls.OnUiThread(() =>
            {
                var chart = Controls.Create(() => new FlexPivotChart());
                chart.ChartTitle = null;
                Assert.Null(((FlexChart)chart.Chart).Header.Content);
            });
        }

        [Fact]
        public void ObsoleteTotalsSettingReachesTheEngine()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
#pragma warning disable 618
                    panel.ShowTotalsRows = C1.FlexPivot.ShowTotals.Nothing;
#pragma warning restore 618
                    Assert.Equal(C1.PivotEngine.ShowTotals.None, panel.PivotEngine.ShowTotalsRows);
                }
            });
        }

        [Fact]
        public void ChartSettingsReadFromXmlAreShownByTheVisibleChart()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
                    var chart = Controls.Create(() => new FlexPivotChart());
                    form.Controls.Add(chart);
                    chart.DataSource = panel;
                    chart.ChartType = C1.Win.FlexPivot.ChartType.Bar;
                    Controls.BuildView(panel);
                    Application.DoEvents();

                    using (var xr = System.Xml.XmlReader.Create(new System.IO.StringReader("<C1FlexPivotChart ChartType=\"Column\" />")))
                        chart.ReadXml(xr);
                    Assert.Equal(C1.Chart.ChartType.Column, ((FlexChart)chart.Chart).ChartType);
                }
            });
        }
    }
}
