// Written for the build: the untyped row collection of a live view (ViewRowCollection<T> derives from it;
// no part holds it) and the front end that makes a view's row collection and indexes (ViewFrontEnd<T>).
// The rows are kept, sorted and filtered, in the collection view _rows; only the members the files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Utils.DataBinding;

namespace C1.LiveLinq.LiveViews
{
    internal abstract class ViewRowCollection : IList, IObservableSource<ViewRow>, ITypedList, INotifyCollectionChanged
    {
        private readonly ViewImpl _rootOp;

        /// <summary>Set when the sort descriptions changed since the rows were last rebuilt.</summary>
        internal bool _sortWasApplied;

        /// <summary>Set when binding asked for the properties of a data member (a nested list).</summary>
        internal bool _dataMemberPropertiesRequested;

        internal ViewRowCollection(ViewImpl rootOp)
        {
            Argument.NotNull(rootOp, "rootOp");
            _rootOp = rootOp;
        }

        /// <summary>The view of the rows: sorted, filtered and grouped as binding asks.</summary>
        internal abstract C1CollectionView<ViewRow> _rows { get; }

        public virtual IndexCollection<ViewRow> Indexes
        {
            get { return null; }
        }

        internal virtual void Rebuild()
        {
            _rows.Rebuild(true);
        }

        public SortDescriptionCollection SortDescriptions
        {
            get { return _rows.SortDescriptions; }
        }

        public ObservableCollection<GroupDescription> GroupDescriptions
        {
            get { return _rows.GroupDescriptions; }
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public ViewRow this[int index]
        {
            get { return _rows[index]; }
        }

        public bool AllowNew
        {
            get { return _rootOp.CanAddNew; }
        }

        public bool AllowEdit
        {
            get { return _rootOp.CanEdit; }
        }

        public bool AllowRemove
        {
            get { return _rootOp.CanDelete; }
        }

        /// <summary>Adds a new row to the view (through its update target) and returns it.</summary>
        public ViewRow CreateRow()
        {
            return _rootOp.AddNew();
        }

        /// <summary>Brings the view up to date with its sources.</summary>
        public void Maintain()
        {
            _rootOp.Maintain();
        }

        /// <summary>Deletes the row from the view's source; false when the view does not delete.</summary>
        public bool Remove(ViewRow row)
        {
            if (row == null || !AllowRemove)
                return false;
            row.Delete();
            return true;
        }

        public void RemoveAt(int index)
        {
            _rows.RemoveAt(index);
        }

        public void Clear()
        {
            _rows.Clear();
        }

        /// <summary>Raised before a new row joins the collection.</summary>
        public event EventHandler<ViewRowAddingEventArgs> ViewRowAdding;

        internal void InvokeViewRowAdding(ViewRow row)
        {
            var handler = ViewRowAdding;
            if (handler != null)
                handler(this, new ViewRowAddingEventArgs(row));
        }

        public IEnumerator<ViewRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IObservableSource<ViewRow>

        public event EventHandler<SourceChangeEventArgs<ViewRow>> Changed
        {
            add { _rows.Changed += value; }
            remove { _rows.Changed -= value; }
        }

        void IObservableSource<ViewRow>.EnableItemOrdinals()
        {
        }

        bool IObservableSource<ViewRow>.SupportsItemOrdinals
        {
            get { return true; }
        }

        bool IObservableSource<ViewRow>.IsDeletedStateAvailable
        {
            get { return _rootOp.IsDeletedStateAvailable; }
        }

        Func<ViewRow> IObservableSource<ViewRow>.CreateNew
        {
            get { return AllowNew ? (Func<ViewRow>)CreateRow : null; }
        }

        #endregion

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add { _rows.CollectionChanged += value; }
            remove { _rows.CollectionChanged -= value; }
        }

        #region ITypedList

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (listAccessors != null && listAccessors.Length > 0)
            {
                _dataMemberPropertiesRequested = true;
                return PropertyDescriptorExtensions.ApplyListAccessors(_rootOp.PublicProperties, listAccessors);
            }
            return _rootOp.PublicProperties;
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion

        #region IList

        object IList.this[int index]
        {
            get { return _rows[index]; }
            set { throw new NotSupportedException(); }
        }

        bool IList.IsReadOnly
        {
            get { return !AllowNew && !AllowRemove; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            return _rows.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)_rows).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            Remove(value as ViewRow);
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
            ((ICollection)_rows).CopyTo(array, index);
        }

        #endregion
    }

    /// <summary>
    /// What a view shows to binding and to queries: its row collection (made on first use, with an event
    /// when it is ready) and the indexes over its items and its rows.
    /// </summary>
    internal class ViewFrontEnd<T>
    {
        private ViewRowCollection<T> _rowCollection;
        private IObservableSource<ViewRow> _untypedObservableRootOp;
        private IndexCollection<T> _itemIndexes;
        private IndexCollection<ViewRow> _rowIndexes;

        internal ViewFrontEnd(ViewImpl<T> rootOp)
        {
            Argument.NotNull(rootOp, "rootOp");
            RootOp = rootOp;
        }

        internal ViewImpl<T> RootOp { get; private set; }

        internal ViewRowCollection<T> RowCollection
        {
            get
            {
                if (_rowCollection == null)
                {
                    _rowCollection = RootOp.Wrapper.CreateRowCollection();
                    OnRowCollectionInitialized(EventArgs.Empty);
                }
                return _rowCollection;
            }
        }

        internal bool IsRowCollectionInitialized
        {
            get { return _rowCollection != null; }
        }

        internal bool RowCollectionIsInitialized
        {
            get { return IsRowCollectionInitialized; }
        }

        internal event EventHandler RowCollectionInitialized;

        protected virtual void OnRowCollectionInitialized(EventArgs e)
        {
            var handler = RowCollectionInitialized;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>The root operation's rows as an observable source of untyped rows.</summary>
        internal IObservableSource<ViewRow> UntypedObservableRootOp
        {
            get { return _untypedObservableRootOp ?? (_untypedObservableRootOp = new UntypedObservableRowViewAdapter<T>(RootOp, true)); }
        }

        /// <summary>Indexes over the view's items.</summary>
        internal IndexCollection<T> ItemIndexes
        {
            get { return _itemIndexes ?? (_itemIndexes = new IndexCollection<T>(new ObservableItemViewAdapter<T>(RootOp, true))); }
        }

        /// <summary>Indexes over the view's rows.</summary>
        internal IndexCollection<ViewRow> RowIndexes
        {
            get { return _rowIndexes ?? (_rowIndexes = new IndexCollection<ViewRow>(UntypedObservableRootOp)); }
        }
    }
}
