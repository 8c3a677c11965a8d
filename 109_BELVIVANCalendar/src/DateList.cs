using System;
using System.Collections.Generic;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Represents a list of date.
    /// </summary>
    public class DateList : ReentrantObservableCollection<DateTime>
    {
        /// <summary>
        /// Direct handle on the backing list so BinarySearch can be used; this depends on
        /// Collection&lt;T&gt; using a List&lt;T&gt; by default.
        /// </summary>
        List<DateTime> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateList"/> class.
        /// </summary>
        public DateList()
        {
            // The default Collection<T> constructor backs items with a List<T>, so this cast is
            // not null here.
            _items = Items as List<DateTime>;
        }

        /// <summary>
		/// Adds an object to the end of the <see cref="DateList"/>.
		/// </summary>
        /// <param name="item">A <see cref="DateTime"/> value.</param>
        public void Add(DateTime item)
        {
            // The list stays sorted ascending with no duplicates; BinarySearch gives the
            // complement of the insertion point when not found, e.g. ~(-3) = 2.
            int indexOf = _items.BinarySearch(item);
            if (indexOf < 0)
            {
                indexOf = ~indexOf;
            }
            else
            {
                // A date already present is ignored, so no event is raised.
                return;
            }

            InsertItem(indexOf, item);
        }


        /// <summary>
		/// Determines whether an element is in the <see cref="DateList"/>.
		/// </summary>
        /// <param name="item">The <see cref="DateTime"/> value to locate in the <see cref="DateList"/>.</param>
        /// <returns><c>true</c>, if <i>item</i> is found in the <see cref="DateList"/>; otherwise, <c>false</c>.</returns>
        public Boolean Contains(DateTime item)
        {
            // Only the date part is searched, so a stored value carrying a time of day never
            // matches.
            return _items.BinarySearch(item.Date) >= 0;
        }

		#region Internal
		/// <summary>
		/// True when the list holds whole weeks starting on firstDayOfWeek; e.g. 14 dates from a
		/// Monday with firstDayOfWeek Monday.
		/// </summary>
		internal bool IsFullWeek(DayOfWeek firstDayOfWeek)
        {
            // try to find exact count of weeks
            if (Count == 0 || Count % 7 != 0)
                return false;

            // check whether the list starts at the first day of the week
            if (this[0].DayOfWeek != firstDayOfWeek)
                return false;

            return true;
        }
        #endregion
    }
}
