using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart;
using C1.Win.Chart.Finance;
using Xunit;

public class ChartFinanceTests
{
    public class Quote
    {
        public double Day { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
    }

    static List<Quote> Quotes()
    {
        var list = new List<Quote>();
        double[] closes = { 10, 12, 11, 13, 15, 14, 16, 18, 17, 19 };
        for (int i = 0; i < closes.Length; i++)
        {
            double open = i == 0 ? 9 : closes[i - 1];
            list.Add(new Quote { Day = i, Open = open, Close = closes[i], High = Math.Max(open, closes[i]) + 1, Low = Math.Min(open, closes[i]) - 1 });
        }
        return list;
    }

    static FinancialChart Chart(FinancialChartType type)
    {
        FinancialChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FinancialChart(); }
        catch (LicenseException) { chart = new FinancialChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = Quotes();
        chart.BindingX = "Day";
        chart.ChartType = type;
        chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = "High,Low,Open,Close" });
        Draw(chart);
        return chart;
    }

    static void Draw(FinancialChart chart)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
    }

    static Point At(FinancialChart chart, double x, double y)
    {
        return new Point((int)Math.Round(chart.AxisX.Convert(x)), (int)Math.Round(chart.AxisY.Convert(y)));
    }

    [Fact]
    public void CandlestickHitTestFindsTheCandle()
    {
        var chart = Chart(FinancialChartType.Candlestick);
        // Day 4 opens at 13 and closes at 15.
        var hti = chart.HitTest(At(chart, 4, 14));
        Assert.Equal("Quotes", hti.Series.Name);
        Assert.Equal(4, hti.PointIndex);
    }

    [Fact]
    public void MovingAverageAveragesTheCloses()
    {
        var chart = Chart(FinancialChartType.HighLowOpenClose);
        var ma = new MovingAverage { Name = "MA", Binding = "Close", Period = 3 };
        chart.Series.Add(ma);
        Draw(chart);
        Assert.Equal(new[] { 11d, 12, 13, 14, 15, 16, 17, 18 }, ma.GetValues(0));
        Assert.Equal(new[] { 2d, 3, 4, 5, 6, 7, 8, 9 }, ma.GetValues(1));
        var hti = chart.HitTest(At(chart, 5, 14));
        Assert.Equal("MA", hti.Series.Name);
        Assert.Equal(3, hti.PointIndex);
    }

    [Fact]
    public void IndicatorStartsAfterItsPeriod()
    {
        var chart = Chart(FinancialChartType.Candlestick);
        var wr = new WilliamsR { Name = "%R", Binding = "High,Low,Close", Period = 3 };
        chart.Series.Add(wr);
        Draw(chart);
        // Days 0-2: highest 13, lowest 8, close 11 -> -40; days 1-3: 14, 9, 13 -> -20.
        var ys = wr.GetValues(0);
        Assert.Equal(8, ys.Length);
        Assert.Equal(-40, ys[0], 9);
        Assert.Equal(-20, ys[1], 9);
        Assert.Equal(2, wr.GetValues(1)[0]);
    }
}
