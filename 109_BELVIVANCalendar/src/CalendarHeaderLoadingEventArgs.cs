using System;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Arguments for <see cref="CalendarControl.HeaderLoading"/> event.
    /// </summary>
    public class CalendarHeaderLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyHeaderSlot;
        private FrameworkElement _headerSlot;
        private bool _headerSlotSet;

        /// <summary>
        /// Date carries the year and month for the header, and viewMode tells which view the header
        /// belongs to.
        /// </summary>
        internal CalendarHeaderLoadingEventArgs(DateTime date, CalendarViewMode viewMode, Func<FrameworkElement> getHeaderSlot)
        {
            Date = date;
            ViewMode = viewMode;
            // The default header element is built on first read only, and at most once.
            _lazyHeaderSlot = new Lazy<FrameworkElement>(getHeaderSlot);
        }

        /// <summary>
        /// Gets a value that contains a year number and month number that are related to a <see cref="HeaderSlot"/> content.
        /// </summary>
        public DateTime Date 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a value that specifies a header slot <see cref="ViewMode"/>.
        /// </summary>
        public CalendarViewMode ViewMode
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets or sets a header slot.
        /// </summary>
        /// <remarks>
        /// This element provides some customization options during loading. Set it to null to hide it.
        /// </remarks>
        public FrameworkElement HeaderSlot
        {
            // A replacement overrides the default, and assigning null hides the header; until a value
            // is assigned the getter returns the lazily created header.
            get { return _headerSlotSet ? _headerSlot : _lazyHeaderSlot.Value; }
            set { _headerSlot = value; _headerSlotSet = true; }
        }
    }
}
