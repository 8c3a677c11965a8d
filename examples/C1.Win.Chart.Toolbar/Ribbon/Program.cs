using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Chart.Finance;
using C1.Win.Chart.Finance;
using C1.Win.Chart.Finance.Ribbon;
using C1.Win.Chart.Ribbon;
using C1.Win.Ribbon;

// The financial chart's ribbon over a FinancialChart of 30 days of candlesticks: a Chart tab bound to the
// chart with the chart type, settings, export and print groups. Once shown, the Chart Type menu is opened and
// its types listed (the chart's own type pressed), then the Legend menu of the settings group. With an
// argument the form (ribbon and chart) is drawn into that PNG file and closed.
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

    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return create();
        }
    }

    static string Describe(RibbonMenu menu)
    {
        return string.Join(", ", menu.Items.Cast<RibbonItem>().Select(i => ((RibbonButton)i).Text + ((i as RibbonToggleButton)?.Pressed == true ? " (pressed)" : "")));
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
        var form = new Form { Text = "FinancialChart ribbon", ClientSize = new Size(640, 460) };
        var chart = Create(() => new FinancialChart());
        chart.Dock = DockStyle.Fill;
        chart.DataSource = data;
        chart.BindingX = "Date";
        chart.ChartType = FinancialChartType.Candlestick;
        chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = "High,Low,Open,Close" });

        // The Custom visual style: the Office styles draw with theme images the tree does not hold.
        var ribbon = Create(() => new C1Ribbon());
        ribbon.VisualStyle = VisualStyle.Custom;
        var tab = new ChartRibbonTab(chart, "Chart");
        var chartType = new FinancialChartTypeRibbonGroup();
        var settings = new ChartSettingsRibbonGroup();
        tab.Groups.Add(chartType);
        tab.Groups.Add(settings);
        tab.Groups.Add(new ExportRibbonGroup());
        tab.Groups.Add(new PrintRibbonGroup());
        ribbon.Tabs.Add(tab);
        form.Controls.Add(chart);
        form.Controls.Add(ribbon);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            var chartTypeMenu = (RibbonMenu)chartType.Items[0];
            chartTypeMenu.DroppedDown = true;
            Application.DoEvents();
            Console.WriteLine("Chart Type menu: " + Describe(chartTypeMenu));
            chartTypeMenu.DroppedDown = false;
            var legendMenu = (RibbonMenu)settings.Items[1];
            legendMenu.DroppedDown = true;
            Application.DoEvents();
            Console.WriteLine("Legend menu: " + Describe(legendMenu));
            legendMenu.DroppedDown = false;
            Application.DoEvents();
            if (args.Length > 0)
            {
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    ribbon.DrawToBitmap(bmp, ribbon.Bounds);
                    chart.DrawToBitmap(bmp, chart.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
