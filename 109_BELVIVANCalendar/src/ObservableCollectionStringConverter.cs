using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Provides a <see cref="TypeConverter"/> for properties whose value is of type <see cref="ObservableCollection{String}"/>.
    /// </summary>
    /// <remarks>
    /// This is needed by properties serialization code. Converts string values in format "value1;value2;value;..."
    /// or "value1, value2, value3, ..." to ObservableCollection{String}, and back.
    /// </remarks>
    public class ObservableCollectionStringConverter : TypeConverter
    {
        /// <summary>
        /// Indicates whether this converter can convert an object in the given source type to the native
        /// type of the converter using the context.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">The Type that represents the type you want to convert from.</param>
        /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Any string-typed source is accepted; other types fall back to the base converter.
            if (typeof(string).IsAssignableFrom(sourceType)) return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Indicates whether this converter can convert an object to the given destination type using 
        /// the context.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">The type you want to convert to.</param>
        /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (typeof(string).IsAssignableFrom(destinationType)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value to the converter's native type.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <returns>The converted <see cref="object"/>.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string stringValue)
            {
                // Both ';' and ',' separate items, so an item cannot contain either character.
                // Empty input yields one empty string, not an empty collection.
                string[] strings = stringValue.Split(';', ',');
                var result = new ObservableCollection<string>();
                foreach (string str in strings)
                {
                    // Spaces are trimmed, so "a, b" gives "a" and "b". Empty entries from ";;" are
                    // kept as empty strings.
                    result.Add(str.Trim());
                }
                return result;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="object"/> to convert.</param>
        /// <param name="destinationType">The type to convert the value object to.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (typeof(string).IsAssignableFrom(destinationType))
            {
                // Anything other than an ObservableCollection<string>, including null, converts to
                // null rather than throwing.
                if (!(value is ObservableCollection<string> list))
                {
                    return null;
                }
                // Always joins with ';' even if the input used ','; e.g. {"a","b"} gives "a;b",
                // which ConvertFrom reads back the same.
                var sb = new StringBuilder();
                for (int i = 0; i < list.Count; i++)
                {
                    if (i != 0)
                    {
                        sb.Append(';');
                    }
                    sb.Append(list[i]);
                }
                return sb.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
