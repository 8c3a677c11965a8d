/*
 * Keeps a list of grid rows or columns behind a cache built from the DataCollection each subclass
 * supplies, and keeps each loaded item's Index equal to its position. Before the source applies a
 * change, cached items are renumbered from the change's arguments. Loaded items get an Index and
 * property-event relaying, and unloaded items lose both. Collection, item and size changes are
 * raised again as this collection's events, and DisableAnimations keeps a nesting count that
 * AnimationsEnabled reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    public abstract class GridRowColCollection<T> : C1DataCollectionList<T>, INotifyPropertyChanged where T : GridRowCol
    {
        private bool _changingRange;
        private double _minSize;
        private double _maxSize;
        private GridLength? _defaultSize;
        private C1CacheDataCollection<T> _items;

        /// <summary>
        /// The virtual DataCollection getter is read here, during base construction, so a subclass
        /// override runs before that subclass's own constructor body.
        /// </summary>
        public GridRowColCollection() : base(null)
        {
            // -1 marks the limit as unset; the subclasses' Actual sizes fall back to grid-wide
            // values whenever the value is below zero.
            _minSize = -1;
            _maxSize = -1;
            _items = new C1CacheDataCollection<T>(this.DataCollection);
            _items.CollectionChanging += OnItemsCollectionChanging;
            _items.CollectionChanged += OnItemsCollectionChanged;
            _items.ItemLoaded += OnItemLoaded;
            _items.ItemUnloaded += OnItemUnloaded;
            SetSource(_items);
        }

        public double MinSize
        {
            get { return _minSize; }
            set
            {
                _minSize = value;
                OnPropertyChanged();
            }
        }

        public double MaxSize
        {
            get { return _maxSize; }
            set
            {
                _maxSize = value;
                OnPropertyChanged();
            }
        }

        public GridLength? DefaultSize
        {
            get
            {
                return _defaultSize;
            }
            set
            {
                _defaultSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The cache supplies the item's position, and the item's property events are relayed
        /// through ItemPropertyChanging and ItemPropertyChanged.
        /// </summary>
        private void OnItemLoaded(object sender, CacheDataCollectionItemEventArgs<T> e)
        {
            e.Item.Index = e.Index;

            e.Item.PropertyChanging += OnItemPropertyChanging;
            e.Item.PropertyChanged += OnItemPropertyChanged;

            OnItemLoaded(e.Item);
        }

        private void OnItemUnloaded(object sender, CacheDataCollectionItemEventArgs<T> e)
        {
            // -1 marks an item the cache no longer holds, and unsubscribing stops events of
            // dropped items from being relayed.
            e.Item.Index = -1;

            e.Item.PropertyChanging -= OnItemPropertyChanging;
            e.Item.PropertyChanged -= OnItemPropertyChanged;

            OnItemUnloaded(e.Item);
        }

        internal virtual void OnItemLoaded(T item)
        {
        }

        internal virtual void OnItemUnloaded(T item)
        {
        }

        /// <summary>
        /// Runs before the change is applied, so Index values are already at their post-change
        /// positions when CollectionChanging listeners are told.
        /// </summary>
        private void OnItemsCollectionChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Items at or after the insertion point move down; inserting 2 items at 3
                    // turns Index 3 into 5.
                    foreach (var loadedItem in _items.GetCachedItems(startIndex: e.NewStartingIndex))
                    {
                        loadedItem.Item.Index += e.NewItems.Count;
                    }

                    OnCollectionChanging(e);

                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Only items past the removed range shift; removing 2 items at 3 turns Index 5
                    // into 3.
                    foreach (var loadedItem in _items.GetCachedItems(startIndex: e.OldStartingIndex + e.OldItems.Count))
                    {
                        loadedItem.Item.Index -= e.OldItems.Count;
                    }

                    OnCollectionChanging(e);

                    break;

                case NotifyCollectionChangedAction.Replace:
                    // A replace that changes the count shifts later items by the difference;
                    // replacing 1 old item with 3 new ones adds 2.
                    int diff = e.NewItems.Count - e.OldItems.Count;
                    if (diff != 0)
                    {
                        foreach (var loadedItem in _items.GetCachedItems(startIndex: e.OldStartingIndex + e.OldItems.Count))
                        {
                            loadedItem.Item.Index += diff;
                        }
                    }

                    OnCollectionChanging(e);

                    break;

                case NotifyCollectionChangedAction.Move:
                    int oldStartToNewStartDiff = e.NewStartingIndex - e.OldStartingIndex;
                    // Both lists are built before any Index changes, so each range is picked from
                    // the original positions.
                    List<ILoadedItem<T>> movingLoadedItems = _items.GetCachedItems(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1).ToList();

                    bool movingForward = oldStartToNewStartDiff > 0;
                    // Moving 1 item from 2 to 5 gives a diff of 3 and moves forward, so items 3..5
                    // get -1 and the moved item becomes 5. Moving 1 item from 5 to 2 gives items
                    // 2..4 +1, and the moved item becomes 2.
                    int affectedItemsStartIndex = movingForward ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                    int affectedItemsEndIndex = movingForward ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;

                    List<ILoadedItem<T>> affectedLoadedItems = _items.GetCachedItems(affectedItemsStartIndex, affectedItemsEndIndex).ToList();

                    foreach (var loadedItem in movingLoadedItems)
                    {
                        loadedItem.Item.Index += oldStartToNewStartDiff;
                    }

                    foreach (var loadedItem in affectedLoadedItems)
                    {
                        loadedItem.Item.Index += movingForward ? -e.OldItems.Count : e.OldItems.Count;
                    }

                    OnCollectionChanging(e);

                    break;

                case NotifyCollectionChangedAction.Reset:
                default:
                    OnCollectionChanging(e);

                    break;
            }
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);

            // After an add, each new position is read from the cache; the value is discarded, and
            // only the read itself matters.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    // Initializes items at the new positions.
                    // Indices of the affected items may be already updated in OnItemsCollectionChanging (at notification).
                    var item = _items[e.NewStartingIndex + i];
                }
            }
        }

        internal event PropertyChangingEventHandler ItemPropertyChanging;

        internal event PropertyChangedEventHandler ItemPropertyChanged;

        internal event NotifyCollectionChangedEventHandler CollectionChanging;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            // While _changingRange is true, both CollectionChanging and CollectionChanged are
            // suppressed.
            if (_changingRange) return;
            CollectionChanging?.Invoke(this, e);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_changingRange) return;
            CollectionChanged?.Invoke(this, e);
        }

        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            ItemPropertyChanging?.Invoke(sender, e);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal bool AnimationsEnabled => AnimationsDisabledCount == 0;

        private int AnimationsDisabledCount { get; set; }

        /// <summary>
        /// Calls nest: each call increments the count, and AnimationsEnabled stays false until the
        /// returned handles have been disposed, each Dispose call decrementing once.
        /// </summary>
        public IDisposable DisableAnimations()
        {
            AnimationsDisabledCount++;

            return new AnimationsHandler(() => AnimationsDisabledCount--);
        }

        /// <summary>
        /// Returns only the items currently held in the cache, not the whole collection.
        /// </summary>
        internal IEnumerable<ILoadedItem<T>> GetLoadedItems() => _items.GetCachedItems();

        private class AnimationsHandler : IDisposable
        {
            public AnimationsHandler(Action disposed)
            {
                _disposed = disposed;
            }

            public void Dispose()
            {
                _disposed?.Invoke();
            }

            private Action _disposed;
        }
    }
}
