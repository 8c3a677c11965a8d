// The dialogs copy calendars and resources with Clone(); the classes implement ICloneable explicitly, so the
// public form hands over to it.
using System;

namespace C1.GanttView
{
    public partial class CustomCalendar
    {
        /// <summary>
        /// A copy of the calendar with copies of its exceptions and work weeks.
        /// </summary>
        public object Clone()
        {
            return ((ICloneable)this).Clone();
        }
    }

    public partial class Resource
    {
        /// <summary>
        /// A copy of the resource.
        /// </summary>
        public object Clone()
        {
            return ((ICloneable)this).Clone();
        }
    }
}
