using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for <see cref="CalendarControl.YearSlotLoading"/> event.
    /// </summary>
    public class CalendarYearSlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyYearSlot;
        private FrameworkElement _yearSlot;

        /// <summary>
        /// Only the control creates these arguments; isAdjacentYear and year are stored unchanged.
        /// </summary>
        internal CalendarYearSlotLoadingEventArgs(int year, bool isAdjacentYear, Func<FrameworkElement> getYearSlot)
        {
            Year = year;
            IsAdjacentYear = isAdjacentYear;
            // The default year element is built at most once, and only when read before any
            // replacement is assigned.
            _lazyYearSlot = new Lazy<FrameworkElement>(getYearSlot);
        }

        /// <summary>
        /// Gets a year number the <see cref="YearSlot"/> represents.
        /// </summary>
        public int Year
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="YearSlot"/> represents an adjacent year.
        /// </summary>
        public bool IsAdjacentYear
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets or sets a year slot that represents a year inside the years container within <see cref="CalendarControl"/>.
        /// </summary>
        /// <remarks>
        /// This element provides some customization options during loading. Set it to null to hide it.
        /// </remarks>
        public FrameworkElement YearSlot
        {
            // A handler's element takes precedence; setting null makes later reads yield null
            // so the year slot is hidden.
            get { return _lazyYearSlot != null ? _lazyYearSlot.Value : _yearSlot; }
            set { _yearSlot = value; _lazyYearSlot = null; }
        }
    }
}
