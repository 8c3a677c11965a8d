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
    /// </summary>
    public class C1CacheDataCollection<T> : C1DataCollectionBase<T>, IDisposable
    {
        private static readonly object NotLoaded = new object();
        private readonly List<object> _cache = new List<object>();

        public C1CacheDataCollection(IDataCollection<T> source)
        {
            Source = source;
            Source.CollectionChanged += OnSourceCollectionChanged;
        }

        public IDataCollection<T> Source { get; }

        public override int Count => Source.Count;

        public override T this[int index]
        {
            get
            {
                Reserve(index + 1);
                if (_cache[index] == NotLoaded)
                    _cache[index] = Source[index];
                return (T)_cache[index];
            }
        }

        private void Reserve(int count)
        {
            while (_cache.Count < count)
                _cache.Add(NotLoaded);
        }

        /// <summary>
        /// The kept items of a range, each taken out of the cache; the source's item where none was kept.
        /// </summary>
        private List<object> Take(int index, IList sourceItems)
        {
            var items = _cache.GetRange(index, sourceItems.Count);
            _cache.RemoveRange(index, sourceItems.Count);
            return items.Select((item, i) => item == NotLoaded ? sourceItems[i] : item).ToList();
        }

        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    Reserve(e.NewStartingIndex);
                    _cache.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>());
                    OnCollectionChanged(this, e);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    Reserve(e.OldStartingIndex + e.OldItems.Count);
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, Take(e.OldStartingIndex, e.OldItems), e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    Reserve(e.NewStartingIndex + e.OldItems.Count);
                    var oldItems = Take(e.NewStartingIndex, e.OldItems);
                    _cache.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>());
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, oldItems, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Move when e.NewStartingIndex >= 0 && e.OldStartingIndex >= 0:
                    Reserve(Math.Max(e.OldStartingIndex, e.NewStartingIndex) + e.OldItems.Count);
                    var moved = Take(e.OldStartingIndex, e.OldItems);
                    _cache.InsertRange(e.NewStartingIndex, moved);
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, moved, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                default:
                    _cache.Clear();
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
            }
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
            Source.CollectionChanged -= OnSourceCollectionChanged;
        }
    }
}
