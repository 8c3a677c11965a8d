/*
 * Accumulates running aggregates for one group of cells: each Tally call folds one value into the
 * totals for the given aggregate kind, and Value computes the result from those totals. Null and
 * DBNull are skipped for every kind, including Count. Sum, Count, Average and the variance kinds
 * share _sum and _cnt, so tallying several kinds into one instance mixes their totals.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true)]
	internal struct GridTally
	{
		private Decimal _sum;
		private Decimal _cnt;
		private Decimal? _max;
		private Decimal? _min;
		/// <summary>
		/// Sum of squares kept as a double; only the variance kinds add to it.
		/// </summary>
		private double _sum2;
		private HashSet<string> _values;

		private bool TryConvertToDecimal(object value, out Decimal decimalValue)
		{
			double doubleValue = 0;
			return TryConvertToDecimal(value, out doubleValue, out decimalValue);
		}
		/// <summary>
		/// Values that CoerceDouble turns into NaN or infinity are rejected, so numeric aggregates
		/// skip them; the double is also handed back for the sum of squares.
		/// </summary>
		private bool TryConvertToDecimal(object value, out double doubleValue, out Decimal decimalValue)
		{
			doubleValue = Types.CoerceDouble(value);
			decimalValue = 0;
			if (Double.IsNaN(doubleValue) || Double.IsInfinity(doubleValue))
				return false;

			decimalValue = (decimal)doubleValue;
			return true;
		}

		public void Tally(AggregateEnum function, object data)
		{
			if (data == null || data == DBNull.Value)
				return;
			switch (function)
			{
				case AggregateEnum.Sum:
					Decimal vSum;
					if (!TryConvertToDecimal(data, out vSum))
						return;
					_sum += vSum;
					break;
				case AggregateEnum.Count:
					_cnt++;
					break;
				case AggregateEnum.CountDistinct:
					if (_values == null)
						_values = new HashSet<string>();
					// Distinct values are compared by their text, so 5 and "5" count once.
					var v = data.ToString();
					if (!_values.Contains(v))
						_values.Add(v);
					break;
				case AggregateEnum.Average:
					Decimal vAvg;
					if (!TryConvertToDecimal(data, out vAvg))
						return;
					_sum += vAvg;
					_cnt++;
					break;
				case AggregateEnum.Max:
					Decimal vMax;
					if (!TryConvertToDecimal(data, out vMax))
						return;
					if (_max == null || _max.HasValue && vMax > _max.GetValueOrDefault())
						_max = vMax;
					break;
				case AggregateEnum.Min:
					Decimal vMin;
					if (!TryConvertToDecimal(data, out vMin))
						return;
					if (_min == null || _min.HasValue && vMin < _min.GetValueOrDefault())
						_min = vMin;
					break;
				case AggregateEnum.Std:
				case AggregateEnum.Var:
				case AggregateEnum.StdPop:
				case AggregateEnum.VarPop:
					double d;
					if (!TryConvertToDecimal(data, out d, out vMax))
						return;
					_sum += vMax;
					_sum2 += d * d;
					_cnt++;
					break;
				case AggregateEnum.Percent:
					break;
			}
		}
		/// <summary>
		/// Population variance as mean of squares minus squared mean, clamped at 0 against
		/// rounding; for 1, 2, 3 it gives 14/3 − 4 ≈ 0.667.
		/// </summary>
		private double VarPopDouble()
		{
			double avg = (double)(_sum / _cnt);
			return Math.Max(0, _sum2 / (double)_cnt - avg * avg);
		}
		public Decimal Value(AggregateEnum function)
		{
			switch (function)
			{
				case AggregateEnum.Sum:
					return _sum;
				case AggregateEnum.Count:
					return _cnt;
				case AggregateEnum.CountDistinct:
					// Empty tallies report 0 rather than failing.
					return _values == null ? 0 : _values.Count;
				case AggregateEnum.Average:
					return _cnt == 0 ? 0 : _sum / _cnt;
				case AggregateEnum.Max:
					return _max == null ? 0 : _max.Value;
				case AggregateEnum.Min:
					return _min == null ? 0 : _min.Value;
				case AggregateEnum.VarPop:
					if (_cnt <= 1) return 0;
					return (decimal)VarPopDouble();
				case AggregateEnum.StdPop:
					if (_cnt <= 1) return 0;
					return (decimal)Math.Sqrt(VarPopDouble());
				case AggregateEnum.Var:
					if (_cnt <= 1) return 0;
					// Sample variance rescales by n/(n−1): 0.667 × 3/2 = 1 for the example above.
					return Value(AggregateEnum.VarPop) * _cnt / (_cnt - 1);
				case AggregateEnum.Std:
					if (_cnt <= 1) return 0;
					return (decimal)Math.Sqrt(VarPopDouble() * (double)_cnt / (double)(_cnt - 1));
				default:
					return 0;
			}
		}
	}
}
