/*
 * Presents an ADO.NET DataView over a DataTable as a typed list that is indexed, bindable and
 * observable by the live query engine. The constructor subscribes to the view's ListChanged and
 * the table's RowDeleting events, and a per-row listener turns column edits into Modify changes.
 * OnRowChanged translates view notifications into SourceChangeEventArgs, using _deletingRow and
 * _tempNewRow to recover which row was removed or added. OnChanged then either hands the change to
 * the batch update or raises PropertyChanged, Changed and ListChanged in that order. Mutating
 * calls go to the table's Rows collection or to the view, so their effects come back through the
 * same notification path. Sorting and searching are delegated to the view after mapping property
 * descriptors by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Metadata;
using Helper = C1.LiveLinq.Listeners.Weak.EventWeakListener;

namespace C1.LiveLinq.AdoNet
{
    /// <summary>
    /// Contains indexed data table built from .NET ADO DataTable.
    /// </summary>
    /// <typeparam name="TRow">The type of rows in the table.</typeparam>
    [DebuggerDisplay(@"\{Count = {Count} \}")]
    public class IndexedDataTable<TRow> : IObservableSource<TRow>, IEnumerable<TRow>, IEnumerable, IIndexedSource<TRow>,
        IList<TRow>, ICollection<TRow>, IList, ICollection, IIndexedDataTable, ITypedList, INotifyPropertyChanged,
        IBindingList, ICancelAddNew
        where TRow : DataRow
    {
        /// <summary>
        /// Built once for each closed generic type; it subscribes to the table's RowDeleting event,
        /// found by its name.
        /// </summary>
        private static readonly EventWeakListener.Factory<DataTable, DataRowChangeEventArgs>
            ListenRowDeleting = PrepareListener<DataRowChangeEventArgs>("RowDeleting");
        /// <summary>
        /// Owns the subscriptions to the view's ListChanged and the table's RowDeleting events made
        /// in the constructor.
        /// </summary>
        private readonly EventWeakListenerManager _listeners = new EventWeakListenerManager();
        /// <summary>
        /// Must track exactly the rows currently in the view: ResetRowListener fills it, ItemAdded
        /// hooks new rows and ItemDeleted unhooks removed ones.
        /// </summary>
        private readonly DataRowListener<TRow> _rowListener = new DataRowListener<TRow>();
        /// <summary>
        /// The ordinal last reported by OnChanged, which FastIndexOf tries before scanning.
        /// </summary>
        private int _lastChangedItem;
        /// <summary>
        /// Set in OnRowDeleting, which runs before the view reports ItemDeleted; by then the row
        /// can no longer be read from the view at its old index.
        /// </summary>
        private TRow _deletingRow;
        /// <summary>
        /// A row shown by the view but still detached, as after AddNew. Its commit raises a second
        /// ItemAdded that must be ignored, and cancelling it raises ItemDeleted at an index past
        /// Count.
        /// </summary>
        private TRow _tempNewRow;
        /// <summary>
        /// Built lazily by the Properties getter: table columns plus extra members of TRow.
        /// </summary>
        private PropertyDescriptorCollection _properties;
        /// <summary>
        /// Lazily fetched descriptors of the view itself, used to translate descriptors passed in
        /// by binding clients.
        /// </summary>
        private PropertyDescriptorCollection _viewProperties;
        PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Created with OnChanged as its callback; while it is active, OnChanged hands every change
        /// to it instead of raising events.
        /// </summary>
        BatchUpdate<TRow> _batchUpdate;
        /// <summary>
        /// All reads, counts and ordinals go through this view, so its row order, not the order of
        /// Table.Rows, defines each ordinal.
        /// </summary>
        private DataView View { get; set; }
        /// <summary>
        /// Returns the table behind the indexed table.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return View.Table;
            }
        }
        /// <summary>
        /// Determines the structure for retrieval of rows by value of columns.
        /// </summary>
        public IndexCollection<TRow> Indexes { get; private set; }
        /// <summary>
        /// Exposes the same IndexCollection through the interface's base type.
        /// </summary>
        ScannerCollection<TRow> IIndexedSource<TRow>.Indexes
        {
            get { return Indexes; }
        }

        bool IObservableSource<TRow>.IsDeletedStateAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// Lets consumers create a row that matches the table's schema.
        /// </summary>
        Func<TRow> IObservableSource<TRow>.CreateNew
        {
            get { return CreateNew; }
        }
        private TRow CreateNew()
        {
            // The row comes from the table's schema but is not added to Rows; the cast throws if
            // the table does not produce rows of type TRow.
            return (TRow)Table.NewRow();
        }
        /// <summary>
        /// Creates the new indexed table over the existing <see cref="DataTable"/>.
        /// </summary>
        /// <param name="view">The data view over the data table.</param>
        internal IndexedDataTable(DataView view)
        {
            // The error reports the argument as "table", the name of the parameter in AsIndexed.
            Argument.NotNull(view, "table");
            View = view;
            // Created before the event subscriptions below, so it already exists when the first
            // notification arrives.
            Indexes = new IndexCollection<TRow>(this);
            _batchUpdate = new BatchUpdate<TRow>(OnChanged);
            // View notifications carry the positions that are used as ordinals.
            _listeners.StartListening<IBindingList, ListChangedEventHandler, ListChangedEventArgs>(
                view, EventWeakListener.BindingListChanged, OnRowChanged);
            // RowDeleting is needed because the view's ItemDeleted event no longer gives access to
            // the deleted row.
            _listeners.StartListening<DataTable, DataRowChangeEventHandler, DataRowChangeEventArgs>(
                Table, ListenRowDeleting, OnRowDeleting);
            // Hooks every row already in the view, so edits to existing rows are reported as well.
            ResetRowListener();
            // A column edit on any hooked row becomes a Modify change, with its position found by
            // a linear scan of the view.
            _rowListener.PropertyChanged += (s, e) =>
            {
                var row = (TRow)s;
                OnChanged(row, SourceChangeType.Modify, IndexOf(row));
            };
            // If the view already ends with a detached row, an AddNew was in progress when this
            // table was built. Remembering that row keeps its later commit from being reported as
            // a second add.
            if (view.Count > 0 && view[view.Count - 1].Row.RowState == DataRowState.Detached)
            {
                // Memorize newly created row on adapter creation
                _tempNewRow = (TRow)view[view.Count - 1].Row;
            }
        }

        /// <summary>
        /// Returns an enumerator over the rows of the table.
        /// </summary>
        /// <returns>An enumerator that iterates through the table.</returns>
        public IEnumerator<TRow> GetEnumerator()
        {
            // Yields rows in the view's order, casting each DataRowView back to its row.
            foreach (DataRowView v in View)
                yield return (TRow)v.Row;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Linear scan that compares rows by reference; it returns -1 when the row is not in the
        /// view.
        /// </summary>
        private int IndexOf(TRow row)
        {
            for (int i = 0; i < View.Count; i++)
                if (View[i].Row == row)
                    return i;
            return -1;
        }
        /// <summary>
        /// Returns the cached ordinal when Table.Rows at that position holds the row; otherwise it
        /// rescans and stores the new result in the cache.
        /// </summary>
        private int FastIndexOf(TRow row)
        {
            if (_lastChangedItem >= 0 && _lastChangedItem < Count && row == Table.Rows[_lastChangedItem])
                return _lastChangedItem;
            return _lastChangedItem = IndexOf(row);
        }
        private static EventWeakListener.Factory<DataTable, TEventArgs> PrepareListener<TEventArgs>(string eventName)
            where TEventArgs : EventArgs
        {
            // Uses the EventWeakListener helper to bind the given DataTable event by name.
            return Helper.Prepare<DataTable, TEventArgs>(eventName);
        }
        #region IObservableSource implementation
        /// <summary>
        /// Not used in indexed table.
        /// </summary>
        void IObservableSource<TRow>.EnableItemOrdinals()
        {
        }
        /// <summary>
        /// The ordinal of the row in the data table is always available.
        /// </summary>
        bool IObservableSource<TRow>.SupportsItemOrdinals
        {
            // Ordinals are always available because every row's position in the view serves as its
            // ordinal.
            get { return true; }
        }
        /// <summary>
        /// Occurs when the table changes.
        /// </summary>
        private event EventHandler<SourceChangeEventArgs<TRow>> _changed;
        event EventHandler<SourceChangeEventArgs<TRow>> IObservableSource<TRow>.Changed
        {
            // Synchronized accessors lock on this instance while the delegate is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _changed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _changed -= value;
            }
        }
        /// <summary>
        /// Only Changed and ListChanged subscribers count. With neither present, OnRowChanged
        /// returns at once and also skips its row-listener and pending-row bookkeeping.
        /// </summary>
        private bool HasChangedListeners
        {
            get
            {
                return _changed != null || _listChanged != null;
            }
        }
        private void OnChanged(TRow row, SourceChangeType changeType, int ordinal)
        {
            // Packs the row, kind and position into event arguments for the main overload.
            OnChanged(new SourceChangeEventArgs<TRow>(row, changeType, ordinal));
        }
        /// <summary>
        /// Notifies listeners about the change.
        /// </summary>
        private void OnChanged(SourceChangeEventArgs<TRow> e)
        {
            // During a batch nothing is raised now, not even PropertyChanged; the change goes to
            // BatchUpdate.
            if (_batchUpdate.IsActive)
            {
                _batchUpdate.ProcessChanged(e);
                return;
            }
            // PropertyChanged subscribers are notified first, before Changed and ListChanged.
            BindingHelper.RaiseNotifyPropertyChanged(_propertyChanged, this, e);
            // An ordinal of -1 carries no position, so it leaves the cache unchanged.
            if (e.Ordinal != -1)
            {
                // Memorize the changed item since the next changeset likely contains the same item
                _lastChangedItem = e.Ordinal;
            }
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // affecting this call.
            EventHandler<SourceChangeEventArgs<TRow>> handler = _changed;
            if (handler != null)
                handler(this, e);
            // Binding clients get the same change converted to ListChangedEventArgs.
            if (_listChanged != null)
                _listChanged(this, e.ToListChangedEventArgs());
        }
        #endregion
        #region Row change listeners

        private void OnRowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // Stored here and used by the next ItemDeleted notification from the view.
            _deletingRow = (TRow)e.Row;
        }
        //All actions are taking place at the view
        private void OnRowChanged(object sender, ListChangedEventArgs e)
        {
            // Check if there are any listeners
            if (!HasChangedListeners)
                return;

            // Stays null for Reset and for a deletion that matches neither remembered row.
            TRow item = null;
            SourceChangeType change;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    change = SourceChangeType.Add;
                    item = (TRow)View[e.NewIndex].Row;
                    // Example: AddNew makes the view raise ItemAdded with a detached row; it is
                    // reported as Add and stored. EndEdit then raises ItemAdded again for the same
                    // row, and that second notification is dropped here.
                    if (item == _tempNewRow)
                    {
                        // Do not respond to the event of a new row committing to the table
                        _tempNewRow = null;
                        return;
                    }
                    // Otherwise, the row listener must be hooked
                    _rowListener.StartListening(item);
                    // A detached row is not yet in Table.Rows, so it is kept as pending until it
                    // is committed or cancelled.
                    if (item.RowState == DataRowState.Detached)
                    {
                        // Remember the new row (it will be committed later)
                        _tempNewRow = item;
                    }
                    break;
                case ListChangedType.ItemChanged:
                    // Do not respond to the direct change in a view.
                    // The change is processed by the row listener
                    return;
                case ListChangedType.ItemDeleted:
                    change = SourceChangeType.Remove;
                    // The row from the table may be deleted in two cases:
                    // 1. A top-level row has been deleted.
                    //    In this case _deletingRow should have been used to remember the deleted row.
                    // 2. A newly created row has been removed before commit
                    if (_deletingRow != null)
                    {
                        // Clearing it right away keeps a later, unrelated ItemDeleted from reusing
                        // this row.
                        item = _deletingRow;
                        _deletingRow = null;
                    }
                    else if (e.NewIndex >= Count)
                    {
                        // An index at or past Count means the pending row at the end was
                        // cancelled. Example: with 5 committed rows and a pending sixth,
                        // cancelling gives NewIndex 5 while Count is back to 5.
                        item = _tempNewRow;
                        _tempNewRow = null;
                    }
                    // When neither case matches, the Remove change is still raised, with a null
                    // row and the view's index.
                    if (item != null)
                        _rowListener.StopListening(item);
                    break;
                case ListChangedType.Reset:
                    change = SourceChangeType.Reset;
                    // After a reset the row listener is rebuilt from the view's current rows.
                    ResetRowListener();
                    break;
                // Other kinds of change, such as moves or schema changes, raise no event.
                default:
                    return;
            }
            // The view's NewIndex becomes the ordinal of the change.
            OnChanged(item, change, e.NewIndex);

        }
        private void ResetRowListener()
        {
            // Clearing first drops rows that are no longer in the view before the current ones are
            // hooked.
            _rowListener.Clear();
            foreach (DataRowView view in View)
                _rowListener.StartListening((TRow)view.Row);
        }
        #endregion
        #region ICollection
        void ICollection<TRow>.Add(TRow item)
        {
            // The added row comes back through the view's ItemAdded notification, which hooks it
            // and raises the change.
            Table.Rows.Add(item);
        }

        void ICollection<TRow>.Clear()
        {
            Table.Rows.Clear();
        }

        bool ICollection<TRow>.Contains(TRow item)
        {
            return IndexOf(item) >= 0;
        }

        void ICollection<TRow>.CopyTo(TRow[] array, int arrayIndex)
        {
            ((ICollection<TRow>)this).CopyToArray(array, arrayIndex);
        }

        /// <summary>
        /// Removes by the row's position in the view; false when the row is not found.
        /// </summary>
        bool ICollection<TRow>.Remove(TRow item)
        {
            int ordinal = IndexOf(item);
            if (ordinal < 0)
                return false;
            View.Delete(ordinal);
            return true;
        }
        /// <summary>
        /// Gets the amount of records in the table.
        /// </summary>
        public int Count
        {
            get { return View.Count; }
        }

        bool ICollection<TRow>.IsReadOnly
        {
            get { return false; }
        }
        #endregion
        #region IList
        int IList<TRow>.IndexOf(TRow item)
        {
            return IndexOf(item);
        }

        void IList<TRow>.Insert(int index, TRow item)
        {
            // The index is applied to Table.Rows, not to the view's order.
            Table.Rows.InsertAt(item, index);
        }

        void IList<TRow>.RemoveAt(int index)
        {
            View.Delete(index);
        }
        /// <summary>
        /// Returns the row of the table that has the specified index.
        /// </summary>
        public TRow this[int ordinal]
        {
            get { return (TRow)View[ordinal].Row; }
        }

        /// <summary>
        /// Rows can be read by position but not replaced; the setter throws NotSupportedException.
        /// </summary>
        TRow IList<TRow>.this[int ordinal]
        {
            get
            {
                return (TRow)View[ordinal].Row;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Nongeneric ICollection implementation
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection<TRow>)this).CopyToArray(array, index);
        }
        /// <summary>
        /// Locking uses the view's SyncRoot.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return ((ICollection)View).SyncRoot; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }
        #endregion
        #region Nongeneric IList implementation
        /// <summary>
        /// Reports Count - 1 as the new row's position.
        /// </summary>
        int IList.Add(object value)
        {
            ((ICollection<TRow>)this).Add((TRow)value);
            return Count - 1;
        }

        /// <summary>
        /// A value that is not a TRow gives false without attempting the cast.
        /// </summary>
        bool IList.Contains(object value)
        {
            return value is TRow && ((ICollection<TRow>)this).Contains((TRow)value);
        }

        void IList.Clear()
        {
            ((ICollection<TRow>)this).Clear();
        }

        int IList.IndexOf(object value)
        {
            if (!(value is TRow))
                return -1;
            return IndexOf((TRow)value);
        }

        void IList.Insert(int index, object value)
        {
            ((IList<TRow>)this).Insert(index, (TRow)value);
        }

        /// <summary>
        /// A value that is not a TRow throws InvalidCastException on the cast; null is not found
        /// and nothing is removed.
        /// </summary>
        void IList.Remove(object value)
        {
            ((ICollection<TRow>)this).Remove((TRow)value);
        }

        void IList.RemoveAt(int index)
        {
            ((IList<TRow>)this).RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            // Goes through the typed indexer, so assigning always throws NotSupportedException.
            set
            {
                ((IList<TRow>)this)[index] = (TRow)value;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        #endregion
        # region ITypedList
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return ((ITypedList)View).GetListName(listAccessors);
        }
        private PropertyDescriptorCollection ViewProperties
        {
            get
            {
                return _viewProperties ?? (_viewProperties = ((ITypedList)View).GetItemProperties(null));
            }
        }
        private PropertyDescriptorCollection Properties
        {
            get
            {
                // Built once: table columns first, then the CLR properties and fields of TRow and
                // its base types. A member whose name matches a column is skipped; for example, a
                // typed row with a column Name and a property Name yields only the column
                // descriptor.
                if (_properties == null)
                {
                    var list = new List<PropertyDescriptor>(Table.Columns.Count);
                    var columns = new HashSet<string>();
                    foreach (DataColumn column in Table.Columns)
                    {
                        list.Add(new DataColumnProperty(column));
                        columns.Add(column.ColumnName);
                    }
                    // The walk stops before DataRow, so DataRow's own members are left out, and
                    // for a plain DataRow it adds nothing.
                    for (Type type = typeof(TRow); type != typeof(DataRow); type = type.BaseType)
                    {
                        foreach (var prop in type.GetClrPropertiesAndFields(true))
                        {
                            if (columns.Add(prop.Name))
                                list.Add(prop);
                        }
                    }
                    _properties = new PropertyDescriptorCollection(list.ToArray());
                }
                return _properties;
            }
        }
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Only the top-level list has properties; any request for a child list gets an empty
            // collection.
            return listAccessors == null || listAccessors.Length == 0 ? Properties : PropertyDescriptorCollection.Empty;
        }
        #endregion
        #region INotifyPropertyChanged
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _propertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _propertyChanged -= value; }
        }
        #endregion
        #region IBindingList implementation
        object IBindingList.AddNew()
        {
            // The new row is detached; the view's ItemAdded notification stores it as the pending
            // row until EndNew or CancelNew.
            return View.AddNew().Row;
        }
        private PropertyDescriptor GetViewProperty(PropertyDescriptor prop)
        {
            // The view accepts only its own descriptors, so a descriptor from Properties is looked
            // up by name; null passes through.
            return prop == null ? null : ViewProperties[prop.Name];
        }
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            ((IBindingList)View).AddIndex(GetViewProperty(property));
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            ((IBindingList)View).ApplySort(GetViewProperty(property), direction);
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return ((IBindingList)View).Find(GetViewProperty(property), key);
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            ((IBindingList)View).RemoveIndex(GetViewProperty(property));
        }

        void IBindingList.RemoveSort()
        {
            ((IBindingList)View).RemoveSort();
        }

        bool IBindingList.AllowNew
        {
            get { return View.AllowNew; }
        }

        bool IBindingList.AllowEdit
        {
            get { return View.AllowEdit; }
        }

        bool IBindingList.AllowRemove
        {
            get { return View.AllowDelete; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return true; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return true; }
        }

        bool IBindingList.IsSorted
        {
            get { return ((IBindingList)View).IsSorted; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                var viewVal = ((IBindingList)View).SortProperty;
                // Maps the view's sort descriptor back to this table's descriptor with the same
                // name.
                return viewVal == null ? null : this.Properties[viewVal.Name];
            }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return ((IBindingList)View).SortDirection; }
        }

        private event ListChangedEventHandler _listChanged;
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { _listChanged += value; }
            remove { _listChanged -= value; }
        }
        #endregion
        #region ICancelAddNew implementation
        void ICancelAddNew.CancelNew(int itemIndex)
        {
            // Cancelling the pending row removes it from the view; the resulting ItemDeleted lands
            // past Count and is matched to _tempNewRow.
            View[itemIndex].CancelEdit();
        }

        void ICancelAddNew.EndNew(int itemIndex)
        {
            // Committing raises a second ItemAdded for the same row, which OnRowChanged drops.
            View[itemIndex].EndEdit();
        }
        #endregion

        /// <summary>
        /// Starts a batch update: change notifications are collected
        /// until the matching <see cref="EndUpdate"/> call.
        /// </summary>
        /// <remarks>
        /// Calls to <see cref="BeginUpdate"/> and <see cref="EndUpdate"/> can be nested.
        /// </remarks>
        public void BeginUpdate()
        {
            // Relies on the increment operator defined by BatchUpdate; while IsActive holds,
            // OnChanged queues changes there.
            _batchUpdate++;
        }
        /// <summary>
        /// Ends a batch update started by <see cref="BeginUpdate"/>.
        /// When the outermost batch ends, the collected changes are processed.
        /// </summary>
        public void EndUpdate()
        {
            // The matching decrement; queued changes are handled by BatchUpdate through the
            // OnChanged callback it was given.
            _batchUpdate--;
        }
    }
}
