using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using C1.DataCollection;

namespace BELVIVAN.DataCollection
{
    /// <summary>
    /// Wrapper class for C1.DataCollection.IDataCollection<object> for WPF data binding support.
    /// </summary>
    public class C1CollectionView : ICollectionView,  IItemProperties, IEditableCollectionView, IEditableCollectionViewAddNewItem, IList
    {
        /// <summary>
        /// Position layout: with the placeholder AtBeginning, index 0 is NewItemPlaceholder, index
        /// 1 is the pending new item while adding, and the data rows follow. With AtEnd, the data
        /// rows come first, then the pending item, then the placeholder. Every index passed to or
        /// raised from the wrapped collection is shifted by DataOffset to fit this layout.
        /// </summary>
        private C1CollectionViewDeferral _deferral;
        private C1CollectionViewGroups _groups;
        private C1SortDescriptionCollection _sortDescriptionCollection;
        private C1GroupDescriptionCollection _groupDescriptionCollection;
        private object _nullSentinel;
        private Predicate<object> _filter;
        private bool _notificationRaised;
        private bool _disableNotifications;
        private int? _editingIndex;
        private object _editingItem;
        private object _addingItem;

        /// <summary>
        /// Gets a value indicating whether to use a null sentinel. The default value is true.
        /// </summary>
        public bool UseNullSentinel { get; private set; } = true;

        /// <summary>
        /// Gets or sets the position of the new item placeholder. The default value is <see cref="NewItemPlaceholderPosition.AtEnd"/>.
        /// </summary>
        public NewItemPlaceholderPosition NewItemPlaceholderPosition { get; set; } = NewItemPlaceholderPosition.AtEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionView"/> class.
        /// </summary>
        public C1CollectionView(IDataCollection<object> dataCollection)
        {
            // DataCollection must be assigned first. The sort, group and groups helpers read it in
            // their constructors, and UpdateItems needs the group descriptions already seeded to
            // decide how deep to flatten.
            this.DataCollection = dataCollection;
            _sortDescriptionCollection = new C1SortDescriptionCollection(this);
            _groupDescriptionCollection = new C1GroupDescriptionCollection(this);
            _groups = new C1CollectionViewGroups(this);

            UpdateItems();
        }

        /// <summary>
        /// Gets the wrapped IDataCollection<object>.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Gets the wrapped selected IDataCollection<object>.
        /// </summary>
        private IDataCollection<object> Items { get; set; }

        #region IItemProperties

        /// <summary>
        /// Gets the read-only list of <see cref="F:System.ComponentModel.ItemPropertyInfo" /> objects describing the available properties for an item in the collection.
        /// </summary>
        /// <returns>A collection of <see cref="F:System.ComponentModel.ItemPropertyInfo" /> objects.</returns>
        public ReadOnlyCollection<ItemPropertyInfo> ItemProperties => new ReadOnlyCollection<ItemPropertyInfo>(DataCollection.GetItemType().GetProperties().Select(p => new ItemPropertyInfo(p.Name, p.PropertyType, p)).ToArray());
        #endregion


        /// <summary>
        /// Gets or sets the CultureInfo for the specified <see cref="T:BELVIVAN.DataCollection.C1CollectionView" />.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">Setting the culture is not supported.</exception>
        public CultureInfo Culture
        {
            get
            {
                return CultureInfo.CurrentCulture;
            } 
            set {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the collection used to create this view.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerable" /> for the collection.</returns>
        public IEnumerable SourceCollection => DataCollection;
       

        /// <summary>
        /// Gets a value that declares whether this view contains any items.
        /// </summary>
        /// <returns>true if this view contains no items; otherwise, false.</returns>
        public bool IsEmpty => DataCollection?.Count == 0;

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Provides a base implementation for handling the <see cref="E:System.Collections.ObjectModel.ObservableCollection.1.CollectionChanged" /> event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        public bool Contains(object item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>
        /// Returns an enumerator for the collection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Enumeration walks the indexer, so it yields the placeholder and any pending new item
            // as well as the data rows.
            return GetItems().GetEnumerator();
        }

        private IEnumerable GetItems()
        {
            for (int index = 0; index < Count; index++)
            {
                yield return this[index];
            }
        }

        private object NullSentinel
        {
            get {
                // Created once on first use and then reused, so every null row maps to the same
                // object. CanAddNew and CanAddNewItem also build it to probe insertion.
                if (_nullSentinel == null)
                {
                    _nullSentinel = DataCollection.CreateNewItem();
                }

                return _nullSentinel; 
            }
        }

        /// <summary>
        /// Gets the number of records managed by the <see cref="T:BELVIVAN.DataCollection.C1CollectionView" /> after the sorting, filtering, and grouping rules described in the view have been applied.
        /// </summary>
        /// <returns>The number of records managed by the view.</returns>
        public int Count => (Items?.Count ?? 0)
                            + (IsAddingNew ? 1 : 0)
                            + (NewItemPlaceholderPosition == NewItemPlaceholderPosition.None ? 0 : 1)
            ;

        /// <summary>
        /// Gets the element that has the specified index in the collection view.
        /// </summary>
        /// <returns>The element at the provided index in the view.</returns>
        /// <param name="index">Specifies the position of the element to get.</param>
        [IndexerName("Item")]
        public object this[int index]
        {
            get {
                // Example with 10 data rows, the placeholder AtBeginning and an add in progress:
                // Count is 12, index 0 is the placeholder, 1 is the pending item, and 2..11 map to
                // rows 0..9. With AtEnd, the same state gives rows at 0..9, the pending item at 10
                // and the placeholder at 11.
                var offset = DataOffset;
                if (index < 0)
                {
                    throw new IndexOutOfRangeException();
                }
                else if (index < offset)
                {
                    // Below the offset only the placeholder and, at index 1, the pending item can
                    // sit, since the offset is 2 only while adding.
                    if (index == 0)
                    {
                        return CollectionView.NewItemPlaceholder;
                    }
                    else
                    {
                        Debug.Assert(index == 1);

                        return CurrentAddItem;
                    }
                }
                else if (index < offset + Items?.Count)
                {
                    var result = Items?[index - offset];
                    // Null rows are shown as the shared sentinel unless UseNullSentinel is off.
                    if (result == null)
                    {
                        if (!UseNullSentinel)
                        {
                            return null;
                        }

                        result = NullSentinel;
                    }

                    return result;
                }
                else if (index < offset + Items?.Count + (IsAddingNew ? 1 : 0) + (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd ? 1 : 0))
                {
                    // After the data rows, the pending item comes before an AtEnd placeholder.
                    if (IsAddingNew && index == offset + Items?.Count)
                    {
                        return CurrentAddItem;
                    }
                    else
                    {
                        return CollectionView.NewItemPlaceholder;
                    }
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
            set {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 2 with the placeholder and a pending item in front, 1 with only the placeholder in
        /// front, and 0 when the placeholder follows the data or is absent.
        /// </summary>
        private int DataOffset => NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ?
            (IsAddingNew ? 2 : 1) : 0;

        /// <summary>
        /// Not supported.
        /// </summary>
        public bool IsReadOnly => throw new NotSupportedException();

        /// <summary>
        /// Not supported.
        /// </summary>
        public bool IsFixedSize => throw new NotSupportedException();

        /// <summary>
        /// Not supported.
        /// </summary>
        public object SyncRoot => throw new NotSupportedException();

        /// <summary>
        /// Not supported.
        /// </summary>
        public bool IsSynchronized => throw new NotSupportedException();

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">The item to add to the collection view.</param>
        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">The item to retrieve the position of in the collection view.</param>
        int IList.IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="index">The index where the item is inserted.</param>
        /// <param name="value">The item to add in the collection view.</param>
        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="array">The array where the collection view is being copied to.</param>
        /// <param name="index">The index of the array to begin copying.</param>
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        #region IFilterable

        /// <summary>
        /// Gets a value indicating whether this instance can filter.
        /// </summary>
        public bool CanFilter => this.DataCollection.CanFilter(new FilterPredicateExpression(o => true));

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        public Predicate<object> Filter
        {
            set {
                // Setting the filter refreshes at once unless a deferral is open; in that case the
                // end of the deferral refreshes instead.
                _filter = value;
                if (_deferral == null)
                {
                    Refresh();
                }
            }
            get {
                if(_filter != null)
                {
                    return _filter;
                }

                // With no filter set here, a predicate filter already on the wrapped collection is
                // reported, so the getter can return non-null before the setter is ever used.
                if(this.DataCollection.GetFilterExpression() is FilterPredicateExpression filterExpression)
                {
                    return o => filterExpression.Predicate(o);
                }

                return null;
            }  
        }

        #endregion

        #region ISortable

        /// <summary>
        /// Gets a value indicating whether this instance can sort.
        /// </summary>
        public bool CanSort => this.DataCollection.CanSort(new C1.DataCollection.SortDescription[0]);

        /// <summary>
        /// Gets a collection of System.ComponentModel.SortDescription values to use to sort the data.
        /// </summary>
        public SortDescriptionCollection SortDescriptions => _sortDescriptionCollection;

        internal void OnSortChanged()
        {
            // Sort changes made inside DeferRefresh are applied once, when the deferral is
            // disposed.
            if (_deferral == null)
            {
                Refresh();
            }
        }

        #endregion

        #region IGroupable

        /// <summary>
        /// Gets a value indicating whether this instance can group.
        /// </summary>
        public bool CanGroup => this.DataCollection.CanGroup("");

        /// <summary>
        /// Gets the group descriptions.
        /// </summary>
        public ObservableCollection<System.ComponentModel.GroupDescription> GroupDescriptions => _groupDescriptionCollection;

        /// <summary>
        /// Gets the collection view groups.
        /// </summary>
        public ReadOnlyObservableCollection<object> Groups {
            get {
                // Null is returned while ungrouped. Each call wraps the same group list in a new
                // read-only collection.
                if (this.DataCollection.GetGroupDescriptions().Count == 0)
                {
                    return null;
                }

                return new ReadOnlyObservableCollection<object>(_groups);
            }
        }

        internal void OnGroupDesciptorsChanged()
        {
            if (_deferral == null)
            {
                Refresh();
            }
        }


        #endregion

        #region ICollectionView

        /// <summary>
        /// Gets the data item at the current position.
        /// </summary>
        public object CurrentItem => CurrentPosition - DataOffset >= 0 && CurrentPosition - DataOffset < Items?.Count ? Items?[CurrentPosition - DataOffset] : null;

        /// <summary>
        /// Gets a zero-based index of the current item in the view.
        /// </summary>
        public int CurrentPosition { get; private set; }


        /// <summary>
        /// Not supported.
        /// </summary>
        public bool IsCurrentAfterLast
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public bool IsCurrentBeforeFirst {
            get {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Occurs before the current item changes.
        /// </summary>
        public event CurrentChangingEventHandler CurrentChanging;
        /// <summary>
        /// Occurs after the current item has changed.
        /// </summary>
        public event EventHandler CurrentChanged;

        /// <summary>
        /// Attempts to set the item provided as the CurrentItem in the view.
        /// </summary>
        /// <param name="item">The item that should become CurrentItem.</param>
        /// <returns>true if CurrentItem is set to an item equal to the item parameter; otherwise, false, if the item is not found in the view.</returns>
        public bool MoveCurrentTo(object item)
        {
            // Only loaded rows and the pending new item can be found; anything else returns false
            // without moving.
            var index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            return MoveCurrentToPosition(index);
        }
        /// <summary>
        /// Attempts to set the item at the provided index as the CurrentItem in the view.
        /// </summary>
        /// <param name="position">The zero-based index of the item that should become CurrentItem.</param>
        /// <returns>true if CurrentItem is set to an item at the provided position; otherwise, false, if the item at the given position is not found in the view.</returns>
        public bool MoveCurrentToPosition(int position)
        {
            // -1 is accepted as no current item. The upper bound is Count, so placeholder
            // positions are allowed; a position outside returns false without moving. A handler
            // that cancels CurrentChanging leaves the position unchanged and gets false back.
            if(position < -1 || position >= Count)
            {
                return false;
            }

            var e = new CurrentChangingEventArgs(true);
            OnCurrentChanging(e);
            if (!e.Cancel)
            {
                CurrentPosition = position;
                OnCurrentChanged(new EventArgs());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the CurrentItem in the view to the first item in the view.
        /// </summary>
        /// <returns>true if CurrentItem is set to the first item in the view; otherwise, false. false is also returned if there is no first item in the view.</returns>
        public bool MoveCurrentToFirst()
        {
            return MoveCurrentToPosition(0);
        }

        /// <summary>
        /// Moves the CurrentItem in the view to the last item in the view.
        /// </summary>
        /// <returns>true if CurrentItem is set to the last item in the view; otherwise, false. false is also returned if there is no last item in the view.</returns>
        public bool MoveCurrentToLast()
        {
            // Uses the data row count, so an empty collection gives -1 (no current item) and a
            // null Items gives 0.
            return MoveCurrentToPosition(Items == null ? 0 : Items.Count - 1);
        }

        /// <summary>
        /// Moves the CurrentItem in the view to the next item in the view.
        /// </summary>
        /// <returns>true if CurrentItem is set to the item after the current item; otherwise, false. false is also returned if there is not an item after the current item in the view.</returns>
        public bool MoveCurrentToNext()
        {
            // Past the end this returns false without moving, because MoveCurrentToPosition
            // rejects positions from Count up.
            return MoveCurrentToPosition(CurrentPosition + 1);
        }

        /// <summary>
        /// Moves the CurrentItem in the view to the previous item in the view.
        /// </summary>
        /// <returns>true if CurrentItem is set to the item before the current item; otherwise, false. false is also returned if there is not an item before the current item in the view.</returns>
        public bool MoveCurrentToPrevious()
        {
            // From position 0 this moves to -1; going below -1 returns false.
            return MoveCurrentToPosition(CurrentPosition - 1);
        }

        /// <summary>
        /// Provides a base implementation for handling the <see cref="E:System.Collections.ObjectModel.ObservableCollection.1.CurrentChanging" /> event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnCurrentChanging(CurrentChangingEventArgs e)
        {
            CurrentChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Provides a base implementation for handling the CurrentChanged event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnCurrentChanged(EventArgs e)
        {
            CurrentChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Starts a new refresh pass that may include multiple changes.
        /// </summary>
        public IDisposable DeferRefresh()
        {
            // Only one deferral may be open at a time; a second call throws until the first one is
            // disposed.
            if(_deferral != null)
            {
                throw new InvalidOperationException();
            }
            _deferral =  new C1CollectionViewDeferral(this);
            return _deferral;
        }

        internal void FinishDeferRefresh()
        {
            // Cleared before refreshing, so the refresh itself and any later changes are no longer
            // deferred.
            _deferral = null;
            Refresh();
        } 


        /// <summary>
        /// Requests a refresh of the view.
        /// </summary>
        public void Refresh()
        {
            // OnItemsChanged sets _notificationRaised when the refresh already forwarded changes.
            // A Reset is raised here only when none came through, so a refresh that forwarded
            // nothing still ends in a Reset.
            _notificationRaised = false;
            TaskEx.WaitWithNestedMessageLoop(RefreshAsync());
            if (!_notificationRaised)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            _notificationRaised = true;
        }

        private async Task RefreshAsync()
        {
            // Sort directions are mapped one to one. The comparison below then skips the sort when
            // the wrapped collection already holds equal descriptions.
            var sortDescriptions = _sortDescriptionCollection.Select(sd => new C1.DataCollection.SortDescription(sd.PropertyName, sd.Direction == System.ComponentModel.ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending)).ToArray();
            // Only PropertyGroupDescription entries are passed on; other group description types
            // are ignored.
            var groupDescriptions = _groupDescriptionCollection.OfType<PropertyGroupDescription>().Select(gd => new C1.DataCollection.GroupDescription(gd.PropertyName)).ToArray();

            var needRefreshSort = !sortDescriptions.SequenceEqual(this.DataCollection.GetSortDescriptions());
            var needsRefreshGroup = !groupDescriptions.SequenceEqual(this.DataCollection.GetGroupDescriptions());

            // A filter set here is reapplied on every refresh, even when unchanged. The wrapped
            // collection's filter is removed only when none is set here.
            if ((_filter == null && this.DataCollection.GetFilterExpression() != null) || _filter != null)
            {
                if (_filter != null)
                {
                    await this.DataCollection.FilterAsync(new FilterPredicateExpression(o => _filter(o)));
                }
                else
                {
                    await this.DataCollection.RemoveFilterAsync();
                }
            }

            if (needRefreshSort)
            {
                await this.DataCollection.SortAsync(sortDescriptions);
            }

            if (needsRefreshGroup)
            {
                // Per-item notifications are muted while grouping, and a single Reset follows once
                // the groups are rebuilt.
                _disableNotifications = true;

                // UpdateItems runs on each group change raised while GroupAsync works, so Items
                // follows the new group depth. The handler is detached afterwards, so later group
                // changes do not rebuild Items.
                EventHandler groupChanged = (s, e) => { UpdateItems();};

                this.DataCollection.AttachGroupChanged(groupChanged);
                await this.DataCollection.GroupAsync(groupDescriptions);
                this.DataCollection.DetachGroupChanged(groupChanged);

                // Groups are rebuilt after grouping ends, so they copy the final group tree.
                _groups.Update();

                _disableNotifications = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
        #endregion

        #region IEditableCollectionView

        /// <summary>
        /// Gets a value that indicates whether a new item can be added to the collection.
        /// </summary>
        public bool CanAddNew => !IsGrouping && this.DataCollection.CanInsert(0, NullSentinel);

        /// <summary>
        /// Gets a value that indicates whether a new item can be added to the collection.
        /// </summary>
        public bool CanAddNewItem => !IsGrouping && this.DataCollection.CanInsert(0, NullSentinel);

        /// <summary>
        /// Gets a value that indicates whether a new item is currently being added to the collection.
        /// </summary>
        public bool IsAddingNew => _addingItem != null;

        /// <summary>
        /// Gets the new item that is being added.
        /// </summary>
        public object CurrentAddItem
        {
            get {
                return _addingItem;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the collection view supports the Remove operation.
        /// </summary>
        public bool CanRemove => !IsGrouping && this.DataCollection.CanRemove(0);

        /// <summary>
        /// Gets a value indicating whether the current edit can be canceled.
        /// </summary>
        public bool CanCancelEdit => _editingItem is IEditableObject;

        /// <summary>
        /// Gets a value that indicates whether an item is currently in edit mode.
        /// </summary>
        public bool IsEditingItem => _editingIndex != null;

        /// <summary>
        /// Gets the item that is being edited.
        /// </summary>
        public object CurrentEditItem => _editingItem;

        public object AddNew()
        {
            // The new item comes from the wrapped collection and is only held as pending; nothing
            // is inserted until CommitNew.
            return AddNewItem(DataCollection.CreateNewItem());
        }

        /// <summary>
        /// Adds a specified object as a new item to the underlying collection in a view that supports pending changes.
        /// </summary>
        /// <param name="newItem"></param>
        /// <returns>newItem.</returns>
        public object AddNewItem(object newItem)
        {
            // The pending item is announced at view index 1 when the placeholder is in front;
            // otherwise it sits right after the data rows, at DataCollection.Count.
            _addingItem = newItem;

            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _addingItem, NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count);
            OnCollectionChanged(args);

            return _addingItem;

        }

        public void CommitNew()
        {
            // Remove new item
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _addingItem, NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count);
            OnCollectionChanged(args);

            // The pending row is removed from listeners and _addingItem is cleared before the
            // insert. That way, the Add forwarded by OnItemsChanged is computed with the pending
            // row gone, and the row is not shown twice.
            var item = _addingItem;
            _addingItem = null;

            // The item goes to data index 0 when the placeholder is in front, otherwise to the
            // end; the insert is waited on before returning.
            TaskEx.WaitWithNestedMessageLoop(Items.InsertAsync(NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning? 0 : DataCollection.Count, item));
        }

        public void CancelNew()
        {
            // Raises the same Remove at the pending row's index before dropping it. Nothing was
            // inserted, so the wrapped collection is untouched.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _addingItem, NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning? 1 : DataCollection.Count);
            OnCollectionChanged(args);
            _addingItem = null;
        }

        public void Remove(object item)
        {
            // Unknown or not-yet-loaded items are ignored.
            var index = IndexOf(item);
            if(index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            // Converts a view index to a data index. For example, with the placeholder in front,
            // view index 3 removes data row 2, or row 1 while adding.
            TaskEx.WaitWithNestedMessageLoop(Items.RemoveAsync(index - DataOffset));
        }

        public void EditItem(object item)
        {
            // Edits are ignored while a new item is pending.
            if (IsAddingNew)
            {
                return;
            }
            // we don't support editing NewItemPlaceholder
            int index = IndexOf(item);
            // Items not found among the loaded rows cannot be edited.
            if (index < 0)
            {
                throw new InvalidOperationException();
            }
            // The view index is stored, so it must still point at this row when CommitEdit runs.
            _editingIndex = index;
            _editingItem = item;

            if(_editingItem is IEditableObject editableObject)
            {
                editableObject.BeginEdit();
            }
        }

        public void CommitEdit()
        {
            // EndEdit runs before the replace, so the wrapped collection receives the item with
            // its changes accepted.
            if(_editingItem is IEditableObject editableObject)
            {
                editableObject.EndEdit();
            }

            if (_editingIndex.HasValue)
            {
                // The stored view index minus the current offset gives the data row; for example,
                // stored index 4 with offset 1 replaces row 3.
                TaskEx.WaitWithNestedMessageLoop(Items.ReplaceAsync(_editingIndex.Value - DataOffset, _editingItem));
            }
            _editingIndex = null;
            _editingItem = null;
        }

        public void CancelEdit()
        {
            // Objects that are not IEditableObject keep their changes; only the edit state is
            // cleared.
            if (_editingItem is IEditableObject editableObject)
            {
                editableObject.CancelEdit();
            }

            _editingIndex = null;
            _editingItem = null;
        }
        #endregion

        /// <summary>
        /// Grouping state is read from the wrapped collection, not from GroupDescriptions, so it
        /// changes only once a refresh applies the descriptions.
        /// </summary>
        private bool IsGrouping => DataCollection.GetGroupDescriptions().Count > 0;

        private void UpdateItems()
        {
            // unsubscribe and dispose prevous Items
            if (Items != null)
            {
                // The old wrapper is unsubscribed so it stops forwarding changes to this view.
                this.Items.CollectionChanged -= OnItemsChanged;
            }
            if (Items is IDisposable disposable)
            {
                disposable.Dispose();
            }

            // Ungrouped, the wrapped collection is used directly. Grouped, the groups are
            // flattened to leaf rows, one level per group description.
            if (!IsGrouping)
            {
                Items = DataCollection;
            }
            else
            {
                Items = GetPlainGroupItems(DataCollection, this.GroupDescriptions.Count);
            }


            this.Items.CollectionChanged += OnItemsChanged;
        }

        private static IDataCollection<object> GetPlainGroupItems(IDataCollection<object> dataCollection, int level)
        {
            // Level 1 expands each group into its items; higher levels recurse. Two descriptions
            // therefore give groups of groups, flattened twice down to rows. Every item above the
            // leaf level is cast to a group.
            if (level == 1)
            {
                return new C1SelectManyDataCollection<object, object>(dataCollection, (index, item) => (IDataCollectionGroup<object, object>)item);
            }
            else
            {
                return new C1SelectManyDataCollection<object, object>(dataCollection, (index, item) => GetPlainGroupItems((IDataCollectionGroup<object, object>)item, level - 1));
            }
        } 

        private int IndexOf(object item)
        {
            // The pending new item reports the view index at which AddNewItem announced it.
            if (IsAddingNew && item == _addingItem)
            {
                return NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : this.DataCollection.Count;
            }

            // Lookup is by reference and only among loaded rows, so unloaded rows give -1.
            var loadedItem = Items.GetLoadedItems().FirstOrDefault(li => li.Item == item);
            
            if(loadedItem != null)
            {
                return DataOffset + loadedItem.Index;
            }

            return -1;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Muted while grouping; RefreshAsync raises one Reset afterwards.
            if(_disableNotifications)
            {
                return;
            }

            // Tells Refresh that listeners already heard about a change.
            _notificationRaised = true;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Insertions at or before the current row shift it forward. For example,
                    // current position 5 with two rows added at data index 3 and offset 0 gives 7.
                    if(DataOffset + e.NewStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition += e.NewItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removals at or before the current row shift it back by the number of removed
                    // rows at or before it; a removed current row moves it to the row before them.
                    if(DataOffset + e.OldStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition -= Math.Min(e.OldItems.Count, CurrentPosition - (DataOffset + e.OldStartingIndex) + 1);
                        OnCurrentChanged(new EventArgs());
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a reset, the position is clamped to the last view index and otherwise
                    // kept.
                    CurrentPosition = Math.Min(Count - 1, CurrentPosition);
                    OnCurrentChanged(new EventArgs());
                    break;

            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    {
                        OnCollectionChanged(e);
                        break;
                    }
                case NotifyCollectionChangedAction.Add:
                    {
                        // Multi-item changes are split into single-item events, because WPF item
                        // controls do not accept range actions.
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.NewItems[i], DataOffset + e.NewStartingIndex + i));
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        // Announced in reverse so earlier indices stay valid: three rows removed
                        // at 4 are announced at 6, 5, then 4.
                        for (var i = e.OldItems.Count - 1; i >= 0; i--)
                        {
                            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.OldItems[i], DataOffset + e.OldStartingIndex + i));
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    {
                        // Replace and Move are passed on as a Reset.
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        break;
                    }
            }
        }
    }
}
