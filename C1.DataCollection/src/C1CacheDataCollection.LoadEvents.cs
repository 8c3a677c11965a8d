// Written for the grids (WinUI 163, Blazor 216): the load events and kept items of the cache view, which the grids'
// row and column collections and automation peers follow.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.DataCollection
{
    /// <summary>
    /// An item the cache view kept or dropped, with its position.
    /// </summary>
    public class CacheDataCollectionItemEventArgs<T> : EventArgs
    {
        public CacheDataCollectionItemEventArgs(T item, int index)
        {
            Item = item;
            Index = index;
        }

        public T Item { get; }

        public int Index { get; }
    }

    public partial class C1CacheDataCollection<T>
    {
        /// <summary>
        /// Occurs when the view keeps an item it read from its source or that the source added.
        /// </summary>
        public event EventHandler<CacheDataCollectionItemEventArgs<T>> ItemLoaded;

        /// <summary>
        /// Occurs when the view drops a kept item: the source removed or replaced it, or reset.
        /// </summary>
        public event EventHandler<CacheDataCollectionItemEventArgs<T>> ItemUnloaded;

        /// <summary>
        /// Occurs before the view changes, while the kept items are still at their old positions.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanging;

        protected virtual void OnItemLoaded(T item, int index)
        {
            ItemLoaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(item, index));
        }

        protected virtual void OnItemUnloaded(T item, int index)
        {
            ItemUnloaded?.Invoke(this, new CacheDataCollectionItemEventArgs<T>(item, index));
        }

        protected virtual void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// The items the view holds now are those it keeps; reading the others would load them.
        /// </summary>
        protected internal override IEnumerable<ILoadedItem<T>> GetLoadedItems() => GetCachedItems();

        /// <summary>
        /// The items the view keeps from <paramref name="startIndex"/> to <paramref name="endIndex"/> (inclusive),
        /// without loading any.
        /// </summary>
        public IEnumerable<ILoadedItem<T>> GetCachedItems(int startIndex = 0, int endIndex = int.MaxValue)
        {
            var last = Math.Min(endIndex, _cache.Count - 1);
            for (int i = Math.Max(startIndex, 0); i <= last; i++)
            {
                if (_cache[i] != NotLoaded)
                    yield return new LoadedItem<T>((T)_cache[i], i);
            }
        }
    }
}
