/*
 * Converts between bool and Visibility in either direction, choosing the direction from the
 * value's type and the target type, and returns any other value unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;
using BELVIVAN.Core;

namespace BELVIVAN.Pivot
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // False becomes Collapsed, never Hidden; going back, both Hidden and Collapsed become
            // false.
            if (value is bool && targetType == typeof(Visibility)) return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            if (value is Visibility && targetType.GetNonNullableType() == typeof(bool)) return (Visibility)value == Visibility.Visible;
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Reuses Convert, which already picks the direction from the value's type.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
