using System.Windows.Data;
using System;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Converts reminders count value to a corresponding string displayed for reminders in <see cref="BELVIVAN.Schedule.C1VerticalSchedule"/> and <see cref="BELVIVAN.Schedule.C1WeekSchedule"/> views.
  /// </summary>
  [ValueConversion(typeof(int), typeof(string))]
  public class RemindersToStringConverter : IValueConverter
  {
    /// <summary>
    /// Gets the default instance of the <see cref="RemindersToStringConverter"/>.
    /// </summary>
    public static readonly RemindersToStringConverter Default = new RemindersToStringConverter();

    /// <summary>
    /// Converts a reminders count value to a string, displayed as a corresponding part of a reminder in the schedule views for all of the converted reminders.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Anything that is not a boxed int, including null, falls through to the plain "Reminders"
      // label.
      if (value is int)
      {
        int count = (int)value;
        // Only exactly one gets the singular form; 0 and negative counts read as plural, e.g. 0
        // gives "0 Reminders".
        return count == 1 ? "1 Reminder" : string.Format("{0} Reminders", count);
      }
      return "Reminders";
    }
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The label is display only, so a two-way binding on this converter throws.
      throw new NotSupportedException();
    }
  }
}
