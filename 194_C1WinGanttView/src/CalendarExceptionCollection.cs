using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Schedule.CalendarExceptions represent collection of CalendarException objects, 
	/// which specifies considerations within a Calendar.
	/// </summary>
	[ListBindable(false)]
	public class CalendarExceptionCollection : BindingList<CalendarException>
	{
        /// <summary>
        /// Items take this schedule when added and are set to null when removed, replaced or
        /// cleared.
        /// </summary>
        private Schedule _schedule;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarExceptionCollection"/> class.
        /// </summary>
        public CalendarExceptionCollection()
        {
        }

		#region Serialization
		internal void Save(XmlWriter writer, string elementName)
		{
			// An empty collection writes no element at all.
			if (this.Count > 0)
			{
				writer.WriteStartElement(elementName);
				foreach (CalendarException cx in this.Items)
				{
					cx.Save(writer, "calendarException");
				}
				writer.WriteEndElement();
			}
		}

		internal void Load(XmlNode node)
		{
            // Clear detaches current items first. Only direct calendarException child elements are
            // read, and each picks up the schedule through InsertItem.
            Clear();
			foreach (XmlNode subNode in node.ChildNodes)
			{
				if (subNode.NodeType == XmlNodeType.Element && subNode.Name == "calendarException")
				{
                    CalendarException cx = new CalendarException();
					cx.Load(subNode);
					Add(cx);
				}
			}
        }
        #endregion

        /// <summary>
		/// Searches the collection for a CalendarException with the specified exception name.
		/// </summary>
		/// <param name="name">exception name to find.</param>
		/// <returns>reference at CalendarException if it is found, null otherwise.</returns>
		public CalendarException Search(string name)
		{
			var items = Items;
            for (int i = 0; i < items.Count; i++)
			{
				// Returns the first match. Names are compared case-sensitively and are not
				// required to be unique.
				if (items[i].Name == name)
				{
					return items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the collection for a CalendarException with the specified exception name.
		/// </summary>
		/// <param name="name">exception name to find.</param>
		/// <returns>position of CalendarException if it is found, -1 otherwise.</returns>
		public int IndexOf(string name)
		{
			var items = Items;
            for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}
        
        protected override void InsertItem(int index, CalendarException newItem)
        {
            newItem.SetSchedule(_schedule);
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, CalendarException newItem)
        {
            var oldItem = Items[index];
            // Assigning the same instance does nothing and raises no list change.
            if (oldItem != newItem)
            {
                // The new item is attached before the base raises ListChanged; the old item is
                // detached after.
                newItem.SetSchedule(_schedule);
                base.SetItem(index, newItem);
                oldItem.SetSchedule(null);
            }
        }

        protected override void RemoveItem(int index)
        {
            var oldItem = Items[index];
            base.RemoveItem(index);
            oldItem.SetSchedule(null);
        }

        protected override void ClearItems()
        {
            // Items are copied first because base.ClearItems empties the list before they can be
            // detached.
            CalendarException[] oldItems = new CalendarException[Count];
            Items.CopyTo(oldItems, 0);
            base.ClearItems();
            for (int i = 0; i < oldItems.Length; i++)
            {
                oldItems[i].SetSchedule(null);
            }
        }

        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
            foreach (CalendarException calExc in this)
            {
                calExc.SetSchedule(schedule);
            }
        }

        internal string GenerateNewCalendarExceptionName()
        {
            // Uses the lowest number whose formatted name is unused. If 1 and 2 are taken, 3 is
            // used.
            int i = 1;
            while (true)
            {
                string name = string.Format(Strings.WorkTime.ExceptionDefaultName, i);
                bool ok = true;
                foreach (var ce in this)
                {
                    if (ce.Name == name)
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok)
                    return name;
                i++;
            }
        }

    }
}
