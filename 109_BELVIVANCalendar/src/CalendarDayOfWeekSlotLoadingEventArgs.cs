using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for <see cref="CalendarControl.DayOfWeekSlotLoading"/> event.
    /// </summary>
    public class CalendarDayOfWeekSlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyDayOfWeekSlot;
        private FrameworkElement _dayOfWeekSlot;

        /// <summary>
        /// Only the control creates these arguments; getDayOfWeekSlot supplies the default header
        /// element for this weekday.
        /// </summary>
        internal CalendarDayOfWeekSlotLoadingEventArgs(DayOfWeek dayOfWeek, bool isWeekend, Func<FrameworkElement> getDayOfWeekSlot)
        {
            DayOfWeek = dayOfWeek;
            IsWeekend = isWeekend;
            // The factory is deferred so a handler that replaces the slot without reading it never
            // causes the default element to be built.
            _lazyDayOfWeekSlot = new Lazy<FrameworkElement>(getDayOfWeekSlot);     
        }

        /// <summary>
        /// Gets a value of day of week <see cref="DayOfWeekSlot"/> belongs to.
        /// </summary>
        public DayOfWeek DayOfWeek
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="DayOfWeekSlot"/> belongs to a weekend.
        /// </summary>
        public bool IsWeekend
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets or sets a day slot that represents a day of week inside the days of week container within <see cref="CalendarControl"/>.
        /// </summary>
        /// <remarks>
        /// This element provides some customization options during loading. Set it to null to hide it.
        /// </remarks>
        public FrameworkElement DayOfWeekSlot
        {
            // A value set by a handler, including null, overrides the default; until one is set,
            // a read creates or returns the lazy default.
            get { return _lazyDayOfWeekSlot != null ? _lazyDayOfWeekSlot.Value : _dayOfWeekSlot; }
            set { _dayOfWeekSlot = value; _lazyDayOfWeekSlot = null; }
        }

    }
}
