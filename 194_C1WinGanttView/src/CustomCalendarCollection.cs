using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Represents a collection of <see cref="CustomCalendar"/> objects.
    /// </summary>
    /// <remarks>
    /// The <b>CustomCalendarCollection</b> object holds a collection of <see cref="CustomCalendar"/> objects in 
    /// its <see cref="RenvaLin.CustomCalendars"/> property.
    /// <para>
    /// The <b>CustomCalendarCollection</b> object enables you to access and modify a collection 
    /// of <b>CustomCalendar</b> objects.</para>
    /// </remarks>
    /// <seealso cref="CustomCalendar"/>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [ListBindable(false)]
    public class CustomCalendarCollection : C1.Schedule.BaseCollection<CustomCalendar>
    {
        private Schedule _schedule;
        internal CustomCalendarCollection(Schedule schedule)
            : base(schedule)
        {
            _schedule = schedule;
        }

        #region Events
        /// <summary>
        /// Occurs when other changes the list.
        /// </summary>
        /// <remarks>
        /// The ListChanged event occurs when any changes to the list.
        /// This event is notify changes to UI. For example, when item was inserted then control's 
        /// field also updated.
        /// </remarks>
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Raises the <see cref="ListChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ListChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }
        #endregion

        #region Methods

        // Save & Load

        /// <summary>
        /// Saves an XML file containing the collection.
        /// </summary>
        /// <param name="fileName">The name of the file to contain the custom calendars information.</param>
        public void SaveXml(string fileName)
        {
            SaveXml(fileName, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Saves an XML file containing the collection.
        /// </summary>
        /// <param name="fileName">The name of the file containing the custom calendars
        /// information.</param>
        /// <param name="encoding">The text encoding to use.</param>
        public void SaveXml(string fileName, System.Text.Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                // XmlWriter.Create opens or creates the file itself, so the writer owns the file
                // handle and closing it releases the file.
                writer = XmlWriter.Create(fileName, settings);
                SaveXml(writer);
                // Flushing before Close ensures buffered output reaches the file even if the
                // writer's Close path changes; Close in the finally block releases the file handle
                // when saving throws.
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Saves an XML file containing the collection.
        /// </summary>
        /// <param name="stream">The stream to be used to save information as XML.</param>
        public void SaveXml(Stream stream)
        {
            SaveXml(stream, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Saves an XML file containing the collection.
        /// </summary>
        /// <param name="stream">The stream to be used to save information as XML.</param>
        /// <param name="encoding">The text encoding to use.</param>
        public void SaveXml(Stream stream, System.Text.Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                // The writer wraps a caller-owned stream; closing the writer with default settings
                // also closes that stream, so the caller cannot keep writing to it afterwards.
                writer = XmlWriter.Create(stream, settings);
                SaveXml(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Loads an XML file containing the collection.
        /// </summary>
        /// <param name="fileName">The name of the file to contain the custom calendars
        /// information.</param>
        public void LoadXml(string fileName)
        {	// use the overload that takes the path name instead of the Stream so that we can 
            // get chances to close the stream no matter the LoadXml is successed or not.
            XmlDocument document = new XmlDocument();
            // Clearing the resolver stops the document from fetching external DTDs or entities
            // while parsing.
            document.XmlResolver = null;
            document.Load(fileName);
            LoadXml(document);
        }

        /// <summary>
        /// Loads an XML file containing the collection.
        /// </summary>
        /// <param name="stream">The stream to be used to load the custom calendars information as XML.</param>
        public void LoadXml(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            // Clearing the resolver stops the document from fetching external DTDs or entities
            // while parsing.
            document.XmlResolver = null;
            document.Load(stream);
            LoadXml(document);
        }

        /// <summary>
        /// Loads an XML document containing the collection.
        /// </summary>
        /// <param name="doc">The document to contain the custom calendars information.</param>
        public void LoadXml(XmlDocument doc)
        {
            // Only a root element named exactly "customCalendars" is accepted; without it LoadXml
            // throws and leaves the collection as it is.
            XmlNode calendars = doc.SelectSingleNode("customCalendars");
            if (calendars == null)
                throw new XmlException("The document has no customCalendars root element.");
            Load(calendars);
        }

        private void SaveXml(XmlWriter writer)
        {
            // Save writes no element for an empty collection, so an empty root element is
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
            // Writing nothing when empty keeps the enclosing document free of an empty element;
            // callers must treat a missing element as an empty collection.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (CustomCalendar item in base.Items)
                {
                    item.Save(writer, "customCalendar");
                }
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            // Loading replaces the whole collection: every existing calendar is removed first and
            // detached from the schedule through RemoveItem.
            Clear();
            foreach (XmlNode child in node.ChildNodes)
            {
                // Comments, whitespace and unknown elements are skipped so only "customCalendar"
                // children become calendars.
                if (child.NodeType == XmlNodeType.Element &&
                    child.Name == "customCalendar")
                {
                    CustomCalendar calendar = new CustomCalendar();
                    calendar.Load(child);
                    // Adding goes through InsertItem, so a loaded calendar whose ID duplicates an
                    // earlier one is given a fresh ID rather than rejected.
                    base.Add(calendar);
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="CustomCalendar"/> from the collectoin, that has the specified ID.
        /// </summary>
        /// <param name="id">The custom calendar ID.</param>
        /// <returns>A <see cref="CustomCalendar"/> from the collectoin, that has the specified ID.</returns>
        public CustomCalendar Search(int id)
        {
            // Linear scan returning the first match; SetSchedule keeps IDs unique, so at most one
            // calendar matches an ID.
            IList<CustomCalendar> items = Items;
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].ID == id)
                    return items[i];
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="CustomCalendar"/> from the collectoin, that has the specified name.
        /// </summary>
        /// <param name="name">The custom calendar name.</param>
        /// <returns>A <see cref="CustomCalendar"/> from the collectoin, that has the specified name.</returns>
        public CustomCalendar Search(string name)
        {
            // Names are not made unique, so when several calendars share a name the first one in
            // list order is returned; the comparison is ordinal and case-sensitive.
            IList<CustomCalendar> items = Items;
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].Name == name)
                    return items[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the <see cref="CustomCalendar"/> from the collectoin, that has the specified ID.
        /// </summary>
        /// <param name="id">The custom calendar ID.</param>
        /// <returns> The index of the <see cref="CustomCalendar"/> from the collectoin, that has the specified ID; 
        /// -1 will be returned if the <see cref="CustomCalendar"/> item can't be foundd.</returns>
        public int IndexOf(int id)
        {
            IList<CustomCalendar> items = Items;
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the <see cref="CustomCalendar"/> from the collectoin, that has the specified name.
        /// </summary>
        /// <param name="name">The custom calendar name.</param>
        /// <returns>The index of the <see cref="CustomCalendar"/> from the collectoin, that has the specified name;
        /// -1 will be returned if the <see cref="CustomCalendar"/> item can't be foundd.</returns>
        public int IndexOf(string name)
        {
            // Matches the first calendar with an equal name, in list order, using ordinal
            // case-sensitive comparison.
            IList<CustomCalendar> items = Items;
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].Name == name)
                    return i;
            }
            return -1;
        }

        #endregion //End of Methods

        #region Protected Overrides
        protected override void InsertItem(int index, CustomCalendar newItem)
        {
            // The ID is made unique and the schedule attached before the item enters the list, so
            // the uniqueness check does not compare the calendar against itself.
            SetSchedule(newItem);
            base.InsertItem(index, newItem);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void SetItem(int index, CustomCalendar newItem)
        {
            CustomCalendar oldItem = base.Items[index];
            // Reassigning the same instance skips re-attachment and ID regeneration, but the
            // ItemChanged notification is still raised.
            if (oldItem != newItem)
            {
                // The new calendar is checked against the list while the old one is still present,
                // so it cannot take the old calendar's ID.
                SetSchedule(newItem);
                base.SetItem(index, newItem);
                // The old calendar is detached only after it has left the list.
                ClearSchedule(oldItem);
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        protected override void RemoveItem(int index)
        {
            CustomCalendar item = base.Items[index];
            base.RemoveItem(index);
            // The calendar is detached after removal so it no longer refers to the schedule once
            // it is out of the collection.
            ClearSchedule(item);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void ClearItems()
        {
            // Items are removed one at a time instead of calling base.ClearItems so each calendar
            // is detached and listeners get one ItemDeleted per item, always at index 0.
            while (base.Items.Count > 0)
                RemoveItem(0);
        }
        #endregion

        #region Helper Function
        private void ClearSchedule(CustomCalendar calendar)
        {
            calendar.SetSchedule(null);
        }
        /// <summary>
        /// Gives the calendar an ID that no calendar already in the list uses, then attaches it to
        /// this collection's schedule. An ID of -1 means none has been assigned yet.
        /// </summary>
        private void SetSchedule(CustomCalendar calendar)
        {
            IList<CustomCalendar> items = Items;
            if (calendar.ID == -1)
                calendar.ID = Util.GenerateID();

            // A newly generated ID may itself collide, so the whole list is rescanned after every
            // regeneration until a full pass finds no match.
            bool needRepeat;
            do
            {
                needRepeat = false;
                int ID = calendar.ID;
                for (int i = (items.Count - 1); i >= 0; --i)
                {
                    if (items[i].ID == ID)
                    {
                        calendar.ID = Util.GenerateID();
                        needRepeat = true;
                        break;
                    }
                }
            } while (needRepeat);
            calendar.SetSchedule(_schedule);
        }
        #endregion
    }
}
