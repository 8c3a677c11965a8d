using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// An in-memory view of a source sequence (a list or another data collection). Edits go to the source; changes
    /// of the source rebuild the view.
    /// </summary>
    public class C1WrapDataCollection<T> : C1DataCollectionBase<T>, ISupportFiltering, ISupportSorting
    {
        private bool _editing;

        public C1WrapDataCollection(IEnumerable source)
        {
            Source = source ?? Array.Empty<T>();
            if (Source is INotifyCollectionChanged notify)
                notify.CollectionChanged += OnSourceCollectionChanged;
            Rebuild();
        }

        public IEnumerable Source { get; }

        /// <summary>
        /// Gets or sets whether sorting and filtering run on the calling thread instead of a worker thread.
        /// </summary>
        public bool RunSynchronously { get; set; }

        /// <summary>
        /// Gets the type of the items: <typeparamref name="T"/>, or for a view of objects the item type of its source.
        /// </summary>
        public override Type GetItemType()
        {
            if (typeof(T) != typeof(object))
                return typeof(T);
            return Source is IDataCollection<T> collection ? collection.GetItemType() : Source.GetItemType();
        }

        /// <summary>
        /// Turns the source items into the items of the view.
        /// </summary>
        protected virtual IEnumerable<T> Project(IEnumerable<T> items) => items;

        protected void Rebuild()
        {
            var items = Project(Source.Cast<T>()).ToList();
            lock (InternalList)
            {
                InternalList.Clear();
                ((List<T>)InternalList).AddRange(items);
            }
        }

        /// <summary>
        /// Rebuilds the view (on a worker thread unless <see cref="RunSynchronously"/>) and raises a reset.
        /// </summary>
        protected async Task RebuildAsync(Action rebuilt = null)
        {
            if (RunSynchronously)
                Rebuild();
            else
                await Task.Run(Rebuild);
            rebuilt?.Invoke();
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_editing)
                return;
            using (e.GetDeferral())
            {
                Rebuild();
                OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        // Filtering and sorting that a view does not do itself are passed to its source, whose change rebuilds the view.
        public virtual FilterExpression FilterExpression => (Source as ISupportFiltering)?.FilterExpression;

        public virtual bool CanFilter(FilterExpression filterExpression) => Source is ISupportFiltering filtering && filtering.CanFilter(filterExpression);

        public virtual Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            return ((ISupportFiltering)Source).FilterAsync(filterExpression, cancellationToken);
        }

        public virtual IReadOnlyList<SortDescription> SortDescriptions => (Source as ISupportSorting)?.SortDescriptions ?? Array.Empty<SortDescription>();

        public virtual bool CanSort(params SortDescription[] sortDescriptions) => Source is ISupportSorting sorting && sorting.CanSort(sortDescriptions);

        public virtual Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            return ((ISupportSorting)Source).SortAsync(sortDescriptions, cancellationToken);
        }

        private IDataCollection<T> SourceCollection => Source as IDataCollection<T>;

        private IList SourceList => Source is IList list && !list.IsReadOnly && !list.IsFixedSize ? list : null;

        private int SourceIndexOf(int index)
        {
            if (index >= Count)
                return SourceCollection?.Count ?? SourceList.Count;
            var item = InternalList[index];
            return SourceCollection != null ? SourceCollection.IndexOf(item) : SourceList.IndexOf(item);
        }

        public override bool CanInsert(int index, T item)
        {
            return SourceCollection?.CanInsert(index < Count ? SourceIndexOf(index) : SourceCollection.Count, item) ?? SourceList != null;
        }

        public override bool CanRemove(int index)
        {
            return index >= 0 && index < Count && (SourceCollection?.CanRemove(SourceIndexOf(index)) ?? SourceList != null);
        }

        public override bool CanReplace(int index, T item)
        {
            return index >= 0 && index < Count && (SourceCollection?.CanReplace(SourceIndexOf(index), item) ?? SourceList != null);
        }

        public override bool CanMove(int fromIndex, int toIndex)
        {
            return fromIndex >= 0 && fromIndex < Count && toIndex >= 0 && toIndex < Count
                && (SourceCollection?.CanMove(SourceIndexOf(fromIndex), SourceIndexOf(toIndex)) ?? SourceList != null);
        }

        public override async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanInsert(index, item))
                throw new InvalidOperationException("The collection can not insert the item.");
            await EditSourceAsync(async () =>
            {
                var sourceIndex = SourceIndexOf(index);
                if (SourceCollection != null)
                    await SourceCollection.InsertAsync(sourceIndex, item, cancellationToken);
                else
                    SourceList.Insert(sourceIndex, item);
            });
            var newIndex = InternalList.IndexOf(item);
            if (newIndex >= 0)
                await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, newIndex));
            return newIndex;
        }

        public override async Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanRemove(index))
                throw new InvalidOperationException("The collection can not remove the item.");
            var item = InternalList[index];
            await EditSourceAsync(async () =>
            {
                var sourceIndex = SourceIndexOf(index);
                if (SourceCollection != null)
                    await SourceCollection.RemoveAsync(sourceIndex, cancellationToken);
                else
                    SourceList.RemoveAt(sourceIndex);
            });
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanReplace(index, item))
                throw new InvalidOperationException("The collection can not replace the item.");
            var oldItem = InternalList[index];
            await EditSourceAsync(async () =>
            {
                var sourceIndex = SourceIndexOf(index);
                if (SourceCollection != null)
                    await SourceCollection.ReplaceAsync(sourceIndex, item, cancellationToken);
                else
                    SourceList[sourceIndex] = item;
            });
            var newIndex = InternalList.IndexOf(item);
            if (newIndex == index)
                await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
            else
                await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return newIndex;
        }

        public override async Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanMove(fromIndex, toIndex))
                throw new InvalidOperationException("The collection can not move the item.");
            await EditSourceAsync(async () =>
            {
                int from = SourceIndexOf(fromIndex), to = SourceIndexOf(toIndex);
                if (SourceCollection != null)
                {
                    await SourceCollection.MoveAsync(from, to, cancellationToken);
                }
                else
                {
                    var item = SourceList[from];
                    SourceList.RemoveAt(from);
                    SourceList.Insert(to, item);
                }
            });
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private async Task EditSourceAsync(Func<Task> edit)
        {
            _editing = true;
            try
            {
                await edit();
            }
            finally
            {
                _editing = false;
            }
            Rebuild();
        }
    }

    /// <summary>
    /// An in-memory view that filters its source.
    /// </summary>
    public class C1FilterDataCollection<T> : C1WrapDataCollection<T>
    {
        private FilterExpression _filterExpression;

        public C1FilterDataCollection(IEnumerable source) : base(source)
        {
        }

        public override FilterExpression FilterExpression => _filterExpression;

        public override bool CanFilter(FilterExpression filterExpression) => true;

        protected override IEnumerable<T> Project(IEnumerable<T> items)
        {
            var filter = _filterExpression;
            return filter == null ? items : items.Where(item => filter.Matches(item));
        }

        public override Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            _filterExpression = filterExpression;
            return RebuildAsync();
        }
    }

    /// <summary>
    /// An in-memory view that sorts its source (stable, nulls first).
    /// </summary>
    public class C1SortDataCollection<T> : C1WrapDataCollection<T>
    {
        private IReadOnlyList<SortDescription> _sortDescriptions = Array.Empty<SortDescription>();

        public C1SortDataCollection(IEnumerable source) : base(source)
        {
        }

        public override IReadOnlyList<SortDescription> SortDescriptions => _sortDescriptions;

        public override bool CanSort(params SortDescription[] sortDescriptions) => true;

        protected override IEnumerable<T> Project(IEnumerable<T> items) => DataCollectionSorter.Sort(items, _sortDescriptions);

        public override Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            _sortDescriptions = sortDescriptions ?? Array.Empty<SortDescription>();
            return RebuildAsync();
        }
    }

    /// <summary>
    /// An in-memory view that filters, sorts and groups its source. Grouped, its items are the groups of the first
    /// level (so T must be able to hold a group) and it can not be edited.
    /// </summary>
    public class C1DataCollection<T> : C1WrapDataCollection<T>, ISupportGrouping
    {
        private FilterExpression _filterExpression;
        private IReadOnlyList<SortDescription> _sortDescriptions = Array.Empty<SortDescription>();
        private IReadOnlyList<GroupDescription> _groupDescriptions = Array.Empty<GroupDescription>();

        public C1DataCollection(IEnumerable source) : base(source)
        {
        }

        public override FilterExpression FilterExpression => _filterExpression;

        public override IReadOnlyList<SortDescription> SortDescriptions => _sortDescriptions;

        public override bool CanFilter(FilterExpression filterExpression) => true;

        public override bool CanSort(params SortDescription[] sortDescriptions) => true;

        protected override IEnumerable<T> Project(IEnumerable<T> items)
        {
            var filter = _filterExpression;
            items = DataCollectionSorter.Sort(filter == null ? items : items.Where(item => filter.Matches(item)), _sortDescriptions);
            return _groupDescriptions.Count == 0 ? items : C1DataCollectionGroup.GroupItems(items.Cast<object>(), _groupDescriptions, 0).Cast<T>();
        }

        public IReadOnlyList<GroupDescription> GroupDescriptions => _groupDescriptions;

        public virtual bool CanGroup(params GroupDescription[] groupDescriptions) => typeof(T).IsAssignableFrom(typeof(C1DataCollectionGroup));

        public event EventHandler GroupChanged;

        public async Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            _groupDescriptions = groupDescriptions ?? Array.Empty<GroupDescription>();
            await RebuildAsync(() => GroupChanged?.Invoke(this, EventArgs.Empty));
        }

        public override bool CanInsert(int index, T item) => _groupDescriptions.Count == 0 && base.CanInsert(index, item);

        public override bool CanRemove(int index) => _groupDescriptions.Count == 0 && base.CanRemove(index);

        public override bool CanReplace(int index, T item) => _groupDescriptions.Count == 0 && base.CanReplace(index, item);

        public override bool CanMove(int fromIndex, int toIndex) => _groupDescriptions.Count == 0 && base.CanMove(fromIndex, toIndex);

        public override Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            _filterExpression = filterExpression;
            return RebuildAsync();
        }

        public override Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            _sortDescriptions = sortDescriptions ?? Array.Empty<SortDescription>();
            return RebuildAsync();
        }
    }

    /// <summary>
    /// An in-memory view that shows one page of its source at a time.
    /// </summary>
    public class C1PagedDataCollection<T> : C1WrapDataCollection<T>, ISupportPaging
    {
        private int _pageSize = 10;
        private int _currentPage;

        public C1PagedDataCollection(IEnumerable source) : base(source)
        {
        }

        /// <summary>
        /// Gets or sets the number of items of a page; setting it moves to the first page.
        /// </summary>
        public int PageSize
        {
            get => _pageSize;
            set
            {
                _pageSize = Math.Max(1, value);
                _currentPage = 0;
                Rebuild();
                OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public int CurrentPage => _currentPage;

        public int PagesCount { get; private set; }

        protected override IEnumerable<T> Project(IEnumerable<T> items)
        {
            var all = items.ToList();
            PagesCount = Math.Max(1, (all.Count + _pageSize - 1) / _pageSize);
            _currentPage = Math.Min(_currentPage, PagesCount - 1);
            return all.Skip(_currentPage * _pageSize).Take(_pageSize);
        }

        public Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (pageIndex < 0 || pageIndex >= PagesCount)
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            _currentPage = pageIndex;
            return RebuildAsync();
        }
    }

    /// <summary>
    /// A group of a grouped <see cref="C1DataCollection{T}"/>, in the order its first item comes.
    /// </summary>
    public class C1DataCollectionGroup : C1DataCollectionBase<object>, IDataCollectionGroup<object, object>
    {
        public C1DataCollectionGroup(object group, int level, GroupDescription groupDescription, IEnumerable<object> items)
        {
            Group = group;
            Level = level;
            GroupDescription = groupDescription;
            ((List<object>)InternalList).AddRange(items);
        }

        public object Group { get; }

        public int Level { get; }

        public GroupDescription GroupDescription { get; }

        internal static IEnumerable<object> GroupItems(IEnumerable<object> items, IReadOnlyList<GroupDescription> groupDescriptions, int level)
        {
            if (level == groupDescriptions.Count)
                return items;
            var description = groupDescriptions[level];
            return items.GroupBy(item => item.GetPropertyValue<object>(description.GroupPath))
                .Select(g => new C1DataCollectionGroup(g.Key, level, description, GroupItems(g, groupDescriptions, level + 1)));
        }
    }

    internal static class DataCollectionSorter
    {
        public static IEnumerable<T> Sort<T>(IEnumerable<T> items, IReadOnlyList<SortDescription> sortDescriptions)
        {
            if (sortDescriptions == null || sortDescriptions.Count == 0)
                return items;
            IOrderedEnumerable<T> ordered = null;
            foreach (var sd in sortDescriptions)
            {
                Func<T, object> key = item => item.GetPropertyValue<object>(sd.SortPath);
                var comparer = Comparer<object>.Create(FilterOperationExpression.Compare);
                ordered = ordered == null
                    ? (sd.Direction == SortDirection.Ascending ? items.OrderBy(key, comparer) : items.OrderByDescending(key, comparer))
                    : (sd.Direction == SortDirection.Ascending ? ordered.ThenBy(key, comparer) : ordered.ThenByDescending(key, comparer));
            }
            return ordered;
        }
    }
}
