/*
 * Static helpers that turn bound chart data into numbers. They cover finiteness checks, OLE
 * Automation date conversion, reading a named property from an expando, custom-descriptor or
 * ordinary object, coercing such a value to double, splitting binding lists and summing absolute
 * values. GetDataRect uses the same finiteness test to build a series' data bounds.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using _Point = System.Windows.Point;
using _Rect = System.Windows.Rect;

namespace C1.Chart
{
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	internal partial class DataUtils
	{
		/// <summary>
		/// True only for finite values; NaN and both infinities are rejected, which is how the
		/// bounds and sum helpers skip missing points.
		/// </summary>
		public static bool IsValid(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}

		public static bool IsValid(double value1, double value2)
		{
			return !double.IsNaN(value1) && !double.IsInfinity(value1) && !double.IsNaN(value2) && !double.IsInfinity(value2);
		}

		public static double ToOADate(DateTime date)
		{
			return date.ToOADate();
		}

		public static DateTime FromOADate(double val)
		{
			return DateTime.FromOADate(val);
		}

		/// <summary>
		/// Index 0 values give the vertical extent and index 1 values the horizontal extent. For
		/// candlestick and high-low-open-close, index 2 can lower the minimum, but only when its
		/// length matches index 0. Example: index 0 = {3, 5, 1} with index 1 null gives Rect(0, 1,
		/// 2, 4). Returns Rect.Empty when index 0 is null or has no finite value.
		/// </summary>
		public static _Rect GetDataRect(ISeries ser)
		{
			// get values, low/high values
			var vx = ser.GetValues(0);
			double[] vy = null;
			var hl = false;
			var ct = ser.ChartType ?? ser.Chart.ChartType;
			if (ct == ChartType.Candlestick || ct == ChartType.HighLowOpenClose)
			{
				vy = ser.GetValues(2);
				hl = vx != null && vy != null && vx.Length == vy.Length;
			}

			// get binding maxmin values to be used as a default in case no x values are bound (specifically for parametric function plots)
			var vm = ser.GetValues(1);
			// walk through the points to calc the bounding rectangle for all points
			if (vx != null)
			{
				var xmin = double.NaN;
				var ymin = double.NaN;
				var xmax = double.NaN;
				var ymax = double.NaN;
				var n = vx.Length;
				for (var i = 0; i < n; i++)
				{
					var x = vx[i];

					if (IsValid(x))
					{
						// NaN in ymin means nothing is seen yet, so the first finite value seeds
						// both ends.
						if (double.IsNaN(ymin))
						{
							ymin = ymax = x;
							if (hl && vy[i] < ymin)
								ymin = vy[i];
						}
						else if (hl)
						{
							if (x > ymax)
								ymax = x;
							var z = vy[i];

							if (z < ymin)
								ymin = z;
						}
						else if (x < ymin)
							ymin = x;
						else if (x > ymax)
							ymax = x;
					}
					
					// get binding maxmin value at index i to be considered for min max values in case of parametric function
					if (vm != null && i < vm.Length)
					{
						var binding = vm[i];
						if (IsValid(binding))
						{
							if (double.IsNaN(xmin))
							{
								xmin = xmax = binding;
							}
							else if (binding < xmin)
								xmin = binding;
							else if (binding > xmax)
								xmax = binding;
						}
					}
				}

				// With no finite index-1 value, point indices are used, so n points span 0..n-1.
				if (double.IsNaN(xmin))
				{
					xmin = 0;
					xmax = n - 1;
				}

				if (!double.IsNaN(ymin))
				{
					return new _Rect(xmin, ymin, xmax - xmin, ymax - ymin);
				}
			}
			return _Rect.Empty;
		}

		/// <summary>
		/// obj must not be null, because the last branch calls GetType on it. A missing key or
		/// property gives null, and so does an exception during descriptor lookup, since it is
		/// swallowed.
		/// </summary>
		public static object GetValue(object obj, string propertyName)
		{
			object value = null;

			if (obj is ExpandoObject)
			{
				var dict = obj as IDictionary<string, object>;
				if (dict != null && dict.ContainsKey(propertyName))
				{
					value = dict[propertyName];
				}
			}
			else
			{
				// support custom object data as well

				var td = obj as ICustomTypeDescriptor;
				if (td != null)
				{
					// NB: sometimes raises exceptions while numeric chart 
					// tries to retrieve values from date-time properties,
					// so add an exception handler here:
					try
					{
						var pd = td.GetProperties()[propertyName];
						if (pd != null)
						{
							value = pd.GetValue(obj);
						}
					}
					catch { }
				}
				else
				{
					var pi = obj.GetType().GetProperty(propertyName);
					if (pi != null)
					{
						value = pi.GetValue(obj, null);
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Null, DBNull, unparsable strings and values Convert rejects all give NaN, and a DateTime
		/// becomes its OLE Automation date. A boxed double also reaches the final Convert branch,
		/// which yields the same number.
		/// </summary>
		public static double ToDouble(object obj)
		{
			var d = double.NaN;
			if (obj is double)
			{
				d = (double)obj;
			}
			if (obj is DateTime)
			{
				d = ToOADate((DateTime)obj);
			}
			else if (obj is string)
			{
				double dd;
				if (double.TryParse((string)obj, out dd))
				{
					d = dd;
				}
			}
			else if (obj == null)
				d = double.NaN;
			else if (Convert.IsDBNull(obj))
				d = double.NaN;
			else
			{
				try
				{
					d = Convert.ToDouble(obj);
				}
				catch
				{
					d = double.NaN;
				}
			}
			return d;
		}

		/// <summary>
		/// "x, y" gives ["x", "y"]. Null or empty input returns null, and empty entries between
		/// commas stay as empty strings.
		/// </summary>
		public static string[] SplitBindings(string bnds)
		{
			if (string.IsNullOrEmpty(bnds))
				return null;
			var bindings = bnds.Split(',');
			for (int i = 0; i < bindings.Length; i++)
				bindings[i] = bindings[i].Trim();
			return bindings;
		}

		/// <summary>
		/// Non-finite entries are skipped, so {-2, NaN, 3} sums to 5; null gives 0.
		/// </summary>
		public static double GetAbsSum(double[] vals)
		{
			var sum = 0d;
			if (vals != null)
			{
				for (int i = 0; i < vals.Length; i++)
				{
					if (IsValid(vals[i]))
					{
						sum += Math.Abs(vals[i]);
					}
				}
			}
			return sum;
		}
	}
}
