/*
 * Value converter that turns values into strings, optionally with a format string passed as the
 * parameter, and leaves values unchanged for other target types; converting back goes through
 * ObjectEx.Convert.
 */
using System;
using System.Globalization;
using System.Text;
using Component = System.ComponentModel.Component;

namespace C1.Blazor.Core
{
    internal class DefaultValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            if (targetType == typeof(string))
            {
                return GetFormattedString(value, parameter as string);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            return ObjectEx.Convert(value, targetType);
        }

        private static string GetFormattedString(object value, string format)
        {
            // Example: 3.14159 with parameter "N2" gives "3.14" under an English current culture.
            // The language argument is not used, a blank or non-string parameter falls back to
            // ToString, and null gives "".
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable formattable)
            {
                return formattable.ToString(format, CultureInfo.CurrentCulture);
            }
            return value == null ? "" : value.ToString();
        }
    }
}
