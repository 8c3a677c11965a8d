/*
 * Computes and draws error bars for the values an IErrorBar returns from GetValues(0). Each valid
 * value is shifted by an amount chosen by ErrorAmount: one sample standard deviation around the
 * mean, the standard error, a fixed value, a fraction of the value, or separate custom plus and
 * minus amounts. GetErrorValues builds the bar ends in data units, and GetErrorValue caches them
 * until ClearCache. DrawErrorBar starts each bar at GetStartPoint, converts each end through the
 * bar's axis or the chart's axis, and draws the bar with an optional cap. GetDataRect widens a
 * vertical data range to cover the bar ends.
 */
using System;
using System.Linq;
using System.Text;
namespace C1.Chart
{
    internal class ErrorBarHelper
    {

        /// <summary>
        /// Supplies the values, error settings, axes, chart and style. Everything is read from it
        /// afresh except the two cached arrays below.
        /// </summary>
        private IErrorBar _errorBar;
        /// <summary>
        /// GetErrorValue fills these only when first asked. A null means either not computed yet or
        /// nothing to compute, and in that case the computation is retried on every call.
        /// </summary>
        private double[] _plusValues, _minusValues;
        /// <summary>
        /// Total cap length in drawing units, centred on the bar end.
        /// </summary>
        private const double CAP_WIDTH = 8;
        public ErrorBarHelper(IErrorBar errorBar)
        {
            _errorBar = errorBar;
        }

        /// <summary>
        /// Gets the error value at the given index.
        /// </summary>
        public double GetErrorValue(ErrorValueType valueType, int index)
        {
            // The index is not bounds-checked, so it must lie within GetValues(0), which sets the
            // length of the cached arrays. When GetErrorValues gives null, for example for an
            // empty series or an unset custom amount, NaN is returned and that end draws nothing.
            if (valueType == ErrorValueType.Plus)
            {
                if (_plusValues == null)
                    _plusValues = GetErrorValues(valueType);
                return _plusValues != null ? _plusValues[index] : double.NaN;
            }
            else
            {
                if (_minusValues == null)
                    _minusValues = GetErrorValues(valueType);
                return _minusValues != null ? _minusValues[index] : double.NaN;
            }
        }

        private double GetMean()
        {
            // Standard deviation bars start at this mean of the valid values. With a null or empty
            // array the result is NaN.
            var values = _errorBar.GetValues(0);
            if (values != null && values.Length > 0)
                return values.Where(v => DataUtils.IsValid(v)).Average();
            return double.NaN;
        }

        private double CalculateStandardDeviation(double[] values)
        {
            var mean = values.Where(v => DataUtils.IsValid(v)).Average();
            var dataPoints = values.Where(v => DataUtils.IsValid(v)).ToList();
            // This is the sample deviation, dividing by the valid count less one. For 2, 4 and 6
            // the mean is 4, the squared gaps sum to 8, and sqrt(8 / 2) gives 2. With a single
            // valid entry the division becomes 0 / 0, so the result is NaN and no bars are drawn.
            return Math.Sqrt(dataPoints.Select(v => Math.Pow(v - mean, 2)).Sum() / (dataPoints.Count - 1));
        }

        /// <summary>
        /// The divisor counts only valid entries, as the deviation does. For values 2, 4 and 6 the
        /// result is 2 / sqrt(3), about 1.155.
        /// </summary>
        private double CalculateStandardError(double[] values)
        {
            return CalculateStandardDeviation(values) / Math.Sqrt(values.Count(v => DataUtils.IsValid(v)));
        }

        /// <summary>
        /// Gets the error value point at the given index.
        /// </summary>
        /// <param name="x">The x value of the data point.</param>
        /// <param name="y">The y value of the data point.</param>
        public _Point? GetErrorValuePoint(ErrorValueType valueType, bool isRotated, int index, double x, double y)
        {
            // The end is in data units, so only its coordinate along the value axis goes through
            // Convert. The other coordinate is the given x or y, unchanged.
            double errorValue = GetErrorValue(valueType, index);
            if (DataUtils.IsValid(errorValue))
            {
                // Calculate the end point.
                if (!isRotated)
                {
                    var axisY = GetAxisY();
                    return new _Point(x, axisY.Convert(errorValue));
                }
                else
                {
                    var axisX = GetAxisX();
                    return new _Point(axisX.Convert(errorValue), y);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the total data range including error values.
        /// </summary>
        /// <param name="currentRect">The current total rect.</param>
        public _Rect? GetDataRect(_Rect currentRect)
        {
            var values = _errorBar.GetValues(0);
            if (values == null || values.Length == 0 || !values.Any(v => DataUtils.IsValid(v)))
                return currentRect;

            // The vertical extent is rebuilt from the values and bar ends alone and is not merged
            // with currentRect; only its left and width are kept. For values 2, 4 and 6 with a
            // fixed error of 1 in both directions, the ends span 1 to 7, so the result has top 1
            // and height 6.
            double minValue = values.Where(v => DataUtils.IsValid(v)).Min();
            double maxValue = values.Where(v => DataUtils.IsValid(v)).Max();
            if (_errorBar.Direction == ErrorBarDirection.Both || _errorBar.Direction == ErrorBarDirection.Plus)
            {
                // Fresh arrays are built here instead of reading the cache, so this range does not
                // depend on ClearCache having been called.
                var plusValues = GetErrorValues(ErrorValueType.Plus);
                if (plusValues != null && plusValues.Any(v => DataUtils.IsValid(v)))
                {
                    // Only arrays holding at least one valid entry are read, so these calls never
                    // see an empty sequence.
                    double plusMax = plusValues.Where(v => DataUtils.IsValid(v)).Max();
                    double plusMin = plusValues.Where(v => DataUtils.IsValid(v)).Min();
                    if (plusMin < minValue)
                        minValue = plusMin;
                    if (plusMax > maxValue)
                        maxValue = plusMax;
                }
            }
            if (_errorBar.Direction == ErrorBarDirection.Both || _errorBar.Direction == ErrorBarDirection.Minus)
            {
                var minusValues = GetErrorValues(ErrorValueType.Minus);
                if (minusValues != null && minusValues.Any(v => DataUtils.IsValid(v)))
                {
                    double minusMin = minusValues.Where(v => DataUtils.IsValid(v)).Min();
                    double minusMax = minusValues.Where(v => DataUtils.IsValid(v)).Max();
                    if (minusMin < minValue)
                        minValue = minusMin;
                    if (minusMax > maxValue)
                        maxValue = minusMax;
                }
            }
            return new _Rect(currentRect.Left, minValue, currentRect.Width, maxValue - minValue);
        }

        public _Point GetStartPoint(bool isRotated, double x, double y)
        {
            // Standard deviation bars all start at the series mean, which matches the shared ends
            // GetErrorValues gives every valid point. Every other mode starts at the point itself.
            if (_errorBar.ErrorAmount == ErrorAmount.StandardDeviation)
            {
                var mean = GetMean();
                if (!isRotated)
                {
                    var axisY = GetAxisY();
                    return new _Point(x, axisY.Convert(mean));
                }
                else
                {
                    var axisX = GetAxisX();
                    return new _Point(axisX.Convert(mean), y);
                }
            }
            return new _Point(x, y);
        }

        private IAxis GetAxisX()
        {
            // A bar without its own axis uses the chart's axis in the same direction.
            return _errorBar.AxisX == null ? _errorBar.Chart.AxisX : _errorBar.AxisX;
        }

        private IAxis GetAxisY()
        {
            return _errorBar.AxisY == null ? _errorBar.Chart.AxisY : _errorBar.AxisY;
        }

        /// <summary>
        /// Gets the error values.
        /// </summary>
        public double[] GetErrorValues(ErrorValueType valueType)
        {
            double[] values = null;
            // Sign applied to the amount: +1 for the plus end and -1 for the minus end.
            int factory = valueType == ErrorValueType.Plus ? 1 : -1;
            var yValues = _errorBar.GetValues(0);
            if (yValues != null && yValues.Length > 0)
            {
                if (_errorBar.ErrorAmount == ErrorAmount.StandardDeviation)
                {
                    var mean = yValues.Where(v => DataUtils.IsValid(v)).Average();
                    var stdv = CalculateStandardDeviation(yValues);
                    // Entries for invalid inputs are NaN, as in the other branches. All valid
                    // entries share the same mean plus or minus one deviation;
                    // with mean 4 and deviation 2 the ends are 6 and 2.
                    values = new double[yValues.Length];
                    for (int i = 0; i < yValues.Length; i++)
                    {
                        values[i] = DataUtils.IsValid(yValues[i]) ? mean + stdv * factory : double.NaN;
                    }
                }
                else if (_errorBar.ErrorAmount == ErrorAmount.StandardError)
                {
                    // One standard error is added to or taken from each valid point. For 2, 4 and
                    // 6 this gives plus ends of about 3.155, 5.155 and 7.155.
                    var stdErr = CalculateStandardError(yValues);
                    values = yValues.Select(v => DataUtils.IsValid(v) ? v + stdErr * factory : double.NaN).ToArray();
                }
                else if (_errorBar.ErrorAmount == ErrorAmount.Value)
                {
                    // ErrorValue is an absolute offset: a value of 10 with ErrorValue 2 gives ends
                    // of 12 and 8.
                    values = yValues.Select(v => DataUtils.IsValid(v) ? v + _errorBar.ErrorValue * factory : double.NaN).ToArray();
                }
                else if (_errorBar.ErrorAmount == ErrorAmount.Percentage)
                {
                    // ErrorValue is a fraction of each value, so 10 with 0.05 gives ends of 10.5
                    // and 9.5. Because the offset takes the value's sign, a negative value gets
                    // its plus end below it.
                    values = yValues.Select(v => DataUtils.IsValid(v) ? (v + v * _errorBar.ErrorValue * factory) : double.NaN).ToArray();
                }
                else if (_errorBar.ErrorAmount == ErrorAmount.Custom)
                {
                    // Each custom amount is used only for its own end and only when it is valid;
                    // otherwise the result stays null. The minus amount is subtracted, so a
                    // positive amount puts that end below the value.
                    if (valueType == ErrorValueType.Plus && DataUtils.IsValid(_errorBar.CustomPlusErrorValue))
                    {
                        values = yValues.Select(v => DataUtils.IsValid(v) ? v + _errorBar.CustomPlusErrorValue : double.NaN).ToArray();
                    }
                    if (valueType == ErrorValueType.Minus && DataUtils.IsValid(_errorBar.CustomMinusErrorValue))
                    {
                        values = yValues.Select(v => DataUtils.IsValid(v) ? v - _errorBar.CustomMinusErrorValue : double.NaN).ToArray();
                    }
                }
            }
            // Any ErrorAmount not handled above also gives null.
            return values;
        }

        /// <summary>
        /// Draws error bars by the error values, error bar direction and error cap settings.
        /// </summary>
        /// <param name="x">The x value of the data point.</param>
        /// <param name="y">The y value of the data point.</param>
        public void DrawErrorBar(IRenderEngine engine, int i, double x, double y)
        {
            // Rotation is read once so that the start point and both ends agree on which axis
            // carries the values.
            bool isRotated = _errorBar.Chart.IsRotated();
            var startPoint = GetStartPoint(isRotated, x, y);
            // Both halves share one start point. A direction other than these three draws nothing.
            if (_errorBar.Direction == ErrorBarDirection.Both)
            {
                DrawErrorBar(engine, ErrorValueType.Plus, startPoint, isRotated, i, x, y);
                DrawErrorBar(engine, ErrorValueType.Minus, startPoint, isRotated, i, x, y);
            }
            else if (_errorBar.Direction == ErrorBarDirection.Plus)
                DrawErrorBar(engine, ErrorValueType.Plus, startPoint, isRotated, i, x, y);
            else if(_errorBar.Direction == ErrorBarDirection.Minus)
                DrawErrorBar(engine, ErrorValueType.Minus, startPoint, isRotated, i, x, y);
        }

        private void DrawErrorBar(IRenderEngine engine, ErrorValueType valueType, _Point startPoint, bool isRotated, int i, double x, double y)
        {
            // Calculate the end point.
            var endPointNullable = GetErrorValuePoint(valueType, isRotated, i, x, y);
            if (endPointNullable != null)
            {
                // The stroke is set again before each half. Without an ErrorBar style, nothing is
                // set and the line uses the engine's current stroke.
                var style = (_errorBar as IStyleProvider).GetStyle("ErrorBar");
                if (style != null)
                {
                    engine.SetStroke(style.Stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                }
                var endPoint = endPointNullable.Value;
                engine.DrawLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);

                // Draw the cap.
                if (_errorBar.EndStyle == ErrorBarEndStyle.Cap)
                {
                    // The cap runs across the bar, 4 units to each side of the end: horizontal on
                    // an unrotated chart and vertical on a rotated one.
                    double errorCapWidth = CAP_WIDTH / 2;
                    if (!isRotated)
                        engine.DrawLine(endPoint.X - errorCapWidth, endPoint.Y, endPoint.X + errorCapWidth, endPoint.Y);
                    else
                        engine.DrawLine(endPoint.X, endPoint.Y - errorCapWidth, endPoint.X, endPoint.Y + errorCapWidth);
                }
            }
        }

        public void ClearCache()
        {
            // Call this when the values or error settings change; otherwise GetErrorValue keeps
            // returning the arrays computed first.
            _plusValues = null;
            _minusValues = null;
        }
    }
}
