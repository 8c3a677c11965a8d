using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Chart.Finance;
using C1.Win.Chart.Finance;
using C1.Win.Chart.Finance.Toolbar;
using C1.Win.Chart.Toolbar;

// The financial chart's toolbar over a FinancialChart of 30 days of candlesticks: once shown, "Line" is
// chosen from the toolbar's Chart Type menu and the chart is redrawn as a line. With an argument the form
// (toolbar and chart) is drawn into that PNG file and closed.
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
        var form = new Form { Text = "FinancialChartToolbar", ClientSize = new Size(640, 400) };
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

        var toolbar = new FinancialChartToolbar(true);
        ((FlexChartToolbar)toolbar).Chart = chart;
        form.Controls.Add(chart);
        form.Controls.Add(toolbar);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            var chartTypeItem = toolbar.Items.OfType<FinancialChartTypeMenuItem>().First();
            Console.WriteLine("Chart Type menu: " + string.Join(", ", chartTypeItem.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text)));
            chartTypeItem.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Line").PerformClick();
            Application.DoEvents();
            Console.WriteLine($"Chart type {chart.ChartType}");
            if (args.Length > 0)
            {
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    toolbar.DrawToBitmap(bmp, toolbar.Bounds);
                    chart.DrawToBitmap(bmp, chart.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
