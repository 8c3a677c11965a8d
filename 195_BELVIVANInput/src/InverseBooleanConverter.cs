using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Converter changes true to false and false to true.
	/// Use as IsReadOnly converter of the ShowListButton.
	/// Where IsReadOnly = !IsEditable.
	/// If IsEditable = false, then the DropDownList button is hiding, 
	/// so IsReadOnly need to be true to display the DropDownList button.
	/// If IsEditable = true, then the IsReadOnly need to be false to eliminate the DropDownList button.
	/// </summary>
	public class InverseBooleanConverter : IValueConverter
	{
		/// <exclude/>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Value must be a bool; null or another type throws on the unboxing cast. Converting
			// back is not supported, so bind one-way.
			return (!(bool)value);
		}
		/// <exclude/>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
