using System;
using System.Collections.Generic;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for SelectionChanging event.
    /// </summary>
    public class CalendarSelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSelectionChangingEventArgs"/> class.
        /// </summary>
        /// <param name="selectedDates">Selected dates.</param>
        public CalendarSelectionChangingEventArgs(List<DateTime> selectedDates)
        {
            // The list is stored by reference, not copied, so a handler that edits it changes the
            // list the caller passed in.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Selected dates.
        /// </summary>
        public List<DateTime> SelectedDates
        {
            get;
            private set;
        }
    }
}
