using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for <see cref="CalendarControl.DaySlotLoading"/> event.
    /// </summary>
    public class CalendarDaySlotLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// The lazy factory runs at most once, and only if DaySlot is read while no replacement has
        /// been set.
        /// </summary>
        private Lazy<FrameworkElement> _lazyDaySlot;
        private bool _isDaySlotSet;
        private FrameworkElement _daySlot;        

        /// <summary>
        /// Only the control creates these arguments; getDaySlot supplies the default element.
        /// </summary>
        internal CalendarDaySlotLoadingEventArgs(DateTime date, bool isAdjacentDay, Func<FrameworkElement> getDaySlot)
        {
            Date = date;
            IsAdjacentDay = isAdjacentDay;
            _lazyDaySlot = new Lazy<FrameworkElement>(getDaySlot);
        }       

        /// <summary>
        /// Gets a date which <see cref="DaySlot"/> represents.
        /// </summary>
        public DateTime Date 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="DaySlot"/> represents an adjacent day from the previous or next month.
        /// </summary>
        public bool IsAdjacentDay
        { 
            get; 
            private set; 
        }
 
        /// <summary>
        /// Gets or sets a day slot that represents a day inside bounds of <see cref="CalendarControl"/>.
        /// </summary>
        /// <remarks>
        /// This element provides some customization options during loading. Set it to null to hide it.
        /// </remarks>
        public FrameworkElement DaySlot
        {
            // A replacement set by a handler wins, including null, which hides the day; until one
            // is set, the lazily created default is returned.
            get { return _isDaySlotSet ? _daySlot : _lazyDaySlot.Value; }
            set { _daySlot = value; _isDaySlotSet = true; }
        }
    }
}
