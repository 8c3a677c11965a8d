/*
 * Wraps an observable source collection as the bottom view of a view chain. Its rows are
 * materialized from the source, as an ordered list when an order is given or as an unordered set
 * when it is null. Changes to those rows are forwarded as row changes. Editing goes through a
 * SourceUpdater chosen on first use from the underlying list: an IEditableCollectionView first,
 * then an IBindingList, else a fallback that edits the materialized rows directly. Item creation
 * uses an item factory that a provider can replace. Initialize subscribes to row changes and
 * Dispose unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using SmartAssembly.Attributes;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Relation
{
    /// <summary>
    /// Common base class for <see cref="ObservableBindingListView{T}"/> and <see cref="ObservableCollectionView{T}"/>.
    /// </summary>
    [DoNotObfuscateType]
    internal abstract class BaseDataView<T> : ViewImpl<T>
    {
        private const bool Tracing = false;

        protected IObservableSource<T> _source;
        /// <summary>
        /// A MaterializedList when an order was given, a MaterializedSet when it was null. Code
        /// that needs positions tests for IList at run time.
        /// </summary>
        protected Materialized<T, ViewRow<T>> _rows;
        [DoNotObfuscate]
        internal SourceUpdater _updater;
        private ItemFactory<T> _itemFactory;

        private object GetSourceList()
        {
            // Follows list adapters down to the innermost one whose OriginalList is null. If the
            // result is an IListSource, its GetList() result is used instead, unless that result
            // is null. CreateUpdater tests this object for editing interfaces.
            var source = (object)_source;
            while (source is IListAdapter && ((IListAdapter)source).OriginalList != null)
            {
                source = ((IListAdapter)source).OriginalList;
            }

            var sourceSource = source as IListSource;
            if (sourceSource != null)
            {
                source = sourceSource.GetList() ?? source;
            }
            return source;
        }

        [DoNotObfuscate]
        [DoNotPrune]
        internal ItemFactory<T> ItemFactory
        {
            get
            {
                // Creates a default factory over the source on first use unless UseItemFactory has
                // already set one, then keeps returning it.
                return _itemFactory ?? (_itemFactory = new ItemFactoryDecorator<T>
                {
                    Source = _source
                });
            }
        }

        internal override void UseItemFactory(IItemFactoryProvider provider)
        {
            var factory = provider.Provide<T>();
            // A provider that returns null leaves the current factory, or the default one created
            // later, in place.
            if (factory != null)
            {
                _itemFactory = factory;
            }
        }

        internal override bool ProducesNewRows
        {
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDataView{T}"/> class.
        /// </summary>
        /// <param name="source">The source bindable collection.</param>
        /// <param name="order">The order.</param>
        protected BaseDataView(IObservableSource<T> source, ViewOrder? order, bool isUpdateTarget)
            : base(isUpdateTarget)
        {
            _source = source;
            // A null order selects the unordered set. OperatorOrder.For maps the view order for
            // the list.
            if (order != null)
            {
                _rows = new MaterializedList<T, ViewRow<T>>(
                    source,
                    CreateRow,
                    x => x.Item,
                    OperatorOrder.For(order.Value),
                    true
                );
            }
            else
            {
                _rows = new MaterializedSet<T, ViewRow<T>>(
                    source,
                    CreateRow,
                    x => x.Item,
                    true
                );
            }
        }

        protected override bool IsBuiltAfterInitialization
        {
            get { return true; }
        }

        /// <summary>
        /// Initializes this view by performing one-time initialization of all required fields.
        /// </summary>
        protected override void Initialize()
        {
            // The handler is attached only after Init, so anything Init itself raises does not
            // reach rows_Changed. The base initialization runs last.
            _rows.Init();

            _rows.Changed += rows_Changed;

            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _rows.Changed -= rows_Changed;
        }

        protected override PropertyDescriptorCollection CreateItemPropertyCollection()
        {
            // Uses the source's own property descriptors when it is an ITypedList, and reflection
            // over T otherwise.
            var typedList = _source as ITypedList;
            if (typedList != null)
            {
                return typedList.GetItemProperties(null);
            }
            else
            {
                return TypeInfo.GetProperties<T>();
            }
        }

        protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
        {
            // Returns null when there is no property path or the source is not an ITypedList.
            // Otherwise it asks the source for the properties of items reached through that single
            // property.
            if (itemProperty == null)
                return null;
            var typedList = _source as ITypedList;
            if (typedList == null)
                return null;

            return typedList.GetItemProperties(new[] { itemProperty.AsProperty() }).Cast<PropertyDescriptor>();
        }

        public override OperatorType OpType
        {
            get
            {
                return OperatorType.Relation;
            }
        }

        protected override IEnumerable<T> CreateQuery()
        {
            return _source;
        }

        public override bool IsDeletedStateAvailable
        {
            get
            {
                return DeletedStateOf<T>.IsAvailable(_source);
            }
        }

        protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
        {
            return _rows.GetEnumerator();
        }

        protected void rows_Changed(object sender, SourceChangeEventArgs<ViewRow<T>> e)
        {
            var _ = e.ChangeType;
            // Every change of the materialized rows is forwarded as this view's row change.
            OnChanged(RowChange<T>.From(e));
        }

        protected override int GetCount()
        {
            return _rows.Count;
        }

        protected override void RebuildCore()
        {
            _rows.Rebuild();
        }

        public override void RebuildRecursive()
        {
            CheckDisposed();
            // An uninitialized view is initialized, which builds it. Initialized or built views
            // rebuild their rows in place. Any other state throws.
            switch (_state)
            {
                case ViewState.NotInitialized:
                    {
                        EnsureInitialized(true);
                        return;
                    }
                case ViewState.Initialized:
                case ViewState.Built:
                    {
                        _rows.Rebuild();
                        return;
                    }
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        internal override bool MaintainFromLogs()
        {
            // Returns false because this view learns of changes from events of the materialized
            // rows, not from change logs.
            return false;
        }

        protected ViewRow<T> CreateRow(T item)
        {
            return new BaseDataRow<T>(item, this);
        }

        public override Func<T> CreateNewItem
        {
            get
            {
                return ItemFactory.Create;
            }
        }

        internal SourceUpdater Updater
        {
            get
            {
                // Created on first use. The choice depends on the underlying list at that moment
                // and is not made again.
                return _updater ?? (_updater = CreateUpdater());
            }
        }

        public SourceUpdater CreateUpdater()
        {
            // Picks the most capable editing interface. IEditableCollectionView is tested before
            // IBindingList, so a list that implements both is edited through the collection-view
            // path.
            EnsureInitialized(false);
            var source = GetSourceList();
            var view = source as IEditableCollectionView;
            if (view != null)
            {
                return new CollectionViewUpdater(this, view);
            }

            var bindingList = source as IBindingList;
            if (bindingList != null)
            {
                return new BindingListUpdater(this, bindingList);
            }

            return new SourceUpdater(this);
        }

        internal override void OnRowUnpinning(ViewRow rawRow)
        {
            // When a row is unpinned, a Modify change is raised for it so that it is evaluated
            // again; rows no longer in the collection are ignored. The index is looked up only
            // when ordinals are provided and the rows form a list; otherwise -1 is sent.
            var row = rawRow as BaseDataRow<T>;
            if (!_rows.Contains(row))
            {
                return;
            }

            var modifiedIndex = -1;
            if (_provideItemOrdinals)
            {
                var indexed = _rows as IList;
                if (indexed != null)
                {
                    modifiedIndex = indexed.IndexOf(row);
                }
            }

            rows_Changed(_rows, new SourceChangeEventArgs<ViewRow<T>>(row, SourceChangeType.Modify, modifiedIndex));
        }

        public override bool CanAddNew
        {
            get
            {
                return Updater.CanAddNew;
            }
        }

        internal override void PrepareForAddNew()
        {
            Updater.PrepareForAdd();
        }

        protected override void AddNewCore(ItemAddingOutput output)
        {
            Updater.AddNew(output);
        }

        public override bool CanDelete
        {
            get
            {
                return Updater.CanDelete;
            }
        }

        public override void Delete(ViewRow row)
        {
            Updater.Delete(row);
        }

        public override bool CanClear
        {
            get
            {
                return Updater.CanClear;
            }
        }

        public override void Clear()
        {
            Updater.Clear();
        }

        internal class BindingListUpdater : SourceUpdater
        {
            protected readonly IBindingList _list;

            public BindingListUpdater(BaseDataView<T> owner, IBindingList list)
                : base(owner)
            {
                _list = list;
            }

            public override bool CanAddNew
            {
                get
                {
                    return _list.AllowNew;
                }
            }

            public override void AddNew(ItemAddingOutput output)
            {
                // IBindingList.AddNew inserts the item immediately. Commit and Cancel later finish
                // or undo it through IEditableObject and ICancelAddNew, each only if the item or
                // list implements that interface.
                var newItem = _list.AddNew();
                // Builds one closure shape for both outcomes: the item-level action runs first,
                // then the list-level one. The list step is skipped when IndexOf no longer finds
                // the item (index below 0).
                Func<Action<ICancelAddNew, int>, Action<IEditableObject>, Action> getCloseAction = (finishList, finishObject) =>
                {
                    return (() =>
                    {
                        var obj = newItem as IEditableObject;
                        if (obj != null)
                        {
                            finishObject(obj);
                        }

                        var list = _list as ICancelAddNew;
                        if (list != null)
                        {
                            var i = _list.IndexOf(newItem);
                            if (i >= 0)
                            {
                                finishList(list, i);
                            }
                        }
                    });
                };

                output.Commit = getCloseAction((list, i) => list.EndNew(i), o => o.EndEdit());
                output.Cancel = getCloseAction((list, i) => list.CancelNew(i), o => o.CancelEdit());
            }

            public override bool CanDelete
            {
                get
                {
                    return _list.AllowRemove;
                }
            }

            public override void Delete(ViewRow row)
            {
                _list.Remove(row.ValueInternal);
            }
        }

        private class CollectionViewUpdater : SourceUpdater
        {
            private IEditableCollectionView _view;
            public CollectionViewUpdater(BaseDataView<T> owner, IEditableCollectionView view)
                : base(owner)
            {
                _view = view;
            }

            public override bool CanAddNew
            {
                get
                {
                    return _view.CanAddNew;
                }
            }

            public override void AddNew(ItemAddingOutput output)
            {
                // The new item is captured so that Commit and Cancel act only while that same item
                // is still the view's pending addition. Once it has been finished or replaced,
                // they do nothing.
                _view.AddNew();
                var item = _view.CurrentAddItem;
                output.Commit = () =>
                {
                    if (_view.CurrentAddItem == item)
                    {
                        _view.CommitNew();
                    }
                };
                output.Cancel = () =>
                {
                    if (_view.CurrentAddItem == item)
                    {
                        _view.CancelNew();
                    }
                };
            }

            internal override void TryPin(ViewRow row)
            {
                // Pinning starts an edit of the item in the collection view. Unpinning commits
                // only when that item is still the current edit item.
                _view.EditItem(row.ValueInternal);
            }

            internal override void TryUnpin(ViewRow row)
            {
                if (Equals(row.ValueInternal, _view.CurrentEditItem))
                {
                    _view.CommitEdit();
                }
            }

            public override bool CanDelete
            {
                get
                {
                    return _view.CanRemove;
                }
            }

            public override void Delete(ViewRow row)
            {
                _view.Remove(row.ValueInternal);
            }
        }

        [DoNotObfuscateType, DoNotPruneType]
        internal class SourceUpdater
        {
            protected readonly BaseDataView<T> _owner;

            public SourceUpdater(BaseDataView<T> owner)
            {
                _owner = owner;
            }

            public virtual void PrepareForAdd()
            {
            }

            public virtual bool CanAddNew
            {
                get
                {
                    // The fallback allows adding only when the materialized rows are writable and
                    // the factory can create an item. AddNew then adds the created item to those
                    // rows and leaves output's Commit and Cancel unset.
                    return !_owner._rows.IsReadOnly && _owner.ItemFactory.CanCreate;
                }
            }

            public virtual void AddNew(ItemAddingOutput output)
            {
                var item = _owner.ItemFactory.Create();
                _owner._rows.Add(item);
            }

            internal virtual void TryPin(ViewRow row)
            {
            }

            internal virtual void TryUnpin(ViewRow row)
            {
            }

            public virtual bool CanDelete
            {
                get
                {
                    return !_owner._rows.IsReadOnly;
                }
            }

            public virtual void Delete(ViewRow row)
            {
                Trace.WriteLineIf(Tracing, "Deleting row {0}", row);
                // The cast requires a BaseDataRow of this item type; any other ViewRow throws
                // InvalidCastException.
                var brow = (BaseDataRow<T>)row;
                _owner._rows.Remove(brow);
            }

            public virtual bool CanClear
            {
                get
                {
                    return !_owner._rows.IsReadOnly;
                }
            }

            public virtual void Clear()
            {
                // Clears the materialized rows, not the underlying list directly.
                _owner._rows.Clear();
            }
        }

    }
}
