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
        public double Volume { get; set; }
    }

    static List<Quote> Quotes()
    {
        var list = new List<Quote>();
        double[] closes = { 10, 12, 11, 13, 15, 14, 16, 18, 17, 19 };
        for (int i = 0; i < closes.Length; i++)
        {
            double open = i == 0 ? 9 : closes[i - 1];
            list.Add(new Quote { Day = i, Open = open, Close = closes[i], High = Math.Max(open, closes[i]) + 1, Low = Math.Min(open, closes[i]) - 1, Volume = i == 1 ? 50 : 100 });
        }
        return list;
    }

    static FinancialChart Chart(FinancialChartType type, string binding = "High,Low,Open,Close")
    {
        FinancialChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FinancialChart(); }
        catch (LicenseException) { chart = new FinancialChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = Quotes();
        chart.BindingX = "Day";
        chart.ChartType = type;
        chart.Series.Add(new FinancialSeries { Name = "Quotes", Binding = binding });
        Draw(chart);
        return chart;
    }

    static void Draw(FinancialChart chart)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
    }

    static Color PixelAt(FinancialChart chart, double x, double y)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
        {
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
            var pt = At(chart, x, y);
            return bmp.GetPixel(pt.X, pt.Y);
        }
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

    [Fact]
    public void MacdXValuesEndOnTheLastDay()
    {
        var chart = Chart(FinancialChartType.Candlestick);
        var macd = new Macd { Name = "MACD", Binding = "Close", FastPeriod = 2, SlowPeriod = 3, SmoothingPeriod = 2 };
        chart.Series.Add(macd);
        Draw(chart);
        // The slow EMA (3 days) starts on day 2, the signal (2-day EMA of the MACD line) on day 3.
        Assert.Equal(new[] { 2d, 3, 4, 5, 6, 7, 8, 9 }, macd.MacdXVals);
        Assert.Equal(new[] { 3d, 4, 5, 6, 7, 8, 9 }, macd.SignalXVals);
    }

    [Fact]
    public void IchimokuCloudItemIsTheQuoteOfItsDay()
    {
        var chart = Chart(FinancialChartType.Candlestick);
        var cloud = new IchimokuCloud { Name = "Cloud", Binding = "High,Low,Close" };
        chart.Series.Add(cloud);
        Draw(chart);
        // The conversion line has a value for every day, so point 9 is the last quote.
        Assert.Same(((List<Quote>)chart.DataSource)[9], ((ISeries)cloud).GetItem(9));
    }

    [Fact]
    public void YAxisCoversTheLows()
    {
        // The lowest high is 11 (day 0), the lowest low 8.
        var chart = Chart(FinancialChartType.Candlestick);
        Assert.True(chart.AxisY.ActualMin <= 8, "axis starts at " + chart.AxisY.ActualMin);
        Assert.True(chart.AxisY.ActualMax >= 20);
    }

    [Fact]
    public void HeikinAshiDrawsSmoothedBodies()
    {
        // Day 1 (open 10, close 12, high 13, low 9): the candle body spans 10-12, the Heikin-Ashi body
        // 9.5-11 (open: mean of day 0's Heikin-Ashi open and close, 9.5; close: mean of the four values, 11).
        var candle = PixelAt(Chart(FinancialChartType.Candlestick), 1.2, 11.7);
        var heikinAshi = Chart(FinancialChartType.HeikinAshi);
        Assert.NotEqual(candle.ToArgb(), PixelAt(heikinAshi, 1.2, 11.7).ToArgb());
        Assert.Equal(candle.ToArgb(), PixelAt(heikinAshi, 1.2, 9.8).ToArgb());
    }

    [Fact]
    public void VolumeTypesScaleTheSymbolsByVolume()
    {
        const string binding = "High,Low,Open,Close,Volume";
        // Day 1 has half the largest volume, so its candle is half as wide (0.35 of the day).
        var candle = Chart(FinancialChartType.Candlestick, binding);
        Assert.Equal(0, candle.HitTest(At(candle, 1.25, 11)).Distance);
        var candleVolume = Chart(FinancialChartType.CandleVolume, binding);
        Assert.NotEqual(0, candleVolume.HitTest(At(candleVolume, 1.25, 11)).Distance);
        Assert.Equal(0, candleVolume.HitTest(At(candleVolume, 1.1, 11)).Distance);
        // EquiVolume fills a box from high to low: day 2 (high 13, body 11-12) is drawn above its body.
        var equiVolume = Chart(FinancialChartType.EquiVolume, binding);
        Assert.NotEqual(PixelAt(candle, 2.2, 12.7).ToArgb(), PixelAt(equiVolume, 2.2, 12.7).ToArgb());
        Assert.Equal(PixelAt(candle, 2.2, 11.5).ToArgb(), PixelAt(equiVolume, 2.2, 12.7).ToArgb());
    }
}
