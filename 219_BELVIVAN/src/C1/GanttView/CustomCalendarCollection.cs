using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Represents the collection of the custom calendars.
    /// </summary>
    [ListBindable(false)]
    public class CustomCalendarCollection : 
        C1.Schedule.BaseCollection<CustomCalendar>
    {
        /// <summary>
        /// Schedule handed to each calendar as it enters the collection. It is also passed to the
        /// base collection.
        /// </summary>
        Schedule _schedule;

        /// <summary>
        /// Internal, so only code in this assembly creates the collection and binds it to a
        /// schedule.
        /// </summary>
        internal CustomCalendarCollection(Schedule schedule)
            : base(schedule)
        {
            _schedule = schedule;
        }

        #region ListChanged

        /// <summary>
        /// Occurs when the list changes.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Raises the ListChanged event.
        /// </summary>
        /// <param name="e">A ListChangedEventArgs that contains the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Only the ItemAdded, ItemChanged and ItemDeleted overrides below raise this.
            // ClearItems reports one ItemDeleted per item rather than a Reset.
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }

        #endregion

        #region Save and Load

        /// <summary>
        /// Saves the custom calendars to a file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public void SaveXml(string fileName)
        {
            SaveXml(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the custom calendars to a file using the specified encoding.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="encoding">Character encoding.</param>
        public void SaveXml(string fileName, Encoding encoding)
        {
            // Declared outside the try so the finally block can close whatever writer was created,
            // even when writing fails partway.
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                // The file is created or overwritten here. With Indent on, each calendar element
                // goes on its own line.
                writer = XmlWriter.Create(fileName, settings);
                SaveXml(writer);

                // Flush before Close so buffered output reaches the file before the handle is
                // released.
                writer.Flush();
            }
            finally
            {
                // Stays null if XmlWriter.Create threw, so Close is skipped in that case.
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Saves the custom calendars to a stream.
        /// </summary>
        /// <param name="stream">The stream where the custom calendars will be written.</param>
        public void SaveXml(Stream stream)
        {
            SaveXml(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the custom calendars to a stream using the specified encoding.
        /// </summary>
        /// <param name="stream">The stream where the custom calendars will be written.</param>
        /// <param name="encoding">Character encoding.</param>
        public void SaveXml(Stream stream, Encoding encoding)
        {
            // Same pattern as the file overload. Close on this writer also closes the stream,
            // because XmlWriterSettings.CloseOutput defaults to false only for streams, and
            // Create(Stream) leaves it false. So the caller's stream stays open here.
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                // Writing starts at the stream's current position. The stream is not rewound
                // first.
                writer = XmlWriter.Create(stream, settings);
                SaveXml(writer);

                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Restores custom calendars from a file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public void LoadXml(string fileName)
        {
            // The whole document is parsed before the collection is touched, so a malformed file
            // throws and leaves the existing calendars in place.
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            LoadXml(doc);
        }

        /// <summary>
        /// Restores custom calendars from a stream.
        /// </summary>
        /// <param name="stream">The stream containing the custom calendars.</param>
        public void LoadXml(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            LoadXml(doc);
        }

        /// <summary>
        /// Restores custom calendars from an Xml document.
        /// </summary>
        /// <param name="doc">Xml document.</param>
        public void LoadXml(XmlDocument doc)
        {
            // The root must be named "customCalendars". This matches the element name written by
            // SaveXml(XmlWriter).
            XmlNode node = doc.SelectSingleNode("customCalendars");
            if (node == null)
                throw new XmlException("The document has no customCalendars root element.");
            // Load clears the collection first, so a successful load replaces the calendars rather
            // than merging them.
            Load(node);
        }

        private void SaveXml(XmlWriter writer)
        {
            // The root element name here must stay in step with the name LoadXml(XmlDocument)
            // selects. Save writes nothing for an empty collection, so an empty root element is
            // written here to keep the saved document loadable by LoadXml.
            if (Count > 0)
                Save(writer, "customCalendars");
            else
            {
                writer.WriteStartElement("customCalendars");
                writer.WriteEndElement();
            }
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes nothing at all, not even the root element; SaveXml
            // writes an empty root itself.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);

                // Items are written in collection order, so the index positions survive a save and
                // load.
                foreach (CustomCalendar calendar in base.Items)
                {
                    calendar.Save(writer, "customCalendar");
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Clear goes through ClearItems, which detaches every calendar from the schedule and
        /// raises one ItemDeleted per item before anything is loaded.
        /// </summary>
        internal void Load(XmlNode node)
        {
            this.Clear();

            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Comments, whitespace and text nodes are skipped. Only elements named
                // "customCalendar" become calendars, and any other element is ignored.
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    if (childNode.Name == "customCalendar")
                    {
                        CustomCalendar calendar = new CustomCalendar();
                        calendar.Load(childNode);
                        // Add goes through InsertItem, so a loaded ID that repeats one already
                        // added is replaced with a new generated ID.
                        base.Add(calendar);
                    }
                }
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Searches the calendar with the specified ID.
        /// </summary>
        /// <param name="id">The specified ID.</param>
        /// <returns>The CustomCalendar whose ID is the same as the ID is specified; or null if no match found.</returns>
        public CustomCalendar Search(int id)
        {
            // Linear scan. IDs are kept unique by SetSchedule, so the first match is the only one.
            IList<CustomCalendar> items = base.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ID == id)
                    return items[i];
            }
            return null;
        }

        /// <summary>
        /// Searches the calendar with the specified name.
        /// </summary>
        /// <param name="name">The specified name.</param>
        /// <returns>The CustomCalendar whose name is the same as the name is specified; or null if no match found.</returns>
        public CustomCalendar Search(string name)
        {
            // Names are not kept unique, so this returns the first calendar with that name in
            // collection order. The comparison is ordinal and case-sensitive.
            IList<CustomCalendar> items = base.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Name == name)
                    return items[i];
            }
            return null;
        }

        #endregion

        #region IndexOf

        /// <summary>
        /// Determines the index of the calendar with the specified ID.
        /// </summary>
        /// <param name="id">The specified ID.</param>
        /// <returns>The index of the calendar whose ID is the same as the ID is specified; or -1 if no match found.</returns>
        public int IndexOf(int id)
        {
            // Returns the position in the current order. It changes when earlier items are
            // inserted or removed.
            IList<CustomCalendar> items = base.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Determines the index of the calendar with the specified name.
        /// </summary>
        /// <param name="name">The specified name.</param>
        /// <returns>The index of the calendar whose name is the same as the name is specified; or -1 if no match found.</returns>
        public int IndexOf(string name)
        {
            // Same first-match rule as Search(string).
            IList<CustomCalendar> items = base.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Name == name)
                    return i;
            }
            return -1;
        }
        #endregion

        #region Overrides

        #region Insert

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which newItem should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, CustomCalendar newItem)
        {
            // order is important: first local changes then notify external
            SetSchedule(newItem);
            // SetSchedule runs before the item is in the list, so its uniqueness scan never
            // matches the new calendar against itself.
            base.InsertItem(index, newItem);
            // Listeners are notified only after the item is stored and attached, so a handler
            // reading the collection sees the new calendar at the given index.
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        #endregion

        #region Set

        /// <summary>
        /// Replaces the item at the specified index whith the specified item.
        /// </summary>
        /// <param name="index">The zero-based index of item to be replaced.</param>
        /// <param name="newItem">The new item for the specified index.</param>
        protected override void SetItem(int index, CustomCalendar newItem)
        {
            // The replaced item is read before the base call overwrites the slot, so it can still
            // be detached afterwards.
            CustomCalendar oldItem = base.Items[index];
            // Reassigning the same instance skips the reattach. This keeps its ID from being
            // regenerated, because the uniqueness scan would otherwise find the calendar's own ID
            // in the list and change it. ItemChanged is still raised.
            if (!object.ReferenceEquals(oldItem, newItem))
            {
                // order is important: first local changes then notify external
                SetSchedule(newItem);
                base.SetItem(index, newItem);
                // The old calendar is detached only after the new one is stored, so the slot
                // always holds an attached calendar.
                ClearSchedule(oldItem);
            }

            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        #endregion

        #region Remove

        /// <summary>
        /// Removes item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // order is important: first local changes then notify external
            CustomCalendar item = base.Items[index];
            // The item is removed before it is detached and before listeners run, so handlers see
            // the list without it.
            base.RemoveItem(index);
            ClearSchedule(item);
            // The index reported is where the item was. After this, later items have shifted down
            // by one.
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        #endregion

        #region Clear

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Removing item by item instead of calling base.ClearItems means every calendar is
            // detached and gets its own ItemDeleted event. Index 0 is used each time because the
            // list shrinks from the front.
            while (base.Items.Count > 0)
            {
                RemoveItem(0);
            }
        }

        #endregion

        /// <summary>
        /// A calendar detached here can be added to another collection.
        /// </summary>
        private void ClearSchedule(CustomCalendar calendar)
        {
            calendar.SetSchedule(null);
        }

        private void SetSchedule(CustomCalendar calendar)
        {
            IList<CustomCalendar> list = base.Items;

            // -1 marks a calendar that has no ID yet.
            if (calendar.ID == -1)
            {
                calendar.ID = Util.GenerateID();
            }

            // generate new ID until it's unique
            bool needGenerate;
            // A new ID can collide with another existing one, so the full scan repeats until a
            // pass finds no match. Example: with IDs 5 and 7 present, an incoming 5 is
            // regenerated. If that yields 7, a second pass regenerates again.
            do
            {
                needGenerate = false;

                int id = calendar.ID;
                // The scan covers only calendars already in the list. The caller must not have
                // inserted the incoming calendar yet, or it would collide with itself forever.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].ID == id)
                    {
                        calendar.ID = Util.GenerateID();
                        needGenerate = true;
                        break;
                    }
                }
            } while (needGenerate);

            // The calendar is attached only after its ID is final, so the schedule never sees a
            // duplicate ID.
            calendar.SetSchedule(_schedule);
        }
        #endregion
    }
}
