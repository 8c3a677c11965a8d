using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// A collection that reads its source forward, a page at a time: each page returns a token for the next one,
    /// and the default token means there are no more pages.
    /// </summary>
    public abstract class C1CursorDataCollection<T, TPageToken> : C1DataCollectionBase<T>, ISupportIncrementalLoading, ISupportSorting, ISupportFiltering, ISupportConnection, ISupportRefreshing
    {
        /// <summary>
        /// The items of the collection, as the list this collection keeps them in.
        /// </summary>
        protected new List<T> InternalList => (List<T>)base.InternalList;

        private readonly SemaphoreSlim _loading = new SemaphoreSlim(1);
        private TPageToken _pageToken;
        private bool _hasMoreItems = true;
        private int _version;

        public ConnectionState ConnectionState { get; protected set; }

        public IReadOnlyList<SortDescription> SortDescriptions { get; private set; } = Array.Empty<SortDescription>();

        public FilterExpression FilterExpression { get; private set; }

        public virtual bool CanSort(params SortDescription[] sortDescriptions) => false;

        public virtual bool CanFilter(FilterExpression filterExpression) => false;

        public bool HasMoreItems => _hasMoreItems;

        /// <summary>
        /// Gets the page that starts at <paramref name="startingIndex"/>: the token of the next page and the items.
        /// </summary>
        protected abstract Task<Tuple<TPageToken, IReadOnlyList<T>>> GetPageAsync(int startingIndex, TPageToken pageToken, int? count = null,
            IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Loads the next page, when there is one, and appends its items.
        /// </summary>
        public async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ConnectAsync(cancellationToken);
            await _loading.WaitAsync(cancellationToken);
            NotifyCollectionChangedEventArgs e = null;
            try
            {
                if (!_hasMoreItems)
                    return;
                var version = _version;
                var page = await GetPageAsync(Count, _pageToken, count, SortDescriptions, FilterExpression, cancellationToken);
                if (version != _version)
                    return;
                _pageToken = page.Item1;
                _hasMoreItems = !EqualityComparer<TPageToken>.Default.Equals(page.Item1, default(TPageToken));
                if (page.Item2.Count > 0)
                {
                    int start;
                    lock (InternalList)
                    {
                        start = InternalList.Count;
                        InternalList.AddRange(page.Item2);
                    }
                    e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, page.Item2.ToList(), start);
                }
            }
            finally
            {
                _loading.Release();
            }
            if (e != null)
                await RaiseCollectionChangedAsync(e);
        }

        /// <summary>
        /// Drops the loaded items and reads the source again from its start.
        /// </summary>
        public async Task RefreshAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            await _loading.WaitAsync(cancellationToken);
            try
            {
                _version++;
                _pageToken = default(TPageToken);
                _hasMoreItems = true;
                lock (InternalList)
                    InternalList.Clear();
            }
            finally
            {
                _loading.Release();
            }
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            await LoadMoreItemsAsync(null, cancellationToken);
        }

        public async Task ConnectAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (ConnectionState != ConnectionState.Disconnected)
                return;
            ConnectionState = ConnectionState.Connecting;
            try
            {
                await ConnectAsyncOverride(cancellationToken);
            }
            catch
            {
                ConnectionState = ConnectionState.Disconnected;
                throw;
            }
            ConnectionState = ConnectionState.Connected;
            await LoadMoreItemsAsync(null, cancellationToken);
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
