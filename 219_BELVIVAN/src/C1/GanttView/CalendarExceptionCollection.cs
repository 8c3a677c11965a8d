using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Represents a collection of calendar exceptions.
    /// </summary>
    [ListBindable(false)]
    public class CalendarExceptionCollection : BindingList<CalendarException>
    {
        private Schedule _schedule;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarExceptionCollection"/> class.
        /// </summary>
        public CalendarExceptionCollection()
        { }

        /// <summary>
        /// An empty collection writes no element at all.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            if (this.Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (CalendarException ex in Items)
                {
                    ex.Save(writer, "calendarException");
                }
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            // Replaces the whole content. Only child elements named calendarException are read,
            // and anything else is ignored.
            Clear();
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.NodeType == XmlNodeType.Element && subnode.Name == "calendarException")
                {
                    CalendarException ex = new CalendarException();
                    ex.Load(subnode);
                    Add(ex);
                }
            }
        }

        /// <summary>
        /// Finds the calendar exception by its name.
        /// </summary>
        /// <param name="name">The name of calendar exception to search for.</param>
        /// <returns>Found calendar exception or null if it haven't been found.</returns>
        public CalendarException Search(string name)
        {
            // Returns the first match. Names are not required to be unique, and the comparison is
            // ordinal and case-sensitive.
            IList<CalendarException> items = Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Name == name)
                    return items[i];
            }
            return null;
        }

        /// <summary>
        /// Finds the calendar exception by its name.
        /// </summary>
        /// <param name="name">The name of calendar exception to search for.</param>
        /// <returns>The index of found calendar exception or -1 if it haven't been found.</returns>
        public int IndexOf(string name)
        {
            IList<CalendarException> items = Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Name == name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Inserts an item into the list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, CalendarException newItem)
        {
            // Every item added to the collection takes the collection's schedule.
            newItem.SetSchedule(_schedule);
            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Replaces the item in the list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="newItem">The new value for the item at the specified index.</param>
        protected override void SetItem(int index, CalendarException newItem)
        {
            // Assigning the same instance again does nothing. A replaced item is detached from the
            // schedule only after the new one is in place.
            CalendarException item = Items[index];
            if (item != newItem)
            {
                newItem.SetSchedule(_schedule);
                base.SetItem(index, newItem);
                item.SetSchedule(null);
            }
        }

        /// <summary>
        /// Removes the item at the specified index of the list.
        /// </summary>
        /// <param name="index">The zero-based index of the item to be removed.</param>
        protected override void RemoveItem(int index)
        {
            CalendarException item = Items[index];
            base.RemoveItem(index);
            item.SetSchedule(null);
        }

        /// <summary>
        /// Removes all elements from the list.
        /// </summary>
        protected override void ClearItems()
        {
            // The items are copied first because base.ClearItems empties the list; after that each
            // one is detached from the schedule.
            CalendarException[] items = new CalendarException[Count];
            Items.CopyTo(items, 0);

            base.ClearItems();

            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetSchedule(null);
            }
        }

        /// <summary>
        /// Assigns the schedule to the collection and to every item already in it; items added
        /// later get it in InsertItem.
        /// </summary>
        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
            foreach (CalendarException ex in Items)
            {
                ex.SetSchedule(schedule);
            }
        }

        /// <summary>
        /// Returns the localized "Exception {n}" name with the lowest n from 1 upward that no item
        /// uses yet.
        /// </summary>
        internal string GenerateNewCalendarExceptionName()
        {
            int i = 1;
            while (true)
            {
                string name = string.Format(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "WorkingTimeDialog", "ExceptionDefaultName", "Exception {0}"), i);

                bool exists = false;
                foreach (CalendarException ex in this)
                {
                    if (ex.Name == name)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                    return name;
                i++;
            }
        }
    }



    // BindAttribute for binding calendar exceptions collection from XAML.
    internal class CalendarExceptionBindAttribute : C1BindAttribute
    {
        internal override bool UseConverter { get { return true; } }

        /// <summary>
        /// Serializes the collection to XML text. An empty collection gives text with no root
        /// element.
        /// </summary>
        internal override string ToString(object obj)
        {
            var sb = new System.Text.StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                ((CalendarExceptionCollection)obj).Save(writer, "CalendarException");
            }
            return sb.ToString();
        }

        internal override void FromString(object obj, string value)
        {
            // Null or empty text leaves the collection unchanged. Any other text must be
            // well-formed XML, or LoadXml throws.
            if (!string.IsNullOrEmpty(value))
            {
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(value);
                ((CalendarExceptionCollection)obj).Load(doc.DocumentElement);
            }
        }
    }
}
