using System;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Represents the converter of Boolean values to <see cref="Visibility"/> objects.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Represents the default instance of this class.
        /// </summary>
        public static readonly BooleanToVisibilityConverter Default = new BooleanToVisibilityConverter();

        /// <summary>
        /// Converts a Boolean value into a <see cref="Visibility"/> object.
        /// </summary>
        /// <param name="value">A Boolean value.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">If a value is passed here, then the opposite of the argument will be returned.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <returns>The corresponding Visibility value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-bool values, including null, show the element.
            if (!(value is bool))
            {
                return Visibility.Visible;
            }

            // Any non-null parameter inverts the result, whatever its value, including false.
            if (parameter != null)
            {
                value = !(bool)value;
            }

            return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }
        
        /// <summary>
        /// Converts a <see cref="Visibility"/> into a Boolean value.
        /// </summary>
        /// <param name="value">The Visibility value.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter"> If a value is passed here, then the opposite of the argument will be returned.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <returns>The corresponding Boolean value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden and Collapsed both count as not visible; a non-Visibility value throws on the
            // cast.
            if ((Visibility)value == Visibility.Visible)
            {
                return parameter == null;
            }
            return parameter != null;
        }
    }
}
