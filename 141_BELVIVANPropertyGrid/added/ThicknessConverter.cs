// Written from its callers (the string editor binds a Thickness property through it as an IValueConverter, as it
// binds a CornerRadius one through CornerRadiusConverter, whose form it takes; the method box parses text with it
// as WPF's ThicknessConverter, which it extends); no part holds it.
using System;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the class that converts Thickness type to string type.
    /// </summary>
    public class ThicknessConverter : System.Windows.ThicknessConverter, IValueConverter
    {
        /// <summary>
        /// Convert Thickness value to string.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Thickness)
            {
                return ((Thickness)value).ToString();
            }
            return value;
        }

        /// <summary>
        /// Convert back the string to Thickness type: "1,2,3,4" is left, top, right, bottom and "5" all four.
        /// Text that cannot be parsed, and values that are not strings, are returned unchanged.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                try
                {
                    return (Thickness)ConvertFromString(value.ToString());
                }
                catch
                {
                }
            }
            return value;
        }
    }
}
