/*
 * Computes one aggregate for a grid column over a set of rows, as used for group row totals.
 * GetValue reads each row's cell value for the column and turns it into a decimal where it can
 * through TryConvertToDecimal. It keeps running sums, extremes and counts in locals, then returns
 * the result that the column's Aggregate names. Values that cannot be converted are skipped by
 * every numeric aggregate but still counted by Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.WinUI.Core;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Gathers aggregate statistics about a bunch of values.
    /// </summary>
    internal static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            GridAggregate agg = c.Aggregate;

            decimal _sum = 0;
            decimal _sum2 = 0;
            decimal _max = 0;
            decimal _min = 0;
            decimal _count = 0;
            // Counts every row visited, numeric or not, while _count counts only converted values.
            decimal _rows = 0;

            bool calcStd = false;
            if (agg == GridAggregate.VarPop || agg == GridAggregate.StdPop ||
                agg == GridAggregate.Var || agg == GridAggregate.Std)
            {
                calcStd = true;
            }

            foreach (var r in rows)
            {
                var v = r.GetCellValue(GridCellType.Cell, c);
                // Empty strings and DateTime values are treated as missing, and booleans count as
                // 1 or 0, so a true/false column sums to its number of true values.
                if (Equals(v, string.Empty)) v = null;
                if (v is bool) v = ((bool)v) ? 1 : 0;
                if (v is DateTime) v = null;

                // special repertory of non-number free of Convert exceptions
                if (v != null && TryConvertToDecimal(ref v))
                {
                    var val = (decimal)v;

                    // if it's the first value, initialize max and min values
                    if (_count == 0)
                    {
                        // Seeds min and max from the first numeric value so they are not pinned to
                        // the initial 0; with no numeric values both stay 0.
                        _min = _max = val;
                    }

                    // accumulate sum, count max and min
                    if (val < _min) _min = val;
                    if (val > _max) _max = val;
                    _sum += val;
                    _count++;

                    // accumulate sum2
                    if (calcStd)
                    {
                        _sum2 += val * val;
                    }
                }

                // accumulate row count for the Count aggregate
                _rows++;
            }

            // default result if no match (cannot return NaN with 'decimal' data type)
            decimal avg = _count == 0 ? 0 : _sum / _count;

            // calculate aggregate
            switch (agg)
            {
                case GridAggregate.Average:
                    return avg;
                case GridAggregate.Count:
                    return _rows;
                case GridAggregate.Maximum:
                    return _max;
                case GridAggregate.Minimum:
                    return _min;
                case GridAggregate.Range:
                    return _max - _min;
                case GridAggregate.Sum:
                    return _sum;
                case GridAggregate.VarPop:
                    // Population variance as the mean of squares minus the squared mean: for 2, 4,
                    // 6 that is 56 / 3 - 16, about 2.67.
                    return _count <= 1 ? 0 : (_sum2 / _count) - (avg * avg);
                case GridAggregate.StdPop:
                    return _count <= 1 ? 0 : (decimal)Math.Sqrt((double)((_sum2 / _count) - (avg * avg)));
                case GridAggregate.Var:
                    // Scales by count / (count - 1) for the sample variance, about 4 for the same
                    // values; one value or none gives 0.
                    return _count <= 1 ? 0 : ((_sum2 / _count) - (avg * avg)) * (_count) / (_count - 1);
                case GridAggregate.Std:
                    return _count <= 1 ? 0 : (decimal)Math.Sqrt((double)(((_sum2 / _count) - (avg * avg)) * (_count) / (_count - 1)));
                default:
                    return 0;
            }
        }

        private static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal) return true;

            var type = val.GetType();
            if (type.IsNumeric())
            {
                val = Convert.ToDecimal(val);
                return true;
            }

            decimal res;
            // decimal.TryParse here follows the current culture, so the decimal separator accepted
            // in strings depends on it.
            if (type == typeof(string) && decimal.TryParse((string)val, out res))
            {
                val = res;
                return true;
            }

            return false;
        }
    }
}
