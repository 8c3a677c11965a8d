using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.Layout
{
    /// <summary>
    /// DashboardCollection serves as an abstract base class representing a collection 
    /// of <see cref="DashboardItem"/>s, which can be used to enumerate, sort and compare DashboardItems.
    /// </summary>
    public abstract class DashboardCollection : IEnumerable<DashboardItem>
    {
        #region Internal properties
        /// <summary>
        /// Contains the ItemContainers in the collection.
        /// </summary>
        internal List<DashboardItem> _items = new List<DashboardItem>();

        /// <summary>
        /// Indicates whether the collection needs to be recreated. 
        /// If dirty is true the next time the collection is accessed
        /// its Populate method will be called automatically.
        /// </summary>
        internal bool Dirty { get; set; }
        #endregion

        #region Protected methods
        /// <summary>
        /// Automatically invoked by this class when its _items structure has become outdated by some 
        /// modifications in layout or layout order of the ci and cis are changed on the interface. 
        /// This method must be overridden to keep the elements of _items up to date.
        /// </summary>
        protected abstract void Populate();
        #endregion

        #region Internal methods
        /// <summary>
        /// Adds a DashboardItem instance to DashboardCollection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal DashboardItem Add(DashboardItem item)
        {
            // Only the Id and Items of the passed instance reach the abstract Add. That overload
            // decides what is stored, and it may return null.
            return Add(item.Id, item.Items);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Adds a new <see cref="DashboardItem"/> to the collection of <b>Dashboards</b> under the specified cell.
        /// </summary>
        /// <param name="id">Identification of <see cref="DashboardItem"/>.</param>
        /// <param name="items">Indices or objects (array, list, collection etc.) to serve as content of the ItemContainer instance.</param>
        /// <returns>New <see cref="DashboardItem"/> if added, otherwise null.</returns>
        public abstract DashboardItem Add(string id, IList items);

        /// <summary>
        /// Discards all the <see cref="DashboardItem"/> instances in the <b>Dashboards</b>.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Removes a <see cref="DashboardItem"/> from the collection of <b>Dashboards</b>.
        /// </summary>
        /// <param name="id">Identification of <see cref="DashboardItem"/>.</param>
        /// <returns>Returns true if the <see cref="DashboardItem"/> was successfully removed, otherwise false.</returns>
        public abstract bool Remove(string id);

        /// <summary>
        /// Inserts the <see cref="DashboardItem"/> before the specified cell.
        /// </summary>
        /// <param name="id">Identification of the destination cell.</param>
        /// <param name="item"><see cref="DashboardItem"/> the origin item.</param>
        [Obsolete]
        public abstract void InsertBefore(string id, DashboardItem item);

        /// <summary>
        /// Inserts the <see cref="DashboardItem"/> after the specified cell.
        /// </summary>
        /// <param name="id">Identification of the destination cell.</param>
        /// <param name="item"><see cref="DashboardItem"/> the origin item.</param>
        [Obsolete]
        public abstract void InsertAfter(string id, DashboardItem item);

        /// <summary>
        /// Moves the <see cref="DashboardItem"/> to a new position in <b>Dashboards</b> collection.
        /// </summary>
        /// <param name="id">Identification of the destination cell.</param>
        /// <param name="item"><see cref="DashboardItem"/> the origin item.</param>
        public abstract void MoveBefore(string id, DashboardItem item);

        /// <summary>
        /// Moves the <see cref="DashboardItem"/> to a new position in <b>Dashboards</b> collection.
        /// </summary>
        /// <param name="id">Identification of the destination cell.</param>
        /// <param name="item"><see cref="DashboardItem"/> the origin item.</param>
        public abstract void MoveAfter(string id, DashboardItem item);
        #endregion

        #region IEnumerable implementation
        /// <summary>
        /// Both enumerators read through Items, so enumerating runs Populate while Dirty is set, as
        /// Count and the indexers do.
        /// </summary>
        IEnumerator<DashboardItem> IEnumerable<DashboardItem>.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
        #endregion

        #region Variables, properties, indexers
        /// <summary>
        /// Gets the list containing the ItemContainers in the collection.
        /// Populates the list if it's marked as dirty.
        /// </summary>
        protected List<DashboardItem> Items
        {
            // Every read goes through this getter. It leaves Dirty unchanged, so Populate is
            // expected to reset it; otherwise every access repopulates.
            get
            {
                if (Dirty)
                {
                    Populate();
                }
                return _items;
            }
        }

        /// <summary>
        /// Gets the number of the ItemContainer instances in the collection.
        /// </summary>
        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Gets the ItemContainer with the specified zero-based index in the collection.
        /// </summary>
        public DashboardItem this[int index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from List<T>.
            get { return Items[index]; }
        }

        /// <summary>
        /// Gets the ItemContainer with the specified id in the collection.
        /// </summary>
        public DashboardItem this[string id]
        {
            get
            {
                // A null id returns null instead of throwing.
                if (id == null)
                {
                    return null;
                }

                // An id with a '~' is matched by the text after the first '~'. For example,
                // "a~b~c" matches an item whose Id is "b". An id without '~' is used unchanged.
                var parts = id.Split('~');
                if (parts.Length > 1)
                {
                    id = parts[1];
                }

                // This is a linear, case-sensitive search, and the first match wins. If ids
                // repeat, only the earliest item can be found.
                foreach (var itemContainer in Items)
                {
                    if (itemContainer.Id == id)
                    {
                        return itemContainer;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The base has no selection and always returns null. Subclasses override this to report
        /// one.
        /// </summary>
        internal virtual DashboardItem SelectedItem { get { return null; } }
        #endregion
    }
}
