using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class ChartTests
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
        public double Costs { get; set; }
    }

    static FlexChart Chart(ChartType type)
    {
        FlexChart chart;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { chart = new FlexChart(); }
        catch (LicenseException) { chart = new FlexChart(); }
        chart.Size = new Size(400, 300);
        chart.DataSource = new List<Sale>
        {
            new Sale { Month = "Jan", Sales = 120, Costs = 80 },
            new Sale { Month = "Feb", Sales = 150, Costs = 95 },
            new Sale { Month = "Mar", Sales = 90, Costs = 70 },
        };
        chart.BindingX = "Month";
        chart.ChartType = type;
        chart.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
        chart.Series.Add(new Series { Name = "Costs", Binding = "Costs" });
        Draw(chart);
        return chart;
    }

    static void Draw(FlexChart chart)
    {
        using (var bmp = new Bitmap(chart.Width, chart.Height))
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
    }

    static Point At(FlexChart chart, double x, double y)
    {
        return new Point((int)Math.Round(chart.AxisX.Convert(x)), (int)Math.Round(chart.AxisY.Convert(y)));
    }

    [Fact]
    public void SeriesTakeValuesFromTheirBindings()
    {
        var chart = Chart(ChartType.Column);
        Assert.Equal(new[] { 120d, 150, 90 }, ((ISeries)chart.Series[0]).GetValues(0));
        Assert.Equal(new[] { 80d, 95, 70 }, ((ISeries)chart.Series[1]).GetValues(0));
    }

    [Fact]
    public void ColumnChartHitTestFindsTheBar()
    {
        var chart = Chart(ChartType.Column);
        // Two series share each category: Sales takes the left half of the 70% cluster, Costs the right.
        var hti = chart.HitTest(At(chart, 1 - 0.175, 75));
        Assert.Equal("Sales", hti.Series.Name);
        Assert.Equal(1, hti.PointIndex);
        Assert.Equal(0, hti.Distance);
        hti = chart.HitTest(At(chart, 1 + 0.175, 45));
        Assert.Equal("Costs", hti.Series.Name);
        Assert.Equal(1, hti.PointIndex);
    }

    [Fact]
    public void ChangedChartTypeDrawsLines()
    {
        var chart = Chart(ChartType.Column);
        chart.ChartType = ChartType.Line;
        Draw(chart);
        // A point of the Sales line is hit; the top of the Costs column it replaced is not a bar any more.
        var hti = chart.HitTest(At(chart, 2, 90));
        Assert.Equal("Sales", hti.Series.Name);
        Assert.Equal(2, hti.PointIndex);
        hti = chart.HitTest(At(chart, 2 + 0.175, 35));
        Assert.NotEqual(0, hti.Distance);
    }

    [Fact]
    public void AxisTitleTakesRoomFromThePlot()
    {
        var chart = Chart(ChartType.Line);
        double left = chart.AxisX.Convert(0), bottom = chart.AxisY.Convert(80);
        chart.AxisY.Title = "Amount";
        chart.AxisX.Title = "Month";
        Draw(chart);
        Assert.True(chart.AxisX.Convert(0) > left);
        Assert.True(chart.AxisY.Convert(80) < bottom);
    }

    public class Quote
    {
        public DateTime Date { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
    }

    [Fact]
    public void DateAxisWithTimeUnitDraws()
    {
        var chart = Chart(ChartType.Line);
        chart.Series.Clear();
        chart.DataSource = new List<Quote> { new Quote { Date = new DateTime(2024, 1, 30), High = 1 }, new Quote { Date = new DateTime(2024, 2, 3), High = 2 } };
        chart.BindingX = "Date";
        chart.Series.Add(new Series { Binding = "High" });
        // One month tick in range, with minor ticks between the majors.
        chart.AxisX.TimeUnit = TimeUnits.Month;
        chart.AxisX.MajorUnit = 1;
        chart.AxisX.MinorTickMarks = TickMark.Outside;
        Draw(chart);
        // A half-day step rounds to whole days.
        chart.AxisX.TimeUnit = TimeUnits.Day;
        chart.AxisX.MajorUnit = 0.5;
        Assert.True(Task.Run(() => Draw(chart)).Wait(20000));
    }

    [Fact]
    public void CandlesticksSetTheValueRange()
    {
        var chart = Chart(ChartType.Candlestick);
        chart.Series.Clear();
        // The first candle has the lowest low.
        chart.DataSource = new List<Quote> { new Quote { High = 110, Low = 50 }, new Quote { High = 120, Low = 95 }, new Quote { High = 125, Low = 100 } };
        chart.BindingX = null;
        // A series axis of its own takes its range from the series' data rect.
        var axis = new Axis { Position = Position.Right };
        chart.Series.Add(new Series { Binding = "High,Low,Low,High", AxisY = axis });
        Draw(chart);
        Assert.True(axis.ActualMin <= 50);
    }

    [Fact]
    public void StandardDeviationErrorBarsDraw()
    {
        var chart = Chart(ChartType.Line);
        chart.Series.Clear();
        chart.BindingX = null;
        // A single value, then values with a missing one.
        chart.Series.Add(new ErrorBar { Binding = "High", ErrorAmount = ErrorAmount.StandardDeviation });
        chart.DataSource = new List<Quote> { new Quote { High = 120 } };
        Draw(chart);
        chart.Series.Clear();
        chart.Series.Add(new ErrorBar { Binding = "High", ErrorAmount = ErrorAmount.StandardDeviation });
        chart.DataSource = new List<Quote> { new Quote { High = 120 }, new Quote { High = double.NaN }, new Quote { High = 140 } };
        Draw(chart);
        Assert.True(chart.AxisY.ActualMin > 50);
    }

    [Fact]
    public void AltStyleSymbolsDrawWithAGapAndOnARadar()
    {
        var chart = Chart(ChartType.LineSymbols);
        ((List<Sale>)chart.DataSource)[1].Sales = double.NaN;
        chart.Series[0].AltStyle = new ChartStyle { FillColor = Color.Red };
        Draw(chart);

        FlexRadar radar;
        try { radar = new FlexRadar(); }
        catch (LicenseException) { radar = new FlexRadar(); }
        radar.Size = new Size(400, 300);
        radar.DataSource = chart.DataSource;
        radar.ChartType = RadarChartType.LineSymbols;
        radar.Series.Add(new Series { Binding = "Costs", AltStyle = new ChartStyle { FillColor = Color.Red } });
        Draw(radar);
    }

    [Fact]
    public void TrendLineMinYFitIsAFlatLineAtTheLowestValue()
    {
        var calc = new TrendLineCalculator { FitType = FitType.MinY };
        Assert.True(calc.Calculate(new[] { 0d, 1, 2 }, new[] { 3d, 1, 5 }));
        Assert.Equal(new[] { 0d, 2 }, calc.XVals);
        Assert.Equal(new[] { 1d, 1 }, calc.YVals);
    }

    [Fact]
    public void WaterfallIntermediateTotalPastTheDataIsAppended()
    {
        var chart = Chart(ChartType.Column);
        chart.Series.Clear();
        var waterfall = new Waterfall { Binding = "Sales", ShowIntermediateTotal = true, IntermediateTotalPositions = new List<int> { 5 } };
        chart.Series.Add(waterfall);
        Assert.Equal(new[] { 120d, 150, 90, 90 }, waterfall.GetValues(0));
    }

    [Fact]
    public void SeriesListReadInCollectionChangedIsCurrent()
    {
        var series = new SeriesCollection { new Series() };
        Assert.Single(series.List);
        var counts = new List<int>();
        series.CollectionChanged += (s, e) => counts.Add(series.List.Count);
        series.Add(new Series());
        series.RemoveAt(0);
        Assert.Equal(new[] { 2, 1 }, counts);
    }
}
