using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;
using C1.Win.Chart;
using C1.Win.Chart.Annotation;
using Xunit;

public class AnnotationTests
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
    }

    [Fact]
    public void PolygonOnASeriesWithoutValuesIsLeftOut()
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = new List<Sale> { new Sale { Month = "Jan", Sales = 1 }, new Sale { Month = "Feb", Sales = 2 } };
        chart.BindingX = "Month";
        chart.Series.Add(new Series { Binding = "Sales" });
        // A binding that names no property gives the series no values.
        chart.Series.Add(new Series { Binding = "Costs" });
        var layer = new AnnotationLayer(chart);
        var polygon = new Polygon { Attachment = AnnotationAttachment.DataIndex, SeriesIndex = 1, PointIndex = 0 };
        polygon.Points.Add(new PointF(0, 0));
        polygon.Points.Add(new PointF(10, 0));
        polygon.Points.Add(new PointF(10, 10));
        layer.Annotations.Add(polygon);
        // The chart draws, with nothing where the polygon would be.
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, chart.Width, chart.Height));
        Assert.True(double.IsNaN(((IAnnotationBase)polygon).GetSize().Width));
    }
}
