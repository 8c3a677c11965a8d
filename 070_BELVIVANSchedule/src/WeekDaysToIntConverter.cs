/*
 * Maps a WeekDaysEnum to an int holding exactly one of its members, and casts an int back to the
 * enum.
 */
using System;
using System.Windows.Data;
using C1.Schedule;

namespace BELVIVAN.Schedule
{
  [ValueConversion(typeof(WeekDaysEnum), typeof(int))]
  public class WeekDaysToIntConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The cast throws for null or a value of another type.
      WeekDaysEnum days = (WeekDaysEnum)value;
      // The three group values pass through whole; they match only as exact values.
      switch (days)
      {
        case WeekDaysEnum.EveryDay:
        case WeekDaysEnum.WorkDay:
        case WeekDaysEnum.Weekend:
          return (int)days;
      }
      // Otherwise the first day set in order Monday to Sunday wins, e.g. Tuesday and Friday
      // together give Tuesday; with no day bit set the enum's default, 0, is returned.
      if ((days & WeekDaysEnum.Monday) == WeekDaysEnum.Monday) return (int)WeekDaysEnum.Monday;
      if ((days & WeekDaysEnum.Tuesday) == WeekDaysEnum.Tuesday) return (int)WeekDaysEnum.Tuesday;
      if ((days & WeekDaysEnum.Wednesday) == WeekDaysEnum.Wednesday) return (int)WeekDaysEnum.Wednesday;
      if ((days & WeekDaysEnum.Thursday) == WeekDaysEnum.Thursday) return (int)WeekDaysEnum.Thursday;
      if ((days & WeekDaysEnum.Friday) == WeekDaysEnum.Friday) return (int)WeekDaysEnum.Friday;
      if ((days & WeekDaysEnum.Saturday) == WeekDaysEnum.Saturday) return (int)WeekDaysEnum.Saturday;
      if ((days & WeekDaysEnum.Sunday) == WeekDaysEnum.Sunday) return (int)WeekDaysEnum.Sunday;
      return (int)default(WeekDaysEnum);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value is int)
      {
        return (WeekDaysEnum)(int)value;
      }
      // Non-int values are returned unchanged.
      return value;
    }

    public static readonly WeekDaysToIntConverter Default = new WeekDaysToIntConverter();

    #endregion
  }
}
