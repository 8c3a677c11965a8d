using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class HistogramTests
{
    public class Sample
    {
        public double Value { get; set; }
    }

    public class Named
    {
        public string Name { get; set; }
        public double? Value { get; set; }
    }

    // Bins of width 1 from 0: counts 0, 1, 2, 3, 1, 0.
    static FlexChart Chart(HistogramAppearance appearance, bool rotated)
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = new[] { 1.0, 2, 2, 3, 3, 3, 4 }.Select(v => new Sample { Value = v }).ToList();
        chart.Series.Add(new Histogram { BindingX = "Value", BinWidth = 1, HistogramAppearance = appearance });
        chart.Rotated = rotated;
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
        return chart;
    }

    static HitTestInfo Hit(FlexChart chart, double x, double y)
    {
        return chart.HitTest(new Point((int)Math.Round(chart.AxisX.Convert(x)), (int)Math.Round(chart.AxisY.Convert(y))));
    }

    [Fact]
    public void BarsAndFrequencyPolygonSitWhereTheBinsAre()
    {
        // Both flags together draw the bars: the middle of the bin 3..4 (count 3) is on bar 3.
        var chart = Chart(HistogramAppearance.Histogram | HistogramAppearance.FrequencyPolygon, false);
        var hti = Hit(chart, 3.5, 1.5);
        Assert.Equal(3, hti.PointIndex);
        Assert.Equal(0, hti.Distance);

        // Rotated, the bins run along the vertical axis and the counts along the horizontal one,
        // as the bars do; the polygon's vertex is at the end of bar 3, in the middle of its bin.
        chart = Chart(HistogramAppearance.FrequencyPolygon, true);
        hti = Hit(chart, 3, 3.5);
        Assert.Equal(3, hti.PointIndex);
        Assert.Equal(0, hti.Distance);
    }

    [Fact]
    public void MissingValueDropsItsNameToo()
    {
        FlexChart chart;
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.DataSource = new[] { new Named { Name = "a", Value = 1 }, new Named { Name = "b" }, new Named { Name = "a", Value = 2 }, new Named { Name = "c", Value = 4 } };
        var ranged = new RangedHistogram { BindingX = "Name", Binding = "Value" };
        chart.Series.Add(ranged);
        // b has no value, so it drops out; a sums 1 + 2.
        Assert.Equal(new[] { 3.0, 4 }, ((ISeries)ranged).GetValues(0));
    }
}
