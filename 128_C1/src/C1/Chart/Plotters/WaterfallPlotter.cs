/*
 * Plots waterfall series as floating columns: it picks each bar's baseline and style from its
 * position and direction, then draws connector lines between consecutive bars. PlotSeries must
 * call the base column plotting first, since the connectors are placed from the rectangles that
 * plotting registers with HitTester. GetSymbolOrigin and GetSymbolStyle are called by the base
 * class per bar and both read the series' Y values.
 */
using SmartAssembly.Attributes;

namespace C1.Chart.Plotters
{
    /// <summary>
    /// Categorical plotter supporting waterfall charts.
    /// </summary>
    [DoNotObfuscateType]
    internal class WaterfallPlotter : ColumnPlotter
    {
        public WaterfallPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        #region plot series

        /// <inheritdoc />
        public override double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            // The first bar, shown intermediate totals and a shown final total start at the
            // origin; every other bar starts at the previous value, e.g. values [10, 15, 12] give
            // bar 2 a baseline of 15.
            var waterfallSeries = ser as IWaterfall;
            var values = waterfallSeries.GetYValues();
            var ints = waterfallSeries.IntermediateTotalPositions;

            if (i == 0)
            {
                return origin; // first symbol
            }
            else if (waterfallSeries.ShowIntermediateTotal && waterfallSeries.IsIntermediateTotal(i))
            {
                return origin; // intermediate total
            }
            else if (i == len - 1 && waterfallSeries.ShowTotal)
            {
                return origin; // last symbol and final total shown
            }
            return values[i - 1];
        }

        /// <inheritdoc />
        public override _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            var waterfallSeries = ser as IWaterfall;
            var values = waterfallSeries.GetYValues();
            _Style sym = null;

            // Precedence is Start, intermediate total, final total, then direction; intermediate
            // totals get their style whether or not they are shown as totals.
            if (i == 0 && waterfallSeries.Start.HasValue)
            {
                sym = waterfallSeries.GetStyle("Start");
            }
            else if (waterfallSeries.IsIntermediateTotal(i))
            {
                sym = waterfallSeries.GetStyle("IntermediateTotal");
            }
            else if (i == len - 1 && waterfallSeries.ShowTotal)
            {
                sym = waterfallSeries.GetStyle("Total");
            }
            else if (i == 0)
            {
                // first value. check if it's a falling or rising stick
                var originY = Chart.AxisY.Origin;
                // The first bar's direction is judged against the Y axis origin, later bars
                // against the previous value, e.g. 12 after 15 is Falling.
                sym = values[0] < originY ?
                    waterfallSeries.GetStyle("Falling") :
                    waterfallSeries.GetStyle("Rising");
            }
            else if (values[i] < values[i - 1])
            {
                sym = waterfallSeries.GetStyle("Falling");
            }
            else
            {
                sym = waterfallSeries.GetStyle("Rising");
            }

            return sym;
        }

        /// <inheritdoc />
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            base.PlotSeries(engine, series);

            var waterfallSeries = series as IWaterfall;
            // Reads the rectangles from hit-tester group 0; len counts those areas, not the
            // values.
            var hitAreas = HitTester.GetArea(0);
            if (hitAreas == null)
            {
                return;
            }

            var values = waterfallSeries.GetYValues();
            var len = hitAreas.Count;
            var rotated = Chart.IsRotated();
            var originY = Chart.AxisY.Origin;
            // The first connector's direction comes from the first value against the Y axis
            // origin.
            var falling = values[0] < originY;

            if (waterfallSeries.ConnectorLines)
            {
                // Draw connected lines
                var connectorStyle = waterfallSeries.GetStyle("ConnectorLine");
                var preArea = hitAreas[0];

                if (connectorStyle != null)
                {
                    engine.SetStroke(connectorStyle.Stroke);
                    engine.SetStrokePattern(connectorStyle.StrokePattern);
                    engine.SetStrokeThickness(connectorStyle.StrokeThickness);
                    engine.SetFill(connectorStyle.Fill);
                }
                for (int i = 1; i < len; i++)
                {
                    // Intermediate totals other than the last bar are skipped without becoming the
                    // predecessor, so the next bar connects from the bar before the total.
                    if (waterfallSeries.IsIntermediateTotal(i) && i != len - 1)
                    {
                        continue;
                    }
                    DrawConnectorLine(engine, rotated, (preArea as RectArea).Rect, (hitAreas[i] as RectArea).Rect, falling);

                    // set the current area to predecessor and calculate the falling of the next symbol
                    preArea = hitAreas[i];
                    falling = values[i] < values[i - 1];
                }
            }
        }

        /// <summary>
        /// Draws the connector lines.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="rotated">if set to <c>true</c> [rotated].</param>
        /// <param name="preArea">The start sy.</param>
        /// <param name="currArea">The end sy.</param>
        private void DrawConnectorLine(IRenderEngine engine, bool rotated, _Rect preArea, _Rect currArea, bool falling)
        {
            var x1 = 0d;
            var y1 = 0d;
            var x2 = 0d;
            var y2 = 0d;
            if (rotated)
            {
                if (falling)
                {
                    x1 = preArea.Left;
                    y1 = preArea.Top + preArea.Height;
                    x2 = preArea.Left;
                    y2 = currArea.Top;
                }
                else
                {
                    x1 = preArea.Left + preArea.Width;
                    y1 = preArea.Top + preArea.Height;
                    x2 = preArea.Left + preArea.Width;
                    y2 = currArea.Top;
                }
            }
            else
            {
                if (falling)
                {
                    x1 = preArea.Left;
                    y1 = preArea.Top + preArea.Height;
                    x2 = currArea.Left + currArea.Width;
                    y2 = preArea.Top + preArea.Height;
                }
                else
                {
                    x1 = preArea.Left;
                    y1 = preArea.Top;
                    x2 = currArea.Left + currArea.Width;
                    y2 = preArea.Top;
                }
            }

            engine.DrawLine(x1, y1, x2, y2);
        }

        #endregion plot series
    }
}
