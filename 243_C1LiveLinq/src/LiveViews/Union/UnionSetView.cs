/*
 * Keeps the set union of two child views: each distinct item has one entry in _rowRefs that lists
 * every source row carrying it, and only the first row is visible. Child change logs arrive
 * through ProcessLogs, outer first, and each change updates the entries and raises Add, Remove,
 * Modify or Replace for the visible row. A pinned row that leaves the union is parked in
 * _pinnedRows with its last item, so it stays enumerated and counted until it is unpinned or comes
 * back, which OnChanged reports as a Replace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews.Union
{
    internal sealed class UnionSetView<T> : UnionView<T>
    {
        public UnionSetView(BinaryViewArgs<T, T> args)
            : base(args)
        {
        }

        protected override void Initialize()
        {
            // Both collections are created before base initialization because enumeration, count
            // and rebuild all read them.
            _rowRefs = new DictionaryWithNullKeySupport<T, UnionEntry>();
            _pinnedRows = new Dictionary<ViewRow<T>, T>();
            base.Initialize();
        }

        protected override BinaryView<T, T, T> Clone(BinaryViewArgs<T, T> args)
        {
            return new UnionSetView<T>(args);
        }

        public override ViewType Type
        {
            get { return ViewType.Set; }
        }

        protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
        {
            // Only the first row of each entry is listed, so duplicate rows stay hidden; parked
            // pinned rows follow.
            foreach (UnionEntry entry in _rowRefs.Values)
                yield return entry.Row;
            foreach (var row in _pinnedRows.Keys)
                yield return row;
        }

        protected override int GetCount()
        {
            return _rowRefs.Count + _pinnedRows.Count;
        }
        #region Operator members

        protected override void RebuildCore()
        {
            // A rebuild drops parked rows and raises no events; outer rows go first, so for an
            // item present in both views the outer row becomes visible.
            _rowRefs.Clear();
            _pinnedRows.Clear();
            foreach (var row in Outer.View)
                AddRow(row, false);
            foreach (var row in Inner.View)
                AddRow(row, false);
        }

        bool AddRow(ViewRow<T> row, bool raiseEvents)
        {
            UnionEntry entry;
            // A duplicate item only queues its row behind the visible one and raises nothing.
            if (_rowRefs.TryGetValue(row.Item, out entry))
            {
                // The item is already added
                entry.Refs.AddLast(row);
                return false;
            }
            AddNewRow(row, raiseEvents);
            return true;
        }
        void AddNewRow(ViewRow<T> row, bool raiseEvents)
        {
            _rowRefs.Add(row.Item, new UnionEntry(row));
            if (raiseEvents)
                OnChanged(row, RowChangeType.Add);
        }

        bool RemoveOneRow(ViewRow<T> row, T oldItem, UnionEntry entry)
        {
            // Example: with entry rows [A, B], removing A raises Remove for A with its old item
            // and then Add for B, which becomes visible; removing B just drops it silently. With
            // one row, the whole key is removed.
            bool isTheRow = entry.Row == row;
            bool isRemoveEntryEntirely = entry.RefCount == 1;
            if (isRemoveEntryEntirely)
                _rowRefs.Remove(oldItem);
            else
                entry.Refs.Remove(row);
            if (isTheRow)
            {
                RowChange<T> change = new RowChange<T>(row, RowChangeType.Remove, -1, oldItem);
                OnChanged(change);
                if (!isRemoveEntryEntirely)
                    OnChanged(entry.Refs.First.Value, RowChangeType.Add);
            }
            return true;
        }

        UnionEntry GetExistingEntry(T item)
        {
            UnionEntry? entry = TryFindEntry(item);
            if (entry != null)
                return entry.Value;
            throw ExceptionBuilder.ItemIsNotAdded(item);
        }

        UnionEntry? TryFindEntry(T item)
        {
            UnionEntry entry;
            if (_rowRefs.TryGetValue(item, out entry))
                return entry;
            return null;
        }

        void ProcessChange(ViewRow<T> row, ChangeMap<T>.Entry change)
        {
            // Only Replace and Remove carry an old item; oldItem is also reused below as the out
            // variable of the pinned lookup.
            var oldItem = change.Type == RowChangeType.Replace || change.Type == RowChangeType.Remove ? change.OldItem : default(T);
            switch (change.Type)
            {
                case RowChangeType.Add:
                    AddRow(row, true);
                    break;
                case RowChangeType.Remove:
                    ProcessRemoved(row, oldItem);
                    break;
                case RowChangeType.Modify:
                    // A Modify on a queued duplicate, or on a row with no entry, is not
                    // visible here, so it is dropped.
                    if (TryFindEntry(row.Item)?.Row == row)
                        OnChanged(row, RowChangeType.Modify);
                    break;
                case RowChangeType.Replace:
                    ProcessReplaced(row, oldItem);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("changeType");
            }
            // Parked rows are skipped during AddNew. An unpinned row is dropped with a Remove; a
            // still-pinned row gets Modify forwarded, and on Replace its stored item is refreshed.
            if (!IsAddingNew && _pinnedRows.TryGetValue(row, out oldItem))
            {
                if (!row.IsPinned)
                {
                    _pinnedRows.Remove(row);
                    OnChanged(new RowChange<T>(row, RowChangeType.Remove, -1, oldItem));
                }
                else
                {
                    if (change.Type == RowChangeType.Modify)
                    {
                        OnChanged(row, change.Type);
                    }
                    else if (change.Type == RowChangeType.Replace)
                    {
                        _pinnedRows[row] = row.Item;
                        OnReplaced(row, oldItem);
                    }
                }
            }
        }

        void ProcessReplaced(ViewRow<T> row, T oldItem)
        {
            UnionEntry entry = GetExistingEntry(oldItem);
            // The same item after the change means a property edit, not a swap; only the visible
            // row reports Modify.
            if (row.ItemIs(oldItem))
            {
                // Changed via property change
                if (entry.Row == row)
                    OnChanged(row, RowChangeType.Modify);
                return;
            }
            T newItem = row.Item;
            // The entry moves to the new key only when this row is its sole member and the new
            // item is absent, e.g. 3 replaced by 5 gives a single Replace. Otherwise the row
            // leaves the old entry and joins or creates the new one.
            if (entry.RefCount == 1 && TryFindEntry(newItem) == null)
            {
                // We can reuse the current entry and just update the key
                _rowRefs.Remove(oldItem);
                _rowRefs.Add(newItem, entry);
                OnReplaced(row, oldItem);
            }
            else
            {
                RemoveOneRow(row, oldItem, entry);
                AddRow(row, true);
            }
        }

        private void ProcessRemoved(ViewRow<T> row, T item)
        {
            UnionEntry? entry = null;
            if (_rowRefs.TryGetValue(item, out var tmp))
                entry = tmp;
            if (entry == null)
                throw ExceptionBuilder.ItemIsNotAdded(item);
            RemoveOneRow(row, item, entry.Value);
        }
        #endregion

        protected override void ProcessLogs(ChangeMap<T> outerChanges, ChangeMap<T> innerChanges)
        {
            // Outer changes are applied first, so when both sides add the same item in one batch,
            // the outer row becomes visible.
            if (outerChanges != null)
                foreach (var pair in outerChanges)
                    ProcessChange(pair.Key, pair.Value);
            if (innerChanges != null)
                foreach (var pair in innerChanges)
                    ProcessChange(pair.Key, pair.Value);
        }

        #region Pinning Support

        internal override void OnChanged(RowChange<T> change)
        {
            // The counter is positive only inside AddNewCore, which records its new rows itself,
            // so pinned-row handling is bypassed.
            if (_skipPinnedRowsMaintenance > 0)
            {
                base.OnChanged(change);
                return;
            }
            switch (change.Type)
            {
                case RowChangeType.Remove:
                    // A pinned row that leaves the union is parked with its old item instead of
                    // raising Remove.
                    if (change.Row.IsPinned)
                    {
                        _pinnedRows.Add(change.Row, change.AlternativeItem);
                        return;
                    }
                    break;
                case RowChangeType.Add:
                    T copyItem;
                    // A parked row that comes back is unparked and reported as a Replace from the
                    // parked item, not as an Add.
                    if (_pinnedRows.TryGetValue(change.Row, out copyItem))
                    {
                        _pinnedRows.Remove(change.Row);
                        change = new RowChange<T>(change.Row, RowChangeType.Replace, -1, copyItem);
                    }
                    break;
                case RowChangeType.Reset:
                    _pinnedRows.Clear();
                    break;
            }
            base.OnChanged(change);
        }

        private short _skipPinnedRowsMaintenance = 0;

        protected override void AddNewCore(ViewImpl.ItemAddingOutput output)
        {
            // New rows are added only through the outer view; each is parked as pinned with its
            // current item and announced as Add, and finally restores the counter even when the
            // add fails.
            using (DeferMaintenance())
            {
                ++_skipPinnedRowsMaintenance;
                try
                {
                    foreach (ViewRow<T> row in Outer.View.AddNewOpInternal(output))
                    {
                        _pinnedRows.Add(row, row.Item);
                        OnChanged(row, RowChangeType.Add);
                    }
                }
                finally
                {
                    --_skipPinnedRowsMaintenance;
                }
            }
        }
        
        #endregion
        #region Private Fields

        /// <summary>
        /// Refs lists every source row holding the item in arrival order. Because the struct's
        /// copies share one LinkedList, changes to Refs made through an entry copied out by
        /// TryGetValue reach the stored entry.
        /// </summary>
        [DebuggerDisplay("\\{ Row = {Row}, RefCount= {RefCount} \\}")]
        private struct UnionEntry
        {
            public UnionEntry(ViewRow<T> row)
            {
                Refs = new LinkedList<ViewRow<T>>();
                Refs.AddLast(row);
            }

            internal LinkedList<ViewRow<T>> Refs;
            
            internal ViewRow<T> Row
            {
                get { return Refs.Count == 0 ? null : Refs.First.Value; }
            }

            internal int RefCount
            {
                get { return Refs.Count; }
            }
        }

        private IDictionary<T, UnionEntry> _rowRefs;
        private Dictionary<ViewRow<T>, T> _pinnedRows;

        #endregion
    }
}
