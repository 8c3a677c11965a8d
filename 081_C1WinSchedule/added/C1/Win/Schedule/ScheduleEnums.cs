// The option enums of the schedule control and its views; no part of the tree holds them. Written from the
// callers in 081_C1WinSchedule (C1Schedule, ScheduleView, EventArgs, the views and their elements).
using System;

namespace C1.Win.Schedule
{
    /// <summary>
    /// The views of the schedule.
    /// </summary>
    public enum ScheduleViewEnum
    {
        DayView, WorkWeekView, WeekView, MonthView, TimeLineView
    }

    /// <summary>
    /// The time scale of the time line view.
    /// </summary>
    public enum TimeLineStyleEnum
    {
        /// <summary>Time slots of the schedule's time scale.</summary>
        Hours,
        /// <summary>One slot a day.</summary>
        Days,
        /// <summary>Whole days shown at the time scale.</summary>
        Full
    }

    /// <summary>
    /// The look of the week view.
    /// </summary>
    public enum WeekViewStyleEnum
    {
        /// <summary>Days in two columns.</summary>
        Office2003,
        /// <summary>Days side by side, with time slots.</summary>
        Office2007
    }

    /// <summary>
    /// The text of the week tabs of the month view.
    /// </summary>
    public enum WeekTabFormat
    {
        /// <summary>The first and last date of the week.</summary>
        Long,
        /// <summary>The number of the week in the year.</summary>
        WeekNumber,
        /// <summary>Long, or the week number where the tab is too small.</summary>
        Floating
    }

    /// <summary>
    /// What the end user may do with appointments.
    /// </summary>
    [Flags]
    public enum EditOptions
    {
        None = 0,
        AllowAppointmentEdit = 1,
        AllowAppointmentCreate = 2,
        AllowAppointmentDelete = 4,
        AllowDrag = 8,
        AllowInplaceEdit = 16,
        AllowKeyboardDrag = 32,
        All = AllowAppointmentEdit | AllowAppointmentCreate | AllowAppointmentDelete | AllowDrag | AllowInplaceEdit | AllowKeyboardDrag
    }

    /// <summary>
    /// The icons an appointment is drawn with.
    /// </summary>
    [Flags]
    public enum AppointmentIcons
    {
        None = 0,
        Reminder = 1,
        Occurrence = 2,
        Exception = 4,
        Locked = 8,
        Continued = 16
    }

    /// <summary>
    /// The kind of the part of a view that is selected or under the mouse.
    /// </summary>
    public enum SelectionType
    {
        Cell, TimeInterval, Appointment, DayTitle, TimeRuler, GroupHeader
    }
}
