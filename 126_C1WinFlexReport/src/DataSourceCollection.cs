using System;
using System.Drawing.Design;
using CM = C1.Win.C1Document;
using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents the collection of <see cref="DataSource"/> objects in the <see cref="C1FlexReport"/> class.
    /// </summary>
    public class DataSourceCollection : ReportObjectNamedList<DataSource>
    {
        //-----------------------------------------------------------
        #region ** fields

        C1FlexReport _owner;

        #endregion

        //-----------------------------------------------------------
        #region ** ctor

        internal DataSourceCollection(C1FlexReport owner)
        {
            // The owner is given to each data source added through AddInt and read back by Report.
            _owner = owner;
        }

        #endregion

        //-----------------------------------------------------------
        #region ** object model

        internal override void ClearInt()
        {
            // Each removed data source loses its back reference to the report before the list is
            // emptied.
            foreach (DataSource item in Items)
            {
                item.ParentReport = null;
            }
            Items.Clear();
        }

        internal override void AddInt(DataSource item)
        {
            // The parent is set before the item enters the list, so every item in the list points
            // back to this report.
            item.ParentReport = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            // Only a parent that is set is cleared; the item is then dropped from the list either
            // way.
            if (Items[index].ParentReport != null)
            {
                Items[index].ParentReport = null;
            }
            Items.RemoveAt(index);
        }

        internal override void InternalAdd(DataSource item)
        {
            // A data source may belong to only one report; add one that already has a parent and
            // this throws before anything changes.
            if (item.ParentReport != null)
                throw new Exception(C1.Win.C1Document.Strings.ItemAlreadyHasOwner);
            base.InternalAdd(item);
        }

        internal override void MoveInt(int index, int newIndex)
        {
            MoveItem(index, newIndex);
        }

        /// <summary>
        /// Adds the specific object to the end of the collection.
        /// </summary>
        public void Add(DataSource dataSource)
        {
            InternalAdd(dataSource);
        }

        /// <summary>
        /// Removes an object from the collection at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Gets a parent report.
        /// </summary>
        public override C1FlexReport Report
        {
            get { return _owner; }
        }
        #endregion
    }
}
