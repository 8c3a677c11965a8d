using System;
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Chart renderer of the financial chart: picks the plotter of each series from its financial chart
    /// type (the series' own or the chart's) and from the indicator it is.
    /// </summary>
    internal class FinChartRenderer : ChartRenderer
    {
        readonly Dictionary<string, BasePlotter> _plotters = new Dictionary<string, BasePlotter>();
        readonly IFinancialChart _finChart;

        public FinChartRenderer(IFinancialChart chart) : base(chart)
        {
            _finChart = chart;
        }

        protected override IPlotter GetPlotter(ISeries series = null)
        {
            if (series is IMacd) return Get("Macd");
            if (series is IStochastic) return Get("Stochastic");
            if (series is IBollingerBands) return Get("BollingerBands");
            if (series is IEnvelopes) return Get("Envelopes");
            if (series is IIchimokuCloud) return Get("IchimokuCloud");
            if (series is IAlligator) return Get("Alligator");
            if (series is IZigZag) return Get("ZigZag");
            if (series is IFibonacci) return Get("Fibonacci");
            var ext = series as IFibonacciExtension;
            if (ext != null)
                return Get(ext.FibonacciType == FibonacciType.TimeZone ? "FibonacciTimeZones" : "FibonacciArcs");

            var fs = series as IFinancialSeries;
            var type = fs != null && fs.ChartType.HasValue ? fs.ChartType.Value : _finChart.ChartType;
            switch (type)
            {
                case FinancialChartType.Column: return GetPlotter(ChartType.Column);
                case FinancialChartType.Scatter: return GetPlotter(ChartType.Scatter);
                case FinancialChartType.Line: return GetPlotter(ChartType.Line);
                case FinancialChartType.LineSymbols: return GetPlotter(ChartType.LineSymbols);
                case FinancialChartType.Area: return GetPlotter(ChartType.Area);
                case FinancialChartType.Kagi: return Get("Kagi");
                case FinancialChartType.Renko: return Get("Renko");
                case FinancialChartType.LineBreak: return Get("LineBreak");
                case FinancialChartType.PointAndFigure: return Get("PointAndFigure");
                // The OHLC types: one financial plotter per type, which draws the quotes as that type.
                default: return Get(type.ToString());
            }
        }

        BasePlotter Get(string name)
        {
            BasePlotter p;
            if (!_plotters.TryGetValue(name, out p))
                _plotters[name] = p = Create(name);
            return p;
        }

        BasePlotter Create(string name)
        {
            var info = _dataInfo;
            switch (name)
            {
                case "Macd": return new MacdPlotter(_finChart, info);
                case "Stochastic": return new StochasticPlotter(_finChart, info);
                case "BollingerBands": return new BollingerBandsPlotter(_finChart, info);
                case "Envelopes": return new EnvelopesPlotter(_finChart, info);
                case "IchimokuCloud": return new IchimokuCloudPlotter(_finChart, info);
                case "Alligator": return new AlligatorPlotter(_finChart, info);
                case "ZigZag": return new ZigZagPlotter(_finChart, info);
                case "Fibonacci": return new FibonacciPlotter(_finChart, info);
                case "FibonacciTimeZones": return new FibonacciTimeZonesPlotter(_finChart, info);
                case "FibonacciArcs": return new FibonacciArcsPlotter(_finChart, info);
                case "Kagi": return new KagiPlotter(_finChart, info);
                case "Renko": return new RenkoPlotter(_finChart, info);
                case "LineBreak": return new LineBreakPlotter(_finChart, info);
                case "PointAndFigure": return new PointAndFigurePlotter(_finChart, info);
            }
            var type = (FinancialChartType)Enum.Parse(typeof(FinancialChartType), name);
            return new ExtendedFinancialPlotter(_finChart, info)
            {
                ChartType = type,
                Flags = type == FinancialChartType.HighLowOpenClose ? PlotterFlags.None : PlotterFlags.Candle
            };
        }

        protected override void ClearPlotters()
        {
            base.ClearPlotters();
            foreach (var p in _plotters.Values)
                p.Clear();
        }
    }

    /// <summary>Legend renderer of the financial chart.</summary>
    internal class FinChartLegendRenderer : LegendRenderer
    {
        public FinChartLegendRenderer(IFinancialChart chart, ILegend legend) : base(chart, legend)
        {
        }
    }
}
