using System;
using System.Globalization;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Provides methods that translate data between the view and the underlying source.
    /// </summary>
    public interface IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">Value produced by the binding source.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">
        /// Converter parameter to use.
        /// </param>
        /// <param name="language">The culture to use in the converter.</param>
        /// <returns>If the method returns null, the valid null value is used.</returns>
        object Convert(object value, Type targetType, object parameter, CultureInfo language);

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">
        /// Value that is produced by the binding target.
        /// </param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">
        /// Converter parameter to use.
        /// </param>
        /// <param name="language">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>If the method returns null, the valid null value is used.</returns>
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo language);
    }
}
