using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a converter which converts a boolean value into a <see cref="Visibility"/>
    /// value and vice-versa.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts <see cref="Boolean"/> value in to a <see cref="Visibility"/> value 
        /// or vice-versa.
        /// For example: Convert(true) == Visibility.Visible or Convert(Visibility.Collapsed) == false.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The exact target type must be Visibility here, while the reverse direction below
            // also accepts a nullable bool target.
            if (value is bool && targetType == typeof(Visibility))
            {
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }

            if (value is Visibility && TypeEx.GetNonNullableType(targetType) == typeof(bool))
            {
                // Both Hidden and Collapsed map to false; only Visible maps to true.
                return (Visibility)value == Visibility.Visible;
            }

            // Any other pairing of value and target type is passed through unchanged rather than
            // raising an error.
            return value;
        }

        /// <summary>
        /// Converts a <see cref="Visibility"/> value in to a <see cref="Boolean"/> value 
        /// or vice-versa.
        /// For example: ConvertBack(true) == Visibility.Visible or ConvertBack(Visibility.Collapsed) == false.
        /// </summary>
        /// <param name="value">Value to convert back.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack reuses Convert, which works because Convert picks its direction from the
            // value and target types, not from the call.
            return Convert(value, targetType, parameter, culture);
        }

        #endregion
    }
}
