/*
 * Mirrors an ObjectContext's state manager as an observable list of entries, so tracked entities
 * can be enumerated and watched. The constructor fills the list from the Added, Modified and
 * Unchanged entries, then follows state-manager events to add, remove or rebuild entries. Each
 * entry re-raises its entity's property-change events with itself as sender. Snapshots are object
 * arrays of field values. RejectChanges and RestoreEntityState use them to write values back into
 * an entry's current values.
 */
using C1.Data.Transactions;
using C1.LiveLinq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Windows;

namespace C1.Data.Entities
{
    internal class EntityTransactionSource : ITransactableSource
    {
        ObjectContext _context;

        /// <summary>
        /// Only IncreaseStoreVersion changes this counter, and it never goes back down.
        /// </summary>
        public int StoreVersion { get; private set; }

        public void IncreaseStoreVersion()
        {
            ++StoreVersion;
        }

        /// <summary>
        /// The public CollectionChanged event subscribes directly to this collection.
        /// </summary>
        ObservableCollection<Entry> _entries = new ObservableCollection<Entry>();

        public EntityTransactionSource(ObjectContext context)
        {
            _context = context;

            // The list is filled before subscribing. Entries present at construction come from
            // Rebuild, and later ones come from events.
            Rebuild();

            _context.ObjectStateManager.ObjectStateManagerChanged += OnObjectStateManagerChanged;
        }

        Entry CreateEntry(ObjectStateEntry baseEntry)
        {
            // Entities that also implement INotifyPropertyChanging get an entry that forwards that
            // event. Every entity must implement INotifyPropertyChanged, or the Entry constructor
            // throws.
            if (baseEntry.Entity is INotifyPropertyChanging)
                return new EntryWithPropertyChangingEvent(baseEntry);
            return new Entry(baseEntry);
        }

        void OnObjectStateManagerChanged(object sender, CollectionChangeEventArgs e)
        {
            object entity = e.Element;
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    // Added entries are recorded whatever their state, unlike Rebuild, which skips
                    // Deleted entries.
                    var objEntry = _context.ObjectStateManager.GetObjectStateEntry(entity);
                    _entries.Add(CreateEntry(objEntry));
                    break;
                case CollectionChangeAction.Refresh:
                    // A Refresh clears the list and then adds every current entry again.
                    _entries.Clear();
                    Rebuild();
                    break;
                case CollectionChangeAction.Remove:
                    // Entries are matched by entity reference. Removing an entity with no entry
                    // leaves the list unchanged.
                    var index = _entries.IndexOf(x => x.Entity == entity);
                    if (index != -1)
                        _entries.RemoveAt(index);
                    break;
            }
        }

        private void Rebuild()
        {
            // Deleted entries are excluded, so entities marked for deletion do not appear after a
            // rebuild.
            var objEntries = _context.ObjectStateManager.GetObjectStateEntries(EntityState.Modified | EntityState.Added | EntityState.Unchanged);

            foreach (var objEntry in objEntries)
            {
                _entries.Add(CreateEntry(objEntry));
            }
        }

        public void DetectChanges()
        {
            _context.DetectChanges();
        }

        /// <summary>
        /// Added entities are deleted and nothing more happens. Deleted or Detached entries are
        /// switched to Modified so their values can be reset. Modified entries go straight to the
        /// restore. Any other state, such as Unchanged, is left alone. The restore copies the
        /// original values over the current ones, and AcceptChanges then marks the entry Unchanged.
        /// </summary>
        public void RejectChanges(object item)
        {
            var baseEntry = ((Entry)item).BaseEntry;

            switch (baseEntry.State)
            {
                case EntityState.Added:
                    baseEntry.Delete();
                    return;
                case EntityState.Detached:
                case EntityState.Deleted:
                    baseEntry.ChangeState(EntityState.Modified);
                    break;
                case EntityState.Modified:
                    break;
                default:
                    return;
            }

            // The original values are captured in the same array form that TakeSnapshot produces,
            // so RestoreEntityState can apply them as a snapshot.
            RestoreEntityState(item, TakeSnapshot(baseEntry.OriginalValues));

            baseEntry.AcceptChanges();
        }

        public bool IsUnchanged(object item)
        {
            return ((Entry)item).BaseEntry.State == EntityState.Unchanged;
        }

        public bool IsDetached(object item)
        {
            return ((Entry)item).BaseEntry.State == EntityState.Detached;
        }

        public object TakeSnapshot(object item)
        {
            var ose = ((Entry)item).BaseEntry;

            return TakeSnapshot(ose.CurrentValues);
        }

        /// <summary>
        /// Copies the record's fields into a new array in ordinal order. For example, a record with
        /// three fields yields an object[3].
        /// </summary>
        static object TakeSnapshot(DbDataRecord originalValues)
        {
            var result = new object[originalValues.FieldCount];
            originalValues.GetValues(result);
            return result;
        }

        public void RestoreEntityState(object entity, object snapshot)
        {
            var ose = ((Entry)entity).BaseEntry;

            var values = (object[])snapshot;

            // Guards against a snapshot whose length differs from the current field count. With 5
            // values and 4 fields, only the first 4 are applied.
            var valuesCount = Math.Min(values.Length, ose.CurrentValues.FieldCount);

            for (var i = 0; i < valuesCount; ++i)
            {
                var newValue = values[i];
                // Only differing values are written, so unchanged fields are not set again.
                if (!newValue.Equals(ose.CurrentValues.GetValue(i)))
                    ose.CurrentValues.SetValue(i, newValue);
            }
        }

        /// <summary>
        /// Subscribers see entries being added and removed, and a Refresh arrives as a reset from
        /// Clear.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _entries.CollectionChanged += value; }
            remove { _entries.CollectionChanged -= value; }
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Enumerates the Entry wrappers, not the entities themselves. Callers pass these
            // wrappers back into the other methods.
            return _entries.Cast<object>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        class Entry : INotifyPropertyChanged
        {
            public readonly ObjectStateEntry BaseEntry;
            /// <summary>
            /// Captured at construction so that removal can find the entry by entity reference.
            /// </summary>
            public readonly object Entity;

            /// <summary>
            /// The empty default handler lets the event be raised without a null check.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            public Entry(ObjectStateEntry baseEntry)
            {
                BaseEntry = baseEntry;
                Entity = baseEntry.Entity;
                var notifyPropertyChanged = baseEntry.Entity as INotifyPropertyChanged;
                if (notifyPropertyChanged == null)
                    throw new InvalidCastException(EMData.ItemDoesntImplementINotifyPropertyChanged);
                // Re-raises the entity's PropertyChanged with this entry as sender, so listeners
                // see the same object that the list holds.
                notifyPropertyChanged.PropertyChanged += (s, e) => PropertyChanged(this, e);
            }

            public override string ToString()
            {
                return BaseEntry.Entity.ToString();
            }
        }

        class EntryWithPropertyChangingEvent : Entry, INotifyPropertyChanging
        {
            public event PropertyChangingEventHandler PropertyChanging = delegate { };
            
            public EntryWithPropertyChangingEvent(ObjectStateEntry baseEntry)
                : base(baseEntry)
            {
                ((INotifyPropertyChanging)baseEntry.Entity).PropertyChanging += (s, e) => PropertyChanging(this, e);
            }
        }

    }
}
