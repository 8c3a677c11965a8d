using System;
using System.Globalization;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// Keep track of sum, count, and other tallies as strings are added.
	/// Strings are parsed into numbers whenever possible.
	/// </summary>
	internal class Tally
	{
		double _sum, _sum2, _cntNumbers, _cntStrings, _cntDates;
		double _max, _min;
		string _minString, _maxString;
		DateTime _minDate, _maxDate;

		/// <summary>
		/// Gets a custom tally.
		/// </summary>
		internal string Custom 
		{
			get{ return _custom;}
			set { _custom = value; }
		}
		string _custom = string.Empty;

		/// <summary>
		/// Adds one item to the tally.
		/// </summary>
		/// <param name="text">A string that is parsed into a number.</param>
		public void Add(string text)
		{
			// ignore null or empty strings
			if ((text != null) && (text.Length > 0))
			{
				// parse date
				if (_cntDates == _cntStrings)
				{
					// Dates are parsed only while every earlier string was a date. One failure
					// zeroes _cntDates, the counts can never match again, and date aggregates are
					// dropped for good.
					try
					{
						DateTime dt = DateTime.Parse(text);
						// _cntStrings is incremented after this block, so 0 means this is the
						// first date and it seeds both extremes.
						if (_cntStrings == 0 || dt < _minDate)
						{
							_minDate = dt;
						}
						if (_cntStrings == 0 || dt > _maxDate)
						{
							_maxDate = dt;
						}
						_cntDates++;
					}
					catch
					{
						_cntDates = 0;
					}
				}

				// update strings
				_cntStrings++;
				// Uses culture-sensitive comparison.
				if (_minString == null || String.Compare(text, _minString) < 0)
				{
					_minString = text;
				}
				if (_maxString == null || String.Compare(text, _maxString) > 0)
				{
					_maxString = text;
				}

				// parse value
				// if fails to parse, keep as string
				double parsedValue = ParseValue(text);

				// only add to sums if text is numeric
				if (!double.IsNaN(parsedValue))
				{
					// The first number seeds min and max so the initial 0 cannot win.
					if (_cntNumbers == 0)
					{
						_max = _min = parsedValue;
					}
					_cntNumbers++;
					
					_sum += parsedValue;
					_sum2 += parsedValue * parsedValue;
				
					if (parsedValue < _min)
						_min = parsedValue;
					if (parsedValue > _max)
						_max = parsedValue;
				}
			}
		}

		/// <summary>
		/// Converts a string into a number.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <returns>The numeric value of the string (percentage strings return values between 0 and 1).</returns>
		public static double ParseValue(string s)
		{
			// A trailing "%" divides the value by 100, e.g. "50%" gives 0.5. Parsing uses the
			// current culture with NumberStyles.Any.
			bool isPercent = s.EndsWith("%");
			if (isPercent)
				s = s.Substring(0, s.Length - 1);

			// parse into double
			double value;
			if (!double.TryParse(s, NumberStyles.Any, null, out value))
				return double.NaN;

			// divide by 100 for percentages
			if (isPercent)
				value /= 100;

			// done
			return value;
		}

		/// <summary>
		/// Gets the value of an aggregate function on the tallied values.
		/// </summary>
		/// <param name="function">The aggregate function whose value we want (Sum, Average, Count, Min, Max).</param>
		/// <returns>The value of the aggregate function.</returns>
		public double GetValue(AggregateEnum function)
		{
			switch (function)
			{
				case AggregateEnum.Sum:
					return _sum;
				case AggregateEnum.Count:
					// Counts every non-empty string, numeric or not.
					return _cntStrings;
				case AggregateEnum.Average:
					// Only numeric entries are averaged. With no numbers, Average, Max and Min
					// return 0.
					return (_cntNumbers > 0) ? _sum / _cntNumbers : 0.0;
				case AggregateEnum.Max:
					return _max;
				case AggregateEnum.Min:
					return _min;
                case AggregateEnum.VarPop:
                    return GetVarPopValue();
                case AggregateEnum.StdPop:
                    return GetStdPopValue();
                case AggregateEnum.Var:
                    return GetVarValue();
                case AggregateEnum.Std:
                    return GetStdValue();
                default:
					return 0.0;
			}
		}

        private double GetStdPopValue()
        {
            if (_cntNumbers <= 1)
                return 0;
            return Math.Sqrt(GetValue(AggregateEnum.VarPop));
        }

        private double GetVarPopValue()
        {
            if (_cntNumbers <= 1)
                return 0;
            // Population variance is the mean of squares minus the squared mean. For 2 and 4: 10 -
            // 3*3 = 1.
            double mean = _sum / _cntNumbers;
            double meanSQRT = _sum2 / _cntNumbers;
            double result = Math.Max(0, meanSQRT - mean * mean);
            return result;
        }

        private double GetStdValue()
        {
            if (_cntNumbers <= 1)
                return 0;
            return Math.Sqrt(GetValue(AggregateEnum.Var));
        }

        private double GetVarValue()
        {
            if (_cntNumbers <= 1)
                return 0;
            // Sample variance is the population variance times n/(n-1). For 2 and 4: 1*2/1 = 2.
            return GetValue(AggregateEnum.VarPop) * _cntNumbers / (_cntNumbers - 1);
        }

        /// <summary>
        /// Gets the value of an aggregate function on the tallied values, formatted as a string.
        /// </summary>
        /// <param name="function">The aggregate function whose value we want (Sum, Average, Count, Min, Max).</param>
        /// <returns>The value of the aggregate function.</returns>
        public string GetValueString(AggregateEnum function)
		{
			// numeric aggregates
			if (_cntNumbers > 0)
			{
				// If any number was parsed, every aggregate is formatted numerically, e.g. 1234.5
				// becomes "1,234.50" under a comma-grouping culture. Count stays a plain integer
				// and still includes non-numeric strings.
				string format = "{0:#,##0.00}";
				if (function == AggregateEnum.Count)
					format = "{0}";
				return String.Format(format, GetValue(function));
			}

			// date aggregates
			if (_cntDates > 0)
			{
				const string dtFormat = "{0:d}";
				switch (function)
				{
					case AggregateEnum.Max:
						return string.Format(dtFormat, _maxDate);
					case AggregateEnum.Min:
						return string.Format(dtFormat, _minDate);
					case AggregateEnum.Count:
						// Other functions fall through. The string section lacks them too, so they
						// return an empty string.
						return _cntDates.ToString();
				}
			}

			// string aggregates
			if (_cntStrings > 0)
			{
				switch (function)
				{
					case AggregateEnum.Max:
						return _maxString;
					case AggregateEnum.Min:
						return _minString;
					case AggregateEnum.Count:
						return _cntStrings.ToString();
				}
			}

			// nothing worked
			return String.Empty;

        }
    }
}
