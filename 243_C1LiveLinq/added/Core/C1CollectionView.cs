// Written for the build: the collection view the live views bind through (a view's row collection keeps
// its rows in one, and a view creates one over its items for ICollectionView; no part holds the class).
// It follows an observable source: items the filter accepts are kept in _items, in source order or in
// the order of the sort descriptions, with a current item, grouping and new/edit item support. Only the
// members the files call or override.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using C1.LiveLinq.Listeners.Weak;

namespace C1.LiveLinq.Utils.DataBinding
{
    internal class C1CollectionView<T> : ICollectionView, IEditableCollectionView, IList, IObservableSource<T>, INotifyPropertyChanged
    {
        private readonly IObservableSource<T> _source;
        private readonly ITypedList _itemPropertiesProvider;
        private readonly EventWeakListenerManager _listeners = new EventWeakListenerManager();
        internal readonly List<T> _items = new List<T>();
        private CurrencyManager<T> _currency;
        private readonly SortDescriptionCollection _sortDescriptions = new SortDescriptionCollection();
        private readonly ObservableCollection<GroupDescription> _groupDescriptions = new ObservableCollection<GroupDescription>();
        private ReadOnlyObservableCollection<object> _groups;
        private Predicate<object> _filter;
        private CultureInfo _culture;
        private IComparer<T> _comparer;
        private int _deferLevel;
        private bool _needsRefresh;
        private object _currentEditItem;

        public C1CollectionView(IObservableSource<T> source, object itemPropertiesProvider)
        {
            Argument.NotNull(source, "source");
            _source = source;
            _itemPropertiesProvider = itemPropertiesProvider as ITypedList;
            ((INotifyCollectionChanged)_sortDescriptions).CollectionChanged += (s, e) => RefreshOrDefer();
            _groupDescriptions.CollectionChanged += (s, e) => RefreshOrDefer();
            _listeners.OnObservableSourceChanged(source, OnSourceChangedHandler);
            Fill();
        }

        private void OnSourceChangedHandler(object sender, SourceChangeEventArgs<T> e)
        {
            OnSourceChanged(sender, e);
        }

        internal virtual Type ItemType
        {
            get { return typeof(T); }
        }

        #region Source changes

        protected virtual bool ShouldProcessSourceChanges
        {
            get { return true; }
        }

        /// <summary>
        /// Brings the items in line with one change of the source: an added item is placed by the sort (or
        /// by its source ordinal), a removed one dropped, a modified one moved, added or dropped as the
        /// filter and sort now say; a reset rebuilds all.
        /// </summary>
        internal virtual void OnSourceChanged(object sender, SourceChangeEventArgs<T> e)
        {
            if (!ShouldProcessSourceChanges)
            {
                _needsRefresh = true;
                return;
            }

            switch (e.ChangeType)
            {
                case SourceChangeType.Add:
                    if (PassesFilter(e.Item))
                        InsertItem(e.Item, FindInsertPosition(e.Item, e.Ordinal), e);
                    break;
                case SourceChangeType.Remove:
                    {
                        int index = IndexOfItem(e.Item);
                        if (index >= 0)
                            RemoveItemAt(index, e);
                    }
                    break;
                case SourceChangeType.Modify:
                    {
                        int index = IndexOfItem(e.Item);
                        bool passes = PassesFilter(e.Item);
                        if (index < 0)
                        {
                            if (passes)
                                InsertItem(e.Item, FindInsertPosition(e.Item, e.Ordinal), e);
                        }
                        else if (!passes)
                        {
                            RemoveItemAt(index, e);
                        }
                        else if (_comparer != null && !IsInPlace(index))
                        {
                            RemoveItemAt(index, e);
                            InsertItem(e.Item, FindInsertPosition(e.Item, -1), e);
                        }
                        else
                        {
                            RaiseChanged(CreateModificationEventArgs(e.Item, index, e));
                            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.Item, e.Item, index));
                        }
                    }
                    break;
                default:
                    Rebuild(true);
                    break;
            }
        }

        internal virtual SourceChangeEventArgs<T> CreateModificationEventArgs(T item, int ordinal, SourceChangeEventArgs<T> sourceArgs)
        {
            return new SourceChangeEventArgs<T>(item, SourceChangeType.Modify, ordinal);
        }

        private int IndexOfItem(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < _items.Count; i++)
            {
                if (comparer.Equals(_items[i], item))
                    return i;
            }
            return -1;
        }

        private bool IsInPlace(int index)
        {
            return (index == 0 || _comparer.Compare(_items[index - 1], _items[index]) <= 0)
                && (index == _items.Count - 1 || _comparer.Compare(_items[index], _items[index + 1]) <= 0);
        }

        private int FindInsertPosition(T item, int sourceOrdinal)
        {
            if (_comparer != null)
            {
                // After the last item that is not greater, so equal keys keep their arrival order.
                int lo = 0, hi = _items.Count;
                while (lo < hi)
                {
                    int mid = (lo + hi) / 2;
                    if (_comparer.Compare(_items[mid], item) <= 0)
                        lo = mid + 1;
                    else
                        hi = mid;
                }
                return lo;
            }
            if (_filter == null && sourceOrdinal >= 0 && sourceOrdinal <= _items.Count)
                return sourceOrdinal;
            return _items.Count;
        }

        private void InsertItem(T item, int index, SourceChangeEventArgs<T> sourceArgs)
        {
            _items.Insert(index, item);
            RaiseChanged(new SourceChangeEventArgs<T>(item, SourceChangeType.Add, index));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        private void RemoveItemAt(int index, SourceChangeEventArgs<T> sourceArgs)
        {
            T item = _items[index];
            _items.RemoveAt(index);
            RaiseChanged(new SourceChangeEventArgs<T>(item, SourceChangeType.Remove, index));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        private bool PassesFilter(T item)
        {
            return _filter == null || _filter(item);
        }

        /// <summary>
        /// Fills the items again from the source; with raiseReset, listeners get a Reset.
        /// </summary>
        internal void Rebuild(bool raiseReset)
        {
            Fill();
            if (raiseReset)
            {
                RaiseChanged(SourceChangeEventArgs<T>.Reset);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        private void Fill()
        {
            _needsRefresh = false;
            _comparer = CreateItemComparer();
            _items.Clear();
            foreach (var item in _source)
            {
                if (PassesFilter(item))
                    _items.Add(item);
            }
            if (_comparer != null)
            {
                // A stable sort keeps items with equal keys in source order.
                var sorted = _items.Select((item, i) => new KeyValuePair<int, T>(i, item)).ToList();
                sorted.Sort((x, y) =>
                {
                    int c = _comparer.Compare(x.Value, y.Value);
                    return c != 0 ? c : x.Key.CompareTo(y.Key);
                });
                _items.Clear();
                _items.AddRange(sorted.Select(p => p.Value));
            }
            _groups = null;
        }

        #endregion

        #region Events

        /// <summary>The changes of the view's items, with ordinals in the view.</summary>
        public event EventHandler<SourceChangeEventArgs<T>> Changed;

        private void RaiseChanged(SourceChangeEventArgs<T> e)
        {
            var handler = Changed;
            if (handler != null)
                handler(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_groups != null && e.Action != NotifyCollectionChangedAction.Replace)
                _groups = null;
            Currency.OnCollectionChanged(this, e);
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, e);
            OnPropertyChanged("Count");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Sorting, filtering, grouping

        public SortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        public ObservableCollection<GroupDescription> GroupDescriptions
        {
            get { return _groupDescriptions; }
        }

        public bool CanSort
        {
            get { return true; }
        }

        public bool CanFilter
        {
            get { return true; }
        }

        public bool CanGroup
        {
            get { return true; }
        }

        public Predicate<object> Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                RefreshOrDefer();
            }
        }

        public CultureInfo Culture
        {
            get { return _culture ?? CultureInfo.CurrentCulture; }
            set
            {
                _culture = value;
                RefreshOrDefer();
            }
        }

        /// <summary>The value a sort or group description reads from an item.</summary>
        protected virtual object GetPropertyValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
                return item;
            var properties = _itemPropertiesProvider != null
                ? _itemPropertiesProvider.GetItemProperties(null)
                : TypeDescriptor.GetProperties(item);
            var property = properties.Find(propertyName, true);
            return property == null ? null : property.GetValue(item);
        }

        /// <summary>The comparer of one sort description.</summary>
        protected virtual IComparer<T> CreateComparer(SortDescription sortDescription)
        {
            var culture = Culture;
            var name = sortDescription.PropertyName;
            bool ascending = sortDescription.Direction == ListSortDirection.Ascending;
            return Comparers.ComparerExtensions.CreateComparer<T>((x, y) =>
            {
                int c = CompareValues(GetPropertyValue(x, name), GetPropertyValue(y, name), culture);
                return ascending ? c : -c;
            });
        }

        private static int CompareValues(object x, object y, CultureInfo culture)
        {
            if (x == y) return 0;
            if (x == null || x == DBNull.Value) return -1;
            if (y == null || y == DBNull.Value) return 1;
            var sx = x as string;
            if (sx != null && y is string)
                return string.Compare(sx, (string)y, false, culture);
            var cx = x as IComparable;
            if (cx != null && x.GetType() == y.GetType())
                return cx.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), false, culture);
        }

        private IComparer<T> CreateItemComparer()
        {
            if (_sortDescriptions.Count == 0)
                return null;
            return new Comparers.ComparerExtensions.CompositeComparer<T>(_sortDescriptions.Select(CreateComparer).ToArray());
        }

        public virtual ReadOnlyObservableCollection<object> Groups
        {
            get
            {
                if (_groupDescriptions.Count == 0)
                    return null;
                return _groups ?? (_groups = new ReadOnlyObservableCollection<object>(new ObservableCollection<object>(BuildGroups(_items.Cast<object>(), 0))));
            }
        }

        private IEnumerable<object> BuildGroups(IEnumerable<object> items, int level)
        {
            var description = _groupDescriptions[level];
            var groups = new List<ItemGroup>();
            foreach (var item in items)
            {
                var name = description.GroupNameFromItem(item, level, Culture);
                var group = groups.FirstOrDefault(g => Equals(g.Name, name));
                if (group == null)
                    groups.Add(group = new ItemGroup(name));
                group.Add(item);
            }
            if (level + 1 < _groupDescriptions.Count)
            {
                foreach (var group in groups)
                    group.Nest(BuildGroups(group.Items.ToList(), level + 1));
            }
            return groups;
        }

        private sealed class ItemGroup : CollectionViewGroup
        {
            private bool _isBottomLevel = true;

            public ItemGroup(object name) : base(name)
            {
            }

            public void Add(object item)
            {
                ProtectedItems.Add(item);
                ProtectedItemCount++;
            }

            public void Nest(IEnumerable<object> subgroups)
            {
                ProtectedItems.Clear();
                foreach (var subgroup in subgroups)
                    ProtectedItems.Add(subgroup);
                _isBottomLevel = false;
            }

            public override bool IsBottomLevel
            {
                get { return _isBottomLevel; }
            }
        }

        #endregion

        #region Refresh

        public bool IsRefreshDeferred
        {
            get { return _deferLevel > 0; }
        }

        protected void VerifyRefreshNotDeferred()
        {
            if (IsRefreshDeferred)
                throw new InvalidOperationException("The view cannot be changed while its refresh is deferred.");
        }

        public IDisposable DeferRefresh()
        {
            _deferLevel++;
            return Disposable.Create(() =>
            {
                if (--_deferLevel == 0 && _needsRefresh)
                    Refresh();
            });
        }

        public void Refresh()
        {
            Rebuild(true);
        }

        private void RefreshOrDefer()
        {
            if (IsRefreshDeferred)
                _needsRefresh = true;
            else
                Refresh();
        }

        #endregion

        #region Currency

        private CurrencyManager<T> Currency
        {
            get
            {
                if (_currency == null)
                {
                    _currency = CreateCurrencyManager();
                    _currency.CurrentChanged += (s, e) => { var h = CurrentChanged; if (h != null) h(this, e); };
                    _currency.CurrentChanging += (s, e) => { var h = CurrentChanging; if (h != null) h(this, e); };
                }
                return _currency;
            }
        }

        protected virtual CurrencyManager<T> CreateCurrencyManager()
        {
            return new CurrencyManager<T>(_items);
        }

        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;

        public object CurrentItem => Currency.CurrentItem;
        public int CurrentPosition => Currency.CurrentPosition;
        public bool IsCurrentAfterLast => Currency.IsCurrentAfterLast;
        public bool IsCurrentBeforeFirst => Currency.IsCurrentBeforeFirst;
        public bool MoveCurrentTo(object item) => Currency.MoveCurrentTo(item);
        public bool MoveCurrentToFirst() => Currency.MoveCurrentToFirst();
        public bool MoveCurrentToLast() => Currency.MoveCurrentToLast();
        public bool MoveCurrentToNext() => Currency.MoveCurrentToNext();
        public bool MoveCurrentToPrevious() => Currency.MoveCurrentToPrevious();
        public bool MoveCurrentToPosition(int position) => Currency.MoveCurrentToPosition(position);

        #endregion

        #region Adding, editing, removing

        public object CurrentAddItem { get; protected set; }

        public bool IsAddingNew
        {
            get { return CurrentAddItem != null; }
        }

        public virtual bool CanAddNew
        {
            get { return false; }
        }

        public virtual object AddNew()
        {
            if (!CanAddNew)
                throw new InvalidOperationException("The view does not add items.");
            if (IsAddingNew)
                CommitNew();
            AddNewCore();
            return CurrentAddItem;
        }

        protected virtual void AddNewCore()
        {
            throw new NotSupportedException();
        }

        public virtual void CancelNew()
        {
            CurrentAddItem = null;
        }

        public virtual void CommitNew()
        {
            CurrentAddItem = null;
        }

        public object CurrentEditItem
        {
            get { return _currentEditItem; }
        }

        public bool IsEditingItem
        {
            get { return _currentEditItem != null; }
        }

        public bool CanCancelEdit
        {
            get { return _currentEditItem is IEditableObject; }
        }

        public void EditItem(object item)
        {
            if (IsEditingItem)
                CommitEdit();
            _currentEditItem = item;
            var editable = item as IEditableObject;
            if (editable != null)
                editable.BeginEdit();
        }

        public void CommitEdit()
        {
            var editable = _currentEditItem as IEditableObject;
            _currentEditItem = null;
            if (editable != null)
                editable.EndEdit();
        }

        public void CancelEdit()
        {
            var editable = _currentEditItem as IEditableObject;
            _currentEditItem = null;
            if (editable != null)
                editable.CancelEdit();
        }

        public NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get { return NewItemPlaceholderPosition.None; }
            set
            {
                if (value != NewItemPlaceholderPosition.None)
                    throw new NotSupportedException();
            }
        }

        public virtual bool CanRemove
        {
            get { return false; }
        }

        public virtual void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Remove(object item)
        {
            int index = ((IList)this).IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }

        public virtual void Clear()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Items

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public bool Contains(object item)
        {
            return item is T && _items.Contains((T)item);
        }

        public bool IsEmpty
        {
            get { return _items.Count == 0; }
        }

        public IEnumerable SourceCollection
        {
            get { return _source; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        object IList.this[int index]
        {
            get { return _items[index]; }
            set { throw new NotSupportedException(); }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            return value is T ? _items.IndexOf((T)value) : -1;
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        #endregion

        #region IObservableSource<T>

        void IObservableSource<T>.EnableItemOrdinals()
        {
        }

        bool IObservableSource<T>.SupportsItemOrdinals
        {
            get { return true; }
        }

        bool IObservableSource<T>.IsDeletedStateAvailable
        {
            get { return _source.IsDeletedStateAvailable; }
        }

        Func<T> IObservableSource<T>.CreateNew
        {
            get { return _source.CreateNew; }
        }

        #endregion
    }
}
