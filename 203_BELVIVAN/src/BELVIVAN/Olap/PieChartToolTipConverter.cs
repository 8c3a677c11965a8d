/*
 * Turns a chart DataPoint into a two-line tooltip: the point's Name, then its Value formatted with
 * the string stored in the series' Tag. The series must be a FrameworkElement. Other values pass
 * through unchanged, and converting back is not supported.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace BELVIVAN.Olap
{
    public class PieChartToolTipConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dp = value as BELVIVAN.C1Chart.DataPoint;
            if (dp != null)
            {
                var format = (string)((FrameworkElement)dp.Series).Tag;

                return string.Format("{0}\r\n{1}", dp.Name, dp.Value.ToString(format));
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
