/*
 * Keeps the list of advanced filters with unique IDs. Every insertion, including each Add during
 * Load, ignores a filter already in the list and regenerates an incoming filter's ID until no
 * stored filter shares it. Save writes each filter under its own node name inside one wrapper
 * element, and Load clears the list and rebuilds it from that element's children.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;
using System.Xml;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents a collection of AdvancedFilter objects.
	/// </summary>
	public class AdvancedFilterCollection : BindingList<AdvancedFilter>
	{
		#region ** override methods
		/// <summary>
		/// Insert AdvancedFilter object at the specified index.
		/// </summary>
		/// <param name="index">The index where item is inserted at.</param>
		/// <param name="item">The AdvancedFilter object to be add.</param>
		protected override void InsertItem(int index, AdvancedFilter item)
		{
			// Adding a filter that is already present is silently ignored, so the list never holds
			// the same filter twice.
			if (Contains(item))
				return;
			// Changes the caller's filter object: its ID may differ after insertion, so code keyed
			// by the old ID must reread it.
			MakeIDBecomeUnique(item);
			base.InsertItem(index, item);
		}

		#endregion

		#region ** public & internal method

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			foreach (AdvancedFilter item in base.Items)
			{
				item.Save(writer, item.NodeName);
			}
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			Clear();
			foreach (XmlNode itemNode in node.ChildNodes)
			{
				AdvancedFilter filter = new AdvancedFilter();
				filter.Load(itemNode);
				Add(filter);
			}
		}
		#endregion

        #region ** internal & private methods
        internal string GenerateNameForNewItem()
        {
            int incrementIndex = 1;
            while (true)
            {
                // Tries the localized default name followed by 1, 2, and so on; if the names
                // ending in 1 and 2 are taken, it returns the one ending in 3.
                string candidateName = Strings.Filter.DefaultFilterName + incrementIndex.ToString("D");
                if (IsUniqueName(candidateName))
                    return candidateName;
                incrementIndex++;
            }
        }

        private bool IsUniqueName(string name)
        {
            foreach (AdvancedFilter item in this)
            {
                if (item.Name == name)
                    return false;
            }
            return true;
        }
        #endregion

        #region ** private methods

        private void MakeIDBecomeUnique(AdvancedFilter filter)
		{
			// Repeats until the generated ID matches no stored filter, since one new ID may also
			// collide.
			while (HasExistID(filter.ID))
				filter.ID = Util.GenerateID();
		}

		private bool HasExistID(int id)
		{
			foreach (AdvancedFilter item in this.Items)
			{
				if (item.ID == id)
					return true;
			}
			return false;
		}

		#endregion
	}

}
