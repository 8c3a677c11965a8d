/*
 * Holds the price arrays and range settings shared by range-based calculators, and gives a
 * subclass two helpers to call before it builds its items. GetSize works out the reversal or box
 * size, and GetValues picks or derives the price series to track.
 */
namespace C1.Chart.Finance
{
    internal class BaseRangeCalculator
    {
        protected double[] _xs, _highs, _lows, _opens, _closes;
        protected DataFields _field;
        protected RangeMode _unit;
        protected double _size;

        public BaseRangeCalculator(double[] highs, double[] lows, double[] opens, double[] closes,
            double[] xs, double size, RangeMode unit, DataFields field)
        {
            _highs = highs;
            _lows = lows;
            _opens = opens;
            _closes = closes;
            _xs = xs;
            _size = size;
            _unit = unit;
            _field = field;
        }

        /// <summary>
        /// Returns the raw _size unless the unit is ATR and highs, lows and closes are all present.
        /// In that case _size is truncated to an int and used as the period for
        /// MathUtils.AvgTrueRng, and the last entry of the result becomes the size, or 0 if the
        /// result is empty. For Percentage the raw fraction comes back here, and the caller scales
        /// it per value.
        /// </summary>
        protected double GetSize()
        {
            if (_highs == null || _lows == null || _closes == null)
            {
                return _size;
            }
            double[] atrs = _unit == RangeMode.ATR
                ? MathUtils.AvgTrueRng(_highs, _lows, _closes, (int)_size)
                : null;
            if (atrs != null && atrs.Length == 0)
            {
                return 0;
            }
            if (_unit != RangeMode.ATR)
            {
                return _size;
            }
            return atrs[atrs.Length - 1];
        }

        /// <summary>
        /// Maps _field to one array. High, Low and Open return the stored arrays as they are, and
        /// HL2, HLC3 and HLOC4 build new arrays of per-point averages. Every other field, including
        /// Close and HighLow, falls back to _closes.
        /// </summary>
        protected double[] GetValues()
        {
            double[] values = null;
            // The derived series are bounded by MinLen over all four arrays, so _opens takes part
            // in that bound even for HL2 and HLC3, which never read opens.
            int mincnt = MathUtils.MinLen(_highs, _lows, _opens, _closes);
            switch (_field)
            {
                case DataFields.High:
                    values = _highs;
                    break;
                case DataFields.Low:
                    values = _lows;
                    break;
                case DataFields.Open:
                    values = _opens;
                    break;
                case DataFields.HL2:
                    var lstHL = new System.Collections.Generic.List<double>();
                    for (int i = 0; i < mincnt; i++)
                    {
                        lstHL.Add(MathUtils.Average(_highs[i], _lows[i]));
                    }
                    values = lstHL.ToArray();
                    break;
                case DataFields.HLC3:
                    var lstHLC = new System.Collections.Generic.List<double>();
                    for (int i = 0; i < mincnt; i++)
                    {
                        lstHLC.Add(MathUtils.Average(_highs[i], _lows[i], _closes[i]));
                    }
                    values = lstHLC.ToArray();
                    break;
                case DataFields.HLOC4:
                    var lstOHLC = new System.Collections.Generic.List<double>();
                    for (int i = 0; i < mincnt; i++)
                    {
                        lstOHLC.Add(MathUtils.Average(_highs[i], _lows[i], _opens[i], _closes[i]));
                    }
                    values = lstOHLC.ToArray();
                    break;
                default:
                    values = _closes;
                    break;
            }

            return values;
        }
    }
}
