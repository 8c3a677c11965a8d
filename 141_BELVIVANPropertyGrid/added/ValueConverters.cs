// Written from their callers (the property grid's numeric, string, URI and image editors bind their edited
// property through them); no part holds them. Each converts between the property's value and what its editor
// shows; a value the editor's text cannot be read as throws, which the editors' bindings report as a
// validation error.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Between a number of any numeric type (nullable ones included) and the numeric box's double; null is NaN.
    /// </summary>
    public class NumericValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? double.NaN : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (value is double && double.IsNaN((double)value) && targetType.IsNullableType()))
            {
                return null;
            }
            return ObjectEx.Convert(value, targetType);
        }
    }

    /// <summary>
    /// Between a value of the given type and its text, through the type's TypeConverter.
    /// </summary>
    public class StringValueConverter : IValueConverter
    {
        private readonly Type _type;

        public StringValueConverter(Type type)
        {
            _type = type;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            return TypeDescriptor.GetConverter(_type).ConvertToString(null, culture, value);
        }

        /// <summary>
        /// Empty text gives null where the property takes null, and leaves the property as it is where it does not.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (_type == typeof(string))
            {
                return text;
            }
            if (string.IsNullOrEmpty(text))
            {
                return !targetType.IsValueType || targetType.IsNullableType() ? null : Binding.DoNothing;
            }
            return TypeDescriptor.GetConverter(_type).ConvertFromString(null, culture, text);
        }
    }

    /// <summary>
    /// Between a Uri and the text it was made from; empty text is null.
    /// </summary>
    public class UriValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Uri)?.OriginalString ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrEmpty(text) ? null : new Uri(text, UriKind.RelativeOrAbsolute);
        }
    }

    /// <summary>
    /// Between an image and the URI of its file; a relative URI is read against the application's pack URI.
    /// </summary>
    public class ImageSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bitmap = value as BitmapImage;
            if (bitmap != null && bitmap.UriSource != null)
            {
                return bitmap.UriSource.OriginalString;
            }
            return value?.ToString() ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrEmpty(text) ? null : (ImageSource)new BitmapImage(Extensions.GetAbsoluteUri(text));
        }
    }
}
