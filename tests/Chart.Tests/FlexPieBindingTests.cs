using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class FlexPieBindingTests
{
    public class Part
    {
        public int Code { get; set; }
        public double Share { get; set; }
    }

    static FlexPie Pie()
    {
        FlexPie pie;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { pie = new FlexPie(); }
        catch (LicenseException) { pie = new FlexPie(); }
        pie.Size = new Size(400, 300);
        return pie;
    }

    [Fact]
    public void TableRowAddedThroughTheCurrencyManagerShowsInTheSlices()
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Value", typeof(double));
        table.Rows.Add("a", 1.0);
        table.Rows.Add("b", 2.0);
        var pie = Pie();
        pie.BindingContext = new BindingContext();
        pie.DataSource = table;
        pie.Binding = "Value";
        pie.BindingName = "Name";
        Assert.Equal(new[] { 1.0, 2.0 }, ((IPieChart)pie).GetValues());

        table.Rows.Add("c", 3.0);
        Assert.Equal(new[] { 1.0, 2.0, 3.0 }, ((IPieChart)pie).GetValues());
        Assert.Equal(new[] { "a", "b", "c" }, ((IPieChart)pie).GetNames());
    }

    [Fact]
    public void NumericNamePropertyOfListItemsNamesTheSlices()
    {
        var pie = Pie();
        pie.DataSource = new List<Part> { new Part { Code = 7, Share = 1 }, new Part { Code = 9, Share = 2 } };
        pie.Binding = "Share";
        pie.BindingName = "Code";
        Assert.Equal(new[] { "7", "9" }, ((IPieChart)pie).GetNames());
    }

    [Fact]
    public void HitTestFindsTheSliceAcrossTheLeftAndAMissHasNoValue()
    {
        var pie = Pie();
        pie.DataSource = new List<Part> { new Part { Code = 1, Share = 1 }, new Part { Code = 2, Share = 1 }, new Part { Code = 3, Share = 1 } };
        pie.Binding = "Share";
        pie.BindingName = "Code";
        pie.Legend.Position = Position.None;
        pie.StartAngle = 90;
        using (var bmp = new Bitmap(pie.Width, pie.Height))
            pie.DrawToBitmap(bmp, new Rectangle(0, 0, pie.Width, pie.Height));
        // Just above and just below the centre's left: one slice spans the -180/180 degree line there.
        var above = pie.HitTest(new Point(150, 141));
        var below = pie.HitTest(new Point(150, 159));
        Assert.Equal((0.0, 0.0), (above.Distance, below.Distance));
        Assert.Equal(above.PointIndex, below.PointIndex);

        var miss = pie.HitTest(new Point(2, 2));
        Assert.Equal(-1, miss.PointIndex);
        Assert.Null(miss.Y);
    }
}
