using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert DateTime instances to and from TimeOfDay string representation.
	/// Useful for tasks TimeOfDay properties editing.
	/// </summary>
	internal class TimePortionConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Returns true if can convert from string.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="type">Type.</param>
		/// <returns></returns>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type type)
		{
			// Only strings are parsed here; other source types go to the base converter.
			if (type.Equals(typeof(string)))	return true;
			return base.CanConvertFrom(context, type);
		}

		/// <summary>
		/// Convert string to DateTime.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="culture">Culture.</param>
		/// <param name="value">Value.</param>
		/// <returns></returns>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string sValue = value as string;

			if (sValue != null)   //safely cast to string
			{
				DateTime dt;
				// The whitespace flags are listed one by one so that leading, trailing and inner
				// spaces are all accepted. NoCurrentDateDefault puts a time-only string such as
				// "9:30" on DateTime.MinValue's date rather than today. Unparsable text throws
				// FormatException. An empty string gives a zero-tick DateTime instead of an error.
				if (sValue.Length > 0) //return the value from the string
					// DateTimeStyles.AllowWhiteSpaces works not allow whitespace at the begin of the string, 
					// so try AllowLeadingWhite | AllowTrailingWhite | AllowInnerWhite manually
					// and also TimeOfDay" value converts to empty string. 
					// ok, I must admit that this fix does not make sense to me... When is "ok" DateTime with 
					// DayTime set to "empty string" supposed to occur..?

					dt = DateTime.Parse(sValue, culture, DateTimeStyles.NoCurrentDateDefault |
					  DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite);
				else
					dt = new DateTime(0); //empty string so return default DateTime value
				return dt;
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Convert DateTime to string.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="culture">Culture.</param>
		/// <param name="value">Value.</param>
		/// <param name="destinationType">Destination type.</param>
		/// <returns></returns>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType == typeof(string) && value is DateTime)
			{
				// Only the time is written, using the culture's short time pattern, so the date
				// part is lost on a round trip.
				return ((DateTime)value).ToString("t", culture);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
