/*
 * Extends the financial plotter with chart types chosen by `ChartType`. Heikin-Ashi replaces the
 * OHLC arrays in `Calculate` before anything is drawn. EquiVolume draws high-low boxes instead of
 * the base symbol, and ArmsCandleVolume draws the base symbol with an unfilled box over it.
 * `IsPixel` exposes the base `_isPixel` flag, which decides whether the symbol width is in axis
 * units or pixels.
 */
using System;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal partial class ExtendedFinancialPlotter : FinancialPlotter
    {
        public FinancialChartType ChartType { get; set; }

        public bool IsPixel
        {
            get { return _isPixel; }
            set { _isPixel = value; }
        }

        public ExtendedFinancialPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        protected override FinItem GetItem(int i, double x)
        {
            var fi = base.GetItem(i, x);
            return fi;
        }

        /// <summary>
        /// Heikin-Ashi: bar 0 with O=10, H=12, L=9, C=11 gives close 10.5, open 10.5, high 12, low
        /// 9. Each open averages the previous computed open and close, so the loop must run
        /// forward. The computed values go into new arrays and replace the originals only after the
        /// loop, so the loop always reads raw data.
        /// </summary>
        protected override void Calculate(int len)
        {
            if (ChartType == FinancialChartType.HeikinAshi)
            {
                var highs = new double[len];
                var lows = new double[len];
                var opens = new double[len];
                var closes = new double[len];
                for (var i = 0; i < len; i++)
                {
                    closes[i] = 0.25*(_highs[i] + _lows[i] + _closes[i] + _opens[i]);
                    opens[i] = i == 0 ? 0.5 * (_opens[0] + _closes[0]) : 0.5*(opens[i - 1] + closes[i - 1]);
                    highs[i] = Math.Max(Math.Max(_highs[i], opens[i]), closes[i]);
                    lows[i] = Math.Min(Math.Min(_lows[i], opens[i]), closes[i]);
                }

                _highs = highs;
                _lows = lows;
                _opens = opens;
                _closes = closes;
            }
        }

        /// <summary>
        /// EquiVolume draws only the box, ArmsCandleVolume draws the normal symbol and then the
        /// box, and other types use the base drawing unchanged.
        /// </summary>
        protected override void DrawSymbol(IRenderEngine engine, IAxis ax, IAxis ay, int si, int pi, double w, FinItem item, bool isCandle)
        {
            if (ChartType == FinancialChartType.EquiVolume)
            {
                DrawEquVolumeSymbol(engine, ax, ay, si, pi, w, item);
            }
            else if (ChartType == FinancialChartType.ArmsCandleVolume)
            {
                base.DrawSymbol(engine, ax, ay, si, pi, w, item, isCandle);
                // Clears the fill so the box drawn over the candle is an outline only.
                engine.SetFill(null);
                DrawEquVolumeSymbol(engine, ax, ay, si, pi, w, item);
            }
            else
            {
                base.DrawSymbol(engine, ax, ay, si, pi, w, item, isCandle);
            }
        }

        /// <summary>
        /// Draws a box from low to high of width `w` and registers it for hit testing, tagged with
        /// the data point at position `pi`.
        /// </summary>
        private void DrawEquVolumeSymbol(IRenderEngine engine, IAxis ax, IAxis ay, int si, int pi, double w, FinItem item)
        {
            var x = item.X;
            var y1 = item.High;
            var y2 = item.Low;

            DataPoint pt = new DataPoint(si, pi, x, y1);
            double sx1 = double.NaN;
            double sx2 = double.NaN; ;
            double sy1 = double.NaN;
            double sy2 = double.NaN;
            // In axis mode, the edges are converted from x ± half width and swapped if the axis is
            // reversed.
            if (!_isPixel)
            {
                sx1 = ax.Convert(x - 0.5*w);
                sx2 = ax.Convert(x + 0.5*w);
                if (sx1 > sx2)
                {
                    var t = sx1;
                    sx1 = sx2;
                    sx2 = t;
                }
            }

            x = ax.Convert(x);
            // In pixel mode, `w` is a pixel width centred on the converted x.
            if (_isPixel)
            {
                sx1 = x - 0.5*w;
                sx2 = x + 0.5*w;
            }

            if (DataUtils.IsValid(y1, y2))
            {
                y1 = ay.Convert(y1);
                y2 = ay.Convert(y2);
                sy1 = Math.Min(y1, y2);
                // Height is at least 1 pixel, so a bar with high equal to low stays visible.
                double mid = Math.Max(1, Math.Abs(y1 - y2));
                sy2 = sy1 + mid;
                engine.DrawRect(sx1, sy1, sx2 - sx1, sy2 - sy1);
                RectArea area = new RectArea(new _Rect(sx1, sy1, sx2 - sx1, sy2 - sy1));
                area.Tag = pt;
                HitTester.Add(area, si);
            }
        }
    }
}
