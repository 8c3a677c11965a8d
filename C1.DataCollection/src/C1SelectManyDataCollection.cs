using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace C1.DataCollection
{
    /// <summary>
    /// A flat view of the lists that a selector makes of the items of a source collection (for instance the items of
    /// each group of a grouped collection), one after another. A change of the source selects the lists again and
    /// raises a reset; changes of the selected lists are passed on at their place in the view.
    /// </summary>
    public class C1SelectManyDataCollection<TSource, T> : C1DataCollectionBase<T>, IDisposable
    {
        private readonly Func<int, TSource, IReadOnlyList<T>> _selector;
        private List<IReadOnlyList<T>> _collections = new List<IReadOnlyList<T>>();

        /// <param name="selector">Makes the list of an item of the source from its index and the item.</param>
        public C1SelectManyDataCollection(IDataCollection<TSource> source, Func<int, TSource, IReadOnlyList<T>> selector)
        {
            Source = source;
            _selector = selector;
            Source.CollectionChanged += OnSourceCollectionChanged;
            SelectCollections();
        }

        public IDataCollection<TSource> Source { get; }

        /// <summary>
        /// The lists selected from the items of the source, in their order.
        /// </summary>
        protected IReadOnlyList<IReadOnlyList<T>> InternalCollections => _collections;

        public override int Count => _collections.Sum(c => c.Count);

        public override T this[int index] => FlatCollections.ItemAt(_collections, index);

        protected internal override IEnumerable<ILoadedItem<T>> GetLoadedItems() => FlatCollections.LoadedItems(_collections);

        private void SelectCollections()
        {
            ReleaseCollections();
            _collections = Source.Select((item, index) => _selector(index, item)).ToList();
            foreach (var notify in _collections.OfType<INotifyCollectionChanged>())
                notify.CollectionChanged += OnInnerCollectionChanged;
        }

        /// <summary>
        /// Unsubscribes from the selected lists and disposes those the selector made disposable.
        /// </summary>
        private void ReleaseCollections()
        {
            foreach (var collection in _collections)
            {
                if (collection is INotifyCollectionChanged notify)
                    notify.CollectionChanged -= OnInnerCollectionChanged;
                (collection as IDisposable)?.Dispose();
            }
            _collections = new List<IReadOnlyList<T>>();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectCollections();
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnInnerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var offset = FlatCollections.OffsetOf(_collections, sender);
            if (offset >= 0)
                OnCollectionChanged(this, FlatCollections.Shift(e, offset));
        }

        public void Dispose()
        {
            Source.CollectionChanged -= OnSourceCollectionChanged;
            ReleaseCollections();
        }
    }

    /// <summary>
    /// The flat view of a list of lists that <see cref="C1SelectManyDataCollection{TSource, T}"/> and
    /// <see cref="C1SequenceDataCollection{T}"/> show.
    /// </summary>
    internal static class FlatCollections
    {
        public static T ItemAt<T>(IEnumerable<IReadOnlyList<T>> collections, int index)
        {
            foreach (var collection in collections)
            {
                if (index < collection.Count)
                    return collection[index];
                index -= collection.Count;
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public static IEnumerable<ILoadedItem<T>> LoadedItems<T>(IEnumerable<IReadOnlyList<T>> collections)
        {
            var offset = 0;
            foreach (var collection in collections.ToList())
            {
                foreach (var loadedItem in collection.GetLoadedItems())
                    yield return new LoadedItem<T>(loadedItem.Item, offset + loadedItem.Index);
                offset += collection.Count;
            }
        }

        /// <summary>
        /// Gets the index in the flat view of the first item of <paramref name="collection"/>; -1 when it is not one of the lists.
        /// </summary>
        public static int OffsetOf<T>(IEnumerable<IReadOnlyList<T>> collections, object collection)
        {
            var offset = 0;
            foreach (var c in collections)
            {
                if (ReferenceEquals(c, collection))
                    return offset;
                offset += c.Count;
            }
            return -1;
        }

        /// <summary>
        /// Moves the indices of a change of one of the lists to the place of that list in the flat view.
        /// </summary>
        public static NotifyCollectionChangedEventArgs Shift(NotifyCollectionChangedEventArgs e, int offset)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    return new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, offset + e.NewStartingIndex);
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    return new NotifyCollectionChangedEventArgs(e.Action, e.OldItems, offset + e.OldStartingIndex);
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    return new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.OldItems, offset + e.NewStartingIndex);
                case NotifyCollectionChangedAction.Move when e.NewStartingIndex >= 0:
                    return new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, offset + e.NewStartingIndex, offset + e.OldStartingIndex);
                default:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            }
        }
    }
}
