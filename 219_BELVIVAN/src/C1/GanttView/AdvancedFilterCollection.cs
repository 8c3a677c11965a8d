/*
 * Keeps the saved advanced filters as a bindable list in which each filter object appears at most
 * once and every ID stays distinct. An inserted filter's ID is regenerated until no other member
 * has it. The collection also writes and reads the whole list as one XML element and proposes the
 * next free default name for a new filter.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class AdvancedFilterCollection : BindingList<AdvancedFilter>
    {
        /// <summary>
        /// Every Add and Insert on the binding list passes through here. A filter already in the
        /// list, compared by reference, is ignored. Otherwise its ID may change before insertion,
        /// so callers should read the ID back afterwards.
        /// </summary>
        protected override void InsertItem(int index, AdvancedFilter item)
        {
            if (Contains(item))
            {
                return;
            }
            MakeIDBecomeUnique(item);
            base.InsertItem(index, item);
        }

        void MakeIDBecomeUnique(AdvancedFilter filter)
        {
            // Util.GenerateID is called repeatedly until the ID is free. The filter being inserted
            // is not yet in Items, so its own ID never counts against it.
            while (HasExistID(filter.ID))
            {
                filter.ID = Util.GenerateID();
            }
        }

        bool HasExistID(int id)
        {
            foreach (AdvancedFilter filter in this.Items)
            {
                if (filter.ID == id)
                {
                    return true;
                }
            }
            return false;
        }

        #region serialization

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            foreach (AdvancedFilter filter in this.Items)
            {
                filter.Save(writer, filter.NodeName);
            }

            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // Existing filters are dropped first. Each child node, whatever its name, becomes a
            // new AdvancedFilter and goes through Add, so duplicate IDs in the XML are made
            // unique.
            this.Clear();

            foreach (XmlNode node2 in node.ChildNodes)
            {
                AdvancedFilter newFilter = new AdvancedFilter();
                newFilter.Load(node2);
                this.Add(newFilter);
            }
        }

        #endregion

        internal String GenerateNameForNewItem()
        {
            // Tries the localized prefix with 1, 2, 3 and so on. With filters named Filter1 and
            // Filter2 and a prefix of Filter, the result is Filter3, since names are compared with
            // ordinary string equality.
            int startValue = 1;
            while (true)
            {
                string namestart = C1Localizer.GetString(
                  RenvaLin.resourceAssemblyName, "FilterDialog", "AdvanceFilter_Name", "Filter",null);
                string name = namestart + startValue.ToString("D");
                if (IsUniqueName(name))
                {
                    return name;
                }
                startValue++;
            }
        }

        bool IsUniqueName(String name)
        {
            foreach (AdvancedFilter filter in this)
            {
                if (filter.Name == name)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
