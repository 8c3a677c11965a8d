using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using C1.GanttView;
using BELVIVAN.Localization;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert TimeInterval instances to displayable form.
	/// </summary>
	internal class TimeIntervalConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Converts the given value object to the specified type.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="culture">Culture.</param>
		/// <param name="value">Value.</param>
		/// <param name="destinationType">Destination type.</param>
		/// <returns></returns>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// A null target type is rejected before any conversion.
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType.Equals(typeof(string)) && value is TimeInterval)
			{
				TimeInterval ti = (TimeInterval)value;

				// Empty intervals show a localized placeholder. Otherwise From and To use the
				// culture's short time pattern, e.g. "9:00 AM - 5:00 PM" under en-US with the
				// default format.
				if (ti.Empty == true)
					return C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "EmptyTimeInterval", "(Empty)");
				else
					return string.Format(culture, 
            C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "TimeIntervalFormat", "{0:t} - {1:t}"),
            ti.From, ti.To);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
