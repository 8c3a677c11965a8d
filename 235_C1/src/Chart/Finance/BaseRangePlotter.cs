/*
 * Base for range-style finance plotters: a derived class fills `_rangeValues` (one open/close pair
 * per bar) and `_rangeXLabels` in `Calculate`, and this class turns those lists into axis limits,
 * custom X labels and drawn boxes. `AdjustLimits` calls `Calculate` for each series, takes the Y
 * extent from the opens and closes and the X extent from the label positions, then gives the X
 * axis its custom labels. `PlotSeries` calls `Calculate` again and draws one rectangle per bar at
 * integer X positions inside the visible range. The two lists are state shared between these calls
 * and are emptied by `Clear`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal class BaseRangePlotter : BasePlotter
    {
        /// <summary>
        /// Per-bar range items; this class reads only `Open`, `Close` and `X` from them.
        /// </summary>
        protected List<FinItem> _rangeValues = new List<FinItem>();
        /// <summary>
        /// Label entries whose `Value` is the bar position, which `GenerateXLabels` sets to the
        /// item index, and whose `Text` is the shown label.
        /// </summary>
        protected List<ValueText> _rangeXLabels = new List<ValueText>();
        /// <summary>
        /// Bar width in X axis units out of the one-unit spacing between bars, so 0.7 leaves a 0.3
        /// gap.
        /// </summary>
        private double _symFactor = 0.7;
        public BaseRangePlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void Clear()
        {
            base.Clear();
            _rangeValues.Clear();
            _rangeXLabels.Clear();
        }

        /// <summary>
        /// Each series with values overwrites the min/max, so the last such series sets the limits.
        /// For labels at 0..9 the X range becomes -0.5..9.5, half a bar of margin on each side. Y
        /// gets no padding.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var minX = 0.0;
            var maxX = 0.0;
            double minY = 0;
            double maxY = 0;
            double minDistX = 0.5;

            for (var i = 0; i < _chart.Series.Count; i++)
            {
                ISeries ser = _chart.Series[i];
                IAxis ax = GetAxisX(ser);
                Calculate(ser);

                if (_rangeValues.Count > 0)
                {
                    IEnumerable<double> rangeValues = _rangeValues.Select(val => val.Open).Concat(_rangeValues.Select(val => val.Close));
                    IEnumerable<double> rangeXVals = _rangeXLabels.Select(val => val.Value);

                    minY = rangeValues.Min();
                    maxY = rangeValues.Max();

                    minX = rangeXVals.Min();
                    maxX = rangeXVals.Max();

                    // If positions repeat, the first text for a position is kept.
                    var labels = new Dictionary<double, string>();
                    foreach (ValueText item in _rangeXLabels)
                    {
                        if (!labels.ContainsKey(item.Value))
                            labels.Add(item.Value, item.Text);
                    }

                    ax.CustomLabels = labels;
                }
            }

            // Shifts left by half a bar and widens by a full bar (half on each side), matching the
            // bar width so edge bars are not cut.
            minX -= minDistX;
            return new _Rect(minX, minY, maxX - minX + minDistX, maxY - minY);
        }

        /// <summary>
        /// The bar index doubles as its X coordinate, so bars outside the axis' current min/max are
        /// skipped. `pi` counts only the bars actually drawn.
        /// </summary>
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            Calculate(series);
            var si = _chart.Series.IndexOf(series);
            IAxis ax = GetAxisX(series);
            IAxis ay = GetAxisY(series);
            var cnt = _rangeValues.Count;
            var x1 = ax.GetMin();
            var x2 = ax.GetMax();
            var actualWidth = _symFactor;

            _Style style = GetStyle(series);
            _Style selectedStyle = GetSelectedSymStyle(series);

            // A selected style without its own fill gets the series palette color.
            if (selectedStyle != null && selectedStyle.Fill == null)
            {
                selectedStyle.Fill = _chart.GetColor(si);
            }

            object stroke = style.Stroke != null ? style.Stroke : _chart.GetColor(si);
            object fill = style.Fill != null ? style.Fill : _chart.GetColor(si);
            object fill2 = null; ;

            engine.SetStroke(stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);

            int pi = 0;

            for (var i = 0; i < cnt; i++)
            {
                var di = i;
                if (DataUtils.IsValid(di) && x1 <= di && di <= x2)
                {
                    double start = _rangeValues[i].Open;
                    double end = _rangeValues[i].Close;
                    // Only falling bars (open above close) are filled; rising bars get a null fill
                    // and are drawn as outlines.
                    engine.SetFill(start > end ? fill : fill2);
                    DrawSymbol(engine, ax, ay, si, pi, actualWidth, di, start, end);

                    pi++;
                }
            }
        }

        /// <summary>
        /// Converts the bar's x ± half width to pixels. For example, x=3 and w=0.7 give 2.65..3.35.
        /// The edges are swapped when the axis is reversed, so the width stays positive. The
        /// rectangle spans |start-end| in pixels and is registered for hit testing under the series
        /// index.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine, IAxis ax, IAxis ay, int si, int pi, double w, double x, double start, double end)
        {
            double y1;
            double y2;
            double sx1 = ax.Convert(x - 0.5 * w);
            double sx2 = ax.Convert(x + 0.5 * w);
            if (sx1 > sx2)
            {
                var t = sx1;
                sx1 = sx2;
                sx2 = t;
            }

            if (DataUtils.IsValid(start, end))
            {
                start = ay.Convert(start);
                end = ay.Convert(end);
                y1 = Math.Min(start, end);
                y2 = y1 + Math.Abs(start - end);
                engine.DrawRect(sx1, y1, sx2 - sx1, y2 - y1);
                var area = new RectArea(new _Rect(sx1, y1, sx2 - sx1, y2 - y1));
                HitTester.Add(area, si);
            }
        }

        /// <summary>
        /// Hook for derived classes to fill the range lists for a series; the base version leaves
        /// them unchanged.
        /// </summary>
        protected virtual void Calculate(ISeries series)
        { }

        /// <summary>
        /// For each range item, takes the text from the chart's X items when the item's X is below
        /// their count. Otherwise dates and numbers are formatted by the axis, and other types use
        /// the raw number. The label position is the item index, not its X, so bars are evenly
        /// spaced whatever gaps the X values have.
        /// </summary>
        protected virtual void GenerateXLabels(ISeries series)
        {
            IAxis ax = series.AxisX != null ? series.AxisX : _chart.AxisX;
            DataType xdt = series.GetDataType(1);
            List<object> xlabels = _chart.GetXItems();
            for (var i = 0; i < _rangeValues.Count; i++)
            {
                string text;
                double xval = _rangeValues[i].X;
                if (xlabels != null && xval < xlabels.Count)
                {
                    text = xlabels[(int)xval].ToString();
                }
                else
                {
                    if (xdt == DataType.Date)
                    {
                        text = ax.FormatValue(xval);
                    }
                    else if (xdt == DataType.Number)
                    {
                        text = ax.FormatValue(xval);
                    }
                    else
                    {
                        text = xval.ToString();
                    }
                }

                _rangeXLabels.Add(new ValueText {Value = i, Text = text});
            }
        }
    }
}
