// What callers of the Gantt view's Util pass that its overloads do not take (no part holds these).
using System;

namespace C1.Win.GanttView
{
    internal static partial class Util
    {
        /// <summary>
        /// The index of a day of the week in a week that starts on firstDayOfWeek.
        /// </summary>
        internal static int DayOfWeekToIndex(DayOfWeek dayOfWeek, int firstDayOfWeek)
        {
            return DayOfWeekToIndex((int)dayOfWeek, firstDayOfWeek);
        }
    }
}
