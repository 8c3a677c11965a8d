/*
 * Declares an internal interface whose implementers expose a single plain EventHandler event,
 * CalendarHelperChanged.
 */
using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    internal interface ICalendarHelperOwner
    {
        event EventHandler CalendarHelperChanged;
    }
}
