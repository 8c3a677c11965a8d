using C1.Win.Calendar.Localization;
using System;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Provides the data for a C1Calendar.DateValueSelected event.
    /// </summary>
    public class NullableDateTimeEventArgs : EventArgs
    {
        private DateTime _date;
        private bool _dateIsNull;

        /// <summary>
        /// Initializes a new instance of NullableDateTimeEventArgs.
        /// </summary>
        internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
        {
            // Date is stored even when dateIsNull is true. The selection handler then passes
            // DateTime.Now, so read DateIsNull before Date.
            _date = date;
            // A true value means the calendar selection was empty and Date holds no selected day.
            _dateIsNull = dateIsNull;
        }

        /// <summary>
        /// Gets the Selected Date;
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
        }
        /// <summary>
        /// Gets the Selected Date does not exist.
        /// </summary>
        public bool DateIsNull
        {
            get { return _dateIsNull; }
        }
    }
}
