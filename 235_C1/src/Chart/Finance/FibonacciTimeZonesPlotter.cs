/*
 * Draws Fibonacci time zones: vertical lines at x positions that are multiples of the distance
 * between two anchor x values, with optional numeric labels placed at the screen position of the Y
 * axis minimum. PlotSeries first refreshes _startX and _endX from the series' or the bound data's
 * x values, then reads both anchors and stops if either is invalid or they are equal. Each level
 * inside the X axis range becomes a line across the Y axis range; levels outside it are skipped,
 * not clipped.
 */
using C1.Chart;
using C1.Chart.Plotters;
using System;
using System.Linq;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Provides the ability to draw Fibonacci time zones indicator for the data.
    /// </summary>
    internal class FibonacciTimeZonesPlotter : ExtendedFibonacciPlotter
    {
        private double _startX;
        private double _endX;

        #region Ctor

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="chart">The parent <see cref="IChart"/>.</param>
        /// <param name="dataInfo">Information about bound data.</param>
        public FibonacciTimeZonesPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {

        }

        #endregion Ctor

        #region Methods

        #region Overrides

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ser = series as IFibonacciExtension;
            
            UpdateLevels(ser);
            double x0 = GetX(ser, 0);
            double x1 = GetX(ser, 1);

            if (!DataUtils.IsValid(x0) || !DataUtils.IsValid(x1))
                return;

            double deltaX = x1 - x0;
            // Equal anchors would place every level at the same x, so nothing is drawn.
            if (deltaX == 0) return;

            InitializeStyle(engine, series);

            IAxis axX = GetAxisX(series);
            IAxis axY = GetAxisY(series);
            double minY = axY.Convert(axY.GetMin());
            double maxY = axY.Convert(axY.GetMax());

            for (int s = 0; s < ser.Levels.Length; s++)
            {
                // Levels are plain multiples, not percentages: anchors at 10 and 15 with level 3
                // put the line at 25.
                double ratio = ser.Levels[s];
                double levelX = deltaX * ratio + x0;

                // Both ends of the X axis range count as inside.
                if (levelX >= axX.GetMin() && levelX <= axX.GetMax() && DataUtils.IsValid(levelX))
                {
                    levelX = axX.Convert(levelX);
                    // fib Levels
                    engine.DrawLine(levelX, minY, levelX, maxY);
                    // Labels are drawn unless LabelPosition has the enum's zero value; the level
                    // is shown rounded to a whole number with group separators.
                    if (ser.LabelPosition != 0)
                    {
                        string levelText = string.Format("{0:n0}", ratio);
                        _Size textSize = engine.MeasureString(levelText);
                        double labelPos = levelX;
                        int horzAlign = 0;

                        // The horizontal codes 0, 1 and 2 go to RenderText with vertical code 2.
                        // Positions other than Center, Right and Left pick 2 for leftward zones
                        // and 0 otherwise, and the label always sits on the line.
                        switch (ser.LabelPosition)
                        {
                            case LabelPosition.Center:
                                labelPos = levelX;
                                horzAlign = 1;
                                break;
                            case LabelPosition.Right:
                                horzAlign = 0;
                                break;
                            case LabelPosition.Left:
                                horzAlign = 2;
                                break;
                            default:
                                horzAlign = deltaX < 0 ? 2 : 0;
                                break;
                        }

                        RenderUtils.RenderText(engine, levelText, new _Point(labelPos, minY), horzAlign, 2);
                    }
                }
            }
        }

        #endregion Overrides

        #region Implementation

        /// <summary>
        /// Stores the first two x values as _startX and _endX, taken from the series' x values or
        /// else from the bound data. With neither source they become 0 and 1; with fewer than two
        /// values, a missing one keeps its previous value.
        /// </summary>
        private void UpdateLevels(IFibonacciExtension ser)
        {
            double[] xs = ((ISeries)ser).GetValues(1);
            if (xs == null)
            {
                xs = _dataInfo.getXVals() == null ? null : _dataInfo.getXVals().ToArray();
            }

            double x0 = GetX(ser, 0);
            double x1 = GetX(ser, 1);
            if (xs == null)
            {
                _startX = 0;
                _endX = 1;

                return;
            }

            if (xs.Length > 0)
            {
                _startX = xs[0];
            }

            if (xs.Length > 1)
            {
                _endX = xs[1];
            }
        }

        #endregion Implementation

        #endregion Methods
    }
}
