/*
 * Maps a bool to Visible or Collapsed for WPF bindings, inverting when any converter parameter is
 * given. A non-bool input always shows the element, and ConvertBack reverses the mapping.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.GanttView
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public static readonly BooleanToVisibilityConverter Default = new BooleanToVisibilityConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is bool))
            {
                return Visibility.Visible;
            }
            // Any non-null parameter inverts the result, whatever its value, so even a parameter
            // of "false" flips it.
            if (parameter != null)
            {
                value = !((bool)value);
            }
            if ((bool)value)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visible maps to true, or to false when inverted; Collapsed and Hidden both map
            // to the opposite.
            if (((Visibility)value) == Visibility.Visible)
                return (parameter == null);
            return (parameter != null);
        }
    }
}
