using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// A view that keeps each item it reads from its source (a source such as <see cref="C1SelectDataCollection{TSource, T}"/>
    /// makes a new item on every read), so a position gives the same item until the source replaces or removes it;
    /// kept items move with the source's inserts, removes and moves. A reset drops them. Edits go to the source.
    /// The items it keeps and drops are told through <see cref="ItemLoaded"/> and <see cref="ItemUnloaded"/>.
    /// </summary>
    public partial class C1CacheDataCollection<T> : C1DataCollectionBase<T>, IDisposable
    {
        private static readonly object NotLoaded = new object();
        private readonly List<object> _cache = new List<object>();

        private IDataCollection<T> _source;

        /// <summary>
        /// The number of items the source had after its last change, which a reset no longer tells.
        /// </summary>
        private int _count;

        public C1CacheDataCollection(IDataCollection<T> source)
        {
            Source = source;
        }

        /// <summary>
        /// The collection whose items the view keeps; another source drops the kept items and raises a reset. Without
        /// a source the view is detached: it drops the kept items and raises nothing.
        /// </summary>
        public IDataCollection<T> Source
        {
            get => _source;
            set
            {
                if (_source != null)
                    _source.CollectionChanged -= OnSourceCollectionChanged;
                var hadSource = _source != null;
                _source = value;
                if (_source != null)
                    _source.CollectionChanged += OnSourceCollectionChanged;
                if (_source == null)
                    Drop(0, _cache.Count);
                else if (hadSource)
                    OnSourceCollectionChanged(_source, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                _count = Count;
            }
        }

        /// <summary>
        /// Raise a reset of the source as the replace of all its items, so a view that shows this one beside others
        /// (a sequence) can pass it on at its place.
        /// </summary>
        public bool NotifySourceResetAsReplace { get; set; }

        public override int Count => Source?.Count ?? 0;

        public override T this[int index]
        {
            get
            {
                Reserve(index + 1);
                if (_cache[index] == NotLoaded)
                {
                    _cache[index] = Source[index];
                    OnItemLoaded((T)_cache[index], index);
                }
                return (T)_cache[index];
            }
        }

        private void Reserve(int count)
        {
            while (_cache.Count < count)
                _cache.Add(NotLoaded);
        }

        /// <summary>
        /// The items of a range as kept, the source's item where none was kept; the cache is not changed.
        /// </summary>
        private List<object> Peek(int index, IList sourceItems)
        {
            return _cache.GetRange(index, sourceItems.Count).Select((item, i) => item == NotLoaded ? sourceItems[i] : item).ToList();
        }

        /// <summary>
        /// Takes a range out of the cache; the items that were kept are unloaded.
        /// </summary>
        private void Drop(int index, int count)
        {
            var dropped = _cache.GetRange(index, count);
            _cache.RemoveRange(index, count);
            for (int i = 0; i < dropped.Count; i++)
            {
                if (dropped[i] != NotLoaded)
                    OnItemUnloaded((T)dropped[i], index + i);
            }
        }

        /// <summary>
        /// Puts items into the cache as kept; each is loaded at its position.
        /// </summary>
        private void Keep(int index, IList items)
        {
            _cache.InsertRange(index, items.Cast<object>());
            for (int i = 0; i < items.Count; i++)
                OnItemLoaded((T)items[i], index + i);
        }

        /// <summary>
        /// Raises <see cref="CollectionChanging"/> while the kept items are still at their old positions, then changes
        /// the cache (unloading the items it drops, loading the new ones it keeps) and raises the change.
        /// </summary>
        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventArgs args;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    Reserve(e.NewStartingIndex);
                    OnCollectionChanging(e);
                    Keep(e.NewStartingIndex, e.NewItems);
                    OnCollectionChanged(this, e);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    Reserve(e.OldStartingIndex + e.OldItems.Count);
                    args = new NotifyCollectionChangedEventArgs(e.Action, Peek(e.OldStartingIndex, e.OldItems), e.OldStartingIndex);
                    OnCollectionChanging(args);
                    Drop(e.OldStartingIndex, e.OldItems.Count);
                    OnCollectionChanged(this, args);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    Reserve(e.NewStartingIndex + e.OldItems.Count);
                    args = new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, Peek(e.NewStartingIndex, e.OldItems), e.NewStartingIndex);
                    OnCollectionChanging(args);
                    Drop(e.NewStartingIndex, e.OldItems.Count);
                    Keep(e.NewStartingIndex, e.NewItems);
                    OnCollectionChanged(this, args);
                    break;
                case NotifyCollectionChangedAction.Move when e.NewStartingIndex >= 0 && e.OldStartingIndex >= 0:
                    Reserve(Math.Max(e.OldStartingIndex, e.NewStartingIndex) + e.OldItems.Count);
                    var moved = Peek(e.OldStartingIndex, e.OldItems);
                    args = new NotifyCollectionChangedEventArgs(e.Action, moved, e.NewStartingIndex, e.OldStartingIndex);
                    OnCollectionChanging(args);
                    // A move keeps what was kept (and what was not) without unloading it.
                    var kept = _cache.GetRange(e.OldStartingIndex, e.OldItems.Count);
                    _cache.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    _cache.InsertRange(e.NewStartingIndex, kept);
                    OnCollectionChanged(this, args);
                    break;
                default:
                    if (NotifySourceResetAsReplace)
                    {
                        // The old items are those kept (default where none was). The new ones are read through the
                        // view when they are asked for (after the change), so a large source is not loaded at once.
                        Reserve(_count);
                        var oldItems = _cache.Select(item => item == NotLoaded ? default(T) : (T)item).ToList();
                        var newCount = Count;
                        var newItems = new C1DelegateList<T>(() => newCount, i => this[i]);
                        args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, 0);
                        OnCollectionChanging(args);
                        Drop(0, _cache.Count);
                    }
                    else
                    {
                        args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanging(args);
                        Drop(0, _cache.Count);
                    }
                    _count = Count;
                    OnCollectionChanged(this, args);
                    return;
            }
            _count = Count;
        }

        public override bool CanInsert(int index, T item) => Source.CanInsert(index, item);

        public override bool CanRemove(int index) => Source.CanRemove(index);

        public override bool CanReplace(int index, T item) => Source.CanReplace(index, item);

        public override bool CanMove(int fromIndex, int toIndex) => Source.CanMove(fromIndex, toIndex);

        public override Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.InsertAsync(index, item, cancellationToken);
        }

        public override Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.RemoveAsync(index, cancellationToken);
        }

        public override Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.ReplaceAsync(index, item, cancellationToken);
        }

        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.MoveAsync(fromIndex, toIndex, cancellationToken);
        }

        public void Dispose()
        {
            if (Source != null)
                Source.CollectionChanged -= OnSourceCollectionChanged;
        }
    }
}
