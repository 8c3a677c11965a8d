/*
 * Presents an arbitrary ICollectionView as a WPF CollectionView that also offers editing, IList,
 * IBindingListView and typed-property metadata. Navigation, filtering, sorting and grouping calls
 * go straight to the wrapped view. Editing calls go to the view's own IEditableCollectionView or
 * to a stub that refuses them. List calls go to the view as an IList or to a CollectionViewList
 * built over it. IBindingList and IBindingListView members go to a CollectionViewBindingList that
 * is created on first use over this proxy. While a CollectionChanged from the wrapped view is
 * being re-raised, adding new items is reported as unavailable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Metadata;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils.DataBinding
{
    /// <summary>
    /// The proxy holds no items of its own. Every read and write ends in _base, _editable, _list or
    /// the lazily built binding list, so changing which of these a member forwards to changes its
    /// behaviour.
    /// </summary>
    [DoNotObfuscateType]
    internal class CollectionViewProxy : CollectionView, IEditableCollectionView, IList, IBindingListView, ITypedList, IItemProperties, ICancelAddNew
    {
        /// <summary>
        /// The wrapped view. It is the source of every navigation, filter, sort, group and event
        /// call.
        /// </summary>
        private readonly ICollectionView _base;
        /// <summary>
        /// IList view of the items, used for Count, indexing and mutation. It is the wrapped view
        /// itself when that is an IList, otherwise a CollectionViewList over it.
        /// </summary>
        private readonly IList _list;
        /// <summary>
        /// True only while the wrapped view's CollectionChanged is being re-raised. AddNew,
        /// CanAddNew and AllowNew read it so that a handler reacting to a change cannot start a new
        /// add.
        /// </summary>
        private bool _inNotification;
        /// <summary>
        /// Never null, because the constructor falls back to the stub instance.
        /// </summary>
        private readonly IEditableCollectionView _editable;
        /// <summary>
        /// Stays null until BindingList is first read.
        /// </summary>
        private CollectionViewBindingList _bindingList;

        public CollectionViewProxy(ICollectionView @base)
            : base(new ListAdapter<object>(@base as IList ?? new CollectionViewList(@base)))
        {
            _base = @base;
            // The try/finally clears the flag even when a subscriber throws. Without it, AddNew
            // would keep returning null and CanAddNew false for the rest of the proxy's life.
            _base.CollectionChanged += (s, e) => { _inNotification = true; try { OnCollectionChanged(e); } finally { _inNotification = false;} };
            _base.CurrentChanging += (s, e) => OnCurrentChanging(e);
            _base.CurrentChanged += (s, e) => OnCurrentChanged();
            var notify = @base as INotifyPropertyChanged;
            if (notify != null)
                notify.PropertyChanged += (s, e) => OnPropertyChanged(e);
            // The stub fallback makes CanAddNew, CanRemove and the other flags report false, and
            // makes edit calls throw NotSupportedException, instead of failing on a null
            // reference.
            _editable = @base as IEditableCollectionView ?? StubEditableCollectionView.Instance;
            _list = @base as IList ?? new CollectionViewList(@base);
        }

        /// <summary>
        /// An array-backed _list signals a bad index with IndexOutOfRangeException. That exception
        /// is rethrown as ArgumentOutOfRangeException, keeping the original as the inner exception.
        /// Other exceptions pass through unchanged.
        /// </summary>
        public override object GetItemAt(int index)
        {
            try
            {
                return _list[index];
            }
            catch (IndexOutOfRangeException ex)
            {
                throw new ArgumentOutOfRangeException(ex.Message, ex);
            }
        }

        #region delegated members

        /// <summary>
        /// A null Filter on the wrapped view lets every item pass. Otherwise the item passes only
        /// if the predicate returns true.
        /// </summary>
        public override bool PassesFilter(object item)
        {
            return _base.Filter == null || _base.Filter(item);
        }

        protected override IEnumerator GetEnumerator()
        {
            return _base.GetEnumerator();
        }

        public override bool Contains(object item)
        {
            return _base.Contains(item);
        }

        public override void Refresh()
        {
            _base.Refresh();
        }

        public override IDisposable DeferRefresh()
        {
            return _base.DeferRefresh();
        }

        public override bool MoveCurrentToFirst()
        {
            return _base.MoveCurrentToFirst();
        }

        public override bool MoveCurrentToLast()
        {
            return _base.MoveCurrentToLast();
        }

        public override bool MoveCurrentToNext()
        {
            return _base.MoveCurrentToNext();
        }

        public override bool MoveCurrentToPrevious()
        {
            return _base.MoveCurrentToPrevious();
        }

        public override bool MoveCurrentTo(object item)
        {
            return _base.MoveCurrentTo(item);
        }

        public override bool MoveCurrentToPosition(int position)
        {
            return _base.MoveCurrentToPosition(position);
        }

        public override CultureInfo Culture
        {
            get { return _base.Culture; }
            set { _base.Culture = value; }
        }

        public override IEnumerable SourceCollection
        {
            get { return _base.SourceCollection; }
        }

        public override Predicate<object> Filter
        {
            get { return _base.Filter; }
            set { _base.Filter = value; }
        }

        public override bool CanFilter
        {
            get { return _base.CanFilter; }
        }

        public override SortDescriptionCollection SortDescriptions
        {
            get { return _base.SortDescriptions; }
        }

        public override bool CanSort
        {
            get { return _base.CanSort; }
        }

        public override bool CanGroup
        {
            get { return _base.CanGroup; }
        }

        public override ObservableCollection<GroupDescription> GroupDescriptions
        {
            get { return _base.GroupDescriptions; }
        }

        public override ReadOnlyObservableCollection<object> Groups
        {
            get { return _base.Groups; }
        }

        public override bool IsEmpty
        {
            get { return _base.IsEmpty; }
        }

        public override object CurrentItem
        {
            get { return _base.CurrentItem; }
        }

        public override int CurrentPosition
        {
            get { return _base.CurrentPosition; }
        }

        public override bool IsCurrentAfterLast
        {
            get { return _base.IsCurrentAfterLast; }
        }

        public override bool IsCurrentBeforeFirst
        {
            get { return _base.IsCurrentBeforeFirst; }
        }

        /// <summary>
        /// During a change notification this returns null without calling the wrapped view, so no
        /// item is added.
        /// </summary>
        public object AddNew()
        {
            return _inNotification ? null : _editable.AddNew();
        }

        public void CommitNew()
        {
            _editable.CommitNew();
        }

        public void CancelNew()
        {
            _editable.CancelNew();
        }

        /// <summary>
        /// Implemented explicitly because IList.RemoveAt has the same signature. Through this
        /// interface the call goes to the editable view, while the public RemoveAt below goes to
        /// _list.
        /// </summary>
        void IEditableCollectionView.RemoveAt(int index)
        {
            _editable.RemoveAt(index);
        }

        /// <summary>
        /// Explicit for the same reason as RemoveAt: the public Remove belongs to IList and goes to
        /// _list.
        /// </summary>
        void IEditableCollectionView.Remove(object item)
        {
            _editable.Remove(item);
        }

        public void EditItem(object item)
        {
            _editable.EditItem(item);
        }

        public void CommitEdit()
        {
            _editable.CommitEdit();
        }

        public void CancelEdit()
        {
            _editable.CancelEdit();
        }

        public NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get { return _editable.NewItemPlaceholderPosition; }
            set { _editable.NewItemPlaceholderPosition = value; }
        }

        public bool CanAddNew
        {
            // Reports false during a change notification, matching AddNew, which returns null at
            // that time.
            get { return _inNotification ? false : _editable.CanAddNew; }
        }

        public bool IsAddingNew
        {
            get { return _editable.IsAddingNew; }
        }

        public object CurrentAddItem
        {
            get { return _editable.CurrentAddItem; }
        }

        public bool CanRemove
        {
            get { return _editable.CanRemove; }
        }

        public bool CanCancelEdit
        {
            get { return _editable.CanCancelEdit; }
        }

        public bool IsEditingItem
        {
            get { return _editable.IsEditingItem; }
        }

        public object CurrentEditItem
        {
            get { return _editable.CurrentEditItem; }
        }

        /// <summary>
        /// A wrapped view that is not an ITypedList yields an empty collection. Otherwise its
        /// descriptors are passed through GetExposedProperties.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var tl = _base as ITypedList;
            return tl != null ? tl.GetItemProperties(listAccessors).GetExposedProperties() : PropertyDescriptorCollection.Empty;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            var tl = _base as ITypedList;
            // A view that is not an ITypedList gets an empty name.
            return tl != null ? tl.GetListName(listAccessors) : string.Empty;
        }

        public ReadOnlyCollection<ItemPropertyInfo> ItemProperties
        {
            get
            {
                var ip = _base as IItemProperties;
                // Prefers the view's own IItemProperties. Otherwise it converts the ITypedList
                // descriptors, which is an empty set when the view implements neither interface.
                return ip != null ? ip.ItemProperties.GetExposedProperties() : GetItemProperties(null).ToItemPropertyInfos();
            }
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override int IndexOf(object value)
        {
            return _list.IndexOf(value);
        }

        public void CopyTo(Array array, int index)
        {
            _list.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return _list.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return _list.IsSynchronized; }
        }

        public int Add(object value)
        {
            return _list.Add(value);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public void Insert(int index, object value)
        {
            _list.Insert(index, value);
        }

        public void Remove(object value)
        {
            _list.Remove(value);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public object this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        public bool IsFixedSize
        {
            get { return _list.IsFixedSize; }
        }

        private CollectionViewBindingList BindingList
        {
            // Built once, with this proxy as the first and third constructor arguments, and then
            // reused. All binding-list members below, including ListChanged subscriptions, share
            // this one instance.
            get { return _bindingList ?? (_bindingList = new CollectionViewBindingList(this, null, this)); }
        }

        public bool SupportsSearching
        {
            get { return BindingList.SupportsSearching; }
        }

        public void AddIndex(PropertyDescriptor property)
        {
            BindingList.AddIndex(property);
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            BindingList.RemoveIndex(property);
        }

        public int Find(PropertyDescriptor property, Object key)
        {
            return BindingList.Find(property, key);
        }

        public bool AllowNew
        {
            // Mirrors CanAddNew: false while a change notification is being re-raised, otherwise
            // the binding list's answer.
            get { return _inNotification ? false : BindingList.AllowNew; }
        }

        object IBindingList.AddNew()
        {
            return BindingList.AddNew();
        }

        public void EndNew(int index)
        {
            BindingList.EndNew(index);
        }

        public void CancelNew(int index)
        {
            BindingList.CancelNew(index);
        }

        public bool AllowEdit
        {
            get { return BindingList.AllowEdit; }
        }

        public bool AllowRemove
        {
            get { return BindingList.AllowRemove; }
        }

        public bool SupportsSorting
        {
            get { return BindingList.SupportsSorting; }
        }

        public bool SupportsAdvancedSorting
        {
            get { return BindingList.SupportsAdvancedSorting; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            BindingList.ApplySort(property, direction);
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            BindingList.ApplySort(sorts);
        }

        public bool IsSorted
        {
            get { return BindingList.IsSorted; }
        }

        public void RemoveSort()
        {
            BindingList.RemoveSort();
        }

        public ListSortDirection SortDirection
        {
            get { return BindingList.SortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return BindingList.SortProperty; }
        }

        /// <summary>
        /// Explicit because CollectionView already has a SortDescriptions property of a different
        /// type. Binding-list clients get the binding list's sort descriptions.
        /// </summary>
        ListSortDescriptionCollection IBindingListView.SortDescriptions
        {
            get { return BindingList.SortDescriptions; }
        }

        public bool SupportsFiltering
        {
            get { return BindingList.SupportsFiltering; }
        }

        public void RemoveFilter()
        {
            BindingList.RemoveFilter();
        }

        /// <summary>
        /// Explicit because Filter is already the Predicate-based property above. This string form
        /// is handled entirely by the binding list.
        /// </summary>
        string IBindingListView.Filter
        {
            get { return BindingList.Filter; }
            set { BindingList.Filter = value; }
        }

        public bool SupportsChangeNotification
        {
            get { return BindingList.SupportsChangeNotification; }
        }

        /// <summary>
        /// Adding a handler creates the binding list if it does not yet exist, and handlers live on
        /// that list rather than on the proxy.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add { BindingList.ListChanged += value; }
            remove { BindingList.ListChanged -= value; }
        }
        #endregion
    }
}
