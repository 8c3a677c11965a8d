using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart;
using C1.Win.Chart.Finance;

// A FinancialChart bound to daily quotes: a candlestick series (High,Low,Open,Close) and a 5-day moving
// average; once shown it switches to high-low-open-close bars and hit-tests the middle of the plot.
// With an argument the chart is drawn into that PNG file and the form closed.
static class Program
{
    public class Quote
    {
        public DateTime Date { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var data = new List<Quote>();
        var rnd = new Random(1);
        double close = 100;
        for (int i = 0; i < 30; i++)
        {
            double open = close;
            close = open + rnd.Next(-50, 51) / 10.0;
            data.Add(new Quote { Date = new DateTime(2024, 1, 1).AddDays(i), Open = open, Close = close,
                High = Math.Max(open, close) + rnd.Next(0, 20) / 10.0, Low = Math.Min(open, close) - rnd.Next(0, 20) / 10.0 });
        }
        var form = new Form { Text = "FinancialChart", ClientSize = new Size(640, 400) };
        FinancialChart chart;
        try { chart = new FinancialChart(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            chart = new FinancialChart();
        }
        chart.Dock = DockStyle.Fill;
        chart.DataSource = data;
        chart.BindingX = "Date";
        chart.ChartType = FinancialChartType.Candlestick;
        chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = "High,Low,Open,Close" });
        chart.Series.Add(new MovingAverage { Name = "MA(5)", Binding = "Close", Period = 5 });
        form.Controls.Add(chart);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            chart.ChartType = FinancialChartType.HighLowOpenClose;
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
