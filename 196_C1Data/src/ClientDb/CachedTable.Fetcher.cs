/*
 * Loads a client query's items from the server and merges them with the table's cached entities.
 * The result object is created in the constructor and completed later through a callback. Fetcher
 * handles unpaged queries. After the server answers, it re-attaches the fetched entities, builds
 * the result from the table's current entities that pass the filter, and detaches unchanged
 * entities the server no longer returned. PagedFetcher requests one page at a server offset
 * shifted by the items excluded on earlier pages. It keeps fetching larger windows while local
 * deletions or filter failures drop items, and it keeps the paging tree's server total count up to
 * date. Fetch runs the work at most once, and cancelling Result cancels whichever remote request
 * is in flight.
 */
using C1.Data.ClientDb.Metadata;
using C1.LiveLinq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.Comparers;
using System.Data.Entity;

namespace C1.Data.ClientDb {
    partial class ClientTable<T> {
        /// <summary>
        /// Runs one query's fetch. Result starts in Loading state and is completed exactly once
        /// through _finalize, with either a completed or a failed result.
        /// </summary>
        class Fetcher {
            protected readonly RootNode _root;
            protected readonly FilterNode _filterNode;
            protected readonly ClientQuery<T> _query;
            /// <summary>
            /// Completion callback handed out by QueryResult.Create together with Result; invoking
            /// it moves Result out of Loading.
            /// </summary>
            QueryCallback<T> _finalize;
            /// <summary>
            /// The remote request most recently started; each ExecuteRemoteQuery call replaces it,
            /// so cancellation always targets the latest round of a multi-round paged fetch.
            /// </summary>
            IQueryResult<T> _currentFetch;

            public IQueryResult<T> Result { get; private set; }

            bool _started;

            /// <summary>
            /// Completes Result with the given items, total count and validation errors; reached
            /// only from success paths.
            /// </summary>
            protected void FinalizeSuccessfully(IEnumerable<T> items, int totalItemCount, IEnumerable<ValidationResult> validationErrors) {
                _finalize(QueryResult.CreateCompleted(items, totalItemCount, validationErrors));
            }
            internal Fetcher(ClientQuery<T> query, RootNode root, FilterNode filterNode) {
                _root = root;
                _query = query;
                _filterNode = filterNode;
                // The closure reads _currentFetch when cancel is invoked, not when it is created,
                // so a later page round is still cancellable.
                Action cancel = () => {
                    if (_currentFetch != null) _currentFetch.Cancel();
                };
                Result = QueryResult.Create(cancel, out _finalize);
            }

            protected delegate void SuccessCallback(IList<T> fetchedItems, int totalItemCount, IEnumerable<ValidationResult> validationErrors);
            protected virtual void ExecuteRemoteQuery(IRemoteQuery<T> query, SuccessCallback onSuccess, Action @finally = null) {
                _currentFetch = query.Execute();
                _currentFetch.Finished += delegate {
                    if (!_root.Table.IsDisposed) {
                        if (_currentFetch.State == QueryResultState.Success) {
                            onSuccess(_currentFetch.Items, _currentFetch.TotalItemCount, _currentFetch.ValidationErrors);
                        }
                        else if (Result.State == QueryResultState.Loading) {
                            // The last argument marks a cancelled remote query, so Result reports
                            // cancellation rather than an ordinary error.
                            _finalize(QueryResult.CreateFailed<T>(_currentFetch.Error, _currentFetch.ValidationErrors, _currentFetch.State == QueryResultState.Canceled));
                        }
                    }
                    if (@finally != null) @finally();
                };
            }

            /// <summary>
            /// Calls to this method are removed by the compiler unless the DEBUG symbol is defined.
            /// </summary>
            [Conditional("DEBUG")]
            protected virtual void ValidateNodes() {
            }

            /// <summary>
            /// Entities the table does not track are attached; entities already tracked in any
            /// state are left untouched, so local edits survive a refetch.
            /// </summary>
            protected void ReAttach(IEnumerable<T> items) {
                foreach (var item in items) {
                    if (_root.Table.GetEntityState(item) == EntityState.Detached) {
                        _root.Table.Attach(item);
                    }
                }
            }

            public void Fetch() {
                // Repeated calls do nothing, so one Fetcher never issues its query twice.
                if (_started) return;
                _started = true;
                FetchCore();
            }

            protected virtual void FetchCore() {
                var table = _root.Table;
                var q = _query.Apply(table.BaseQuery.Query);
                // The server's total count is ignored here, and the result reports 0 as its total.
                ExecuteRemoteQuery(q, (fetchedItems, _, validationErrors) => {
                    ReAttach(fetchedItems);
                    // The result comes from the table's current entities, not from the fetched
                    // list. This way locally added entities that pass the filter are included and
                    // local modifications are kept.
                    var validItems = table._currentEntities.Where(_filterNode.PassesFilter).ToList();
                    var fetchedItemsSet = new HashSet<T>(fetchedItems);
                    // Iterates backwards so RemoveAt does not shift indexes that have not been
                    // visited yet.
                    for (int i = validItems.Count - 1; i >= 0 ; i--) {
                        var item = validItems[i];
                        // An Unchanged entity that matches the filter but was missing from the
                        // server response is treated as stale and detached. Entities in any other
                        // state stay in the result.
                        if (_root.Table.GetEntityState(item) == EntityState.Unchanged && !fetchedItemsSet.Contains(item)) {
                            _root.Table.Detach(item);
                            validItems.RemoveAt(i);
                        }
                    }
                    FinalizeSuccessfully(validItems, 0, validationErrors);
                    // The refreshed unpaged data may contradict cached pages under the same
                    // filter, so only the paging subtree is invalidated.
                    _filterNode.InvalidatePaging();
                });
            }
        }

        /// <summary>
        /// Fetches one page for a paged query, in the order given by the page's order keys, using
        /// page size and index nodes in the query tree.
        /// </summary>
        class PagedFetcher : Fetcher {
            readonly PagingTree _pagingTree;
            readonly PageSizeNode _pageSizeNode;
            readonly PageIndexNode _pageIndexNode;

            public PagedFetcher(ClientQuery<T> query, RootNode root, FilterNode filterNode, PageSizeNode pageSizeNode, PageIndexNode pageIndexNode)
                : base(query, root, filterNode) {
                _pagingTree = filterNode.Paging;
                _pageSizeNode = pageSizeNode;
                _pageIndexNode = pageIndexNode;
            }

            protected override void FetchCore() {
                var page = _query.Page;
                var table = _root.Table;
                var baseQuery = _query.Apply(table.BaseQuery.Query, false).OrderBy(page.Order);

                // Items excluded on earlier pages still occupy server positions, so the start is
                // shifted past them. Example: PageSize 10, PageIndex 2, 3 items excluded on pages
                // 0 and 1 gives 10*2+3 = 23.
                int serverPageStart = page.PageSize * page.PageIndex + _pageSizeNode.GetDeletedItemCountBefore(page.PageIndex);
                List<T> resultItems = new List<T>();
                List<ValidationResult> validationErrors = null;
                int excludedItemCount = 0;
                // TotalClientItemCount is read when finalize runs. By then the server total was
                // either already known or has been set from this fetch's response.
                Action finalize = () => FinalizeSuccessfully(resultItems, _pagingTree.TotalClientItemCount.Value, validationErrors);
                // The server total is requested only when the paging tree does not know it yet.
                bool updateTotalItemCount = !_pagingTree.TotalServerItemCount.HasValue;
                Action fetchTheRest = null;
                // Each round asks the server for PageSize plus all items excluded so far. It
                // recurses until the page is full or the server runs out of items.
                fetchTheRest = delegate {
                    // Example: PageSize 10 with 3 fetched items excluded so far requests 13 items.
                    int fetchSize = page.PageSize + _pageIndexNode.ExcludedItemCount;
                    var remoteQuery = baseQuery.Skip(serverPageStart).Take(fetchSize);
                    if (updateTotalItemCount) {
                        remoteQuery.IncludeTotalCount = true;
                    }
                    SuccessCallback callback = (fetchedItems, totalItemCount, pageValidationErrors) => {
                        if (pageValidationErrors != null && pageValidationErrors.Any()) {
                            if (validationErrors == null) validationErrors = new List<ValidationResult>();
                            validationErrors.AddRange(pageValidationErrors);
                        }
                        // Updating the server total may invalidate trailing pages of every
                        // page-size node through OnTotalServerItemCountChanged.
                        if (remoteQuery.IncludeTotalCount) {
                            _pagingTree.UpdateTotalServerItemCount(totalItemCount);
                            updateTotalItemCount = false;
                        }
                        else if (!updateTotalItemCount) {
                            // A response that reaches past the known total, or a full-size window
                            // inside the total that came back short, shows the known total is
                            // wrong, so a recount is flagged. Example: total 50, start 20, window
                            // 10, 7 items returned.
                            if (serverPageStart + fetchedItems.Count > _pagingTree.TotalServerItemCount ||
                                serverPageStart + fetchSize < _pagingTree.TotalServerItemCount && fetchedItems.Count < fetchSize) {
                                // not enough items or more items than expected
                                updateTotalItemCount = true;
                            }
                        }
                        ReAttach(fetchedItems);
                        foreach (var entity in fetchedItems) {
                            // Entities deleted locally or now failing the filter are excluded. The
                            // page node's count grows, which widens the next window and shifts the
                            // start of later pages through GetDeletedItemCountBefore.
                            if (table._deletedEntities.Contains(entity) || !_filterNode.PassesFilter(entity)) {
                                _pagingTree.ExcludedEntities.Add(entity);
                                _pageIndexNode.ExcludedItemCount = ++excludedItemCount;
                            }
                            else {
                                // A fetched entity that was counted as client-added is dropped
                                // from IncludedEntities, so it is not counted twice.
                                _pagingTree.TryExcludeIncluded(entity);
                                // Passing items beyond PageSize are discarded; they belong to the
                                // next page.
                                if (resultItems.Count < page.PageSize) {
                                    resultItems.Add(entity);
                                }
                            }
                        }

                        // A short response means the server list ended, so a known total larger
                        // than the last returned position is lowered to that position.
                        if (fetchedItems.Count < fetchSize) {
                            if (_pagingTree.TotalServerItemCount > serverPageStart + fetchedItems.Count) {
                                // the server returned fewer items than the known total count
                                _pagingTree.UpdateTotalServerItemCount(serverPageStart + fetchedItems.Count);
                            }
                        }

                        // Page filled: complete now without another round.
                        if (resultItems.Count == page.PageSize) {
                            finalize();
                            return;
                        }
                        // The server is exhausted, so the page is topped up from client-added
                        // entities, which come after all server items. skip is how far the start
                        // lies past the server total. Example: total 25, start 30 skips the first
                        // 5 added entities; a start before the end gives skip ≤ 0 and takes from
                        // the first.
                        if (fetchedItems.Count < fetchSize) {
                            var skip = serverPageStart - _pagingTree.TotalServerItemCount.Value;
                            var fromIncluded = _pagingTree.IncludedEntities.AsEnumerable();
                            if (skip > 0) fromIncluded = fromIncluded.Skip(skip);
                            resultItems.AddRange(fromIncluded.Take(page.PageSize - resultItems.Count));
                            finalize();
                            return;
                        }
                        // Moves past the consumed window and fetches again with a window enlarged
                        // by the newly excluded items.
                        serverPageStart += fetchedItems.Count;
                        fetchTheRest();
                    };

                    // Runs after every round. Pages of the same size and order that share items
                    // with this page are invalidated, except this page itself; if any was
                    // invalidated, the server total is recounted.
                    Action @finally = () => {
                        if (_pageSizeNode.Invalidate(new HashSet<T>(resultItems), exceptPageIndex: page.PageIndex))
                            updateTotalItemCount = true;

                        if (updateTotalItemCount) {
                            // Take(0) with IncludeTotalCount asks the server for the total count
                            // only, without items.
                            var countQuery = baseQuery.Take(0);
                            countQuery.IncludeTotalCount = true;
                            countQuery.Execute(res => {
                                // A failed or cancelled count request leaves the flag set and the
                                // known total unchanged.
                                if (res.Error == null && res.State != QueryResultState.Canceled) {
                                    _pagingTree.UpdateTotalServerItemCount(res.TotalItemCount);
                                    updateTotalItemCount = false;
                                }
                            });
                        }
                    };
                    ExecuteRemoteQuery(remoteQuery, callback, @finally);
                };
                fetchTheRest();
            }

            protected override void ValidateNodes() {
            }
        }
    }
}
