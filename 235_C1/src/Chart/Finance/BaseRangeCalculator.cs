/*
 * Turns high, low, open and close arrays into Kagi segments. BaseRangeCalculator stores the inputs
 * and provides two helpers: GetSize works out the reversal threshold from a fixed size or an
 * average true range, and GetValues picks or averages the price series to follow.
 * KagiCalculator.Calculate walks the bars once and keeps the latest segment in three parallel
 * lists. When price moves further in the segment's direction it extends that segment, and when
 * price reverses by at least the threshold it starts a new one. The result is a list of FinItem
 * segments whose Open and Close mark each vertical stroke.
 */
using System;
using System.Collections.Generic;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Holds the inputs shared by range-based calculators; the constructor stores the array
    /// references without copying or changing them.
    /// </summary>
    internal class BaseRangeCalculator
    {
        #region Constructor

        public BaseRangeCalculator(double[] highs, double[] lows, double[] opens, double[] closes, double[] xs, double size, RangeMode unit, DataFields field)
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

        protected double[] _xs;
        protected double[] _highs, _lows, _opens, _closes;
        protected DataFields _field;
        protected RangeMode _unit;
        /// <summary>
        /// _size depends on the mode: a price step in fixed mode, the ATR period in ATR mode, or a
        /// fraction of the price in Percentage mode, which Calculate applies per bar.
        /// </summary>
        protected double _size;

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Works out the reversal threshold. If high, low or close is missing, the stored size is
        /// returned as is. In ATR mode the size is truncated to an int and used as the period of an
        /// average true range, and the last value of that series is the threshold; an empty ATR
        /// series gives 0, so Calculate returns no segments. Every other mode returns the stored
        /// size, Percentage included.
        /// </summary>
        protected double GetSize()
        {
            if (_highs == null || _lows == null || _closes == null)
                return _size;

            double[] atr = _unit == RangeMode.ATR ? MathUtils.AvgTrueRng(_highs, _lows, _closes, (int)_size) : null;

            if (atr != null && atr.Length == 0)
                return 0;

            return _unit == RangeMode.ATR ? atr[atr.Length - 1] : _size;
        }

        protected double[] GetValues()
        {
            double[] vals = null;
            // len is the shortest of the four arrays, so the averaging loops stay within every one
            // of them.
            int len = MathUtils.MinLen(_highs, _lows, _opens, _closes);

            switch (_field)
            {
                case DataFields.High:
                    vals = _highs;
                    break;
                case DataFields.Low:
                    vals = _lows;
                    break;
                case DataFields.Open:
                    vals = _opens;
                    break;
                // HL2, HLC3 and HLOC4 build a new array holding the per-bar mean; for example,
                // high 12 and low 8 give 10 for HL2.
                case DataFields.HL2:
                    List<double> avgs = new List<double>();
                    for (int i = 0; i < len; i++)
                    {
                        avgs.Add(MathUtils.Average(_highs[i], _lows[i]));
                    }

                    vals = avgs.ToArray();
                    break;
                case DataFields.HLC3:
                    List<double> avg = new List<double>();
                    for (int i = 0; i < len; i++)
                    {
                        avg.Add(MathUtils.Average(_highs[i], _lows[i], _closes[i]));
                    }

                    vals = avg.ToArray();
                    break;
                case DataFields.HLOC4:
                    List<double> av = new List<double>();
                    for (int i = 0; i < len; i++)
                    {
                        av.Add(MathUtils.Average(_highs[i], _lows[i], _opens[i], _closes[i]));
                    }

                    vals = av.ToArray();
                    break;
                // Close and any field not listed here fall back to the close prices, HighLow
                // included; Calculate picks highs and lows itself for HighLow and does not read
                // this array then.
                default:
                case DataFields.Close:
                    vals = _closes;
                    break;
            }

            return vals;
        }

        #endregion Methods
    }

    /// <summary>
    /// Builds Kagi segments from the bars, using the field and mode passed to the base constructor.
    /// </summary>
    internal class KagiCalculator : BaseRangeCalculator
    {
        public KagiCalculator(double[] highs, double[] lows, double[] opens, double[] closes, double[] xs, double size, RangeMode unit, DataFields field) : base(highs, lows, opens, closes, xs, size, unit, field)
        {
        }

        /// <summary>
        /// Calculates the Kagi values for the given input data .
        /// </summary>
        /// <returns></returns>
        public List<FinItem> Calculate()
        {
            double size = GetSize();
            int len = MathUtils.MinLen(_lows, _highs, _closes, _opens);
            double[] @value = GetValues();
            bool isXsNull = _xs == null || _xs.Length <= 0;
            List<FinItem> rangeVals = new List<FinItem>();
            List<double> otherVals = new List<double>();
            // vals and otherVals mirror the Close and Open of each entry in rangeVals, so the
            // latest segment's ends can be read without going through the FinItem.
            List<double> vals = new List<double>();

            // With no bars or a zero threshold, an empty list is returned.
            if (len <= 0 || size == 0)
                return rangeVals;

            double val0 = 0;
            // Bar 0 is only the starting reference; the scan begins at bar 1, and bars that
            // neither extend nor reverse the current segment are skipped with continue.
            for (int i = 1; i < len; i++)
            {
                // A value of -1 means no segment exists yet.
                int rangeValsLen = rangeVals.Count - 1;
                double xVal = isXsNull ? i : _xs[i];
                bool isUpdate = false;
                double val1;
                // For HighLow the bar's extreme is chosen by direction. A rising last segment
                // tries the high first, then the low; a falling one tries the low first; each is
                // compared with the last close. Before the first segment, bar 0's high and low are
                // the reference, and a bar that stays inside the reference range is skipped.
                if (_field == DataFields.HighLow)
                {
                    if (rangeValsLen == -1)
                    {
                        if (_highs[i] > _highs[0])
                            val1 = _highs[i];
                        else if (_lows[i] < _lows[0])
                            val1 = _lows[i];
                        else
                            continue;
                    }
                    else if ((vals[rangeValsLen] - otherVals[rangeValsLen]) > 0)
                    {
                        if (_highs[i] > vals[rangeValsLen])
                            val1 = _highs[i];
                        else if (_lows[i] < vals[rangeValsLen])
                            val1 = _lows[i];
                        else
                            continue;
                    }
                    else
                    {
                        if (_lows[i] < vals[rangeValsLen])
                            val1 = _lows[i];
                        else if (_highs[i] > vals[rangeValsLen])
                            val1 = _highs[i];
                        else
                            continue;
                    }
                }
                else
                {
                    val1 = @value[i];
                }

                // In Percentage mode the threshold scales with the price: with _size 0.02 and a
                // value of 150, the bar needs a 3-point move.
                if (_unit == RangeMode.Percentage)
                {
                    size = val1 * _size;
                }

                // The first segment starts at bar 0, at its x or at 0, and needs a move of at
                // least the threshold away from bar 0's value, which is its high for HighLow.
                if (rangeValsLen == -1)
                {
                    xVal = isXsNull ? 0 : _xs[0];
                    if (_field == DataFields.HighLow)
                    {
                        val0 = _highs[0];
                    }
                    else
                    {
                        val0 = @value[0];
                    }

                    if (Math.Abs(val0 - val1) < size)
                        continue;
                }
                else
                {
                    // diff > 0 means the last segment rises. A value beyond its far end extends
                    // it, and a pullback of at least the threshold from that end starts a reverse
                    // segment opening there. Example with threshold 2 and closes 10, 11, 13, 12,
                    // 10.5, 10: bar 2 makes 10→13, bar 3 is skipped because it is only 1 back, bar
                    // 4 opens 13→10.5, and bar 5 extends that segment to 10.
                    double diff = vals[rangeValsLen] - otherVals[rangeValsLen];
                    double high = Math.Max(otherVals[rangeValsLen], vals[rangeValsLen]);
                    double low = Math.Min(otherVals[rangeValsLen], vals[rangeValsLen]);
                    if (diff > 0)
                    {
                        if (val1 > high)
                            isUpdate = true;
                        else if (high - val1 >= size)
                            val0 = high;
                        else
                            continue;
                    }
                    else
                    {
                        if (val1 < low)
                            isUpdate = true;
                        else if (val1 - low >= size)
                            val0 = low;
                        else
                            continue;
                    }
                }

                // Extending keeps the segment's x and open, replaces the close in both vals and
                // the FinItem, and recomputes High and Low from the new ends.
                if (isUpdate)
                {
                    vals[rangeValsLen] = val1;
                    rangeVals[rangeValsLen].Close = val1;
                    rangeVals[rangeValsLen].High = Math.Max(rangeVals[rangeValsLen].Open, rangeVals[rangeValsLen].Close);
                    rangeVals[rangeValsLen].Low = Math.Min(rangeVals[rangeValsLen].Open, rangeVals[rangeValsLen].Close);
                }
                else
                {
                    // A new segment takes the x of the bar that triggered it, except the first,
                    // which takes bar 0's x.
                    otherVals.Add(val0);
                    vals.Add(val1);
                    rangeVals.Add(new FinItem() { High = Math.Max(val0, val1), Low = Math.Min(val0, val1), Open = val0, Close = val1, X = xVal });
                }
            }

            return rangeVals;
        }
    }
}
