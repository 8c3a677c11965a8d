using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a collection of <see cref="RibbonGroup"/> objects.
    /// </summary>
    [Editor("C1.Win.C1Ribbon.Design.RibbonGroupCollectionEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
    [ListBindable(false)]
    public class RibbonGroupCollection : CollectionBase, IList
    {
        /// <summary>
        /// The tab that owns these groups; each group's element is mirrored into
        /// _tab.XRibbonTab.Groups at the same index.
        /// </summary>
        private RibbonTab _tab;
        /// <summary>
        /// When set, groups leaving the collection keep their quick-access-bar entries, for example
        /// while they are being moved.
        /// </summary>
        private bool _holdQatItems = false;

        internal RibbonGroupCollection(RibbonTab tab)
        {
            _tab = tab;
        }

        internal void SetRibbonControl(IRibbonControl ribbonControl)
        {
            ArrayList items = this.InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                ((IRibbonItem)items[i]).RibbonControl = ribbonControl;
            }
        }

        internal void OnParentVisibleUpdated()
        {
            ArrayList items = this.InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                ((IRibbonItem)items[i]).OnParentVisibleUpdated();
            }
        }

        internal RibbonTab Tab
        {
            get { return _tab; }
        }

        internal bool HoldQatItems
        {
            get { return _holdQatItems; }
            set { _holdQatItems = value; }
        }

        internal ArrayList GetInnerList()
        {
            return this.InnerList;
        }

        /// <summary>
        /// Gets or sets a <see cref="RibbonGroup"/> by its index.
        /// </summary>
        public RibbonGroup this[int index]
        {
            get
            {
                return (RibbonGroup)this.InnerList[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonGroup"/> by its name.
        /// </summary>
        public RibbonGroup this[string name]
        {
            get
            {
                // An unknown name gives IndexOf -1, so List[-1] throws
                // ArgumentOutOfRangeException.
                return (RibbonGroup)this.List[this.IndexOf(name)];
            }
        }

        /// <summary>
        /// Checks if collection contains a group with the specified name.
        /// </summary>
        /// <param name="name">The name of group.</param>
        /// <returns>The value true if collection contains a group with the specified name.</returns>
        public bool Contains(string name)
        {
            return this.IndexOf(name) > -1;
        }

        /// <summary>
        /// Retrieves an index of a group with the specified name.
        /// </summary>
        /// <param name="name">The name of group.</param>
        /// <returns>The index of a group with the specified name.</returns>
        public int IndexOf(string name)
        {
            ArrayList items = this.InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                // Every entry is cast to RibbonGroup; OnValidate ensures that only groups are ever
                // stored.
                if (((RibbonGroup)items[i]).Name == name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Checks if collection contains the specified group.
        /// </summary>
        /// <param name="group">The <see cref="RibbonGroup"/>.</param>
        /// <returns>The value true if collection contains the specified group.</returns>
        public bool Contains(RibbonGroup group)
        {
            return this.InnerList.Contains(group);
        }

        /// <summary>
        /// Retrieves an index of a specified group.
        /// </summary>
        /// <param name="group">The <see cref="RibbonGroup"/>.</param>
        /// <returns>An index of a specified group.</returns>
        public int IndexOf(RibbonGroup group)
        {
            return this.InnerList.IndexOf(group);
        }

        /// <summary>
        /// Compares by reference and ignores any Equals override, unlike IndexOf(RibbonGroup).
        /// </summary>
        internal int IndexOfRef(RibbonGroup group)
        {
            for (int i = 0; i < this.InnerList.Count; i++)
            {
                if (this.InnerList[i] == group)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Creates a new <see cref="RibbonGroup"/> and adds it to the collection.
        /// </summary>
        /// <param name="text">The text of new group.</param>
        /// <returns>The new <see cref="RibbonGroup"/>.</returns>
        public RibbonGroup Add(string text)
        {
            RibbonGroup group = new RibbonGroup(text);
            this.List.Add(group);
            return group;
        }

        /// <summary>
        /// Adds the specified <see cref="RibbonGroup"/> to the collection.
        /// </summary>
        /// <param name="group">The <see cref="RibbonGroup"/>.</param>
        /// <returns>An index of the added group.</returns>
        public int Add(RibbonGroup group)
        {
            return this.List.Add(group);
        }

        /// <summary>
        /// Inserts the specified group into the collection at specified index location.
        /// </summary>
        /// <param name="index">The index to insert the group.</param>
        /// <param name="group">The <see cref="RibbonGroup"/>.</param>
        public void Insert(int index, RibbonGroup group)
        {
            this.List.Insert(index, group);
        }

        /// <summary>
        /// Removes the specified group from the collection.
        /// </summary>
        /// <param name="group">The <see cref="RibbonGroup"/>.</param>
        public void Remove(RibbonGroup group)
        {
            this.List.Remove(group);
        }

        internal void RemoveRef(RibbonGroup group)
        {
            int index = this.IndexOfRef(group);
            if (index >= 0)
            {
                this.List.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes all groups from the collection and dispose them.
        /// </summary>
        public void ClearAndDisposeGroups()
        {
            if (this.Count > 0)
            {
                // Works on a copy because Detach may change this collection while the loop runs.
                ArrayList list = (ArrayList)this.InnerList.Clone();
                for (int i = 0; i < list.Count; i++)
                {
                    ((RibbonGroup)list[i]).Detach();
                }

                // Groups are cleared before they are disposed, so the clear handlers still see
                // live objects.
                this.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    ((RibbonGroup)list[i]).Dispose();
                }
            }
        }

        #region Overrides from CollectionBase

        /// <summary>
        /// Performs additional custom processes before validating a value.
        /// </summary>
        /// <param name="value">The object to validate. </param>
        /// <exception cref="System.ArgumentException"> If the value parameter does not derive from the <see cref="RibbonGroup"/> object.</exception>
        protected override void OnValidate(object value)
        {
            if (!(value is RibbonGroup))
                throw new ArgumentException(Strings.MiscStrings.GroupNotDeriveFromRibbonGroup, "group");
        }

        /// <summary>
        /// Performs additional custom processes after adding a new <see cref="RibbonGroup"/> to the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which value can be found.</param>
        /// <param name="value">The <see cref="RibbonGroup"/> of the element to inserted.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            RibbonGroup group = (RibbonGroup)value;
            ((IRibbonItem)group).SetOwner(_tab, this);

            // Keeps the visual group list in step with this list: the element goes in at the same
            // index.
            _tab.XRibbonTab.Groups.Insert(index, group.XRibbonGroup);

            this.UpdateRibbonSize();

            this.SiteGroup(group);
        }

        /// <summary>
        /// Performs additional custom processes after removing a <see cref="RibbonGroup"/> from the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which value can be found.</param>
        /// <param name="value">The <see cref="RibbonGroup"/> of the removed element.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            RibbonGroup group = (RibbonGroup)value;
            // Takes the group off the quick-access bar before its owner is cleared, because the
            // lookup goes through the tab's ribbon.
            RemoveGroupFromQat(group);
            ((IRibbonItem)group).SetOwner(null, null);
            group.XRibbonGroup.SetParent(null);

            _tab.XRibbonTab.Groups.RemoveAt(index);

            this.UpdateRibbonSize();
        }

        /// <summary>
        /// Performs additional custom processes after setting a value in the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which oldValue can be found.</param>
        /// <param name="oldValue">The value to replace with newValue.</param>
        /// <param name="newValue">The new value of the element at index.</param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            RibbonGroup group = (RibbonGroup)oldValue;
            RemoveGroupFromQat(group);
            ((IRibbonItem)group).SetOwner(null, null);
            group.XRibbonGroup.SetParent(null);

            group = (RibbonGroup)newValue;
            ((IRibbonItem)group).SetOwner(_tab, this);
            _tab.XRibbonTab.Groups[index] = group.XRibbonGroup;

            this.UpdateRibbonSize();

            this.SiteGroup(group);
        }


        /// <summary>
        /// Performs additional custom processes when clearing the contents of the collection.
        /// </summary>
        protected override void OnClearComplete()
        {
            // Walks the visual groups rather than InnerList, which is already empty once the clear
            // has finished.
            foreach (XRibbonGroup xRibbonGroup in _tab.XRibbonTab.Groups)
            {
                IRibbonItem ribbonItem = xRibbonGroup.RibbonItem;
                RemoveGroupFromQat((RibbonGroup)ribbonItem);
                ribbonItem.SetOwner(null, null);
                xRibbonGroup.SetParent(null);
            }

            _tab.XRibbonTab.Groups.Clear();

            this.UpdateRibbonSize();
        }
        #endregion

        #region Internal implementation


        internal void RemoveGroupFromQat(RibbonGroup group)
        {
            if (!this._holdQatItems)
            {
                C1Ribbon ribbon = this._tab.Ribbon as C1Ribbon;
                if (ribbon != null)
                {
                    RibbonUtil.RemoveFromQat(ribbon.Qat, group);
                }
            }
        }

        private void UpdateRibbonSize()
        {
            // Skipped while the tab is initializing, so many changes made at load time cause only
            // one layout pass later.
            if (!_tab.Initializing)
            {
                // Emptying the content children forces the tab to lay out its groups again.
                _tab.XRibbonTab.Content.Children.Clear();
                _tab.Ribbon.UpdateState(false, true);
            }
        }

        private void SiteGroup(RibbonGroup group)
        {
            // Adds groups created in code to the design container with a unique name; groups that
            // are already sited, or added during initialization, are left alone.
            if (group.Site == null && !_tab.Initializing)
            {
                var container = _tab.Container;
                if (container != null)
                {
                    container.Add(group, Util.GetUniqueName(container, group.ID));
                }
            }
        }

        #endregion
        #region IList implementation.

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this.InnerList[index];
            }
            set
            {
                OnValidate(value);
                // Disposed groups are ignored without an error.
                if (((RibbonGroup)value).IsDisposed)
                {
                    return;
                }

                // A group that is already in the list is not set a second time; the slot stays
                // unchanged.
                if (this.InnerList.Contains(value))
                {
                    return;
                }

                // A group that belongs to another owner is cloned, so that one instance never has
                // two parents.
                if (((IRibbonItem)value).Owner != null)
                {
                    value = ((RibbonGroup)value).Clone();
                }

                var oldValue = this.InnerList[index];
                this.OnSet(index, oldValue, value);
                this.InnerList[index] = value;
                this.OnSetComplete(index, oldValue, value);
            }
        }

        int System.Collections.IList.Add(object value)
        {
            OnValidate(value);
            if (((RibbonGroup)value).IsDisposed)
            {
                return -1;
            }
            int index;
            index = this.InnerList.IndexOf(value);
            // Adding a group that is already present returns its existing index and does not
            // insert it again.
            if (index >= 0)
            {
                return index;
            }

            if (((IRibbonItem)value).Owner != null)
            {
                value = ((RibbonGroup)value).Clone();
            }
            this.OnInsert(this.InnerList.Count, value);
            index = this.InnerList.Add(value);
            this.OnInsertComplete(index, value);
            return index;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.OnValidate(value);
            if (((RibbonGroup)value).IsDisposed)
            {
                return;
            }

            if (this.InnerList.Contains(value))
            {
                return;
            }

            if (((IRibbonItem)value).Owner != null)
            {
                value = ((RibbonGroup)value).Clone();
            }
            this.OnInsert(index, value);
            this.InnerList.Insert(index, value);
            this.OnInsertComplete(index, value);
        }

        void System.Collections.IList.Remove(object value)
        {
            this.OnValidate(value);
            // Removes the stored instance found by Equals, so the handlers get the object that was
            // actually stored.
            int index = this.InnerList.IndexOf(value);
            if (index >= 0)
            {
                value = this.InnerList[index];
                this.OnRemove(index, value);
                this.InnerList.RemoveAt(index);
                this.OnRemoveComplete(index, value);
            }
        }

        #endregion
    }
}
