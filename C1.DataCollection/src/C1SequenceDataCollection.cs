using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace C1.DataCollection
{
    /// <summary>
    /// A flat view of the lists in <see cref="Collections"/>, one after another (for instance a group's header row
    /// and its rows). Changes of the lists are raised at their place in the view; adding, moving or removing a list
    /// raises a reset.
    /// </summary>
    public class C1SequenceDataCollection<T> : C1DataCollectionBase<T>
    {
        private List<IReadOnlyList<T>> _attached = new List<IReadOnlyList<T>>();

        public C1SequenceDataCollection(IEnumerable<IReadOnlyList<T>> collections)
        {
            Collections = new ObservableCollection<IReadOnlyList<T>>(collections ?? Enumerable.Empty<IReadOnlyList<T>>());
            Collections.CollectionChanged += OnCollectionsChanged;
            AttachCollections();
        }

        public ObservableCollection<IReadOnlyList<T>> Collections { get; }

        public override int Count => Collections.Sum(c => c.Count);

        public override T this[int index] => FlatCollections.ItemAt(Collections, index);

        protected internal override IEnumerable<ILoadedItem<T>> GetLoadedItems() => FlatCollections.LoadedItems(Collections);

        private void AttachCollections()
        {
            foreach (var notify in _attached.OfType<INotifyCollectionChanged>())
                notify.CollectionChanged -= OnInnerCollectionChanged;
            _attached = Collections.ToList();
            foreach (var notify in _attached.OfType<INotifyCollectionChanged>())
                notify.CollectionChanged += OnInnerCollectionChanged;
        }

        private void OnCollectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AttachCollections();
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnInnerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var offset = FlatCollections.OffsetOf(Collections, sender);
            if (offset >= 0)
                OnCollectionChanged(this, FlatCollections.Shift(e, offset));
        }
    }
}
