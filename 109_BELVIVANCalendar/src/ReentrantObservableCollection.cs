using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Provides the notifications about collection changes, as well the ability
    /// to group multiple changes into a single notification.
    /// </summary>
    /// <typeparam name="T">Type of elements in collection.</typeparam>
    public class ReentrantObservableCollection<T> : Collection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Matches the indexer name that ObservableCollection raises, so bindings to indexed items
        /// refresh.
        /// </summary>
        private const string IndexerName = "Item[]";
        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the outermost EndUpdate flushes notifications.
        /// </summary>
        private int _updateCounter; // 0 means not updating
        /// <summary>
        /// Set when any notification was swallowed during an update, so an update scope with no
        /// changes raises nothing.
        /// </summary>
        private bool _hasDeferredChanges;
        private NotifyCollectionChangedEventHandler _collectionChanged;
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        #region NotifyChanged
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
            // cannot lose a handler.
            [MethodImplAttribute(MethodImplOptions.Synchronized)] add => _collectionChanged += value;
            [MethodImplAttribute(MethodImplOptions.Synchronized)] remove => _collectionChanged -= value;
        }
        #endregion

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        #region NotifyChanged
        protected event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Explicit implementation keeps the public-facing subscribers in a separate field from the
        /// protected event; both are combined when raising.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)] add => _propertyChanged += value;
            [MethodImplAttribute(MethodImplOptions.Synchronized)] remove => _propertyChanged -= value;
        }
        #endregion

        #region Deferral

        /// <summary>
        /// Starts the deferred notification scope. Within this scope, the <see cref="CollectionChanged"/> and
        /// <see cref="PropertyChanged"/> events are not fired for each change, but are fired once on the
        /// exit from the scope.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls may nest; each BeginUpdate needs a matching EndUpdate before notifications
            // resume.
            _updateCounter++;
        }

        /// <summary>
        /// Ends the deferred notification scope.
        /// </summary>
        public void EndUpdate()
        {
            // An unmatched EndUpdate is ignored so the counter never goes negative.
            if (_updateCounter <= 0)
                return;

            _updateCounter--;
            if (_updateCounter == 0 && _hasDeferredChanges)
            {
                // Cleared before raising, so handlers that modify the collection again are
                // reported normally.
                _hasDeferredChanges = false;
                // This is not precise. If changes are deferred and any non-clear change occurs,
                // we should send the store Move/Add/Remove notification, so that UI could animate
                // changes, but this isn't usually needed, so raising Reset notification will be
                // sufficient in most cases

                // Send changed notifications
                OnPropertyChanged();
                // A single Reset stands for every deferred change, since individual
                // Add/Remove/Move details were not kept.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this collection is in deferred change (batch update) state.
        /// </summary>
        public bool InUpdate => _updateCounter > 0;
        #endregion
        
        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event if not in deferring mode.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> object that contains
        ///                 event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While deferred the event is dropped and only remembered; subscribers see one Reset
            // later.
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            _collectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Handler implementation of OnPropertyChanged(), raises property-specific <see cref="PropertyChanged"/> event
        /// if not in deferring mode.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            // Combines protected and interface subscribers; either may be null, and null plus null
            // gives null.
            var handler = PropertyChanged + _propertyChanged;
            if (handler != null)
            {
                // Order is important: all derived classes should receive the indexer change events
                // only after the property change events took place
                handler(this, new PropertyChangedEventArgs("Count"));
                handler(this, new PropertyChangedEventArgs(IndexerName));
            }
        }

        /// <summary>
        /// Raises one named property only, for changes that keep Count the same, such as replace
        /// and move.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            var handler = PropertyChanged + _propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Removes the element at specified index.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // Read before removal so the Remove event can report the old item.
            T removedItem = this[index];
            base.RemoveItem(index);
            // Property events go out before the collection event, in the same order as
            // ObservableCollection.
            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
        }

        /// <summary>
        /// Clears the elements.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Replaces element at specified index.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            // Captured before replacement so the Replace event carries both old and new items.
            T originalItem = this[index];
            base.SetItem(index, item);
            // Only the indexer changes on a replace; Count stays the same.
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index));
        }

        /// <summary>
        /// Inserts an element at specified index.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Move the element at the specified index to a new location in the <see cref="Collection{T}"/> collection. 
        /// </summary>
        /// <param name="oldIndex">The zero-based index marking the location of the element to move.</param>
        /// <param name="newIndex">The zero-based index marking the new location of the element specified by oldIndex.</param>
        public void Move(int oldIndex, int newIndex)
        {
            // Public entry point; the virtual MoveItem lets derived classes change or veto the
            // move.
            MoveItem(oldIndex, newIndex);
        }

        /// <summary>
        /// Move the element at the specified index to a new location in the <see cref="Collection{T}"/> collection. 
        /// </summary>
        /// <param name="oldIndex">The zero-based index marking the location of the element to move.</param>
        /// <param name="newIndex">The zero-based index marking the new location of the element specified by oldIndex.</param>
        protected virtual void MoveItem(int oldIndex, int newIndex)
        {
            // Goes straight to the base remove and insert, so no Remove or Add events are raised;
            // one Move event replaces them.
            T item = this[oldIndex];
            // newIndex refers to the list after the removal, so moving forward is counted on the
            // shortened list.
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, item);
            // A move leaves Count unchanged, so only the indexer is announced.
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
        }
    }
}
