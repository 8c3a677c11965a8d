using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;

// A FlexChart bound to a list: two column series (X and Y bindings), axis titles; once shown it
// switches the chart to lines and hit-tests the middle of the plot.
// With an argument the chart is drawn into that PNG file and the form closed.
static class Program
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
        public double Costs { get; set; }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var data = new List<Sale>
        {
            new Sale { Month = "Jan", Sales = 120, Costs = 80 },
            new Sale { Month = "Feb", Sales = 150, Costs = 95 },
            new Sale { Month = "Mar", Sales = 90, Costs = 70 },
            new Sale { Month = "Apr", Sales = 180, Costs = 110 },
        };
        var form = new Form { Text = "FlexChart", ClientSize = new Size(480, 320) };
        FlexChart chart;
        try { chart = new FlexChart(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            chart = new FlexChart();
        }
        chart.Dock = DockStyle.Fill;
        chart.DataSource = data;
        chart.BindingX = "Month";
        chart.ChartType = ChartType.Column;
        chart.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
        chart.Series.Add(new Series { Name = "Costs", Binding = "Costs" });
        chart.AxisX.Title = "Month";
        chart.AxisY.Title = "Amount";
        form.Controls.Add(chart);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            chart.ChartType = ChartType.Line;
            Application.DoEvents();
            var pt = new Point(chart.Width / 2, chart.Height / 2);
            var hti = chart.HitTest(pt);
            Console.WriteLine($"Chart type {chart.ChartType}, {chart.Series.Count} series");
            Console.WriteLine($"Hit test at {pt}: element {hti.ChartElement}, series {(hti.Series == null ? "-" : ((Series)hti.Series).Name)}, point {hti.PointIndex}");
            if (args.Length > 0)
            {
                using (var bmp = new Bitmap(chart.Width, chart.Height))
                {
                    chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
