// Written for the build: the WinForms binding surface of a collection view (CollectionViewProxy answers
// IBindingListView through it, and reads views that are not lists through CollectionViewList; no part holds
// them). Sorting, filtering, adding and removing go to the collection view; its collection changes are
// raised as ListChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace C1.LiveLinq.Utils.DataBinding
{
    /// <summary>The items of a collection view as a read-only list.</summary>
    internal sealed class CollectionViewList : IList
    {
        private readonly ICollectionView _view;

        public CollectionViewList(ICollectionView view)
        {
            Argument.NotNull(view, "view");
            _view = view;
        }

        private List<object> Items
        {
            get { return _view.Cast<object>().ToList(); }
        }

        public object this[int index]
        {
            get { return Items[index]; }
            set { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return _view.Cast<object>().Count(); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            return _view.Contains(value);
        }

        public int IndexOf(object value)
        {
            return Items.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)Items).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return _view.GetEnumerator();
        }
    }

    /// <summary>IBindingListView over a collection view.</summary>
    internal sealed class CollectionViewBindingList
    {
        private readonly ICollectionView _view;
        private readonly ITypedList _typedList;
        private readonly IEditableCollectionView _editable;
        private readonly IList _list;
        private ListSortDescriptionCollection _sortDescriptions;
        private string _filter;
        private object _newItem;

        public CollectionViewBindingList(ICollectionView view, ITypedList typedList, IEditableCollectionView editable)
        {
            Argument.NotNull(view, "view");
            _view = view;
            _typedList = typedList ?? view as ITypedList;
            _editable = editable ?? view as IEditableCollectionView ?? StubEditableCollectionView.Instance;
            _list = view as IList ?? new CollectionViewList(view);
            _view.CollectionChanged += View_CollectionChanged;
        }

        private PropertyDescriptorCollection Properties
        {
            get
            {
                return _typedList != null
                    ? _typedList.GetItemProperties(null)
                    : TypeDescriptor.GetProperties(_view.Cast<object>().FirstOrDefault() ?? new object());
            }
        }

        #region Changes

        public event ListChangedEventHandler ListChanged;

        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var handler = ListChanged;
            if (handler == null)
                return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    handler(this, new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    handler(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    handler(this, new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Move:
                    handler(this, new ListChangedEventArgs(ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                default:
                    handler(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
                    break;
            }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        #endregion

        #region Adding, editing, removing

        public bool AllowNew
        {
            get { return _editable.CanAddNew; }
        }

        public object AddNew()
        {
            return _newItem = _editable.AddNew();
        }

        public void EndNew(int itemIndex)
        {
            if (_newItem != null && _list.IndexOf(_newItem) == itemIndex)
            {
                _editable.CommitNew();
                _newItem = null;
            }
        }

        public void CancelNew(int itemIndex)
        {
            if (_newItem != null && _list.IndexOf(_newItem) == itemIndex)
            {
                _editable.CancelNew();
                _newItem = null;
            }
        }

        public bool AllowEdit
        {
            get { return Properties.Cast<PropertyDescriptor>().Any(p => !p.IsReadOnly); }
        }

        public bool AllowRemove
        {
            get { return _editable.CanRemove; }
        }

        #endregion

        #region Searching

        public bool SupportsSearching
        {
            get { return true; }
        }

        /// <summary>Searching is a scan of the items, so there is no index to keep.</summary>
        public void AddIndex(PropertyDescriptor property)
        {
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
        }

        public int Find(PropertyDescriptor property, object key)
        {
            Argument.NotNull(property, "property");
            int index = 0;
            foreach (var item in _view)
            {
                if (Equals(property.GetValue(item), key))
                    return index;
                index++;
            }
            return -1;
        }

        #endregion

        #region Sorting

        public bool SupportsSorting
        {
            get { return _view.CanSort; }
        }

        public bool SupportsAdvancedSorting
        {
            get { return _view.CanSort; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            Argument.NotNull(property, "property");
            ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(property, direction) }));
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            Argument.NotNull(sorts, "sorts");
            using (_view.DeferRefresh())
            {
                _view.SortDescriptions.Clear();
                foreach (ListSortDescription sort in sorts)
                    _view.SortDescriptions.Add(new SortDescription(sort.PropertyDescriptor.Name, sort.SortDirection));
            }
            _sortDescriptions = sorts;
        }

        public bool IsSorted
        {
            get { return _view.SortDescriptions.Count > 0; }
        }

        public void RemoveSort()
        {
            _view.SortDescriptions.Clear();
            _sortDescriptions = null;
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions ?? new ListSortDescriptionCollection(); }
        }

        public ListSortDirection SortDirection
        {
            get { return IsSorted ? _view.SortDescriptions[0].Direction : ListSortDirection.Ascending; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return IsSorted ? Properties.Find(_view.SortDescriptions[0].PropertyName, false) : null; }
        }

        #endregion

        #region Filtering

        public bool SupportsFiltering
        {
            get { return _view.CanFilter; }
        }

        /// <summary>A filter expression (as DataView.RowFilter takes); null or empty shows every item.</summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    RemoveFilter();
                    return;
                }
                var properties = Properties;
                var filter = new StringFilter((item, name) =>
                {
                    var property = properties.Find(name, true);
                    return property == null ? null : property.GetValue(item);
                }) { Filter = value };
                _view.Filter = filter.PassesFilter;
                _filter = value;
            }
        }

        public void RemoveFilter()
        {
            _view.Filter = null;
            _filter = null;
        }

        #endregion
    }
}
