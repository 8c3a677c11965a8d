using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class BoundDataTests
{
    public class Sale
    {
        public double Sales { get; set; }
    }

    [Fact]
    public void NullItemsOfABoundListBecomeGaps()
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = new List<Sale> { null, new Sale { Sales = 2 }, null, new Sale { Sales = 3 } };
        chart.Series.Add(new Series { Binding = "Sales" });
        Assert.Equal(new[] { double.NaN, 2, double.NaN, 3 }, ((ISeries)chart.Series[0]).GetValues(0));
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));

        // A large list is read through compiled getters.
        var many = Enumerable.Range(0, 2000).Select(i => i % 2 == 0 ? null : new Sale { Sales = i }).ToList();
        chart.DataSource = many;
        var values = ((ISeries)chart.Series[0]).GetValues(0);
        Assert.Equal(new[] { double.NaN, 1, double.NaN, 3 }, values.Take(4));
    }
}
