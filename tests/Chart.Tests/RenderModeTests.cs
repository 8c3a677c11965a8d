using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class RenderModeTests
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
    }

    static Color ScreenPixel(Control control, double x, double y)
    {
        var pt = control.PointToScreen(new Point((int)x, (int)y));
        using (var bmp = new Bitmap(1, 1))
        {
            using (var g = Graphics.FromImage(bmp))
                g.CopyFromScreen(pt, Point.Empty, new Size(1, 1));
            return bmp.GetPixel(0, 0);
        }
    }

    [Fact]
    public void DirectXModeDrawsTheChartInItsWindow()
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.RenderMode = RenderMode.DirectX;
        chart.Dock = DockStyle.Fill;
        chart.BackColor = Color.White;
        chart.DataSource = new List<Sale> { new Sale { Month = "Jan", Sales = 120 }, new Sale { Month = "Feb", Sales = 150 } };
        chart.BindingX = "Month";
        chart.ChartType = ChartType.Column;
        var series = new Series { Name = "Sales", Binding = "Sales" };
        series.Style.FillColor = Color.Red;
        series.Style.StrokeColor = Color.Red;
        chart.Series.Add(series);
        using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(400, 300) })
        {
            form.Controls.Add(chart);
            form.Show();
            Application.DoEvents();
            chart.Refresh();
            Application.DoEvents();
            // The Feb column stands at x = 1 from 0 to 150; nothing is drawn above it.
            var column = ScreenPixel(chart, chart.AxisX.Convert(1), chart.AxisY.Convert(75));
            Assert.True(column.R > 200 && column.G < 60 && column.B < 60, "column pixel " + column);
            var above = ScreenPixel(chart, chart.AxisX.Convert(1.1), chart.AxisY.Convert(155));
            Assert.Equal(Color.White.ToArgb(), above.ToArgb());
            form.Close();
        }
    }
}
