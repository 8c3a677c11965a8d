/*
 * Converts zoom values between displayed text and stored form. A double zoom factor shows as a
 * rounded percentage, and a FlexViewerZoomMode shows as a localized resource string.
 * FlexViewerZoomTypeConverter hands formatting to FlexViewerZoomConverter and remembers each
 * string it produced, so parsing that same string later returns the original object, including a
 * zoom mode that has no numeric form. Text it has not produced is read as a whole-number
 * percentage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using BELVIVAN.Core;
using System.Resources;


namespace BELVIVAN.Viewer
{
    public class FlexViewerZoomTypeConverter : System.ComponentModel.TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                var toStr = new FlexViewerZoomConverter();
                var str = toStr.Convert(value, destinationType, null, null);
                if (str != null)
                {
                    // Mapping text back to value lets ConvertFrom turn a mode label back into its
                    // enum value, which the percentage parsing below cannot do; a later value with
                    // the same text replaces the entry.
                    _cache[str] = value;
                    return str;
                }
            }
            return null;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                var str = value.ToString().Trim();
                object obj;
                if (_cache.TryGetValue(str, out obj))
                {
                    return obj;
                }

                if (str.EndsWith("%"))
                {
                    str = str.Substring(0, str.Length - 1);
                }
                int percent;
                // NumberStyles.None accepts digits only, so signs, decimals and spaces fail:
                // "150%" becomes 150 and returns 1.5, while "12.5%" falls through to the default.
                if (int.TryParse(str, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture, out percent))
                {
                    return (double)percent / 100d;
                }
            }
            // Null or unparseable input yields a zoom factor of 1 rather than an error.
            return 1d;
        }
        private Dictionary<object, object> _cache = new Dictionary<object, object>();
    }

    public class FlexViewerZoomConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Adding 0.5 before truncating rounds positive factors to the nearest percent: 1.234
            // gives 123.4 + 0.5 = 123.9, truncated to 123, so "123%".
            if (value is double)
                return ((int)(((((double)value) * 100.0) + 0.5))).ToString() + "%";
            if (value is FlexViewerZoomMode)
            {
                switch ((FlexViewerZoomMode)value)
                {
                    case FlexViewerZoomMode.ActualSize:
                        return Resources.Resources.ZoomToActualSize;
                    case FlexViewerZoomMode.PageWidth:
                        return Resources.Resources.ZoomToPageWidth;
                    case FlexViewerZoomMode.WholePage:
                        return Resources.Resources.ZoomToWholePage;
                }
            }
            // Other value types, or a mode not listed above, give null, which makes ConvertTo
            // return null without caching anything.
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null; 
        }
    }
}
