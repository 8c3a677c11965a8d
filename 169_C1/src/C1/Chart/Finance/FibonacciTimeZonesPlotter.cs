/*
 * Draws Fibonacci time zones. Each level multiplies the x distance between the two anchor points,
 * and a vertical line spanning the y axis is drawn at the first anchor plus that multiple, with an
 * optional label at its foot. UpdateLevels runs first and records the first two x values of the
 * series in _startX and _endX, or 0 and 1 when there are none.
 */
using System;

namespace C1.Chart.Finance
{
    internal class FibonacciTimeZonesPlotter : ExtendedFibonacciPlotter
    {
        private double _startX, _endX;

        public FibonacciTimeZonesPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var fibTrend = series as IFibonacciExtension;

            // update fibonacci information
            UpdateLevels(fibTrend);

            // get data values
            double x1 = GetX(fibTrend, 0);
            double x2 = GetX(fibTrend, 1);

            // if there is no data, nothing to plot
            if (!DataUtils.IsValid(x1) || !DataUtils.IsValid(x2))
            {
                return;
            }

            // only plot if it is a valid time zone
            var diff = x2 - x1;
            // Equal anchor x values would stack every level on x1, so nothing is drawn.
            if (diff == 0)
            {
                return;
            }

            // initialize series rendering style
            base.InitializeStyle(engine, series);

            // get axes
            var axisX = base.GetAxisX(series);
            var axisY = base.GetAxisY(series);

            // Pixel positions of the y-axis limits, which give each line the full height of the
            // axis.
            var y1 = axisY.Convert(axisY.GetMin());
            var y2 = axisY.Convert(axisY.GetMax());

            // calculate screen coordinates for each fibonacci line
            foreach (var lvl in fibTrend.Levels)
            {
                // For example, anchors at x 10 and 12 with level 3 place the line at 16. A
                // negative difference places the zones to the left of x1.
                var valZone = (diff * lvl) + x1;

                // Zones outside the visible x-axis range are neither drawn nor labelled.
                if (valZone < axisX.GetMin() || valZone > axisX.GetMax() 
                    || !DataUtils.IsValid(valZone))
                {
                    continue;
                }

                valZone = axisX.Convert(valZone);
                // draw line representing fibonacci time zone
                engine.DrawLine(valZone, y1, valZone, y2);

                // draw text labels
                if (fibTrend.LabelPosition != LabelPosition.None)
                {
                    // The n0 format shows the level as a whole number with group separators.
                    var txt = string.Format("{0:n0}", lvl);
                    var txtSz = engine.MeasureString(txt);
                    int horizonAlignment = 0;
                    int verticalAlignment = 2;
                    switch (fibTrend.LabelPosition)
                    {
                        case LabelPosition.Center:
                            horizonAlignment = 1;
                            break;
                        case LabelPosition.Right:
                            horizonAlignment = 0;
                            break;
                        case LabelPosition.Left:
                            horizonAlignment = 2;
                            break;
                        default:
                            // With no explicit side, the alignment follows the zone direction: 2
                            // for zones running left of the first anchor and 0 otherwise. These
                            // are the same codes Left and Right map to.
                            horizonAlignment = diff < 0 ? 2 : 0;
                            break;
                    }

                    RenderUtils.RenderText(engine, txt, new System.Windows.Point(valZone, y1), horizonAlignment, verticalAlignment, null, null);
                }
            }
        }

        /// <summary>
        /// Takes x values from series column 1 and falls back to the chart's x values. With
        /// neither, the range defaults to 0 and 1. With fewer than two values, a missing bound
        /// keeps its previous value.
        /// </summary>
        private void UpdateLevels(IFibonacciExtension ser)
        {
            // update chart data information
            var xVals = ((ISeries)ser).GetValues(1);
            if (xVals == null)
            {
                xVals = _dataInfo.getXVals() == null ? null : _dataInfo.getXVals().ToArray();
            }
            GetX(ser, 0);
            GetX(ser, 1);

            if (xVals == null)
            {
                _startX = 0;
                _endX = 1;
                return;
            }

            if (xVals.Length > 0)
            {
                _startX = xVals[0];
            }
            
            if (xVals.Length > 1)
            {
                _endX = xVals[1];
            }
        }
    }
}
