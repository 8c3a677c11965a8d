using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// A collection whose items are loaded page by page from a source as they are read. Items not loaded yet are null;
    /// reading one through the indexer starts loading its page, and <see cref="LoadAsync"/> loads a range.
    /// </summary>
    public abstract class C1VirtualDataCollection<T> : C1DataCollectionBase<T>, ISupportSorting, ISupportFiltering, ISupportVirtualization, ISupportConnection, ISupportRefreshing
        where T : class
    {
        /// <summary>
        /// The items of the collection, as the list this collection keeps them in.
        /// </summary>
        protected new List<T> InternalList => (List<T>)base.InternalList;

        private readonly SemaphoreSlim _parallelRequests;
        private readonly int _maxActiveRequests;
        private readonly TimeSpan? _requestDelay;
        private readonly Dictionary<int, Task> _pendingPages = new Dictionary<int, Task>();
        private readonly Queue<int> _activePages = new Queue<int>();
        private int _version;

        /// <param name="maxParallelRequests">How many pages are requested from the source at the same time.</param>
        /// <param name="maxActiveRequests">How many pages read through the indexer may wait to load; older ones are dropped.</param>
        /// <param name="requestDelay">A delay before each request, so that pages scrolled past are not requested.</param>
        protected C1VirtualDataCollection(int maxParallelRequests, int maxActiveRequests, TimeSpan? requestDelay)
        {
            _parallelRequests = new SemaphoreSlim(Math.Max(1, maxParallelRequests));
            _maxActiveRequests = Math.Max(1, maxActiveRequests);
            _requestDelay = requestDelay;
        }

        /// <summary>
        /// Gets or sets the number of items of a page.
        /// </summary>
        public int PageSize { get; set; } = 20;

        public ConnectionState ConnectionState { get; protected set; }

        public IReadOnlyList<SortDescription> SortDescriptions { get; private set; } = Array.Empty<SortDescription>();

        public FilterExpression FilterExpression { get; private set; }

        public virtual bool CanSort(params SortDescription[] sortDescriptions) => false;

        public virtual bool CanFilter(FilterExpression filterExpression) => false;

        /// <summary>
        /// Gets a page: the total count of items with the given filter and the items of the page.
        /// </summary>
        protected abstract Task<Tuple<int, IReadOnlyList<T>>> GetPageAsync(int pageIndex, int startingIndex, int count,
            IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the item at the index; null while its page is loading.
        /// </summary>
        public override T this[int index]
        {
            get
            {
                T item;
                lock (InternalList)
                    item = InternalList[index];
                if (item == null && ConnectionState == ConnectionState.Connected)
                    RequestPage(index / PageSize);
                return item;
            }
        }

        /// <summary>
        /// Gets the items loaded so far; items whose page is not loaded are left out.
        /// </summary>
        protected internal override IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            List<T> items;
            lock (InternalList)
                items = InternalList.ToList();
            return items.Select((item, index) => (ILoadedItem<T>)new LoadedItem<T>(item, index)).Where(li => li.Item != null).ToList();
        }

        private async void RequestPage(int pageIndex)
        {
            lock (_pendingPages)
            {
                if (_pendingPages.ContainsKey(pageIndex) || _activePages.Contains(pageIndex))
                    return;
                _activePages.Enqueue(pageIndex);
                while (_activePages.Count > _maxActiveRequests)
                    _activePages.Dequeue();
            }
            try
            {
                if (_requestDelay.HasValue)
                    await Task.Delay(_requestDelay.Value);
                lock (_pendingPages)
                {
                    if (!_activePages.Contains(pageIndex))
                        return;
                }
                await LoadPageAsync(pageIndex, CancellationToken.None);
            }
            catch (Exception)
            {
                // The page stays unloaded; reading it again requests it again.
            }
            finally
            {
                lock (_pendingPages)
                {
                    var rest = _activePages.Where(p => p != pageIndex).ToArray();
                    _activePages.Clear();
                    foreach (var p in rest)
                        _activePages.Enqueue(p);
                }
            }
        }

        private Task LoadPageAsync(int pageIndex, CancellationToken cancellationToken)
        {
            lock (_pendingPages)
            {
                if (!_pendingPages.TryGetValue(pageIndex, out var task))
                {
                    task = LoadPageCoreAsync(pageIndex, _version, cancellationToken);
                    _pendingPages[pageIndex] = task;
                }
                return task;
            }
        }

        private async Task LoadPageCoreAsync(int pageIndex, int version, CancellationToken cancellationToken)
        {
            Tuple<int, IReadOnlyList<T>> page;
            await _parallelRequests.WaitAsync(cancellationToken);
            try
            {
                page = await GetPageAsync(pageIndex, pageIndex * PageSize, PageSize, SortDescriptions, FilterExpression, cancellationToken);
            }
            finally
            {
                _parallelRequests.Release();
                lock (_pendingPages)
                {
                    if (version == _version)
                        _pendingPages.Remove(pageIndex);
                }
            }
            if (version != _version)
                return;

            NotifyCollectionChangedEventArgs e;
            lock (InternalList)
            {
                var start = pageIndex * PageSize;
                if (page.Item1 != InternalList.Count)
                {
                    // The source has another count than the cache: resize it, keeping the items loaded so far.
                    if (page.Item1 < InternalList.Count)
                        InternalList.RemoveRange(page.Item1, InternalList.Count - page.Item1);
                    else
                        InternalList.AddRange(new T[page.Item1 - InternalList.Count]);
                    e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                }
                else
                {
                    var count = Math.Max(0, Math.Min(page.Item2.Count, InternalList.Count - start));
                    e = count == 0 ? null : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        page.Item2.Take(count).ToList(), InternalList.GetRange(start, count), start);
                }
                for (int i = 0; i < page.Item2.Count && start + i < InternalList.Count; i++)
                    InternalList[start + i] = page.Item2[i];
            }
            if (e != null)
                await RaiseCollectionChangedAsync(e);
        }

        /// <summary>
        /// Loads the pages holding the items from <paramref name="startIndex"/> to <paramref name="endIndex"/> (inclusive)
        /// that are not loaded yet.
        /// </summary>
        public async Task LoadAsync(int startIndex, int endIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ConnectAsync(cancellationToken);
            var pages = new List<int>();
            lock (InternalList)
            {
                endIndex = Math.Min(endIndex, InternalList.Count - 1);
                for (int i = Math.Max(0, startIndex); i <= endIndex; i++)
                {
                    if (InternalList[i] == null && !pages.Contains(i / PageSize))
                        pages.Add(i / PageSize);
                }
            }
            await Task.WhenAll(pages.Select(p => LoadPageAsync(p, cancellationToken)));
        }

        /// <summary>
        /// Empties the cache and sizes it to <paramref name="count"/> unloaded items.
        /// </summary>
        protected void ResetCache(int count)
        {
            lock (_pendingPages)
            {
                _version++;
                _pendingPages.Clear();
                _activePages.Clear();
            }
            lock (InternalList)
            {
                InternalList.Clear();
                InternalList.AddRange(new T[count]);
            }
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Drops the loaded items and loads the first page again, which also gets the count.
        /// </summary>
        public async Task RefreshAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            ResetCache(Count);
            await LoadPageAsync(0, cancellationToken);
        }

        public async Task ConnectAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (ConnectionState != ConnectionState.Disconnected)
                return;
            ConnectionState = ConnectionState.Connecting;
            try
            {
                var version = _version;
                await ConnectAsyncOverride(cancellationToken);
                ConnectionState = ConnectionState.Connected;
                // A connection that sized the cache itself (ResetCache) loads its pages on demand.
                if (version == _version)
                    await LoadPageAsync(0, cancellationToken);
            }
            catch
            {
                ConnectionState = ConnectionState.Disconnected;
                throw;
            }
        }

        public async Task DisconnectAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (ConnectionState == ConnectionState.Disconnected)
                return;
            await DisconnectAsyncOverride(cancellationToken);
            ConnectionState = ConnectionState.Disconnected;
        }

        protected virtual Task ConnectAsyncOverride(CancellationToken cancellationToken) => Task.CompletedTask;

        protected virtual Task DisconnectAsyncOverride(CancellationToken cancellationToken) => Task.CompletedTask;

        public async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanSort(sortDescriptions))
                throw new InvalidOperationException("The collection can not sort with these descriptions.");
            SortDescriptions = sortDescriptions ?? Array.Empty<SortDescription>();
            await ConnectAsync(cancellationToken);
            await RefreshAsync(cancellationToken);
        }

        public async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanFilter(filterExpression))
                throw new InvalidOperationException("The collection can not apply this filter.");
            FilterExpression = filterExpression;
            await ConnectAsync(cancellationToken);
            await RefreshAsync(cancellationToken);
        }
    }
}
