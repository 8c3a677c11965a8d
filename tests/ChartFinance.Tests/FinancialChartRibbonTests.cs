using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Chart.Finance;
using C1.Win.Chart.Finance;
using C1.Win.Chart.Finance.Ribbon;
using C1.Win.Chart.Ribbon;
using C1.Win.Ribbon;
using Xunit;

// The financial chart's ribbon group (part 082's Ribbon folder) on part 120's ribbon.
public class FinancialChartRibbonTests
{
    public class Quote
    {
        public double Day { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
    }

    static T Create<T>(Func<T> create)
    {
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    static byte[] Picture(FinancialChart chart)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
        using (var ms = new System.IO.MemoryStream())
        {
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }
    }

    // The job: a ribbon with the chart type group over a candlestick chart; choosing Line from the group's menu
    // redraws the chart as a line.
    [Fact]
    public void ChartTypeGroupRedrawsTheChartAsTheChosenType()
    {
        using (var form = new Form { ClientSize = new Size(500, 420) })
        {
            var chart = Create(() => new FinancialChart());
            chart.Dock = DockStyle.Fill;
            var quotes = new List<Quote>();
            for (int i = 0; i < 10; i++)
                quotes.Add(new Quote { Day = i, Open = 10 + i, Close = i % 2 == 0 ? 13 + i : 8 + i, High = 15 + i, Low = 6 + i });
            chart.DataSource = quotes;
            chart.BindingX = "Day";
            chart.ChartType = FinancialChartType.Candlestick;
            chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = "High,Low,Open,Close" });

            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var tab = new ChartRibbonTab(chart, "Chart");
            var group = new FinancialChartTypeRibbonGroup();
            tab.Groups.Add(group);
            ribbon.Tabs.Add(tab);
            form.Controls.Add(chart);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();
            var before = Picture(chart);

            // The menu was built before it had a chart; opening it shows the chart's type pressed.
            var menu = (FinancialChartTypeRibbonMenu)group.Items[0];
            menu.DroppedDown = true;
            Application.DoEvents();
            var buttons = menu.Items.Cast<RibbonItem>().OfType<RibbonToggleButton>().ToList();
            Assert.True(buttons.Single(b => b.Text == "Candlestick").Pressed);
            var line = buttons.Single(b => b.Text == "Line");
            typeof(RibbonButton).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(line, new object[] { EventArgs.Empty });
            menu.DroppedDown = false;

            Assert.Equal(FinancialChartType.Line, chart.ChartType);
            Assert.True(line.Pressed);
            Assert.False(buttons.Single(b => b.Text == "Candlestick").Pressed);
            Assert.NotEqual(before, Picture(chart));
        }
    }
}
