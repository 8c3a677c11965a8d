/*
 * Two multi-value converters for one-way bindings. ReminderDueInMultiConverter turns a reminder
 * time in values[0] into localized relative text such as "Now", "3 hours" or "2 days overdue" by
 * comparing it with the local current time; an optional CultureInfo may come in values[2].
 * MultiBindingToListMultiConverter packs the bound values into a list. ConvertBack in both returns
 * Binding.DoNothing for every target, so nothing flows back to the sources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using BELVIVAN.Localization;

namespace BELVIVAN.Schedule
{
  public class ReminderDueInMultiConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Culture is taken from the thread's UI culture, replaced by C1Localizer.DefaultCulture only
      // if that is null, and finally by a CultureInfo in values[2] when present.
      culture = Thread.CurrentThread.CurrentUICulture;
      // values[0] must be a boxed DateTime; anything else, including null, makes this cast throw.
      DateTime reminderTime = (DateTime)values[0];
      DateTime actualTime = DateTime.UtcNow.ToLocalTime();
      DateTime computedReminderTime = reminderTime.AddSeconds(57);

      int val = 0;

      culture = culture ?? C1Localizer.DefaultCulture;

      if (values.Length > 2 && values[2] != DependencyProperty.UnsetValue)
      {
        var customCulture = values[2] as CultureInfo;
        if (customCulture != null)
        {
          culture = customCulture;
        }
      }

      TimeSpan difference;
      var isOverDue = false;

      // The overdue test uses the shifted time, but the overdue difference is measured from the
      // unshifted reminder time; a reminder 3 minutes past gives a difference of 3 minutes and "3
      // minutes overdue".
      if (computedReminderTime < actualTime)
      {
        // Now > Reminder
        difference = actualTime - reminderTime;
        isOverDue = true;
      }
      else
      {
        // Reminder > Now
        difference = computedReminderTime - actualTime;
      }

      string result = "";
      if (difference <= TimeSpan.FromSeconds(57))
      {
        return C1Localizer.GetString("ShowReminders", "Now", "Now");
      }
      else if ((val = (int)(difference.TotalDays)) > 0)
      {
        if (isOverDue)
        {
          result = val == 1
            ? C1Localizer.GetString("ShowReminders", "OneDayOverdue", "1 day overdue")
            : C1Localizer.GetString("ShowReminders", "NDaysOverdue", "{0} days overdue");
        }
        else
        {
          result = val == 1
            ? C1Localizer.GetString("TimeStrings", "OneDay", "1 day")
            : C1Localizer.GetString("TimeStrings", "NDays", "{0} days");
        }
      }
      else if ((val = (int)difference.TotalHours) > 0)
      {
        if (isOverDue)
        {
          result = val == 1
            ? C1Localizer.GetString("ShowReminders", "OneHourOverdue", "1 hour overdue")
            : C1Localizer.GetString("ShowReminders", "NHoursOverdue", "{0} hours overdue");
        }
        else
        {
          result = val == 1
            ? C1Localizer.GetString("TimeStrings", "OneHour", "1 hour")
            : C1Localizer.GetString("TimeStrings", "NHours", "{0} hours");
        }
      }
      else if ((val = (int)difference.TotalMinutes) > 0)
      {
        if (isOverDue)
        {
          result = val == 1
            ? C1Localizer.GetString("ShowReminders", "OneMinuteOverdue", "1 minute overdue")
            : C1Localizer.GetString("ShowReminders", "NMinutesOverdue", "{0} minutes overdue");
        }
        else
        {
          result = val == 1
            ? C1Localizer.GetString("TimeStrings", "OneMinute", "1 minute")
            : C1Localizer.GetString("TimeStrings", "NMinutes", "{0} minutes");
        }
      }
      // Only the plural texts carry the placeholder, which receives the count of the chosen unit;
      // if no unit has a positive count, result stays empty.
      if (result.Contains("{0}"))
      {
        result = string.Format(result, val);
      }
      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      object[] result = new object[targetTypes.Length];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = Binding.DoNothing;
      }
      return result;
    }

    public static readonly ReminderDueInMultiConverter Default = new ReminderDueInMultiConverter();
  }

  public class MultiBindingToListMultiConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // No values gives null rather than an empty list.
      if (values == null || values.Length == 0)
      {
        return null;
      }
      // A new list is built on each call, holding the values in binding order, including any
      // DependencyProperty.UnsetValue entries.
      List<object> result = new List<object>();
      foreach (var item in values)
      {
        result.Add(item);
      }
      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      object[] result = new object[targetTypes.Length];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = Binding.DoNothing;
      }
      return result;
    }

    public static readonly MultiBindingToListMultiConverter Default = new MultiBindingToListMultiConverter();
  }
}
