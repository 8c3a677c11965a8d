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
    /// A view that shows, for each item of a source, the item a selector makes of its index and the source item.
    /// Items are made each time they are read; edits go to the source with source items.
    /// </summary>
    public partial class C1SelectDataCollection<TSource, T> : C1DataCollectionBase<T>, IDisposable
    {
        private readonly Func<int, TSource, T> _selector;

        public C1SelectDataCollection(IEnumerable source, Func<int, TSource, T> selector)
        {
            Source = source as IDataCollection<TSource> ?? new C1WrapDataCollection<TSource>(source);
            _selector = selector;
            Source.CollectionChanged += OnSourceCollectionChanged;
        }

        public IDataCollection<TSource> Source { get; }

        public override int Count => Source.Count;

        public override T this[int index] => _selector(index, Source[index]);

        private IList Select(IList items, int startingIndex)
        {
            return items?.Cast<TSource>().Select((item, i) => _selector(startingIndex + i, item)).ToList();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, Select(e.NewItems, e.NewStartingIndex), e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, Select(e.OldItems, e.OldStartingIndex), e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, Select(e.NewItems, e.NewStartingIndex), Select(e.OldItems, e.NewStartingIndex), e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Move when e.NewStartingIndex >= 0:
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, Select(e.NewItems, e.NewStartingIndex), e.NewStartingIndex, e.OldStartingIndex));
                    break;
                default:
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
            }
        }

        // An item of the view is taken as the source item it stands for; derived views that show other items turn
        // them into source items in the overloads below.
        public override bool CanInsert(int index, T item) => (object)item is TSource sourceItem && Source.CanInsert(index, sourceItem);

        public override bool CanRemove(int index) => Source.CanRemove(index);

        public override bool CanReplace(int index, T item) => (object)item is TSource sourceItem && Source.CanReplace(index, sourceItem);

        public override bool CanMove(int fromIndex, int toIndex) => Source.CanMove(fromIndex, toIndex);

        public override Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return InsertAsync(index, (TSource)(object)item, cancellationToken);
        }

        public override Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return ReplaceAsync(index, (TSource)(object)item, cancellationToken);
        }

        /// <summary>
        /// Inserts an item into the source; the view raises the change the source raises.
        /// </summary>
        public virtual Task<int> InsertAsync(int index, TSource item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.InsertAsync(index, item, cancellationToken);
        }

        public virtual Task<int> ReplaceAsync(int index, TSource item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.ReplaceAsync(index, item, cancellationToken);
        }

        public override Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Source.RemoveAsync(index, cancellationToken);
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
