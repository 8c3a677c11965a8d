using System;
using System.Collections.Generic;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for SelectionChanged event.
    /// </summary>
    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="selectedDates">Selected dates.</param>
        public CalendarSelectionChangedEventArgs(IEnumerable<DateTime> selectedDates)
        {
            // The sequence is kept as given, not copied, so a lazy or later-changed sequence is
            // what handlers enumerate.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Selected dates.
        /// </summary>
        public IEnumerable<DateTime> SelectedDates
        {
            get;
            private set;
        }
    }   
}
