/*
 * Draws a Kagi chart for a series. Calculate reads the price arrays and the ReversalAmount,
 * RangeMode and DataFields options, runs KagiCalculator, and keeps the segments in _rangeValues.
 * PlotSeries calls Calculate on every paint, then draws each segment as a vertical stroke joined
 * to the next by a horizontal one. The stroke switches between the series thickness and double
 * that when a segment breaks past the tracked high or low, and the switch happens at that level
 * within the segment. The ends of visible segments also feed one polyline hit area.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart.Finance
{
    internal class KagiPlotter : BaseRangePlotter
    {
        #region Constructor

        public KagiPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
        }

        /// <summary>
        /// The initial 14 is replaced on each Calculate by the ReversalAmount option, whose default
        /// is 2.0.
        /// </summary>
        private double _reversalAmount = 14;
        private RangeMode _rangeMode;
        private DataFields _fields;

        #endregion Constructor

        #region Methods

        protected override void Calculate(ISeries series)
        {
            // Value index 0 is high, 2 low, 3 open, 4 close and 1 the x values.
            double[] h = series.GetValues(0);
            double[] l = series.GetValues(2);
            double[] o = series.GetValues(3);
            double[] c = series.GetValues(4);
            double[] xs = series.GetValues(1);
            _reversalAmount = base.GetOption("ReversalAmount", 2.0);
            _rangeMode = base.GetOption("RangeMode", RangeMode.Fixed);
            _fields = base.GetOption("DataFields", DataFields.Close);
            KagiCalculator calc = new KagiCalculator(h, l, o, c, xs, _reversalAmount, _rangeMode, _fields);
            _rangeValues = calc.Calculate();
            GenerateXLabels(series);
        }

        protected override void GenerateXLabels(ISeries series)
        {
            base.GenerateXLabels(series);
        }
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            // Segments are recomputed on every paint, so option changes apply without any separate
            // call.
            Calculate(series);
            int indexInChart = Chart.Series.IndexOf(series);
            var axX = GetAxisX(series);
            var axY = GetAxisY(series);
            int len = _rangeValues.Count;
            double minX = axX.GetMin(), maxX = axX.GetMax();
            List<double> xs = new List<double>(), ys = new List<double>();
            _Style style = GetStyle(series);
            object defaultColor = style.Stroke != null ? style.Stroke : (object)((IPalette)_chart).GetColor(indexInChart);
            object seriesColor = defaultColor;
            double seriesStrokeThickness = style.StrokeThickness;
            double strokeThickness = seriesStrokeThickness;
            // highVal and lowVal hold the levels a segment must break to switch thickness.
            double lowVal = 0, highVal = 0;

            _Rect plotRect = Chart.GetPlotRect();
            engine.SetClipRect(plotRect);

            for (int iSrc = 0; iSrc < len; iSrc++)
            {
                // Each segment is drawn at its index, not at its data x, so the axis is expected
                // to be in index units. Segments before the visible range are drawn too (the clip
                // hides them), so they carry the thickness state and the last high/low forward.
                int x = iSrc;

                // Indexes past the X axis maximum are not drawn.
                if (DataUtils.IsValid(x) && x <= maxX)
                {
                    double open = _rangeValues[iSrc].Open, close = _rangeValues[iSrc].Close;
                    // The first segment is thin when falling and thick when rising, and it also
                    // gets a horizontal stub at its open reaching back to index -1.
                    if (iSrc == 0)
                    {
                        lowVal = Math.Min(open, close);
                        highVal = Math.Max(open, close);
                        strokeThickness = open > close ? seriesStrokeThickness : seriesStrokeThickness * 2;
                        engine.SetStrokeThickness(strokeThickness);
                        engine.SetStroke(open > close ? defaultColor : seriesColor);
                        engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(close));
                        engine.DrawLine(axX.Convert(x - 1) - 0.5 * strokeThickness, axY.Convert(open), axX.Convert(x) + 0.5 * strokeThickness, axY.Convert(open));
                    }
                    else
                    {
                        // In the thin state, a rising segment that passes highVal is drawn thin up
                        // to highVal and thick above it, and lowVal moves to its open; every
                        // rising segment in this state sets highVal to its close. Example: after
                        // thick 10→13 (lowVal 10), the fall 13→10.5 stays thick and sets lowVal to
                        // 10.5, 10.5→14 stays thick, and 14→9 is thick down to 10.5 and thin to 9,
                        // leaving highVal 14 and lowVal 9.
                        if (strokeThickness == seriesStrokeThickness)
                        {
                            if (close > open)
                            {
                                if (close > highVal)
                                {
                                    engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(highVal));
                                    strokeThickness = seriesStrokeThickness * 2;
                                    engine.SetStrokeThickness(strokeThickness);
                                    engine.SetStroke(seriesColor);
                                    engine.DrawLine(axX.Convert(x), axY.Convert(highVal), axX.Convert(x), axY.Convert(close));
                                    lowVal = open;
                                }
                                else
                                {
                                    engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(close));
                                }

                                highVal = close;
                            }
                            else
                            {
                                engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(close));
                            }
                        }
                        else if (0.5 * strokeThickness == seriesStrokeThickness)
                        {
                            // This branch is the doubled state, where half the current thickness
                            // equals the series thickness; it mirrors the thin state for falling
                            // segments that break below lowVal.
                            if (close < open)
                            {
                                if (close < lowVal)
                                {
                                    engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(lowVal));
                                    strokeThickness = seriesStrokeThickness;
                                    engine.SetStrokeThickness(strokeThickness);
                                    engine.SetStroke(defaultColor);
                                    engine.DrawLine(axX.Convert(x), axY.Convert(lowVal), axX.Convert(x), axY.Convert(close));
                                    highVal = open;
                                }
                                else
                                {
                                    engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(close));
                                }

                                lowVal = close;
                            }
                            else
                            {
                                engine.DrawLine(axX.Convert(x), axY.Convert(open), axX.Convert(x), axY.Convert(close));
                            }
                        }
                    }

                    // Every segment except the last gets a horizontal connector at its close to
                    // the next index, widened by half the stroke on each side so the corners meet.
                    if (iSrc < len - 1)
                    {
                        engine.DrawLine(axX.Convert(x) - 0.5 * strokeThickness, axY.Convert(close), axX.Convert(x + 1) + 0.5 * strokeThickness, axY.Convert(close));
                    }

                    var p = new CircleArea(new _Point(axX.Convert(x), axY.Convert(close)), 0.5 * strokeThickness);
                    // Each visible segment adds its open and close to the hit-test polyline.
                    if (minX <= x)
                    {
                        xs.Add(axX.Convert(x));
                        ys.Add(axY.Convert(open));
                        xs.Add(axX.Convert(x));
                        ys.Add(axY.Convert(close));
                    }
                }
            }

            engine.SetClipRect(null);
            HitTester.Add(new LinesArea(xs, ys), indexInChart);
        }

        #endregion Methods
    }
}
