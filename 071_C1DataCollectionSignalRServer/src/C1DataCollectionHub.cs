using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;
using C1.DataCollection.SignalR;
using Microsoft.AspNetCore.SignalR;

namespace C1.DataCollection.SignalR.Server
{
    /// <summary>
    /// A hub that connects <see cref="C1DataCollectionHubConnection{T}"/> instances.
    /// </summary>
    public abstract class C1DataCollectionHub<T> : Hub where T : class
    {
        private const string CONTEXT_KEY = "Context";
        private const string INVALID_CONTEXT = "There was an error when receiving the context of the hub.";

        public C1DataCollectionHub(IHubClients clients)
        {
            this.Clients = clients;
        }

        public C1DataCollectionHub(IHubClients clients, IEnumerable source) : this(clients)
        {
            this.Source = source;
        }

        public override Task OnConnectedAsync()
        {
            var context = new DataCollectionHubContext(Context.ConnectionId, this.GetCollection(this.Context));
            // The lambda captures this connection's context so the handler knows which client to
            // notify. It is stored so OnDisconnectedAsync can detach the same delegate instance.
            NotifyCollectionChangedEventHandler handler = (s, e) => this.OnCollectionChanged(context, s, e);
            context.CollectionChangedHandler = handler;
            context.DataCollection.CollectionChanged += handler;
            // A fresh stamp per connection; every later request must present it until a change
            // notice replaces it.
            context.ETag = Guid.NewGuid();
            // Every hub method reads its per-connection state from this key; hub instances are not
            // kept between calls, so the state cannot live in fields.
            Context.Items[CONTEXT_KEY] = context;
            return base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            // Detaching stops the collection from holding this handler and sending notices to a
            // closed connection.
            context.DataCollection.CollectionChanged -= context.CollectionChangedHandler;
            return base.OnDisconnectedAsync(exception);
        }

        /// <summary>
        /// An initialization method that is called before the client has made any requests.
        /// </summary>
        /// <returns>Initialization result, for example, the item count.</returns>
        public async Task<InitializationResult> InitializeAsync()
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            var dataCollection = context.DataCollection;

            // Connection is started lazily on the first initialize, and only when the collection
            // is not already connected.
            if (dataCollection.GetConnectionState() != ConnectionState.Connected)
            {
                await dataCollection.ConnectAsync(CancellationToken.None);
            }

            return new InitializationResult()
            {
                ETag = context.ETag,
                Count = dataCollection.Count,
                CanSort = dataCollection.CanSort(),
                CanFilter = dataCollection.CanFilter(),
                CanLoadMoreItems = dataCollection.CanLoadMoreItems(),
                CanInsert = dataCollection.CanInsert(default, default),
                CanRemove = dataCollection.CanRemove(default),
                CanReplace = dataCollection.CanReplace(default, default),
                CanMove = dataCollection.CanMove(default, default),
            };
        }

        /// <summary>
        /// Gets the client API.
        /// </summary>
        public IHubClients Clients { get; }

        /// <summary>
        /// Gets the source collection.
        /// </summary>
        public IEnumerable Source { get; }

        /// <summary>
        /// A method that returns the <see cref="IDataCollection{T}"/> for the current connection.
        /// </summary>
        /// <param name="context">The current context.</param>
        /// <returns>Any <see cref="IDataCollection{T}"/>.</returns>
        protected virtual IDataCollection<T> GetCollection(HubCallerContext context)
        {
            // A hub created without a source must override this method, or connecting fails here.
            if (this.Source == null)
            {
                throw new Exception("Either Source must be specified through the constructor or the GetCollection method be overridden.");
            }

            var filterCollection = new C1FilterDataCollection<T>(this.Source);
            // Filtering and sorting run synchronously so they are finished before the awaited call
            // returns and the page is read.
            filterCollection.RunSynchronously = true;

            // Sort wraps filter, so sorting applies to the filtered items.
            var sortCollection = new C1SortDataCollection<T>(filterCollection);
            sortCollection.RunSynchronously = true;

            return sortCollection;
        }

        /// <summary>
        /// Gets a specific page of the collection based on the current filter and sort settings.
        /// </summary>
        /// <param name="eTag">The id that specifies the version of the collection on the client.</param>
        /// <param name="startingIndex">The starting index for the page.</param>
        /// <param name="count">The size of the page.</param>
        /// <returns>A task that returns a page of the collection.</returns>
        public async Task<PageResult<T>> GetPageAsync(
            Guid eTag,
            int startingIndex,
            int count,
            IReadOnlyList<SortDescription>? sortDescriptions = null,
            FilterExpression? filterExpression = null)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);

            var dataCollection = context.DataCollection;

            try
            {
                // Filtering, sorting and loading raise change events that this caller caused
                // itself; suppressing them keeps the ETag stable for the duration of the request.
                // The flag is reset in finally so a failed call cannot silence later notices.
                context.SuppressNotifications = true;

                // A null filter is passed through as well, so a client that drops its filter
                // clears it here; an unchanged filter is skipped to avoid refiltering on every
                // page.
                if (dataCollection.CanFilter(filterExpression) && filterExpression != dataCollection.GetFilterExpression())
                {
                    await dataCollection.FilterAsync(filterExpression);
                }

                // A null sort list is treated as "no sort", so a client sending none resets any
                // earlier sort.
                var sortDescriptionsToUse = sortDescriptions?.ToArray() ?? Array.Empty<SortDescription>();
                if (dataCollection.CanSort(sortDescriptionsToUse) && !sortDescriptionsToUse.SequenceEqual(dataCollection.GetSortDescriptions()))
                {
                    await dataCollection.SortAsync(sortDescriptionsToUse);
                }

                // The end index is inclusive: startingIndex 20 with count 10 loads items 20
                // through 29. A count of zero gives an end below the start.
                await dataCollection.LoadAsync(startingIndex, startingIndex + count - 1);

                // Skip and Take clamp to the current size, so a page past the end returns fewer
                // items or none rather than failing.
                var resultItems = dataCollection.Skip(startingIndex).Take(count);

                return new PageResult<T>()
                {
                    Count = dataCollection.Count,
                    Items = resultItems.ToArray()
                };
            }
            finally
            {
                context.SuppressNotifications = false;
            }
        }

        /// <summary>
        /// Loads additional items in the collection.
        /// </summary>
        /// <param name="count">The amount of items.</param>
        /// <returns>A task that returns true if there were more items to load.</returns>
        public async Task<bool> LoadMoreItemsAsync(Guid eTag, int? count)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);

            var dataCollection = context.DataCollection;

            if (dataCollection.CanLoadMoreItems())
            {
                // Only attempted while more items remain; the result tells the client whether to
                // ask again.
                await dataCollection.LoadMoreItemsAsync(count, default);
            }

            return dataCollection.CanLoadMoreItems();
        }

        /// <summary>
        /// Inserts an item in the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="addedItem">The item.</param>
        /// <returns>A task that returns the actual index.</returns>
        public async Task<int> InsertAsync(Guid eTag, int index, T addedItem)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);

            var dataCollection = context.DataCollection;
            try
            {
                context.SuppressNotifications = true;
                // Returns the index where the item actually ended up, which can differ from the
                // requested one, for example under a sort.
                return await dataCollection.InsertAsync(index, addedItem);
            }
            finally
            {
                context.SuppressNotifications = false;
            }
        }


        /// <summary>
        /// Removes an item in the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>A task.</returns>
        public async Task RemoveAsync(Guid eTag, int index)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);
            var dataCollection = context.DataCollection;
            try
            {
                context.SuppressNotifications = true;
                await dataCollection.RemoveAsync(index);
            }
            finally
            {
                context.SuppressNotifications = false;
            }
        }

        /// <summary>
        /// Replaces an item in the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        /// <returns>A task that returns the new actual index.</returns>
        public async Task<int> ReplaceAsync(Guid eTag, int index, T item)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);
            var dataCollection = context.DataCollection;
            try
            {
                context.SuppressNotifications = true;
                return await dataCollection.ReplaceAsync(index, item);
            }
            finally
            {
                context.SuppressNotifications = false;
            }
        }

        /// <summary>
        /// Move an item in the collection from its current index to a target index.
        /// </summary>
        /// <param name="fromIndex">The index of the item to move.</param>
        /// <param name="toIndex">The index to move the item to.</param>
        /// <returns>A task.</returns>
        public async Task MoveAsync(Guid eTag, int fromIndex, int toIndex)
        {
            if (!(Context.Items[CONTEXT_KEY] is DataCollectionHubContext context))
            {
                throw new InvalidOperationException(INVALID_CONTEXT);
            }

            ThrowIfWrongETag(eTag, context.ETag);
            var dataCollection = context.DataCollection;
            try
            {
                context.SuppressNotifications = true;
                await dataCollection.MoveAsync(fromIndex, toIndex);
            }
            finally
            {
                context.SuppressNotifications = false;
            }
        }

        /// <summary>
        /// Called when the collection changes.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private async void OnCollectionChanged(DataCollectionHubContext context, object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes caused by this connection's own requests are not echoed back, and its ETag
            // stays the same, so the client can keep using the stamp it already has.
            if (context.SuppressNotifications)
            {
                return;
            }

            // The deferral holds the collection's change processing open until the notice has been
            // sent; completing it in finally releases it even if sending fails.
            var deferral = e.GetDeferral();
            try
            {
                context.ETag = Guid.NewGuid();
                // The stamp changes before the notice is sent, so the client receives the new
                // value with the change and any request still carrying the old one is rejected by
                // ThrowIfWrongETag.
                await this.Clients.Client(context.ConnectionId).SendAsync("OnCollectionChanged", context.ETag, e);
            }
            finally
            {
                deferral.Complete();
            }
        }

        /// <summary>
        /// Per-connection state: the collection from GetCollection, the attached handler, the
        /// current ETag and the suppression flag.
        /// </summary>
        private class DataCollectionHubContext
        {
            public DataCollectionHubContext(string connectionId, IDataCollection<T> collection)
            {
                this.ConnectionId = connectionId;
                this.DataCollection = collection;
            }

            public string ConnectionId { get; }

            public IDataCollection<T> DataCollection { get; }
            public NotifyCollectionChangedEventHandler CollectionChangedHandler { get; set; }

            public bool SuppressNotifications { get; set; }

            /// <summary>
            /// Gets the identifier that specifies the version of the data collection.
            /// </summary>
            public Guid ETag { get; set; }
        }

        /// <summary>
        /// The exception is sent to the caller, who must refresh to the latest ETag from a change
        /// notice before retrying.
        /// </summary>
        private static void ThrowIfWrongETag(Guid eTag, Guid contextETag)
        {
            if (contextETag != eTag)
            {
                throw new ArgumentException("The parameter eTag is not valid", "eTag");
            }
        }
    }
}
