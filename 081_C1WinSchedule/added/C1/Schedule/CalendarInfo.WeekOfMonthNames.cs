// What the WPF schedule (070: WeekOfMonthEnumToStringMultiConverter) needs of CalendarInfo: the name of a week of
// the month ("first" ... "last") as the recurrence descriptions write it.
using System.Globalization;
using ScheduleStrings = C1.Win.Schedule.Localization.Strings.C1Schedule.Strings;

namespace C1.Schedule
{
    public partial class CalendarInfo
    {
        /// <summary>
        /// Gets the name of a week of the month in a culture.
        /// </summary>
        public static string GetInstanceName(WeekOfMonthEnum instance, CultureInfo culture)
        {
            return ScheduleStrings.Item(instance.ToString(), culture ?? CultureInfo.CurrentUICulture);
        }
    }
}
