/*
 * General-purpose XAML converters. The classes cover delegate-based conversion, default value
 * formatting, turning an orientation into a rotation, parsing point lists from strings, and
 * mapping between bool and Visibility. Each class stands alone, and most of them return the input
 * unchanged when they do not recognise the value.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Windows.Foundation;

namespace C1.WinUI.Core
{

    /// <summary>
    /// Wraps delegates so that inline lambdas can act as an IValueConverter.
    /// </summary>
    public class DelegateConverter : IValueConverter
    {
        Func<object, Type, object, string, object> _converterFunction;
        Func<object, Type, object, string, object> _converterBackFunction;
        private DelegateConverter(Func<object, Type, object, string, object> converterFunction, Func<object, Type, object, string, object> converterBackFunction)
        {
            _converterFunction = converterFunction;
            _converterBackFunction = converterBackFunction;
        }
        public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction)
        {
            // The same delegate serves both directions, so it must handle values coming from
            // either side.
            return new DelegateConverter(converterFunction, converterFunction);
        }
        public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction, Func<object, Type, object, string, object> converterBackFunction)
        {
            return new DelegateConverter(converterFunction, converterBackFunction);
        }
        public static IValueConverter Create(Func<object, object> converterFunction)
        {
            // No back function is set here, so ConvertBack always returns null for converters made
            // this way.
            return new DelegateConverter((value, type, parameter, culture) => converterFunction(value), null);
        }
        /// <summary>
        /// Returns null when the forward function is null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            if (_converterFunction != null)
            {
                return _converterFunction(value, targetType, parameter, culture);
            }
            else
            {
                return null;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            if (_converterBackFunction != null)
            {
                return _converterBackFunction(value, targetType, parameter, culture);
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Only a string target gets formatting. Other targets receive the value as it is, and
    /// ConvertBack passes the value to ObjectEx.Convert with the target type.
    /// </summary>
    internal class DefaultValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (targetType == typeof(string))
            {
                return GetFormattedString(value, parameter as string);
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ObjectEx.Convert(value, targetType);
        }

        /// <summary>
        /// The parameter is used as a format only when it is non-blank and the value is
        /// IFormattable. For example, 3.14159 with "F2" gives "3.14" in CultureInfo.CurrentCulture,
        /// not in the language argument. Null gives an empty string, and everything else uses
        /// ToString.
        /// </summary>
        private static string GetFormattedString(object value, string format)
        {
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable formatable)
            {
                return formatable.ToString(format, CultureInfo.CurrentCulture);
            }
            if (value == null)
            {
                return "";
            }
            return value.ToString();
        }
    }

    public class OrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            if (value is Orientation)
            {
                Orientation orientation = (Orientation)value;
                // Vertical becomes a rotation of -90 degrees and Horizontal becomes 0. A value
                // that is not an Orientation passes through unchanged.
                return new RotateTransform
                {
                    Angle = (double)(orientation == Orientation.Vertical ? -90 : 0)
                };
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            return value;
        }
    }
    public class PointArrayTypeConverter : TypeConverter
    {
        /// <summary>
        /// A null value gives an empty array and a string is parsed. Any other value fails and sets
        /// points to null.
        /// </summary>
        private bool TryConvert(object value, out Point[] points)
        {
            switch (value)
            {
                case null:
                    points = Array.Empty<Point>();
                    return true;

                case string s:
                    points = Parse(s);
                    return true;


                default:
                    points = null;
                    return false;
            }
        }

        /// <summary>
        /// Splits on single spaces and reads each token as "x,y" using the invariant culture.
        /// Tokens that do not parse are skipped, so "0,0 10,5 bad" gives two points, (0,0) and
        /// (10,5), and the empty tokens left by double spaces are skipped as well.
        /// </summary>
        public static Point[] Parse(string str)
        {
            List<string> arcStrings = str.Split(' ').ToList();
            List<Point> points = new List<Point>();
            while (arcStrings.Count > 0)
            {

                string[] pointParams = arcStrings[0].Split(',');
                if (pointParams.Length == 2 &&
                    double.TryParse(pointParams[0], NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double x) &&
                    double.TryParse(pointParams[1], NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double y))
                {
                    points.Add(new Point(x, y));
                }
                arcStrings.RemoveAt(0);
            }
            return points.ToArray();

        }

    }
    public class VisibilityConverter : IValueConverter
    {
        public VisibilityConverter()
        {
            Opposite = false;
        }
        public bool Opposite { get; set; }
        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            // The parameter "not" or the Opposite property turns on inversion through XOR. For
            // example, false with "not" gives Visible, and Collapsed with Opposite set gives true.
            bool opposite = Equals(parameter, "not") || Opposite;
            if (value is bool && targetType == typeof(Visibility))
            {
                return (bool)value ^ opposite ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value is Visibility && TypeEx.GetNonNullableType(targetType) == typeof(bool))
            {
                // Also accepts a bool? target type, because GetNonNullableType unwraps it.
                // Combinations other than these two pass the value through unchanged.
                return ((Visibility)value == Visibility.Visible) ^ opposite;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            // The mapping works the same way in both directions, so ConvertBack reuses Convert.
            return Convert(value, targetType, parameter, culture);
        }
    }

}
