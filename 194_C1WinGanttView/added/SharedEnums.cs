// Enums of the Gantt view that stand in no part, written from their callers in this part.
using System;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The units of a timescale tier, from the smallest to the largest (the timescale steps
    /// up and down through them in this order).
    /// </summary>
    public enum TimescaleUnits
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        ThirdsOfMonths,
        Months,
        Quarters,
        HalfYears,
        Years
    }

    /// <summary>
    /// Specifies whether a task is scheduled automatically or manually.
    /// </summary>
    public enum TaskMode
    {
        Automatic,
        Manual,
        // A shorter name the WinForms edition uses.
        Auto = Automatic
    }

    /// <summary>
    /// The task properties a grid column can show.
    /// </summary>
    public enum TaskProperty
    {
        None,
        Name,
        Mode,
        Calendar,
        Duration,
        DurationUnits,
        Start,
        Finish,
        PercentComplete,
        Deadline,
        ConstraintType,
        ConstraintDate,
        Predecessors,
        ResourceNames,
        Notes
    }

    /// <summary>
    /// The field a field style applies to; the values match <see cref="TaskProperty"/>
    /// (a task property column's property converts to its field), All stands for every field.
    /// </summary>
    public enum StyleField
    {
        All = TaskProperty.None,
        Name = TaskProperty.Name,
        Mode = TaskProperty.Mode,
        Calendar = TaskProperty.Calendar,
        Duration = TaskProperty.Duration,
        DurationUnits = TaskProperty.DurationUnits,
        Start = TaskProperty.Start,
        Finish = TaskProperty.Finish,
        PercentComplete = TaskProperty.PercentComplete,
        Deadline = TaskProperty.Deadline,
        ConstraintType = TaskProperty.ConstraintType,
        ConstraintDate = TaskProperty.ConstraintDate,
        Predecessors = TaskProperty.Predecessors,
        ResourceNames = TaskProperty.ResourceNames,
        Notes = TaskProperty.Notes,
        CustomField
    }

    /// <summary>
    /// Days of the week as flags.
    /// </summary>
    [Flags]
    public enum WeekDays
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        Weekends = Saturday | Sunday,
        Everyday = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday,
        // The WPF edition's (219) name for no day.
        NotSpecified = None
    }

    /// <summary>
    /// The week of a month a recurrence falls in; NotSpecified puts no restriction.
    /// </summary>
    public enum WeekOfMonth
    {
        NotSpecified,
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    /// <summary>
    /// The kind of a dialog the Gantt view is about to show.
    /// </summary>
    public enum DialogType
    {
        TaskInfo,
        LinkInfo
    }
}
