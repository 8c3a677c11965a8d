/*
 * Formats times and dates as text and parses text back for two-way bindings. TimeToStringConverter
 * shows a TimeSpan as a clock time and returns only the time of day, while
 * DateTimeToStringConverter round-trips a full DateTime. Both take an optional format string as
 * the converter parameter and fall back to a culture default when it is blank.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BELVIVAN.Calendar;

namespace BELVIVAN.Schedule
{
  #region TimeToStringConverter

  [ValueConversion(typeof(TimeSpan), typeof(string))]
  public class TimeToStringConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is TimeSpan))
      {
        return "";
      }
      TimeSpan timespan = (TimeSpan)value;
      string format = parameter as string;
      if (DataValueUtils.EmptyOrSpaceString(format)) format = "T";

      // The span is placed on today's date so DateTime format strings apply; with "T" and en-US,
      // 13:05 shows as "1:05:00 PM", and a span of a day or more shows only its time part.
      return (DateTime.Today + timespan).ToString(format, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
      {
        return Binding.DoNothing;
      }
      DateTime date;
      // A lenient parse is tried first and the exact format only as a fallback; the date part of
      // the parsed value is dropped.
      if (!DateTime.TryParse(value as string, culture, DateTimeStyles.AllowWhiteSpaces, out date))
      {
        string format = parameter as string;
        if (DataValueUtils.EmptyOrSpaceString(format)) format = "T";

        if (!DateTime.TryParseExact(value as string, format, culture, DateTimeStyles.AllowWhiteSpaces, out date))
        {
          return Binding.DoNothing;
        }
      }
      return date.TimeOfDay;
    }

    public static readonly TimeToStringConverter Default = new TimeToStringConverter();

    #endregion
  }
  #endregion

  #region DateTimeToStringConverter

  [ValueConversion(typeof(DateTime), typeof(string))]
  public class DateTimeToStringConverter : IValueConverter
  {

    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (!(value is DateTime))
      {
        return "";
      }
      DateTime date = (DateTime)value;
      string format = parameter as string;
      if (DataValueUtils.EmptyOrSpaceString(format))
        return date.ToString(culture);
      else
        return date.ToString(format, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var format = parameter as string;
      DateTime date;
      // Without a format any text the culture can parse is accepted; with one the text must match
      // it exactly, and failure leaves the source unchanged via BindingUtils.DoNothing.
      if (DataValueUtils.EmptyOrSpaceString(format))
      {
        if (!DateTime.TryParse(value as string, culture, DateTimeStyles.AllowWhiteSpaces, out date))
        {
          return BindingUtils.DoNothing;
        }
      }
      else
      {
        if (!DateTime.TryParseExact(value as string, format, culture, DateTimeStyles.AllowWhiteSpaces, out date))
        {
          return BindingUtils.DoNothing;
        }
      }

      return date;
    }

    public static readonly DateTimeToStringConverter Default = new DateTimeToStringConverter();
  }


  #endregion
}
