/*
 * Acts as a client-side proxy for a data collection hosted behind a SignalR hub. Each connect
 * starts the connection if needed, attaches lifecycle handlers and the server's change callback,
 * then calls "InitializeAsync" to read the ETag, item count and capability flags. Pages are
 * fetched through "GetPageAsync" with retries that back off exponentially. Edits are forwarded
 * with the current ETag, and server-pushed changes are applied to InternalList. The ETag and flags
 * are shared state, rewritten on every connect, and the ETag is also rewritten by each change
 * notification.
 */
using C1.DataCollection.Serialization;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection.SignalR.Client
{
    /// <summary>
    /// Class used to communicate with a remote data collection. Typically, this class is used only on the client.
    /// </summary>
    public class C1ProxyDataCollection<T> : C1VirtualDataCollection<T>, ISupportIncrementalLoading, IAsyncDisposable where T : class
    {
        /// <summary>
        /// Capability flags copied from InitializationResult on each connect. They stay false until
        /// the first successful connect, so the Can* overrides refuse everything before then.
        /// </summary>
        private bool _canSort;
        private bool _canFilter;
        private bool _canLoadMoreItems;
        private bool _canInsert;
        private bool _canRemove;
        private bool _canReplace;
        private bool _canMove;
        /// <summary>
        /// Handle returned by Connection.On for the change callback. It is disposed before
        /// re-registering so that repeated connects do not stack handlers.
        /// </summary>
        private IDisposable _collectionChangedRegistration;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ProxyDataCollection{T}"/> class.
        /// </summary>
        /// <param name="url">The URL to the remote data collection.</param>
        public C1ProxyDataCollection(Uri url)
            : this(new HubConnectionBuilder()
                  .WithUrl(url)
                  .AddJsonProtocol(options =>
                  {
                      // This replaces the whole serializer options object, adding converters so
                      // filter expressions, sort descriptions and change event args can travel in
                      // JSON payloads.
                      options.PayloadSerializerOptions = new JsonSerializerOptions
                      {
                          Converters =
                          {
                              new FilterExpressionJsonConverter(),
                              new SortDescriptionJsonConverter(),
                              new NotifyCollectionChangedEventArgsJsonConverter(),
                          }
                      };
                  })
                  .WithAutomaticReconnect()
                  .Build())
        {
        }

        /// <summary>
        /// Retry limit for GetPageAsync. With a 1 second first delay that doubles, the waits are 1,
        /// 2, 4, 8 and 16 seconds, so up to 6 attempts are made over about 31 seconds before the
        /// last error is rethrown.
        /// </summary>
        private int _maxRetries = 5;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ProxyDataCollection{T}"/> class.
        /// </summary>
        /// <param name="connection">The <see cref="HubConnection"/> used to communicate with the remote data collection.</param>
        public C1ProxyDataCollection(HubConnection connection)
            : base(4, 4, default(TimeSpan?))
        {
            // Captured at construction time. If the object is built on a UI thread, hub callbacks
            // are posted back to it; if this is null, they run inline on the SignalR thread.
            SynchronizationContext = SynchronizationContext.Current;
            Connection = connection;
        }

        /// <inheritdoc />
        protected override async Task ConnectAsyncOverride(CancellationToken cancellationToken)
        {
            // StartAsync is only called when the connection is not already up, so reconnecting an
            // open connection just re-initializes.
            if (Connection.State != HubConnectionState.Connected)
            {
                await Connection.StartAsync(cancellationToken);
            }
            // Handlers are attached every time a connection is made; earlier ones are detached
            // first, so connecting more than once does not add them again.
            Connection.Closed -= OnClosed;
            Connection.Reconnecting -= OnReconnecting;
            Connection.Reconnected -= OnReconnected;
            Connection.Closed += OnClosed;
            Connection.Reconnecting += OnReconnecting;
            Connection.Reconnected += OnReconnected;
            _collectionChangedRegistration?.Dispose();
            // The server pushes "OnCollectionChanged" with its new ETag and the change arguments,
            // which are decoded by the converter registered above.
            _collectionChangedRegistration = Connection.On<Guid, NotifyCollectionChangedEventArgs<T>>("OnCollectionChanged", OnSourceCollectionChanged);
            // The server's answer supplies every piece of state read below, so connecting again
            // fully refreshes ETag, flags and count.
            var result = await Connection.InvokeAsync<InitializationResult>("InitializeAsync", cancellationToken);
            ETag = result.ETag;
            _canSort = result.CanSort;
            _canFilter = result.CanFilter;
            _canLoadMoreItems = result.CanLoadMoreItems;
            _canInsert = result.CanInsert;
            _canRemove = result.CanRemove;
            _canReplace = result.CanReplace;
            _canMove = result.CanMove;
            // The cache is sized from the server's item count; items themselves arrive later
            // through GetPageAsync.
            ResetCache(result.Count);
        }

        /// <summary>
        /// Sets ConnectionState on the captured context, so listeners bound to it are notified on
        /// their own thread. While the state is not Connected, change notifications are dropped.
        /// </summary>
        private Task OnReconnecting(Exception arg)
        {
            return RunInContext(() =>
            {
                ConnectionState = ConnectionState.Connecting;
                return Task.CompletedTask;
            });
        }

        private Task OnReconnected(string arg)
        {
            return RunInContext(() =>
            {
                ConnectionState = ConnectionState.Connected;
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// When the hub connection closes, the collection runs its own disconnect path on the
        /// captured context.
        /// </summary>
        private Task OnClosed(Exception arg)
        {
            return RunInContext(() => DisconnectAsync());
        }

        /// <inheritdoc />
        protected override async Task DisconnectAsyncOverride(CancellationToken cancellationToken)
        {
            // StopAsync is skipped unless the connection is connected, so disconnecting twice is
            // harmless.
            if (Connection.State == HubConnectionState.Connected)
            {
                await Connection.StopAsync(cancellationToken);
            }
        }

        /// <inheritdoc />
        public async ValueTask DisposeAsync()
        {
            // Only disconnects; the HubConnection passed in is not disposed here.
            await DisconnectAsync();
        }

        private SynchronizationContext SynchronizationContext { get; }

        /// <summary>
        /// Gets the underlying connection.
        /// </summary>
        public HubConnection Connection { get; }

        /// <summary>
        /// Gets the server eTag.
        /// </summary>
        public Guid ETag { get; private set; }

        /// <inheritdoc />
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            // The server-reported flag is returned regardless of the sort descriptions passed.
            return _canSort;
        }

        /// <inheritdoc />
        public override bool CanFilter(FilterExpression filterExpression)
        {
            return _canFilter;
        }

        /// <inheritdoc />
        protected override async Task<Tuple<int, IReadOnlyList<T>>> GetPageAsync(int pageIndex, int startingIndex, int count, IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
        {
            // Retry loop: any failure is caught, then either retried after a delay or rethrown.
            int retries = 0;
            var interval = TimeSpan.FromSeconds(1);
            while(true)
            {
                Exception excp;
                try
                {
                    var page = await Connection.InvokeAsync<PageResult<T>>("GetPageAsync", ETag, startingIndex, count, sortDescriptions, filterExpression, cancellationToken);
                    // Count is the total collection count reported by the server, not the page
                    // length. A null Items array becomes an empty list.
                    return new Tuple<int, IReadOnlyList<T>>(page.Count, page.Items ?? Array.Empty<T>());
                }
                catch(Exception exception)
                {
                    excp = exception;
                }
                // A cancelled request is not retried; its exception is rethrown immediately.
                if(!cancellationToken.IsCancellationRequested && retries < _maxRetries)
                {
                    await Task.Delay(interval);
                    ++retries;
                    // Doubles the wait for the next attempt, for example 1 s, then 2 s, then 4 s.
                    interval = new TimeSpan(interval.Ticks * 2);
                }
                else
                {
                    // Rethrows with the original stack trace preserved; this ends the loop.
                    ExceptionDispatchInfo.Capture(excp).Throw();
                }
            }
        }

        /// <inheritdoc />
        public bool HasMoreItems => ConnectionState != ConnectionState.Connected || _canLoadMoreItems;

        /// <inheritdoc />
        public async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            // The base ConnectAsync is called first, so the flag checked below reflects a
            // completed initialization.
            await ConnectAsync(cancellationToken);
            if (_canLoadMoreItems)
            {
                // The server answers whether more items remain. Once it reports false, no further
                // calls are made until a reconnect reloads the flag.
                _canLoadMoreItems = await Connection.InvokeAsync<bool>("LoadMoreItemsAsync", ETag, count, cancellationToken);
            }
        }

        /// <inheritdoc />
        public override bool CanInsert(int index, T item)
        {
            // Only the server flag is consulted; the index and item are not checked.
            return _canInsert;
        }

        /// <inheritdoc />
        public override bool CanRemove(int index)
        {
            return index >= 0 && index <= Count && _canRemove;
        }

        /// <inheritdoc />
        public override bool CanReplace(int index, T item)
        {
            return index >= 0 && index <= Count && _canReplace;
        }

        /// <inheritdoc />
        public override bool CanMove(int fromIndex, int toIndex)
        {
            return fromIndex >= 0 && fromIndex <= Count && toIndex >= 0 && toIndex <= Count && _canMove;
        }

        /// <inheritdoc />
        protected override Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            // The ETag is sent along with the edit; the server returns an integer result that is
            // passed back to the caller.
            return Connection.InvokeAsync<int>("InsertAsync", ETag, index, item, cancellationToken);
        }

        /// <inheritdoc />
        protected override Task RemoveAsyncOverride(int index, CancellationToken cancellationToken)
        {
            return Connection.InvokeAsync("RemoveAsync", ETag, index, cancellationToken);
        }

        /// <inheritdoc />
        protected override Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            return Connection.InvokeAsync<int>("ReplaceAsync", ETag, index, item, cancellationToken);
        }

        /// <inheritdoc />
        protected override Task MoveAsyncOverride(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            return Connection.InvokeAsync("MoveAsync", ETag, fromIndex, toIndex, cancellationToken);
        }

        /// <summary>
        /// Runs on a SignalR thread, so all list changes are marshalled to the captured context
        /// below.
        /// </summary>
        private void OnSourceCollectionChanged(Guid eTag, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Notifications arriving while not Connected (for example during reconnecting) are
            // discarded.
            if (ConnectionState != ConnectionState.Connected)
            {
                return;
            }
            // The ETag is stored before the list changes, so requests issued from the raised
            // events already carry the server's latest ETag.
            RunInContext(state =>
            {
                ETag = eTag;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // The items are inserted at NewStartingIndex, then the same args are
                        // re-raised so bound views apply the identical change.
                        InternalList.InsertRange(e.NewStartingIndex, e.NewItems.Cast<T>());
                        OnCollectionChanged(this, e);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // A move is a removal followed by an insert, so NewStartingIndex is
                        // applied to the list after removal. For example, one item moving from 2
                        // to 5 is removed at 2, then inserted at 5.
                        InternalList.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                        InternalList.InsertRange(e.NewStartingIndex, e.NewItems.Cast<T>());
                        OnCollectionChanged(this, e);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        InternalList.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                        OnCollectionChanged(this, e);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Replace overwrites elements in place starting at NewStartingIndex; the
                        // count does not change.
                        for (int i = 0; i < e.NewItems.Count; ++i)
                        {
                            InternalList[e.NewStartingIndex + i] = (T)e.NewItems[i];
                        }
                        OnCollectionChanged(this, e);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // A reset is handled by a full refresh, which is not awaited, so this
                        // handler returns before the refresh finishes.
                        RefreshAsync();
                        break;
                }
            }, null);
        }

        /// <summary>
        /// Fire-and-forget variant: Post queues the action and returns at once.
        /// </summary>
        private void RunInContext(Action<object> action, object state)
        {
            if (SynchronizationContext != null)
            {
                SynchronizationContext.Post(action.Invoke, state);
            }
            else
            {
                action.Invoke(state);
            }
        }

        /// <summary>
        /// Awaitable variant: the caller resumes only after the posted action has finished on the
        /// context.
        /// </summary>
        private async Task RunInContext(Func<Task> action)
        {
            if (SynchronizationContext != null)
            {
                var tcs = new TaskCompletionSource<bool>();
                // The TaskCompletionSource is completed in finally, so the awaiting caller resumes
                // even if the action throws; the action's exception is not passed to that caller.
                SynchronizationContext.Post(async o =>
                {
                    try
                    {
                        await action.Invoke();
                    }
                    finally
                    {
                        (o as TaskCompletionSource<bool>)?.TrySetResult(true);
                    }
                }, tcs);
                await tcs.Task;
            }
            else
            {
                // With no captured context, the action runs inline on the calling thread.
                await action.Invoke();
            }
        }
    }
}
