using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Converter for the Caption TextBlock to determine whether the CheckAll TextBlock control should be display or not.
	/// </summary>
	public class CaptionEnableConverter : IValueConverter
	{
		/// <exclude/>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Value must be a SelectionMode or the cast throws; Multiple and Extended give true,
			// Single gives false.
			var mode = (SelectionMode)value;
			return (mode != SelectionMode.Single);
		}
		/// <exclude/>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
