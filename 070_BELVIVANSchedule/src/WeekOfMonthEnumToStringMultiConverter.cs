/*
 * Turns a WeekOfMonthEnum from values[0] into its localized name through
 * CalendarInfo.GetInstanceName, using a CultureInfo from values[1] when given and otherwise the
 * binding culture, or C1Localizer.DefaultCulture when that is null; it is one-way and ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using C1.Schedule;
using BELVIVAN.Localization;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Converts <see cref="WeekOfMonthEnum"/> to <see cref="string"/>.
  /// </summary>
  [ValueConversion(typeof(WeekOfMonthEnum), typeof(string))]
  public class WeekOfMonthEnumToStringMultiConverter : IMultiValueConverter
  {
    #region IMultiValueConverter

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // An empty array or unset first value gives an empty string; a null or other-typed value
      // makes the cast below throw.
      if (values.Length == 0 || values[0] == DependencyProperty.UnsetValue)
      {
        return string.Empty;
      }

      culture = culture ?? C1Localizer.DefaultCulture;

      var value = (WeekOfMonthEnum)values[0];

      if (values.Length > 1 && values[1] != DependencyProperty.UnsetValue)
      {
        var customCulture = values[1] as CultureInfo;
        if (customCulture != null)
        {
          culture = customCulture;
        }
      }

      return CalendarInfo.GetInstanceName(value, culture);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    public static readonly WeekOfMonthEnumToStringMultiConverter Default = new WeekOfMonthEnumToStringMultiConverter();

    #endregion
  }
}
