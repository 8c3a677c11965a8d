using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace C1.GanttView
{
	/// <summary>
	/// Represents a collection of <see cref="WorkWeek"/> objects in the Schedule.
	/// </summary>
    [ListBindable(false)]
    public class WorkWeekCollection : BindingList<WorkWeek>
	{
        //-----------------------------------------------------------------------
		#region ** ctor
		/// <summary>
        /// Initializes a new instance of the WorkWeekCollection class.
		/// </summary>
        public WorkWeekCollection()
        {
        }
		#endregion

        //-----------------------------------------------------------------------
        #region ** internals
        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes no element at all.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (WorkWeek week in Items)
                {
                    week.Save(writer, "workWeek");
                }
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            // Clearing first makes the load replace the contents; ClearItems also detaches the old
            // weeks from the schedule.
            Clear();
            foreach (XmlNode wwNode in node.ChildNodes)
            {
                // Text, comments and elements with other names are skipped.
                if (wwNode.NodeType == XmlNodeType.Element &&
                    wwNode.Name == "workWeek")
                {
                    WorkWeek week = new WorkWeek();
                    week.Load(wwNode);
                    Add(week);
                }
            }
        }
        #endregion

		//-----------------------------------------------------------------------
		#region ** public methods
		/// <summary>
		/// Searches for the <see cref="WorkWeek"/> whose name is specified.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="WorkWeek"/> to locate. 
		/// </param>
		/// <returns>
        /// A <see cref="WorkWeek" /> with the specified name if found, otherwise null.
		/// </returns>
        public WorkWeek Search(string name)
        {
            // Returns the first match only. The comparison is ordinal and case-sensitive, and a
            // null name matches nothing because Name is never null.
            IList<WorkWeek> weeks = Items;
            for (int i = 0; i < weeks.Count; i++)
                if (weeks[i].Name == name)
                    return weeks[i];
            return null;
        }

		/// <summary>
        /// Returns the index within the <see cref="WorkWeekCollection" /> of the first 
        /// <see cref="WorkWeek" /> that has a specified name.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="WorkWeek"/> to locate. 
		/// </param>
		/// <returns>
        /// The zero-based index of the first <see cref="WorkWeek" /> with the specified name if found, otherwise -1.
		/// </returns>
        public int IndexOf(string name)
        {
            IList<WorkWeek> weeks = Items;
            for (int i = 0; i < weeks.Count; i++)
            {
                if (weeks[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }
		#endregion

		//-----------------------------------------------------------------------
		#region ** protected methods override
		/// <summary>
		/// Intercepts insert operations.
		/// </summary>
		protected override void InsertItem(int index, WorkWeek newItem)
		{
			// The week is attached before insertion, so handlers of the insert see its schedule
			// already set.
			newItem.SetSchedule(_schedule);

			// do the actual insertion
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Intercepts replacement operations.
		/// </summary>
		protected override void SetItem(int index, WorkWeek newItem)
		{
            WorkWeek originalItem = Items[index];

			// Assigning the same instance again does nothing, not even base.SetItem, so no
			// ListChanged is raised.
			if (originalItem != newItem)
			{
				newItem.SetSchedule(_schedule);

				// do the actual insertion
				base.SetItem(index, newItem);

                // The old week is detached only after the replacement is in place.
                originalItem.SetSchedule(null);
			}
		}

		/// <summary>
		/// Intercepts remove operations.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			WorkWeek item = Items[index];

			// do the actual removal
			base.RemoveItem(index);

			item.SetSchedule(null);
		}

		/// <summary>
		/// Resets all values.
		/// </summary>
		protected override void ClearItems()
		{
            // Takes a snapshot because base.ClearItems empties Items before the weeks are
            // detached.
            WorkWeek[] items = new WorkWeek[Count];
            Items.CopyTo(items, 0);

			// do the actual removal
			base.ClearItems();

			for (int i = 0; i < items.Length; i++)
			{
                items[i].SetSchedule(null);
			}
		}
		#endregion

		//-----------------------------------------------------------------------
		#region ** helpers

		private Schedule _schedule;

        /// <summary>
        /// Also re-points every week already in the list, so weeks added earlier follow the new
        /// schedule.
        /// </summary>
        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
		    foreach (WorkWeek week in Items)
		    {
                week.SetSchedule(schedule);
		    }
        }

        /// <summary>
        /// Returns the first localized "Work Week {n}" name, from n = 1, that no week uses. For
        /// example, with names 1 and 3 taken it returns "Work Week 2". The loop always ends because
        /// the list is finite.
        /// </summary>
        internal string GenerateNewWorkWeekName()
        {
            int i = 1;
            while (true)
            {
                string name = string.Format(
                    BELVIVAN.Localization.C1Localizer.GetString(
                    BELVIVAN.GanttView.RenvaLin.resourceAssemblyName,
                    "WorkingTimeDialog",
                    "WorkWeekDefaultName",
                    "Work Week {0}",
                    null),
                    i);

                // found stays true only when no existing week has this name.
                bool found = true;
                foreach (WorkWeek w in this)
                {
                    if (w.Name == name)
                    {
                        found = false;
                        break;
                    }
                }

                if (found)
                    return name;

                i++;
            }
        }

		#endregion
    }
}
