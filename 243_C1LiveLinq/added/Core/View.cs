// Written for the build: the untyped base of live views (View<T> derives from it; no part holds it). A view
// wraps its root operation (ViewImpl) and shows its rows through the row collection, which is what data
// binding gets as the view's list (IListSource); as ICollectionView it works through a collection view over
// its items, made on first use. Only the members View<T> and the other
// files call or override.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.LiveViews
{
    public abstract class View : IList, IListSource, ICollectionView, INotifyPropertyChanged, IWithDeferredMode
    {
        /// <summary>While positive, views accept result selectors that build anonymous types.</summary>
        internal static int _allowAnonymousType;

        private readonly ViewImpl _rootOp;
        private ICollectionView _collectionView;
        internal PropertyChangedEventHandler _propertyChanged = delegate { };
        internal NotifyCollectionChangedEventHandler _collectionChanged;
        private int _suspendCount;

        internal View(ViewImpl rootOp)
        {
            Argument.NotNull(rootOp, "rootOp");
            _rootOp = rootOp;
        }

        internal ViewImpl RootOp
        {
            get { return _rootOp; }
        }

        /// <summary>The rows of the view, as data binding sees them.</summary>
        internal ViewRowCollection Rows
        {
            get { return GetRows(); }
        }

        internal abstract ViewRowCollection GetRows();

        /// <summary>Wires the row collection's events to this view; with ensureLoaded, also builds the view.</summary>
        internal abstract void EnsureMaterialized(bool ensureLoaded);

        internal abstract IDisposable Bind(Action<SourceChangeEventArgs<object>> handler);

        internal abstract void EnableItemOrdinals();

        internal abstract View<object> AsDynamicCore();

        internal abstract IList GetList();

        internal abstract void IncreaseListenerCount(Delegate handler);

        internal abstract void DecreaseListenerCount(Delegate handler);

        internal abstract ReadOnlyObservableCollection<object> GetGroups();

        internal abstract ICollectionView CreateCollectionView();

        /// <summary>Called once the root operation has been set up.</summary>
        internal virtual void OnViewInitialized()
        {
        }

        /// <summary>True when changes made through the view go to its source.</summary>
        public bool IsUpdateTarget
        {
            get { return _rootOp.IsUpdateTarget; }
        }

        /// <summary>When true, a reset of the rows moves the current item to the first row.</summary>
        public bool MoveToFirstOnReset { get; set; }

        internal void MoveToFirst()
        {
            CollectionView.MoveCurrentToFirst();
        }

        /// <summary>Builds the view now: its rows are read before the caller goes on. A view whose operators load
        /// their data (the client views of C1.Data) starts loading first.</summary>
        internal void OnExpectedToBeLoaded()
        {
            _rootOp.OnExpectedToBeLoaded();
            _rootOp.EnsureInitialized(true);
        }

        /// <summary>Counts a listener of the view's events in, or out, so the view knows whether to keep itself up to date.</summary>
        internal void OnListenersChanged(Delegate handler, bool added)
        {
            if (handler == null)
                return;
            if (added)
                IncreaseListenerCount(handler);
            else
                DecreaseListenerCount(handler);
        }

        /// <summary>The exception for a change the view does not take directly.</summary>
        internal static Exception AttemptUpdate()
        {
            return new NotSupportedException("The view cannot be changed this way; change its rows or its source.");
        }

        /// <summary>The binding mode that GetList serves: WPF when the view is used through WPF, else WinForms.</summary>
        internal DataBindingMode GetBindingMode()
        {
            if (DataBindingMode != DataBindingMode.Default)
                return DataBindingMode;
            // Read through reflection, so a run without WPF (Mono) never loads its assembly.
            var application = Type.GetType("System.Windows.Application, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false);
            var current = application == null ? null : application.GetProperty("Current").GetValue(null, null);
            return current != null ? DataBindingMode.WPF : DataBindingMode.WinForms;
        }

        /// <summary>The kind of data binding the view serves; Default picks it from the running application.</summary>
        public DataBindingMode DataBindingMode { get; set; }

        public int Count
        {
            get
            {
                EnsureMaterialized(true);
                return Rows.Count;
            }
        }

        /// <summary>The type of the view's items.</summary>
        public Type ItemType
        {
            get { return _rootOp.ItemType; }
        }

        public bool IsReadOnly
        {
            get { return !_rootOp.CanAddNew && !_rootOp.CanDelete; }
        }

        /// <summary>The collection view of the view (the rows as bound controls see them, with their current item).</summary>
        internal ICollectionView CollectionView
        {
            get { return _collectionView ?? (_collectionView = CreateCollectionView()); }
        }

        #region IWithDeferredMode

        public void SuspendListenerTracking()
        {
            _suspendCount++;
        }

        public void ResumeListenerTracking()
        {
            if (_suspendCount > 0)
                _suspendCount--;
        }

        #endregion

        #region INotifyPropertyChanged, INotifyCollectionChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                EnsureMaterialized(false);
                _propertyChanged += value;
            }
            remove { _propertyChanged -= value; }
        }

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add
            {
                EnsureMaterialized(false);
                OnListenersChanged(value, true);
                _collectionChanged += value;
            }
            remove
            {
                _collectionChanged -= value;
                OnListenersChanged(value, false);
            }
        }

        #endregion

        #region IList

        private IList List
        {
            get
            {
                EnsureMaterialized(true);
                return GetList();
            }
        }

        object IList.this[int index]
        {
            get { return ((ViewRow)Rows[index]).Value; }
            set { throw AttemptUpdate(); }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            throw AttemptUpdate();
        }

        void IList.Clear()
        {
            EnsureMaterialized(true);
            Rows.Clear();
        }

        bool IList.Contains(object value)
        {
            return ((IList)this).IndexOf(value) >= 0;
        }

        int IList.IndexOf(object value)
        {
            EnsureMaterialized(true);
            for (int i = 0; i < Rows.Count; i++)
            {
                if (Equals(((ViewRow)Rows[i]).Value, value))
                    return i;
            }
            return -1;
        }

        void IList.Insert(int index, object value)
        {
            throw AttemptUpdate();
        }

        void IList.Remove(object value)
        {
            int index = ((IList)this).IndexOf(value);
            if (index >= 0)
                ((IList)this).RemoveAt(index);
        }

        void IList.RemoveAt(int index)
        {
            EnsureMaterialized(true);
            Rows.RemoveAt(index);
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
            array.CheckCopyToArgs(index, Count);
            foreach (var item in this)
                array.SetValue(item, index++);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            EnsureMaterialized(true);
            foreach (ViewRow row in Rows)
                yield return row.Value;
        }

        #endregion

        #region IListSource

        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }

        /// <summary>What data binding binds to: the row collection, or for WPF a collection view proxy.</summary>
        IList IListSource.GetList()
        {
            EnsureMaterialized(true);
            // GetList is asked only for WPF binding, so a run without WPF (Mono) never loads its assembly.
            return GetBindingMode() == DataBindingMode.WPF ? GetList() : Rows;
        }

        #endregion

        #region ICollectionView

        bool ICollectionView.CanFilter => CollectionView.CanFilter;
        bool ICollectionView.CanGroup => CollectionView.CanGroup;
        bool ICollectionView.CanSort => CollectionView.CanSort;
        bool ICollectionView.Contains(object item) => CollectionView.Contains(item);
        CultureInfo ICollectionView.Culture { get => CollectionView.Culture; set => CollectionView.Culture = value; }
        object ICollectionView.CurrentItem => CollectionView.CurrentItem;
        int ICollectionView.CurrentPosition => CollectionView.CurrentPosition;
        IDisposable ICollectionView.DeferRefresh() => CollectionView.DeferRefresh();
        Predicate<object> ICollectionView.Filter { get => CollectionView.Filter; set => CollectionView.Filter = value; }
        ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions => CollectionView.GroupDescriptions;
        ReadOnlyObservableCollection<object> ICollectionView.Groups => GetGroups();
        bool ICollectionView.IsCurrentAfterLast => CollectionView.IsCurrentAfterLast;
        bool ICollectionView.IsCurrentBeforeFirst => CollectionView.IsCurrentBeforeFirst;
        bool ICollectionView.IsEmpty => Count == 0;
        bool ICollectionView.MoveCurrentTo(object item) => CollectionView.MoveCurrentTo(item);
        bool ICollectionView.MoveCurrentToFirst() => CollectionView.MoveCurrentToFirst();
        bool ICollectionView.MoveCurrentToLast() => CollectionView.MoveCurrentToLast();
        bool ICollectionView.MoveCurrentToNext() => CollectionView.MoveCurrentToNext();
        bool ICollectionView.MoveCurrentToPosition(int position) => CollectionView.MoveCurrentToPosition(position);
        bool ICollectionView.MoveCurrentToPrevious() => CollectionView.MoveCurrentToPrevious();
        void ICollectionView.Refresh() => CollectionView.Refresh();
        SortDescriptionCollection ICollectionView.SortDescriptions => CollectionView.SortDescriptions;
        IEnumerable ICollectionView.SourceCollection => this;

        event EventHandler ICollectionView.CurrentChanged
        {
            add { CollectionView.CurrentChanged += value; }
            remove { CollectionView.CurrentChanged -= value; }
        }

        event CurrentChangingEventHandler ICollectionView.CurrentChanging
        {
            add { CollectionView.CurrentChanging += value; }
            remove { CollectionView.CurrentChanging -= value; }
        }

        #endregion
    }
}
