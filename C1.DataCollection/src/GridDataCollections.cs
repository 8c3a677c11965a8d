// Written for the grids (WinUI 163, Blazor 216), from their callers; no part holds these: the editable view the grid
// keeps its content rows in, the scoped view a column sorts and groups through, the list the row-details view raises
// its changes with, and the select view over a source list and an index.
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
    /// A view that keeps the items of a source that can be set (and set again) after it is made; edits go to the
    /// source.
    /// </summary>
    public class C1EditableDataCollection<T> : C1CacheDataCollection<T>
    {
        public C1EditableDataCollection() : base(null)
        {
        }

        public C1EditableDataCollection(IDataCollection<T> source) : base(source)
        {
        }
    }

    /// <summary>
    /// A view of a source that sorts and groups within one scope, a property path: it shows the source's sort and
    /// group descriptions of that path only, and replaces only those, keeping the source's others. Filtering goes to
    /// the source. Items, changes (their handlers are the source's, so the view holds no handler of its own and
    /// needs no disposing) and edits are the source's. Without a source it is empty and can do nothing.
    /// </summary>
    public class C1ScopedDataCollection<T> : C1DataCollectionBase<T>, IDataCollection<T>, INotifyCollectionChanged, ISupportSorting, ISupportGrouping, ISupportFiltering
    {
        public C1ScopedDataCollection(IDataCollection<T> source, string scope)
        {
            Source = source;
            Scope = scope;
        }

        public IDataCollection<T> Source { get; }

        /// <summary>
        /// The property path the view sorts and groups by.
        /// </summary>
        public string Scope { get; }

        public override int Count => Source?.Count ?? 0;

        public override T this[int index] => Source != null ? Source[index] : throw new ArgumentOutOfRangeException(nameof(index));

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add { if (Source != null) Source.CollectionChanged += value; }
            remove { if (Source != null) Source.CollectionChanged -= value; }
        }

        public event EventHandler GroupChanged
        {
            add { Source?.AttachGroupChanged(value); }
            remove { Source?.DetachGroupChanged(value); }
        }

        public IReadOnlyList<SortDescription> SortDescriptions => Source == null
            ? (IReadOnlyList<SortDescription>)Array.Empty<SortDescription>()
            : Source.GetSortDescriptions().Where(sd => sd.SortPath == Scope).ToList();

        public bool CanSort(params SortDescription[] sortDescriptions)
        {
            return Source != null && sortDescriptions.All(sd => sd.SortPath == Scope) && Source.CanSort(sortDescriptions);
        }

        /// <summary>
        /// Sorts the source by the source's descriptions of other paths followed by the given ones.
        /// </summary>
        public Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken)
        {
            var others = Source.GetSortDescriptions().Where(sd => sd.SortPath != Scope);
            return ((ISupportSorting)Source).SortAsync(others.Concat(sortDescriptions).ToArray(), cancellationToken);
        }

        public IReadOnlyList<GroupDescription> GroupDescriptions => Source == null
            ? (IReadOnlyList<GroupDescription>)Array.Empty<GroupDescription>()
            : Source.GetGroupDescriptions().Where(gd => gd.GroupPath == Scope).ToList();

        public bool CanGroup(params GroupDescription[] groupDescriptions)
        {
            return groupDescriptions.All(gd => gd.GroupPath == Scope) && Source is ISupportGrouping grouping && grouping.CanGroup(groupDescriptions);
        }

        /// <summary>
        /// Groups the source by the source's descriptions of other paths followed by the given ones.
        /// </summary>
        public Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken)
        {
            var others = Source.GetGroupDescriptions().Where(gd => gd.GroupPath != Scope);
            return ((ISupportGrouping)Source).GroupAsync(others.Concat(groupDescriptions).ToArray(), cancellationToken);
        }

        public FilterExpression FilterExpression => Source?.GetFilterExpression();

        public bool CanFilter(FilterExpression filterExpression) => Source != null && Source.CanFilter(filterExpression);

        public Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken) => Source.FilterAsync(filterExpression, cancellationToken);

        public override bool CanInsert(int index, T item) => Source != null && Source.CanInsert(index, item);

        public override bool CanRemove(int index) => Source != null && Source.CanRemove(index);

        public override bool CanReplace(int index, T item) => Source != null && Source.CanReplace(index, item);

        public override bool CanMove(int fromIndex, int toIndex) => Source != null && Source.CanMove(fromIndex, toIndex);

        public override Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken)) => Source.InsertAsync(index, item, cancellationToken);

        public override Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken)) => Source.RemoveAsync(index, cancellationToken);

        public override Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken)) => Source.ReplaceAsync(index, item, cancellationToken);

        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default(CancellationToken)) => Source.MoveAsync(fromIndex, toIndex, cancellationToken);
    }

    /// <summary>
    /// A read-only list whose count and items are read through delegates each time they are asked for.
    /// </summary>
    public class C1DelegateList<T> : IList<T>, IReadOnlyList<T>, IList
    {
        private readonly Func<int> _count;
        private readonly Func<int, T> _item;

        public C1DelegateList(Func<int> count, Func<int, T> item)
        {
            _count = count;
            _item = item;
        }

        public int Count => _count();

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return _item(index);
            }
            set => throw new NotSupportedException();
        }

        public bool IsReadOnly => true;

        public int IndexOf(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(this[i], item))
                    return i;
            }
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(T item) => throw new NotSupportedException();

        public void Insert(int index, T item) => throw new NotSupportedException();

        public bool Remove(T item) => throw new NotSupportedException();

        public void RemoveAt(int index) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();

        object IList.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        bool IList.IsFixedSize => true;

        int IList.Add(object value) => throw new NotSupportedException();

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void IList.Insert(int index, object value) => throw new NotSupportedException();

        void IList.Remove(object value) => throw new NotSupportedException();

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => this;
    }

    public partial class C1SelectDataCollection<TSource, T>
    {
        /// <param name="selector">Makes the item of the view from the source and the index of the source item.</param>
        public C1SelectDataCollection(IDataCollection<TSource> source, Func<IDataCollection<TSource>, int, T> selector)
            : this((IEnumerable)source, new Func<int, TSource, T>((index, item) => selector(source, index)))
        {
        }
    }

    public static class DataCollectionPathEx
    {
        /// <summary>
        /// Whether the collection can sort by <paramref name="sortPath"/>.
        /// </summary>
        public static bool CanSort<T>(this IDataCollection<T> collection, string sortPath)
        {
            return collection.CanSort(new SortDescription(sortPath, SortDirection.Ascending));
        }
    }
}
