// Written for the build: the enums and event arguments the date-time editors use, in no part.
namespace C1.Blazor.DateTimeEditors
{
    /// <summary>The clock a time editor or time panel shows: 24 hours, or 12 hours with an AM/PM designator.</summary>
    public enum ClockType
    {
        /// <summary>Hours 0 to 23.</summary>
        Type24,

        /// <summary>Hours 1 to 12 with an AM/PM designator.</summary>
        Type12,

        /// <summary>The name the time editor uses for <see cref="Type12"/>.</summary>
        H12 = Type12,
    }

    /// <summary>The part of a <see cref="C1DateTimePicker"/>'s drop-down that picks the value.</summary>
    public enum SelectionMode
    {
        /// <summary>The calendar picks the date.</summary>
        Date,

        /// <summary>The time panel picks the time.</summary>
        Time,
    }

    /// <summary>How a <see cref="C1DateTimePicker"/>'s drop-down shows its calendar and time panel.</summary>
    public enum DateTimePickerViewMode
    {
        /// <summary>Calendar and time panel side by side.</summary>
        SingleView,

        /// <summary>One of the two at a time, with a button to switch to the other.</summary>
        Switchable,
    }
}

namespace C1.Blazor.DateTimeEditors.EventArgs
{
    using System;

    /// <summary>The new value of a date or time editor.</summary>
    public class DateTimeValueChangedEventArgs : System.EventArgs
    {
        public DateTime? Value { get; set; }
    }

    /// <summary>The new value of a date range editor.</summary>
    public class DateTimeRangeValueChangedEventArgs : System.EventArgs
    {
        public DateRange Value { get; set; }
    }
}
