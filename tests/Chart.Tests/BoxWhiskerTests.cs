using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Win.Chart;
using Xunit;

public class BoxWhiskerTests
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
    }

    static List<Sale> Sales(params double[] values)
    {
        return values.Select((v, i) => new Sale { Month = i % 2 == 0 ? "Jan" : "Feb", Sales = v }).ToList();
    }

    static BoxWhisker Box(object data)
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = data;
        var box = new BoxWhisker { Binding = "Sales", BindingX = "Month" };
        chart.Series.Add(box);
        return box;
    }

    [Fact]
    public void NewDataSourceGivesNewBoxes()
    {
        var box = Box(Sales(1, 2, 3, 4, 5, 6));
        var first = box.GetValues(0);
        var data = Sales(10, 40, 20, 50, 30, 60, 35, 70);
        ((FlexChart)((C1.Chart.ISeries)box).Chart).DataSource = data;
        Assert.NotEqual(first, box.GetValues(0));
        Assert.Equal(Box(data).GetValues(0), box.GetValues(0));
    }
}
