/*
 * Provides an observable list whose overridden insert, remove, replace and clear steps keep item
 * property listeners, item ids and membership flags in step, and report each change as a
 * SourceChangeEventArgs. Every change passes through OnChanged, which either folds it into the
 * BatchUpdate opened by BeginUpdate or raises Changed and the IBindingList ListChanged event
 * together. Items deriving from IndexableObject carry an id and an in-collection flag that the
 * collection writes, which keeps one object out of two places. Sorting and searching for data
 * binding go to a lazily created BindingListViewImpl, and indexes go to a lazily created
 * IndexCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Threading;
using System.ComponentModel.DataAnnotations;

namespace C1.LiveLinq.Collections
{
    /// <summary>
    /// Base class for items. IndexedCollection writes id and _inCollection directly, and code in
    /// the assembly can raise PropertyChanged through OnPropertyChangedInternal.
    /// </summary>
    public class IndexableObject : INotifyPropertyChanged
    {
        public IndexableObject()
        {
        }

        /// <summary>
        /// id comes from the owning collection's counter on insert or replace. _inCollection marks
        /// membership in any IndexedCollection, since the flag lives on the item itself.
        /// </summary>
        internal int id;
        internal bool _inCollection = false;

        public virtual event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void OnPropertyChangedInternal(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }

    public class IndexedCollection<T> : Collection<T>, IBindingList, IBindingListView, IC1BindingList<T>, IDataBindableList<T>, IObservableSource<T>, IItemIdProvider<T>, IIndexedSource<T>, IValidatable
    {
        private BindingListViewImpl<T> _dataBinding;

        private BindingListViewImpl<T> DataBinding
        {
            // Created on first use. IsSorted reads the field directly, so merely asking does not
            // create it.
            get { return _dataBinding ?? (_dataBinding = new BindingListViewImpl<T>(this)); }
        }

        object IBindingList.AddNew()
        {
            // AllowNew reports whether ItemFactory<T>.Default exists. The new item is added at
            // once, so it passes InsertItem's checks and raises an Add event.
            T newItem = ItemFactory<T>.Default.Create();
            // add here to enable data validation
            // a side-effect of this is that ValidatesOnDataErrors sets the cell to the error state, which isn't desirable when the row is possibly removed because the user hit esc
            // in the new item row and DataGrid.CanUserAddRows == true.
            Add(newItem);
            
            return newItem;
        }

        bool IBindingList.AllowNew
        {
            get { return ItemFactory<T>.Default != null; }
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        private ListChangedEventHandler _listChanged;
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add
            {
                // Any non-null subscriber turns item ordinals on, so property changes carry list
                // positions. Unsubscribing never turns them off.
                if (value != null)
                {
                    EnableItemOrdinals();
                }
                _listChanged += value;
            }
            remove 
            { 
                _listChanged -= value;
            }
        }

        bool IBindingList.SupportsSearching
        {
            get { return true; }
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return DataBinding.Find(property, key);
        }

        
        bool IBindingList.SupportsSorting
        {
            get { return true; }
        }

        bool IBindingListView.SupportsAdvancedSorting
        {
            get { return true; }
        }

        bool IBindingList.IsSorted
        {
            get { return _dataBinding != null && _dataBinding.IsSorted; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return DataBinding.SortProperty; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return DataBinding.SortDirection; }
        }

        ListSortDescriptionCollection IBindingListView.SortDescriptions
        {
            get { return DataBinding.SortDescriptions; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            DataBinding.ApplySort(property, direction);
        }

        void IBindingListView.ApplySort(ListSortDescriptionCollection sorts)
        {
            DataBinding.ApplySort(sorts);
        }

        void IBindingList.RemoveSort()
        {
            DataBinding.RemoveSort();
        }


        void IDataBindableList<T>.BeginSort()
        {
        }

        void IDataBindableList<T>.EndSort()
        {
            // A sort reorders everything, so a single Reset tells listeners to re-read the whole
            // list.
            OnChanged(SourceChangeEventArgs<T>.Reset);
        }

        bool IBindingListView.SupportsFiltering
        {
            get { return false; }
        }

        /// <summary>
        /// Filtering is not supported: reads give an empty filter and assignments throw
        /// NotSupportedException.
        /// </summary>
        string IBindingListView.Filter
        {
            get { return string.Empty; }
            set { throw new NotSupportedException(); }
        }

        void IBindingListView.RemoveFilter()
        {
        }


        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        IList<T> IDataBindableList<T>.Items
        {
            get { return Items; }
        }

        object IDataBindableList<T>.GetPropertyValue(T item, string propertyName)
        {
            // Reads the property by reflection on the item's runtime type; a null item or an
            // unknown name yields null.
            if (item != null)
            {
                var pi = item.GetType().GetProperty(propertyName);
                if (pi != null)
                {
                    return pi.GetValue(item, null);
                }
            }

            return null;
        }

        internal PropertyChangeListener<T> ItemPropertyChangeListener { get; private set; }

        #region optimized indexed access

        IndexCollection<T> _indexes;
        public IndexCollection<T> Indexes
        {
            get
            {
                if (_indexes == null)
                {
                    _indexes = new IndexCollection<T>(this);
                }

                return _indexes;
            }
        }

        int IItemIdProvider<T>.GetItemId(T item)
        {
            // Returns the id set by InsertItem or SetItem. For items not deriving from
            // IndexableObject the cast gives null, so this is meaningful only when CanBeUsed is
            // true.
            return (item as IndexableObject).id;
        }

        /// <summary>
        /// Computed once per instance from T; every IndexableObject step below depends on it.
        /// </summary>
        internal readonly bool _itemTypeIsIndexed = typeof(IndexableObject).IsAssignableFrom(typeof(T));
        bool IItemIdProvider<T>.CanBeUsed
        {
            get { return _itemTypeIsIndexed; }
        }

        #endregion

        public IndexedCollection() : this(new List<T>())
        {
        }

        public IndexedCollection(IList<T> list)
            : this(list, PropertyChangeListener<T>.CreateDefault())
        {
        }

        
        /// <summary>
        /// Collection&lt;T&gt; wraps the given list rather than copying it, so only changes made
        /// through this collection pass the overrides below.
        /// </summary>
        public IndexedCollection(IList<T> list, PropertyChangeListener<T> itemPropertyChangeListener)
            : base(list)
        {
            Argument.NotNull(itemPropertyChangeListener, "itemPropertyChangeListener");

            // The batch must exist before any event can be raised, since OnChanged consults it
            // first.
            _batchUpdate = new BatchUpdate<T>(OnChanged);
            ItemPropertyChangeListener = itemPropertyChangeListener;
            ItemPropertyChangeListener.PropertyChanged += item_PropertyChanged;

            foreach (T item in list)
            {
                // Items already in the list are listened to, but they get no id and are not marked
                // _inCollection, because only InsertItem and SetItem do that.
                ItemPropertyChangeListener.StartListening(item);
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            Argument.NotNull(items, "items");

            // Each item goes through Add and InsertItem and raises its own event unless inside
            // BeginUpdate/EndUpdate. A null item throws after the earlier items were already
            // added.
            foreach (T item in items)
            {
                Add(item);
            }
        }

        internal int FastIndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;

            // Example: repeated property changes on the item at index 7 scan the list once and
            // then hit the cached index. A miss caches -1 from IndexOf, which fails the range
            // check on the next call.
            if (_lastChangedIndex < 0
                || _lastChangedIndex >= Count
                || !comparer.Equals(this[_lastChangedIndex], item))
            {
                _lastChangedIndex = IndexOf(item);
            }

            return _lastChangedIndex;
        }

        ScannerCollection<T> IIndexedSource<T>.Indexes
        {
            get
            {
                return Indexes;
            }
        }

        internal void EnableItemOrdinals()
        {
            _provideItemOrdinal = true;
        }

        void IObservableSource<T>.EnableItemOrdinals()
        {
            EnableItemOrdinals();
        }

        bool IObservableSource<T>.SupportsItemOrdinals
        {
            get { return true; }
        }

        bool _provideItemOrdinal;
        /// <summary>
        /// Refreshed from the ordinal of every unbatched event and from FastIndexOf.
        /// </summary>
        int _lastChangedIndex;

        public event EventHandler<SourceChangeEventArgs<T>> Changed;

        /// <summary>
        /// Ids only grow and are not reused after removal.
        /// </summary>
        internal int _nextItemID;

        BatchUpdate<T> _batchUpdate;

        protected void OnChanged(SourceChangeEventArgs<T> e)
        {
            // While batching, the change is only recorded, and _lastChangedIndex is not updated
            // from it.
            if (_batchUpdate.IsActive)
            {
                _batchUpdate.ProcessChanged(e);
                return;
            }

            if (e.Ordinal != -1)
            {
                _lastChangedIndex = e.Ordinal;
            }

            RaiseChangedEvents(e);
        }

        internal void RaiseChangedEvents(SourceChangeEventArgs<T> e)
        {
            Trampoline.Current.EnsureRunning(() => RaiseChangedEventsCore(e));
        }

        internal virtual void RaiseChangedEventsCore(SourceChangeEventArgs<T> e)
        {
            // Changed subscribers hear the event before ListChanged subscribers, who receive it
            // converted by ToListChangedEventArgs.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, e);
            }

            if (_listChanged != null)
            {
                _listChanged(this, e.ToListChangedEventArgs());
            }
        }

        internal void OnChangedInternal(T item, SourceChangeType changeType, int ordinal)
        {
            OnChanged(item, changeType, ordinal);
        }

        private void OnChanged(T item, SourceChangeType changeType, int ordinal)
        {
            OnChanged(new SourceChangeEventArgs<T>(item, changeType, ordinal));
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change with no sender or no arguments cannot be tied to an item, so it is reported
            // as a Reset.
            if (sender == null || e == null)
            {
                OnChanged(default(T), SourceChangeType.Reset, -1);
                return;
            }

            T item = (T)sender;
            int itemOrdinal = -1;
            // Without ordinals enabled, the linear search is skipped and the event carries -1.
            if (_provideItemOrdinal)
            {
                itemOrdinal = FastIndexOf(item);
            }
            OnChangedInternal(item, SourceChangeType.Modify, itemOrdinal);
        }

        protected override void InsertItem(int ordinal, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", EMCommon.Collection_AddNull);
            }

            IndexableObject indexableItem = null;
            
            // An IndexableObject already flagged in this or any other IndexedCollection is
            // refused, so one object never sits at two positions. The id is taken before
            // base.InsertItem, so a failed insert still uses up a number.
            if (_itemTypeIsIndexed)
            {
                indexableItem = item as IndexableObject;
                
                if (indexableItem._inCollection)
                {
                    throw new InvalidOperationException(EMCommon.Collection_DuplicateItem.InvariantFormat(item));
                }
                
                indexableItem.id = _nextItemID++;
            }

            base.InsertItem(ordinal, item);
            ItemPropertyChangeListener.StartListening(item);

            // The flag is set only after the insert and listener registration succeed.
            if (_itemTypeIsIndexed)
            {
                indexableItem._inCollection = true;
            }

            OnChangedInternal(item, SourceChangeType.Add, ordinal);
        }

        protected override void ClearItems()
        {
            if (_itemTypeIsIndexed)
            {
                // Flags are cleared before the list is emptied, while the items can still be
                // enumerated.
                foreach (T item in this)
                {
                    var indexableItem = item as IndexableObject;
                    indexableItem._inCollection = false;
                }
            }

            base.ClearItems();
            ItemPropertyChangeListener.Clear();

            // A clear is reported as one Reset rather than one Remove per item.
            OnChangedInternal(default(T), SourceChangeType.Reset, -1);
        }

        protected override void RemoveItem(int ordinal)
        {
            // The item is read before removal so it can be detached and reported.
            T item = this[ordinal];
            base.RemoveItem(ordinal);
            ItemPropertyChangeListener.StopListening(item);

            try
            {
                OnChangedInternal(item, SourceChangeType.Remove, ordinal);
            }
            finally
            {
                // The flag is cleared in finally, so the item can be added again even if a Changed
                // handler throws.
                if (_itemTypeIsIndexed)
                {
                    var indexableItem = item as IndexableObject;
                    indexableItem._inCollection = false;
                }
            }
        }

        protected override void SetItem(int ordinal, T newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem", EMCommon.Collection_AddNull);
            }

            var oldItem = this[ordinal];

            // Replacing an item with an equal one returns with no event and no listener change.
            if (EqualityComparer<T>.Default.Equals(oldItem, newItem))
            {
                // work around DataGrid bug
                return;
            }

            IndexableObject indexableOldItem = null;
            IndexableObject indexableNewItem = null;
            
            if (_itemTypeIsIndexed)
            {
                indexableOldItem = oldItem as IndexableObject;
                indexableNewItem = newItem as IndexableObject;

                // The same membership check as in InsertItem applies to the incoming item.
                if (indexableNewItem._inCollection)
                {
                    throw new InvalidOperationException(EMCommon.Collection_DuplicateItem.InvariantFormat(newItem));
                }

                indexableNewItem.id = _nextItemID++;
            }

            base.SetItem(ordinal, newItem);

            ItemPropertyChangeListener.StopListening(oldItem);
            ItemPropertyChangeListener.StartListening(newItem);

            if (_itemTypeIsIndexed)
            {
                indexableOldItem._inCollection = false;
                indexableNewItem._inCollection = true;
            }

            // A replacement is reported as a Remove of the old item, then an Add of the new one at
            // the same ordinal. Inside a batch, the Remove makes the flush a Reset.
            OnChangedInternal(oldItem, SourceChangeType.Remove, ordinal);
            OnChangedInternal(newItem, SourceChangeType.Add, ordinal);
        }

        /// <summary>
        /// When DEBUG is undefined, calls to Validate are removed, so IValidatable.Validate then
        /// does nothing.
        /// </summary>
        [Conditional("DEBUG")]
        internal virtual void Validate()
        {
        }

        void IValidatable.Validate()
        {
            Validate();
        }

        public void BeginUpdate()
        {
            // Example: BeginUpdate twice raises the level to 2. The first EndUpdate lowers it to 1
            // with no event, and the second reaches 0 and flushes at most one event.
            ++_batchUpdate;
        }

        public void EndUpdate()
        {
            --_batchUpdate;
        }

        bool IObservableSource<T>.IsDeletedStateAvailable
        {
            get
            {
                return DeletedStateOf<T>.IsAvailable();
            }
        }


        /// <summary>
        /// The same delegate is exposed through IObservableSource&lt;T&gt;.CreateNew and stays null
        /// until set.
        /// </summary>
        public Func<T> CreateNew { get; set; }

        Func<T> IObservableSource<T>.CreateNew
        {
            get { return CreateNew; }
        }
    }
}
