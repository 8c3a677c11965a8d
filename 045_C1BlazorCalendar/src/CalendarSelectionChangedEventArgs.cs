using System;

namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Defines the data associated with the <see cref="C1Calendar.SelectedDateChanged"/> event.
    /// </summary>
    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="selectedDate">
        /// The new <see cref="Value"/>.
        /// </param>
        public CalendarSelectionChangedEventArgs(DateTime selectedDate)
        {
            // The setter is private, so handlers read the date but cannot replace it.
            Value = selectedDate;
        }

        /// <summary>
        /// Gets the currently selected date in the <see cref="C1Calendar"/> control.
        /// </summary>
        public DateTime Value { get; private set; }
    }
}
