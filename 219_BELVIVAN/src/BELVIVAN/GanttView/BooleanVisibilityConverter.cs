using System;
using System.Windows;
using System.Windows.Data;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert boolean values to Visibility.
	/// </summary>
	internal class BooleanVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Convert boolean values to Visibility.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// False maps to Collapsed rather than Hidden, so the element takes no layout space. A
			// null or non-bool value throws on the cast.
			return (bool)value ? Visibility.Visible : Visibility.Collapsed;
		}
		/// <summary>
		/// Convert Visibility to boolean value.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Hidden and Collapsed both convert back to false.
			return ((Visibility)value).Equals(Visibility.Visible);
		}
	}

}
