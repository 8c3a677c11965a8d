using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for <see cref="CalendarControl.MonthSlotLoading"/> event.
    /// </summary>
    public class CalendarMonthSlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyMonthSlot;
        private FrameworkElement _monthSlot;
        private bool _isMonthSlotSet;

        /// <summary>
        /// Year and month are stored as passed, with no range check here.
        /// </summary>
        internal CalendarMonthSlotLoadingEventArgs(int year, int month, Func<FrameworkElement> getMonthSlot)
        {
            Year = year;
            Month = month;
            // Creating the default element is deferred until MonthSlot is read without a
            // replacement set, and then happens once.
            _lazyMonthSlot = new Lazy<FrameworkElement>(getMonthSlot);
        }

        /// <summary>
        /// Gets a year number the <see cref="MonthSlot"/> represents.
        /// </summary>
        public int Year 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a month number the <see cref="MonthSlot"/> represents.
        /// </summary>
        public int Month 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets or sets a month slot that represents a month inside the months container within <see cref="CalendarControl"/>.
        /// </summary>
        /// <remarks>
        /// This element provides some customization options during loading. Set it to null to hide it.
        /// </remarks>
        public FrameworkElement MonthSlot
        {
            // A handler-set element wins, null included; otherwise the getter returns the lazily
            // built default.
            get { return _isMonthSlotSet ? _monthSlot : _lazyMonthSlot.Value; }
            set { _monthSlot = value; _isMonthSlotSet = true; }
        }

    }
}
