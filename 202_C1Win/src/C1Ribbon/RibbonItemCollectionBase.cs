/*
 * Keeps the child items of one ribbon item or group and mirrors changes into three places: the
 * owner's element list for this list type, the matching collections of the owner's clones (found
 * through the shared item's sync elements or the shared group's sync groups), and the Quick Access
 * Toolbar, from which removed items are taken out. Public calls reach the explicit IList members,
 * which hand off to the CollectionBase completion hooks below. Those hooks push each change to the
 * clones through the Direct methods, whose _direct flag makes the clone collections skip type
 * validation and not propagate again. A BeginUpdate/EndUpdate counter holds back theme
 * reapplication and change notification until the outermost EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Provides base functionality for a collection of <see cref="RibbonItem"/>.
    /// </summary>
    public abstract class RibbonItemCollectionBase : CollectionBase, IList
    {
        /// <summary>
        /// Item or group whose children these are; it supplies validation (IsValidItem), the
        /// element list, the design container and the clone set.
        /// </summary>
        private IRibbonItem _owner;
        /// <summary>
        /// Which child list of the owner this collection is; passed to GetItems/GetElements so that
        /// clones update the same list and not a sibling one.
        /// </summary>
        private ItemListType _listType;
        /// <summary>
        /// Nesting depth of BeginUpdate; while above zero the hooks skip ReapplyTheme and
        /// CollectionChanged.
        /// </summary>
        private int _updating;
        /// <summary>
        /// When true, RemoveItemFromQat does nothing, so items removed here stay on the Quick
        /// Access Toolbar.
        /// </summary>
        private bool _holdQatItems;
        /// <summary>
        /// True only while a Direct method runs; it turns off IsValidItem checks, clone
        /// propagation, siting and refresh, so a clone collection receiving a mirrored change does
        /// not mirror it back.
        /// </summary>
        private bool _direct;

        internal RibbonItemCollectionBase(IRibbonItem owner, ItemListType listType)
        {
            _owner = owner;
            _listType = listType;
        }

        /// <summary>
        /// Reaches only the direct children; how each child passes the control further down is up
        /// to the child.
        /// </summary>
        internal virtual void SetRibbonControl(IRibbonControl ribbonControl)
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

        /// <summary>
        /// An item that already has an owner is cloned, so one instance never sits in two
        /// collections; adding a button that lives in another group inserts a copy and leaves the
        /// original in place. A null result makes IList.Add return -1 and Insert or the indexer do
        /// nothing.
        /// </summary>
        internal virtual object PrepareNewItem(object value)
        {
            if (((IRibbonItem)value).Owner != null)
            {
                return ((RibbonItem)value).Clone();
            }

            return value;
        }

        /// <summary>
        /// Empty hooks that bracket each completion hook, for derived collections to override.
        /// </summary>
        internal virtual void PrepareForChanges() { }

        internal virtual void UnprepareAfterChanges() { }

        /// <summary>
        /// Looks up the ribbon through the item's own RibbonControl; if that is not a C1Ribbon,
        /// there is no toolbar to clean and nothing happens.
        /// </summary>
        internal virtual void RemoveItemFromQat(RibbonItem item)
        {
            if (!_holdQatItems)
            {
                C1Ribbon ribbon = ((IRibbonItem)item).RibbonControl as C1Ribbon;
                if (ribbon != null)
                {
                    RibbonUtil.RemoveFromQat(ribbon.Qat, item);
                }
            }
        }

        /// <summary>
        /// Called on insert and set before the item gets its owner; empty here, like RemoveItem.
        /// </summary>
        internal virtual void InsertItem(int index, RibbonItem item)
        {
        }

        internal virtual void RemoveItem(int index, RibbonItem item)
        {
        }

        /// <summary>
        /// Gives a new item a design-time site under a unique name built from its ID; skipped when
        /// it already has a site, while the owner is initializing, or when the owner has no
        /// container.
        /// </summary>
        internal virtual void SiteItem(RibbonItem item)
        {
            if (item.Site == null && !_owner.Initializing)
            {
                var container = _owner.Container;
                if (container != null)
                {
                    container.Add(item, Util.GetUniqueName(container, item.ID));
                }
            }
        }

        /// <summary>
        /// After the list changes, a combo box owner has its drop-down closed; other owners are
        /// left alone.
        /// </summary>
        internal virtual void CollectionChanged()
        {
            RibbonDropDownBase item = _owner as RibbonDropDownBase;
            if (item != null && item is RibbonComboBox)
            {
                item.DroppedDown = false;
            }
        }

        /// <summary>
        /// A combo box's Items list only marks each synced element's ItemsRefreshed false, and
        /// other drop-down owners do nothing here. Owners that are not drop-downs force a ribbon
        /// update, but only when their element is visible.
        /// </summary>
        internal virtual void ReapplyTheme()
        {
            RibbonDropDownBase item = _owner as RibbonDropDownBase;
            if (item != null)
            {
                if (this._listType == ItemListType.Items && item is RibbonComboBox)
                {
                    if (item.SharedItem != null)
                    {
                        foreach (XRibbonElement element in item.SharedItem.SyncElements)
                        {
                            element.ItemsRefreshed = false;
                        }
                    }
                }
            }
            else
            {
                IRibbonControl ribbon = _owner.RibbonControl;
                if (ribbon != null)
                {
                    Element ribbonItem = _owner.ThisElement;
                    if (ribbonItem != null && ribbonItem.IsVisible)
                    {
                        ribbon.Update(true, true);
                    }
                }
            }
        }

        internal IRibbonItem Owner
        {
            get { return _owner; }
        }

        internal ItemListType ListType
        {
            get { return _listType; }
        }

        internal bool HoldQatItems
        {
            get { return _holdQatItems; }
            set { _holdQatItems = value; }
        }

        /// <summary>
        /// Depth-first search: each item's own name is checked before descending into a
        /// RibbonItemContainer, so the first match in list order wins; returns null when nothing
        /// matches.
        /// </summary>
        internal RibbonItem GetItemByName(string name)
        {
            foreach (RibbonItem item in this)
            {
                if (item.Name == name)
                {
                    return item;
                }

                RibbonItemContainer container = item as RibbonItemContainer;
                if (container != null)
                {
                    RibbonItem insideItem = container.Items.GetItemByName(name);
                    if (insideItem != null)
                    {
                        return insideItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recurses into the Items, RightPaneItems and ExtraItems lists of each child, so the whole
        /// subtree picks up the culture change.
        /// </summary>
        internal void UpdateCultureInfo()
        {
            ArrayList items = this.InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                IRibbonItem item = (IRibbonItem)items[i];
                ((RibbonItem)item).XRibbonElement.UpdateCultureInfo();
                RibbonItemCollectionBase subItems = item.GetItems(ItemListType.Items);
                if (subItems != null) subItems.UpdateCultureInfo();
                subItems = item.GetItems(ItemListType.RightPaneItems);
                if (subItems != null) subItems.UpdateCultureInfo();
                subItems = item.GetItems(ItemListType.ExtraItems);
                if (subItems != null) subItems.UpdateCultureInfo();
            }
        }

        /// <summary>
        /// Checks if collection contains an item with the specified name.
        /// </summary>
        /// <param name="name">The name of item.</param>
        /// <returns>The value true if collection contains an item with the specified name.</returns>
        public bool Contains(string name)
        {
            // Unlike Contains(RibbonItem), this also finds items nested inside containers.
            return this.GetItemByName(name) != null;
        }

        /// <summary>
        /// Begins updating the collection.
        /// </summary>
        public void BeginUpdate()
        {
            // A counter rather than a flag, so update blocks can nest.
            _updating++;
        }

        /// <summary>
        /// Ends updating the collection.
        /// </summary>
        public void EndUpdate()
        {
            // Two BeginUpdate calls give 2; the first EndUpdate drops it to 1 and returns, the
            // second sets 0 and reapplies the theme once. An unmatched EndUpdate at 0 does
            // nothing. CollectionChanged is not raised here.
            if (_updating > 1)
            {
                _updating--;
                return;
            }

            if (_updating > 0)
            {
                _updating = 0;
                this.ReapplyTheme();
            }
        }

        /// <summary>
        /// Checks if collection contains the specified item.
        /// </summary>
        /// <param name="item">The <see cref="RibbonItem"/>.</param>
        /// <returns>The value true if collection contains the specified item.</returns>
        public bool Contains(RibbonItem item)
        {
            // ArrayList.Contains compares with Equals, not by reference.
            return this.InnerList.Contains(item);
        }

        /// <summary>
        /// Retrieves an index of a specified item.
        /// </summary>
        /// <param name="item">The <see cref="RibbonItem"/>.</param>
        /// <returns>An index of a specified item.</returns>
        public int IndexOf(RibbonItem item)
        {
            return this.InnerList.IndexOf(item);
        }

        /// <summary>
        /// Reference comparison, so an item whose Equals matches another entry is still located
        /// exactly.
        /// </summary>
        internal int IndexOfRef(RibbonItem item)
        {
            ArrayList items = this.InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] == item)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Adds the collection of <see cref="RibbonItem"/>s to the collection.
        /// </summary>
        /// <param name="items">A range of <see cref="RibbonItem"/>s.</param>
        public void AddRange(IEnumerable<RibbonItem> items)
        {
            // Each item goes through Add, so duplicates are skipped and items owned elsewhere are
            // cloned; wrap in BeginUpdate/EndUpdate to refresh once.
            foreach (RibbonItem item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">The <see cref="RibbonItem"/>.</param>
        /// <returns>An index of the added item.</returns>
        public int Add(RibbonItem item)
        {
            // List returns this collection as IList, and because the class re-implements IList,
            // this reaches the explicit IList.Add below.
            return this.List.Add(item);
        }

        /// <summary>
        /// Adds without validation, clone propagation, siting or refresh.
        /// </summary>
        internal void AddDirect(RibbonItem item)
        {
            _direct = true;
            this.List.Add(item);
            _direct = false;
        }

        /// <summary>
        /// Inserts the specified item into the collection at specified index location.
        /// </summary>
        /// <param name="index">The index to insert the item.</param>
        /// <param name="item">The <see cref="RibbonItem"/>.</param>
        public void Insert(int index, RibbonItem item)
        {
            this.List.Insert(index, item);
        }

        internal void InsertDirect(int index, RibbonItem item)
        {
            _direct = true;
            this.List.Insert(index, item);
            _direct = false;
        }

        /// <summary>
        /// Replaces an entry without validation or clone propagation; used to mirror a set into
        /// clones.
        /// </summary>
        internal void SetDirect(int index, RibbonItem item)
        {
            _direct = true;
            this.List[index] = item;
            _direct = false;
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        /// <param name="item">The <see cref="RibbonItem"/>.</param>
        public void Remove(RibbonItem item)
        {
            this.List.Remove(item);
        }

        /// <summary>
        /// Finds the item by reference, then removes it through the normal hooks, which still
        /// propagate to clones.
        /// </summary>
        internal void RemoveRef(RibbonItem item)
        {
            int index = this.IndexOfRef(item);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes an entry without mirroring; used by RemoveItemFromClones.
        /// </summary>
        internal void RemoveAtDirect(int index)
        {
            _direct = true;
            this.RemoveAt(index);
            _direct = false;
        }

        /// <summary>
        /// Removes all items from the collection and dispose them.
        /// </summary>
        public void ClearAndDisposeItems()
        {
            // Toolbar cleanup comes first, while the items are still attached to the owner and the
            // ribbon.
            if (this.Count > 0)
            {
                if (this._owner != null && this._owner.RibbonControl is C1Ribbon)
                {
                    // Remove original from QAT
                    ArrayList list = this.InnerList;
                    for (int i = 0; i < list.Count; i++)
                    {
                        RemoveItemFromQat((RibbonItem)list[i]);
                    }
                }

                // The matching list is cleared on each synced element's item, which, as the clone
                // helpers show by skipping it, can include this owner; the clearing is direct, so
                // no clone mirrors it again.
                if (this._owner is RibbonItem)
                {
                    foreach (XRibbonElement xRibbonElement in ((RibbonItem)_owner)._sharedItem.SyncElements)
                    {
                        RibbonItem item = (RibbonItem)xRibbonElement.RibbonItem;
                        item.GetItems(this._listType).ClearAndDisposeItemsDirect();
                    }
                }
                else
                    if (this._owner is RibbonGroup)
                    {
                        foreach (XRibbonGroup xRibbonGroup in ((RibbonGroup)_owner).SharedGroup.SyncGroups)
                        {
                            RibbonGroup item = (RibbonGroup)xRibbonGroup.RibbonItem;
                            item.Items.ClearAndDisposeItemsDirect();
                        }
                    }
                    else
                    {
                        ClearAndDisposeItemsDirect();
                    }

                // One refresh for the whole clear, unless an update block is open.
                if (_updating == 0)
                {
                    this.ReapplyTheme();
                    this.CollectionChanged();
                }
            }
        }

        /// <summary>
        /// Works on a copy because Detach and Clear change the inner list; items are detached
        /// before the clear and disposed only after it, so the clear hooks still see live items.
        /// </summary>
        internal void ClearAndDisposeItemsDirect()
        {
            if (this.Count > 0)
            {
                ArrayList list = (ArrayList)this.InnerList.Clone();
                for (int i = 0; i < list.Count; i++)
                {
                    ((RibbonItem)list[i]).Detach();
                }

                this.ClearDirect();

                for (int i = 0; i < list.Count; i++)
                {
                    ((RibbonItem)list[i]).Dispose();
                }
            }
        }

        internal void ClearDirect()
        {
            _direct = true;
            this.Clear();
            _direct = false;
        }

        internal ArrayList GetInnerList()
        {
            return this.InnerList;
        }

        #region Overrides from CollectionBase

        /// <summary>
        /// Performs additional custom processes before validating a value.
        /// </summary>
        /// <param name="value">The object to validate. </param>
        /// <exception cref="System.ArgumentNullException"> If the value parameter is null.</exception>
        /// <exception cref="System.ArgumentException"> If the collection can not contains value of such type.</exception>
        protected override void OnValidate(object value)
        {
            // Anything that is not an IRibbonItem, null included, is rejected with
            // ArgumentNullException.
            var item = value as IRibbonItem;
            if (item == null)
            {
                throw new ArgumentNullException("value");
            }

            // Direct calls skip the type check; they carry copies of items already checked by the
            // originating collection.
            if (!_direct && !_owner.IsValidItem(item, _listType))
            {
                throw new ArgumentException(string.Format(Strings.MiscStrings.CollectionCantContainType, value.GetType().ToString()), "value");
            }
        }

        /// <summary>
        /// The hook order is InsertItem, SetOwner, then the element insert at the same index,
        /// keeping the element list aligned index by index with the inner list.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            PrepareForChanges();
            var item = (RibbonItem)value;
            InsertItem(index, item);
            ((IRibbonItem)item).SetOwner(_owner, this);

            // A null element list means the owner shows no visual list of this type, so only the
            // inner list changes.
            ElementList itemList = _owner.GetElements(this._listType);
            if (itemList != null)
            {
                itemList.Insert(index, item.XRibbonElement);
            }

            // Only the originating collection mirrors the insert into clones, sites the item and
            // refreshes.
            if (!_direct)
            {
                InsertItemInClones(index, item);
                SiteItem(item);

                if (_updating == 0)
                {
                    ReapplyTheme();
                    CollectionChanged();
                }
            }
            UnprepareAfterChanges();
        }

        /// <summary>
        /// The item is taken off the toolbar before its owner is cleared.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            PrepareForChanges();
            var item = (RibbonItem)value;
            RemoveItemFromQat(item);
            RemoveItem(index, item);
            ((IRibbonItem)item).SetOwner(null, null);

            ElementList itemList = _owner.GetElements(this._listType);
            if (itemList != null)
            {
                itemList.RemoveAt(index);
            }

            if (!_direct)
            {
                // Clones are searched by IndexOf, not by index; a clone in which no match is found
                // is left unchanged.
                RemoveItemFromClones(item);

                if (_updating == 0)
                {
                    ReapplyTheme();
                    CollectionChanged();
                }
            }
            UnprepareAfterChanges();
        }

        /// <summary>
        /// Handled as a removal of the old item and an insertion of the new one at the same index;
        /// unlike insert and remove, it does not call CollectionChanged.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            PrepareForChanges();

            var item = (RibbonItem)oldValue;
            RemoveItemFromQat(item);
            RemoveItem(index, item);
            ((IRibbonItem)item).SetOwner(null, null);

            item = (RibbonItem)newValue;
            InsertItem(index, item);
            ((IRibbonItem)item).SetOwner(_owner, this);

            ElementList itemList = _owner.GetElements(this._listType);
            if (itemList != null)
                itemList[index] = item.XRibbonElement;

            if (!_direct)
            {
                SetItemInClones((RibbonItem)oldValue, item);
                SiteItem(item);

                if (_updating == 0)
                {
                    ReapplyTheme();
                }
            }
            UnprepareAfterChanges();
        }

        /// <summary>
        /// Runs before the inner list is emptied; clones are cleared first when not direct, and
        /// items are walked from last to first.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = this.InnerList;
            if (!_direct)
            {
                this.ClearItemsInClones();
            }

            for (int i = list.Count - 1; i >= 0; i--)
            {
                RibbonItem item = (RibbonItem)list[i];

                // A non-direct clear always removes from the toolbar, as does a direct clear of an
                // item with one synced element. Otherwise each synced copy's owner chain is
                // walked: a copy owned by the RibbonQat or with no owner counts as gone, and a
                // chain that passes through the RibbonQat is cut off. If any copy's chain reaches
                // the C1Ribbon, the toolbar entry is kept. Example: two copies, one in a group on
                // a visible tab, gives false.
                bool removeFromQat = !_direct || item.SharedItem.SyncElements.Count == 1;
                if (!removeFromQat)
                {
                    foreach (XRibbonElement e in item._sharedItem.SyncElements)
                    {
                        removeFromQat = true;

                        IRibbonItem testItem = e.RibbonItem.Owner;
                        if (testItem != null)
                        {
                            if (testItem is RibbonQat)
                            {
                                continue;
                            }

                            while (testItem != null && !(testItem is C1Ribbon))
                            {
                                testItem = testItem.Owner;
                                if (testItem is RibbonQat) testItem = null;
                            }

                            if (testItem != null) { removeFromQat = false; break; }
                        }
                    }
                }

                if (removeFromQat)
                {
                    RemoveItemFromQat(item);
                }

                RemoveItem(i, item);
                ((IRibbonItem)item).SetOwner(null, null);
            }
        }

        /// <summary>
        /// The owner's element list is cleared in one step to match the emptied inner list.
        /// </summary>
        protected override void OnClearComplete()
        {
            PrepareForChanges();
            var itemList = _owner.GetElements(this._listType);
            if (itemList != null)
            {
                itemList.Clear();
            }

            if (!_direct && _updating == 0)
            {
                ReapplyTheme();
                CollectionChanged();
            }
            UnprepareAfterChanges();
        }
        #endregion

        #region Internal implementation

        /// <summary>
        /// Each sync element other than the owner receives its own fresh Clone of the new item at
        /// the same index, inserted directly so it is not mirrored again; a null clone is skipped.
        /// Group owners use SharedGroup.SyncGroups and their Items list.
        /// </summary>
        private void InsertItemInClones(int index, RibbonItem item)
        {
            RibbonItem itemOwner = _owner as RibbonItem;
            if (itemOwner != null)
            {
                foreach (XRibbonElement e in itemOwner._sharedItem.SyncElements)
                {
                    RibbonItem clone = (RibbonItem)e.RibbonItem;
                    if (clone != itemOwner)
                    {
                        RibbonItem cloneItem = item.Clone();
                        if (cloneItem != null)
                        {
                            clone.GetItems(this._listType).InsertDirect(index, cloneItem);
                        }
                    }
                }
            }
            else
            {
                RibbonGroup groupOwner = _owner as RibbonGroup;
                if (groupOwner != null)
                {
                    foreach (XRibbonGroup e in groupOwner.SharedGroup.SyncGroups)
                    {
                        RibbonGroup clone = (RibbonGroup)e.RibbonItem;
                        if (clone != groupOwner)
                        {
                            RibbonItem cloneItem = item.Clone();
                            if (cloneItem != null)
                            {
                                clone.Items.InsertDirect(index, cloneItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locates the item in each clone's list with IndexOf, which compares with Equals, and
        /// removes it directly.
        /// </summary>
        private void RemoveItemFromClones(RibbonItem item)
        {
            RibbonItem itemOwner = _owner as RibbonItem;
            if (itemOwner != null)
            {
                foreach (XRibbonElement e in itemOwner._sharedItem.SyncElements)
                {
                    RibbonItem clone = (RibbonItem)e.RibbonItem;
                    if (clone != itemOwner)
                    {
                        RibbonItemCollectionBase items = clone.GetItems(this._listType);
                        int index = items.IndexOf(item);
                        if (index >= 0)
                        {
                            items.RemoveAtDirect(index);
                        }
                    }
                }
            }
            else
            {
                RibbonGroup groupOwner = _owner as RibbonGroup;
                if (groupOwner != null)
                {
                    foreach (XRibbonGroup e in groupOwner.SharedGroup.SyncGroups)
                    {
                        RibbonGroup clone = (RibbonGroup)e.RibbonItem;
                        if (clone != groupOwner)
                        {
                            RibbonItemCollectionBase items = clone.Items;
                            int index = items.IndexOf(item);
                            if (index >= 0)
                            {
                                items.RemoveAtDirect(index);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each clone's old entry is found by IndexOf and replaced directly with a new Clone;
        /// nothing happens when it is not found or the clone is null.
        /// </summary>
        private void SetItemInClones(RibbonItem oldItem, RibbonItem item)
        {
            RibbonItem itemOwner = _owner as RibbonItem;
            if (itemOwner != null)
            {
                foreach (XRibbonElement e in itemOwner._sharedItem.SyncElements)
                {
                    RibbonItem clone = (RibbonItem)e.RibbonItem;
                    if (clone != itemOwner)
                    {
                        RibbonItem cloneItem = item.Clone();
                        RibbonItemCollectionBase items = clone.GetItems(this._listType);
                        int index = items.IndexOf(oldItem);
                        if (cloneItem != null && index >= 0)
                        {
                            items.SetDirect(index, cloneItem);
                        }
                    }
                }
            }
            else
            {
                RibbonGroup groupOwner = _owner as RibbonGroup;
                if (groupOwner != null)
                {
                    foreach (XRibbonGroup e in groupOwner.SharedGroup.SyncGroups)
                    {
                        RibbonGroup clone = (RibbonGroup)e.RibbonItem;
                        if (clone != groupOwner)
                        {
                            RibbonItem cloneItem = item.Clone();
                            RibbonItemCollectionBase items = clone.Items;
                            int index = items.IndexOf(oldItem);
                            if (cloneItem != null && index >= 0)
                            {
                                items.SetDirect(index, cloneItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clones are cleared directly, so their OnClear does not call back here.
        /// </summary>
        private void ClearItemsInClones()
        {
            RibbonItem itemOwner = _owner as RibbonItem;
            if (itemOwner != null)
            {
                foreach (XRibbonElement e in itemOwner._sharedItem.SyncElements)
                {
                    RibbonItem clone = (RibbonItem)e.RibbonItem;
                    if (clone != itemOwner)
                    {
                        clone.GetItems(this._listType).ClearDirect();
                    }
                }
            }
            else
            {
                RibbonGroup groupOwner = _owner as RibbonGroup;
                if (groupOwner != null)
                {
                    foreach (XRibbonGroup e in groupOwner.SharedGroup.SyncGroups)
                    {
                        RibbonGroup clone = (RibbonGroup)e.RibbonItem;
                        if (clone != groupOwner)
                        {
                            clone.Items.ClearDirect();
                        }
                    }
                }
            }
        }
        #endregion

        #region IList implementation

        /// <summary>
        /// The setter repeats CollectionBase's OnSet/assign/OnSetComplete sequence, but adds
        /// filters for disposed, duplicate and foreign-owned items.
        /// </summary>
        object System.Collections.IList.this[int index]
        {
            get
            {
                return this.InnerList[index];
            }
            set
            {
                OnValidate(value);
                if (((RibbonItem)value)._disposed)
                {
                    return;
                }

                // A value already anywhere in the list is ignored rather than moved; an
                // out-of-range index throws from the inner list.
                if (this.InnerList.Contains(value))
                {
                    return;
                }

                value = PrepareNewItem(value);
                if (value == null) return;

                var oldValue = this.InnerList[index];
                this.OnSet(index, oldValue, value);
                this.InnerList[index] = value;
                this.OnSetComplete(index, oldValue, value);
            }
        }

        /// <summary>
        /// Returns the existing index for a duplicate, and -1 for a disposed item or when
        /// PrepareNewItem gives null.
        /// </summary>
        int System.Collections.IList.Add(object value)
        {
            OnValidate(value);
            if (((RibbonItem)value)._disposed)
            {
                return -1;
            }
            int index;
            index = this.InnerList.IndexOf(value);
            if (index >= 0)
            {
                return index;
            }

            value = PrepareNewItem(value);
            if (value == null) return -1;

            // The append position, the current Count, is passed as the index for OnInsert.
            this.OnInsert(this.InnerList.Count, value);
            index = this.InnerList.Add(value);
            this.OnInsertComplete(index, value);
            return index;
        }

        /// <summary>
        /// Duplicates and disposed items are ignored silently, with no exception.
        /// </summary>
        void System.Collections.IList.Insert(int index, object value)
        {
            this.OnValidate(value);
            if (((RibbonItem)value)._disposed)
            {
                return;
            }

            if (this.InnerList.Contains(value))
                return;

            value = PrepareNewItem(value);
            if (value == null) return;

            this.OnInsert(index, value);
            this.InnerList.Insert(index, value);
            this.OnInsertComplete(index, value);
        }

        /// <summary>
        /// The stored instance replaces the argument, so the hooks receive the object actually in
        /// the list even when only Equals matched.
        /// </summary>
        void System.Collections.IList.Remove(object value)
        {
            this.OnValidate(value);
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
