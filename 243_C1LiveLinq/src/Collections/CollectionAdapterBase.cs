/*
 * Wraps a source IList<T> in an indexed collection that keeps its own List<T> copy of the source
 * items. The constructor copies the items, gives each indexable item an id and starts
 * property-change listening on each one. After that, the overridden edit methods either forward an
 * edit to the source list or, when SyncSelf is set, apply it to this collection's own items
 * through the base class. Reset rebuilds the copy from the source and raises a Reset change.
 */
using System;
using System.Collections.Generic;
using C1.LiveLinq;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Collections
{
    internal abstract class CollectionAdapterBase<T> : IndexedCollection<T>, IListAdapter
    {
        #region Basic Properties

        internal IList<T> BaseList { get; private set; }

        // optimized direct access to collection items
        internal List<T> Items { get; private set; }

        object IListAdapter.OriginalList { get { return this.OriginalList; } }
        internal virtual object OriginalList { get { return this.BaseList; } }

        #endregion

        #region Constructor

        internal CollectionAdapterBase(IList<T> source, PropertyChangeListener<T> itemPropertyChangeListener)
            : base(new List<T>(), itemPropertyChangeListener)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(itemPropertyChangeListener, "itemPropertyChangeListener");

            BaseList = source;

            // Items is the same List<T> that was handed to the base constructor, held with its
            // concrete type so it can be filled with AddRange and have its Capacity set.
            Items = base.Items as List<T>;
            Items.Capacity = BaseList.Count + 5; // pre-grow capacity for better behavior
            Items.AddRange(BaseList);

            // Each indexable item takes the next id from _nextItemID and is marked as being in a
            // collection; an item that is already marked, such as one listed twice in source,
            // throws InvalidOperationException.
            if (_itemTypeIsIndexed)
            {
                foreach (T item in Items)
                {
                    var indexable = (object)item as IndexableObject;
                    if (indexable._inCollection)
                        throw new InvalidOperationException(StringExtensions.InvariantFormat(
                            EMCommon.Collection_DuplicateItem, item));

                    indexable.id = _nextItemID++;
                    indexable._inCollection = true;
                }
            }

            foreach (T item in Items)
                itemPropertyChangeListener.StartListening(item);
        }

        #endregion

        #region Synchronization Control

        internal bool SyncSelf { get; set; }

        /// <summary>
        /// With SyncSelf false, each of these four edits goes only to BaseList and leaves the local
        /// Items as they are; with SyncSelf true, only the local copy changes.
        /// </summary>
        protected override void InsertItem(int ordinal, T item)
        {
            if (SyncSelf)
                base.InsertItem(ordinal, item);
            else
                BaseList.Insert(ordinal, item);
        }

        protected override void ClearItems()
        {
            if (SyncSelf)
                base.ClearItems();
            else
                BaseList.Clear();
        }

        protected override void SetItem(int ordinal, T newItem)
        {
            if (SyncSelf)
                base.SetItem(ordinal, newItem);
            else
                BaseList[ordinal] = newItem;
        }

        protected override void RemoveItem(int ordinal)
        {
            if (SyncSelf)
                base.RemoveItem(ordinal);
            else
                BaseList.RemoveAt(ordinal);
        }

        #endregion

        /// <summary>
        /// Calls base.ClearItems directly so the clear never takes the SyncSelf branch, which would
        /// clear BaseList itself. The listener is cleared before it starts listening to the
        /// reloaded items.
        /// </summary>
        internal void Reset()
        {
            // This is much like ClearItems, but for the special
            // case of handling source ResetEvent
            base.ClearItems();
            ItemPropertyChangeListener.Clear();

            foreach (T item in BaseList)
            {
                Items.Add(item);
                ItemPropertyChangeListener.StartListening(item);
            }
            
            OnChanged(SourceChangeEventArgs<T>.Reset);
        }
    }
}
