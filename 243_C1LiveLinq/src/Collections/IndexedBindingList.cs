/*
 * Keeps a CollectionAdapterBase copy of an IBindingList in step with that list by replaying its
 * ListChanged events as inserts, removals, replacements and resets. The constructor requires
 * change notification, hands the base an IList<T> view of the source, and subscribes through a
 * weak listener manager. For DataRowView items, events first pass through the nested
 * DataViewBugFixer state machine, which drops some DataView events or alters the copy itself
 * before SynchronizeSelf sees them. Column metadata for binding comes from the source when it is
 * an ITypedList, otherwise from T's properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Diagnostics;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Threading;
using System.Diagnostics;
using System.Windows.Threading;
using System.Data;

namespace C1.LiveLinq.Collections
{
    internal class IndexedBindingList<T> : CollectionAdapterBase<T>, ITypedList
    {
        internal IBindingList Source { get; private set; }

        readonly EventWeakListenerManager listChangedListener = new EventWeakListenerManager();

        bool Tracing = false;

        internal IndexedBindingList(IBindingList list, PropertyChangeListener<T> itemPropertyChangeListener)
            : base(GetList(list), itemPropertyChangeListener)
        {
            // A list that cannot raise ListChanged is refused with ArgumentException, since the
            // copy could never follow its later changes.
            if (!list.SupportsChangeNotification)
            {
                throw new ArgumentException(EMIndexing.BindingList_DoesnotSupportChangeNotification);
            }

            Source = list;

            EventHandler<ListChangedEventArgs> listChangedHandler;

            // Any T assignable to DataRowView gets the filtering handler; every other item type
            // goes straight to SynchronizeSelf.
            if (typeof(DataRowView).IsAssignableFrom(typeof(T)))
            {
                // Explanation: 
                // http://stackoverflow.com/questions/4065607/datarowview-linq-deletes-index-0
                listChangedHandler = new DataViewBugFixer(this).Handle;
            }
            else
            {
                listChangedHandler = SynchronizeSelf;
            }

            listChangedListener.OnBindingListChanged(Source, listChangedHandler);
        }

        static IList<T> GetList(IBindingList list)
        {
            Argument.NotNull(list, "list");
            // A source that already implements IList<T> is used as is; otherwise ListAdapter<T>
            // wraps it. The null check sits here because this runs before the constructor body.
            return list as IList<T> ?? new ListAdapter<T>(list);
        }

        internal IndexedBindingList(IBindingList list)
            : this(list, PropertyChangeListener<T>.CreateDefault())
        {
        }

        internal void SynchronizeSelf(object sender, ListChangedEventArgs e)
        {
            // SyncSelf stays true for the whole replay and is cleared in finally, even if a
            // mutation throws.
            SyncSelf = true;

            Trace.WriteLineIf(Tracing,
                    String.Format("List change event: ChangeType = {0}, NewIndex = {1}", e.ListChangedType,
                        e.NewIndex));

            try
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // Example: after one add the source holds 5 items and this copy holds 4,
                        // so the item is inserted; a repeated event finds 5 and 5 and is ignored.
                        if (this.BaseList.Count > this.Count)
                        {
                            // Many items can be added at the same time, in this case each one will raise a separate event.
                            // the following condition checks that the event is about a new item and not the same item processed for the 2nd time.
                            // so that ordinal values of items is correct.
                            Insert(e.NewIndex, this.BaseList[e.NewIndex]);
                        }
                        break;
                    case ListChangedType.ItemChanged:
                        // The replacement is read from BaseList at the event's index and skipped
                        // when the default comparer finds it equal to the held item, avoiding a
                        // needless replacement.
                        var newItem = BaseList[e.NewIndex];
                        if (EqualityComparer<T>.Default.Equals(this[e.NewIndex], newItem))
                        {
                            break;
                        }

                        this[e.NewIndex] = newItem;

                        break;
                    case ListChangedType.ItemDeleted:
                        // For ItemDeleted, NewIndex is the position the removed item occupied.
                        RemoveAt(e.NewIndex);
                        break;

                    case ListChangedType.ItemMoved:
                        // The item is taken from this copy before removal and reinserted at
                        // NewIndex, so a move is replayed as a removal followed by an insertion.
                        var movedItem = this[e.OldIndex];
                        RemoveAt(e.OldIndex);
                        this.Insert(e.NewIndex, movedItem);
                        break;
                    case ListChangedType.Reset:
                        this.Reset();
                        break;
                    // Other change kinds, such as property-descriptor changes, leave the items
                    // untouched.
                    default:
                        break;
                }
            }
            finally
            {
                SyncSelf = false;
            }
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            // Defers to the source when it can describe its own list; otherwise, for T named
            // Customer, the name is CustomerList.
            var typedListSource = Source as ITypedList;

            if (typedListSource != null)
            {
                return typedListSource.GetListName(listAccessors);
            }

            return typeof(T).Name + "List";
        }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var typedListSource = Source as ITypedList;

            if (typedListSource != null)
            {
                return typedListSource.GetItemProperties(listAccessors);
            }

            // Without an ITypedList source, T's properties as reported by TypeInfo describe the
            // columns.
            return TypeInfo.GetProperties<T>();
        }

        internal override object OriginalList
        {
            get { return Source; }
        }

        // workaround for a bug in DataView / DataRowView
        // http://stackoverflow.com/questions/4065607/datarowview-linq-deletes-index-0
        private class DataViewBugFixer
        {
            /// <summary>
            /// Three states follow the trigger found in HandleNormal; each of the next three events
            /// advances one state, and none of them reaches SynchronizeSelf.
            /// </summary>
            private enum BugState
            {
                NormalState,
                LastRowViewRemoveBug_FirstStubAdded,
                LastRowViewRemoveBug_RealRowRemoved,
                LastRowViewRemoveBug_SecondStubAdded,
            }

            private readonly IndexedBindingList<T> _owner;
            private BugState _state = BugState.NormalState;

            internal DataViewBugFixer(IndexedBindingList<T> owner)
            {
                _owner = owner;
            }

            internal void Handle(object sender, ListChangedEventArgs e)
            {
                // Example: from FirstStubAdded the next event is dropped, the one after removes
                // the item at index 0 of the copy, and the third is dropped before normal handling
                // resumes.
                switch (_state)
                {
                    case BugState.NormalState:
                        HandleNormal(sender, e);
                        break;
                    case BugState.LastRowViewRemoveBug_FirstStubAdded:
                        _state = BugState.LastRowViewRemoveBug_RealRowRemoved;
                        break;
                    case BugState.LastRowViewRemoveBug_RealRowRemoved:
                        var stubRow = _owner[0];
                        _owner.RemoveAt(0);
                        _state = BugState.LastRowViewRemoveBug_SecondStubAdded;
                        break;
                    case BugState.LastRowViewRemoveBug_SecondStubAdded:
                        
                        _state = BugState.NormalState;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            private void HandleNormal(object sender, ListChangedEventArgs e)
            {
                // http://connect.microsoft.com/VisualStudio/feedback/details/713386/if-dataview-itemadded-is-raised-while-filtering-location-of-event-is-incorrect
                // same issue re: ListChangedType.Reset http://connect.microsoft.com/VisualStudio/feedback/details/533284/listchanged-listchangedtype-reset-in-dataview-unreliable
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:

                        // New, uncommitted row views are not mirrored. When both the copy and the
                        // view hold exactly one item, the three-event sequence in Handle starts.
                        if (((object)_owner.BaseList[e.NewIndex] as DataRowView).IsNew)
                        {
                            // start of the workaround for the last row view removed bug.
                            if (_owner.Count == 1 && _owner.BaseList.Count == 1)
                            {
                                _state = BugState.LastRowViewRemoveBug_FirstStubAdded;
                            }

                            // end of the workaround

                            return;
                        }
                        break;
                    case ListChangedType.ItemDeleted:
                        // A deletion is skipped when the copy already has as many items as the
                        // view, since there is then nothing extra to remove.
                        if (_owner.Count == _owner.BaseList.Count)
                        {
                            return;
                        }

                        break;

                }

                // Everything not returned above, including all other change kinds, is replayed
                // unchanged.
                _owner.SynchronizeSelf(sender, e);
            }
        }
    }
}
