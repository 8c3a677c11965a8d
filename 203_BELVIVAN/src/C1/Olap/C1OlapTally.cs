/*
 * Accumulates running statistics for one set of values, from which the pivot aggregates are read.
 * Callers feed raw values through AddValue, which converts each to a double and updates the sum,
 * the sum of squared weighted values, the min, max, first and last values, and two counts.
 * AddTally folds one tally into another so that partial results can be combined, and GetAggregate
 * derives every subtotal from these fields on demand, so no per-value list is kept.
 */
using System;
using System.Windows;

namespace C1.Olap
{
    /// <summary>
    /// Stores intermediate data while performing calculations involved in pivot tables.
    /// </summary>
    internal class C1OlapTally
    {
        //------------------------------------------------------------------------
        #region ** fields
        double _sum;
        double _sum2;
        double _max, _min;
        double _first, _last;
        /// <summary>
        /// Sum of the weights of values that converted to a number; averages and variances divide
        /// by this.
        /// </summary>
        double _cnt;    // weighted count
        /// <summary>
        /// Number of non-null values added, counted even when a value cannot be converted to a
        /// number; this is what Count reports.
        /// </summary>
        double _cntAll; // total count
        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        public C1OlapTally() 
        {
        }

        /// <summary>
        /// This overload adds a single value with a weight of 1; this is
        /// the unweighted entry point.
        /// </summary>
        internal void AddValue(object value)
        {
            AddValue(value, 1.0);
        }
        /// <summary>
        /// A weight that cannot be converted falls back to 1.0, so only the value itself can cause
        /// an entry to be skipped.
        /// </summary>
        internal void AddValue(object value, object weight)
        {
            if (value == null || value == System.DBNull.Value)
            {
                return;
            }

            // update total count
            _cntAll++;

            // get doubles to work with
            var d = CoerceDouble(value);
            // Non-numeric input stops here after being counted: adding "abc" leaves _cntAll at 1
            // and _cnt at 0, so Count is 1 while Sum is 0.
            if (double.IsNaN(d))
            {
                return;
            }
            var w = CoerceDouble(weight);
            if (double.IsNaN(w))
            {
                w = 1.0;
            }

            // adjust min and max
            if (_cnt == 0)
            {
                // The first counted value seeds min and max, so they never compare against the
                // default zero.
                _max = _min = d;
                _first = d;
            }
            if (d < _min) _min = d;
            if (d > _max) _max = d;
            _last = d; 

            // update sum, sum2, and count
            double wd = w * d;
            // Sum and sum of squares use the weighted value, so with weight 1 adding 2 and 4 gives
            // a sum of 6 and a sum of squares of 20.
            _sum += wd;
            _sum2 += wd * wd;
            _cnt += w;
        }
        internal void AddTally(C1OlapTally value)
        {
            if (_cnt == 0)
            {
                _first = value._first;
                _max = value._max;
                _min = value._min;
            }
            // Min and max only combine when both tallies hold counted values.
            else if (value._cnt > 0)
            {
                _max = Math.Max(_max, value._max);
                _min = Math.Min(_min, value._min);
            }
            // The incoming tally's last value wins, so tallies must be merged in the same order as
            // their values were added.
            _last = value._last;
            _sum += value._sum;
            _sum2 += value._sum2;
            _cnt += value._cnt;
            _cntAll += value._cntAll;
        }
        public double GetAggregate(Subtotal aggregate)
        {
            switch (aggregate)
            {
                case Subtotal.First:
                    return _first;
                case Subtotal.Last:
                    return _last;
                case Subtotal.Sum:
                    return _sum;
                case Subtotal.Count:
                    return _cntAll;
                case Subtotal.Average:
                    return _cnt > 0 ? _sum / _cnt : 0;
                case Subtotal.Max:
                    return _max;
                case Subtotal.Min:
                    return _min;
                // Population variance is the mean of the squares minus the squared mean; for 2 and
                // 4 this is 20/2 - 3*3 = 1.
                case Subtotal.VarP:
                    if (_cnt > 1)
                    {
                        var avg = _sum / _cnt;
                        return _sum2 / _cnt - avg * avg; 
                    }
                    return 0;
                case Subtotal.Var:
                    // Sample variance rescales by n/(n-1), which gives 2 for the same two values,
                    // and needs more than one counted value.
                    return _cnt > 1 ? GetAggregate(Subtotal.VarP) * _cnt / (_cnt - 1) : 0;
                case Subtotal.Std:
                    return Math.Sqrt(GetAggregate(Subtotal.Var));
                case Subtotal.StdP:
                    return Math.Sqrt(GetAggregate(Subtotal.VarP));
                default:
                    throw new ArgumentException("Bad function parameter on Tally.GetValue()");
            }
        }
        #endregion

        #region ** implementation
        internal static double CoerceDouble(object value)
        {
            if (value == null || value == System.DBNull.Value)
            {
                return double.NaN;
            }
            if (value is double) return (double)value;
            if (value is int) return (int)value;
            if (value is uint) return (uint)value;
            if (value is short) return (short)value;
            if (value is ushort) return (ushort)value;
            if (value is long) return (long)value;
            if (value is ulong) return (ulong)value;
            if (value is decimal) return (double)(decimal)value;
            if (value is byte) return (byte)value;
            if (value is sbyte) return (sbyte)value;
            // Dates become tick counts, so the min, max, first and last of a date column come back
            // as ticks.
            if (value is DateTime) return ((DateTime)value).Ticks;
            if (value is string) return double.NaN;
            double d;
            // Other types are parsed from their text with the current culture, and anything that
            // does not parse is rejected as NaN.
            return double.TryParse(value.ToString(), out d) ? d : double.NaN;
        }
        #endregion
    }
}
