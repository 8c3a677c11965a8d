/*
 * Turns a WeekDaysEnum from values[0] into a localized name for display, with an optional
 * CultureInfo in values[1] overriding the binding culture. Single days are named through
 * CalendarInfo.GetDayOfWeekName in that culture, the group values through C1Localizer strings with
 * English fallbacks, and any other value by its ToString. The conversion is one-way and
 * ConvertBack throws.
 */
using C1.Schedule;
using BELVIVAN.Localization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Converts <see cref="WeekDaysEnum"/> to <see cref="string"/>.
  /// </summary>
  [ValueConversion(typeof(WeekDaysEnum), typeof(string))]
  public class WeekDaysEnumToStringMultiConverter : IMultiValueConverter
  {
    #region IMultiValueConverter

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // An empty array or an unset first value gives an empty string; values itself must not be
      // null.
      if (values.Length == 0 || values[0] == DependencyProperty.UnsetValue)
      {
        return string.Empty;
      }

      culture = culture ?? C1Localizer.DefaultCulture;

      // The cast throws if values[0] is null or of another type.
      var value = (WeekDaysEnum)values[0];

      if (values.Length > 1 && values[1] != DependencyProperty.UnsetValue)
      {
        var customCulture = values[1] as CultureInfo;
        if (customCulture != null)
        {
          culture = customCulture;
        }
      }

      switch (value)
      {
        case WeekDaysEnum.Sunday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Sunday, culture);

        case WeekDaysEnum.Friday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Friday, culture);

        case WeekDaysEnum.Monday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Monday, culture);

        case WeekDaysEnum.Saturday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Saturday, culture);

        case WeekDaysEnum.Thursday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Thursday, culture);

        case WeekDaysEnum.Tuesday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Tuesday, culture);

        case WeekDaysEnum.Wednesday:
          return CalendarInfo.GetDayOfWeekName(DayOfWeek.Wednesday, culture);

        case WeekDaysEnum.Weekend:
          return C1Localizer.GetString("MiscStrings", "Weekend", "weekend");

        case WeekDaysEnum.EveryDay:
          return C1Localizer.GetString("MiscStrings", "Day", "day");

        case WeekDaysEnum.WorkDay:
          return C1Localizer.GetString("MiscStrings", "Weekday", "week day");

        // Combinations not listed, such as two single days together, are returned by name without
        // localization.
        default:
          return value.ToString();
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    public static readonly WeekDaysEnumToStringMultiConverter Default = new WeekDaysEnumToStringMultiConverter();

    #endregion
  }
}
