/*
 * Plots Kagi columns for a series. Each PlotSeries call recomputes the segments through
 * KagiCalculator from the series' value columns and the ReversalAmount, RangeMode and DataFields
 * options, then walks them in order. Every segment is a vertical stroke at its index, joined to
 * the next by a horizontal connector at its close. The stroke switches between thin and double
 * thickness when a close crosses the last opposite extreme, and lastHigh, lastLow and
 * currThickness carry that state from column to column.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.Chart.Finance
{
    internal class KagiPlotter : BaseRangePlotter
    {
        /// <summary>
        /// Overwritten on every Calculate call by the ReversalAmount option, whose default is 2.
        /// </summary>
        private double _reversalAmount = 14;
        private RangeMode _rangeMode;
        private DataFields _fields;

        public KagiPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        protected override void Calculate(ISeries series)
        {
            var xs = series.GetValues(0);
            var highs = series.GetValues(2);
            var lows = series.GetValues(3);
            var closes = series.GetValues(4);
            var opens = series.GetValues(1);

            // Missing options fall back to a reversal amount of 2, Fixed range mode and the Close
            // field.
            _reversalAmount = base.GetOption<double>("ReversalAmount", 2);
            _rangeMode = base.GetOption<RangeMode>("RangeMode", RangeMode.Fixed);
            _fields = base.GetOption<DataFields>("DataFields", DataFields.Close);
            var calc = new KagiCalculator(xs, highs, lows, closes, opens, _reversalAmount, _rangeMode, _fields);
            _rangeValues = calc.Calculate();
            GenerateXLabels(series);
        }

        protected override void GenerateXLabels( ISeries series)
        {
            base.GenerateXLabels(series);
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            Calculate(series);
            int seriesIndex = base.Chart.Series.IndexOf(series);
            var axisX = base.GetAxisX(series);
            var axisY = base.GetAxisY(series);
            int count = _rangeValues.Count;
            double xMin = axisX.GetMin();
            double xMax = axisX.GetMax();
            var hitXs = new List<double>();
            var hitYs = new List<double>();
            var style = base.GetStyle(series);
            // Rising and falling strokes share one colour, the style's stroke or else the palette
            // colour, so only thickness tells them apart.
            object fallStroke = style.Stroke != null ? (object)style.Stroke : (object)((IPalette)_chart).GetColor(seriesIndex);
            object riseStroke = fallStroke;
            double thickness = style.StrokeThickness;
            double currThickness = thickness;
            double lastLow = 0;
            double lastHigh = 0;
            var plotRect = base.Chart.GetPlotRect();
            engine.SetClipRect(plotRect);
            for (int i = 0; i < count; i++)
            {
                // Columns are plotted at their index, not their X value, so the x-axis is expected
                // to be index-based. Columns before the visible range are drawn too (the clip hides
                // them), so they carry the thickness state and the last high/low forward.
                int x = i;
                // Columns beyond xMax are skipped without ending the loop.
                if (DataUtils.IsValid(x) && x <= xMax)
                {
                    double open = _rangeValues[i].Open;
                    double close = _rangeValues[i].Close;
                    // The first column sets the starting state: a falling one is thin and a rising
                    // one double thickness. A short horizontal stub from the previous index leads
                    // into its open.
                    if (i == 0)
                    {
                        lastLow = Math.Min(open, close);
                        lastHigh = Math.Max(open, close);
                        currThickness = open > close ? thickness : thickness * 2;
                        engine.SetStrokeThickness(currThickness);
                        engine.SetStroke(open > close ? fallStroke : riseStroke);
                        engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(close));
                        engine.DrawLine(axisX.Convert(x - 1) - 0.5 * currThickness, axisY.Convert(open), axisX.Convert(x) + 0.5 * currThickness, axisY.Convert(open));
                    }
                    else if (currThickness == thickness)
                    {
                        // thin (yin) line
                        if (close > open)
                        {
                            // Example with thickness 1 and lastHigh 50: a column from 45 to 55
                            // draws 45 to 50 thin and 50 to 55 at thickness 2. The thick line's
                            // reference low becomes 45.
                            if (close > lastHigh)
                            {
                                // price broke above the previous high: switch to thick line
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(lastHigh));
                                currThickness = thickness * 2;
                                engine.SetStrokeThickness(currThickness);
                                engine.SetStroke(riseStroke);
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(lastHigh), axisX.Convert(x), axisY.Convert(close));
                                lastLow = open;
                            }
                            else
                            {
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(close));
                            }
                            // Both a break and a plain rise set lastHigh to this close, which is
                            // the level the next thin column must beat.
                            lastHigh = close;
                        }
                        else
                        {
                            engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(close));
                        }
                    }
                    else if (0.5 * currThickness == thickness)
                    {
                        // thick (yang) line
                        if (close < open)
                        {
                            // Mirror case: a fall below lastLow switches to the thin line at that
                            // level, and lastHigh becomes this column's open.
                            if (close < lastLow)
                            {
                                // price broke below the previous low: switch to thin line
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(lastLow));
                                currThickness = thickness;
                                engine.SetStrokeThickness(currThickness);
                                engine.SetStroke(fallStroke);
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(lastLow), axisX.Convert(x), axisY.Convert(close));
                                lastHigh = open;
                            }
                            else
                            {
                                engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(close));
                            }
                            lastLow = close;
                        }
                        else
                        {
                            engine.DrawLine(axisX.Convert(x), axisY.Convert(open), axisX.Convert(x), axisY.Convert(close));
                        }
                    }

                    // horizontal connector to the next column
                    if (i < count - 1)
                    {
                        // The connector overhangs by half a stroke at each end so it meets the
                        // vertical lines without a gap. The last column gets no connector.
                        engine.DrawLine(axisX.Convert(x) - 0.5 * currThickness, axisY.Convert(close), axisX.Convert(x + 1) + 0.5 * currThickness, axisY.Convert(close));
                    }

                    // Each visible column adds its open and close to one polyline hit area.
                    if (xMin <= x)
                    {
                        hitXs.Add(axisX.Convert(x));
                        hitYs.Add(axisY.Convert(open));
                        hitXs.Add(axisX.Convert(x));
                        hitYs.Add(axisY.Convert(close));
                    }
                }
            }
            engine.SetClipRect(null);
            base.HitTester.Add(new LinesArea(hitXs, hitYs), seriesIndex);
        }
    }
}
