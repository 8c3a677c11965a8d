using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace BELVIVAN.Report.Chart
{
	/// <summary>
	/// Overriden for precheck of null and "(Auto)" values.
	/// </summary>
	internal class MinxMaxxDoubleConverter : DoubleConverter
	{
		/// <summary>
		/// Display text for an unset bound; it maps to NaN in both directions.
		/// </summary>
		private const String AutoString = "(Auto)";

		/// <summary>
		/// Overridden. Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value == null)
			{
				// A null value means no bound, so it becomes NaN instead of an error.
				return Double.NaN;
			}

			if (value is String)
			{
				String s = value as String;
				if (s == AutoString)
				{
					return Double.NaN;
				}

				try
				{
					// An empty string also means unset; text that cannot be parsed becomes NaN as
					// well instead of throwing, so bad input clears the bound.
					return string.IsNullOrEmpty(s) ?
						Double.NaN : base.ConvertFrom(context, culture, value);
				}
				catch
				{
					return Double.NaN;
				}
			}
			else
			{
				// Values that are not strings go to the standard double conversion unchanged, and
				// any error from it reaches the caller.
				return base.ConvertFrom(context, culture, value);
			}
		}

		/// <summary>
		/// Overridden. Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if ((value is Double) && (destinationType == typeof(String)))
			{
				// NaN is shown as "(Auto)" rather than "NaN", so the text fed back to ConvertFrom
				// turns into NaN again.
				if (Double.IsNaN((Double)value))
				{
					return AutoString;
				}	
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Overridden. Returns a Boolean indicating whether the converter contains a standard set of values.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// The standard values list offers "(Auto)" so a user can reset a bound without typing
			// it.
			return true;
		}

		/// <summary>
		/// Overridden. Returns a TypeConverter.StandardValuesCollection that contains a standard set of valid values.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			// NaN is the only standard value; through ConvertTo it appears as "(Auto)".
			return new TypeConverter.StandardValuesCollection(new double[] { Double.NaN });
		}
	}
}
