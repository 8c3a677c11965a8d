using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Chart.Finance;
using C1.Win.Chart.Finance;
using C1.Win.Chart.Finance.Toolbar;
using C1.Win.Chart.Toolbar;
using Xunit;

public class FinancialChartToolbarTests
{
    public class Quote
    {
        public double Day { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
    }

    static byte[] Picture(FinancialChart chart)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
        using (var ms = new System.IO.MemoryStream())
        {
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }
    }

    static FinancialChart Chart()
    {
        FinancialChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FinancialChart(); }
        catch (LicenseException) { chart = new FinancialChart(); }
        chart.Size = new Size(400, 300);
        var quotes = new List<Quote>();
        for (int i = 0; i < 10; i++)
            quotes.Add(new Quote { Day = i, Open = 10 + i, Close = i % 2 == 0 ? 13 + i : 8 + i, High = 15 + i, Low = 6 + i });
        chart.DataSource = quotes;
        chart.BindingX = "Day";
        chart.ChartType = FinancialChartType.Candlestick;
        chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = "High,Low,Open,Close" });
        return chart;
    }

    [Fact]
    public void ChartTypeItemRedrawsTheChartAsThatType()
    {
        var chart = Chart();
        var toolbar = new FinancialChartToolbar(true);
        ((FlexChartToolbar)toolbar).Chart = chart;
        var before = Picture(chart);

        var chartTypeItem = toolbar.Items.OfType<FinancialChartTypeMenuItem>().Single();
        var line = chartTypeItem.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Line");
        Assert.False(line.Checked);
        line.PerformClick();

        Assert.Equal(FinancialChartType.Line, chart.ChartType);
        Assert.True(line.Checked);
        Assert.NotEqual(before, Picture(chart));
    }

    [Fact]
    public void OverlayItemInAnOverlaysMenuAddsAndRemovesItsSeries()
    {
        // The overlay item is given no chart: it takes the toolbar's through the overlays menu.
        var chart = Chart();
        var toolbar = new FinancialChartToolbar();
        var overlays = new OverlaysMenu();
        var movingAverage = new MovingAverageMenuItem();
        overlays.DropDownItems.Add(movingAverage);
        toolbar.Items.Add(overlays);
        ((FlexChartToolbar)toolbar).Chart = chart;

        movingAverage.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Add").PerformClick();
        var series = Assert.IsType<MovingAverage>(chart.Series[1]);
        Assert.Contains(movingAverage.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Period");

        movingAverage.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Remove").PerformClick();
        Assert.Equal(1, chart.Series.Count);
        Assert.Equal("Add", movingAverage.DropDownItems.Cast<ToolStripItem>().Single().Text);
    }
}
