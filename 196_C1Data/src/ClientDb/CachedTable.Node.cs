/*
 * Caches query results in a tree. RootNode holds one FilterNode per distinct filter set. Each
 * filter node holds an unpaged LoadingNode and, for paged queries, a PagingTree of PageSizeNodes
 * keyed by page size and order. Each PageSizeNode holds PageIndexNodes, one per page. A request is
 * first matched against loaded or in-flight results whose filters, page and included properties
 * cover it. A match is either shared directly or re-filtered and paged locally as a live
 * SubQueryResult; otherwise a Fetcher runs and its MutableQueryResult is attached to the matching
 * node. Table events for added, deleted, restored and modified entities update cached items in
 * place, record client-side included and excluded entities, shift items between adjacent pages, or
 * invalidate nodes so later requests fetch again.
 */
using C1.Data.ClientDb.Metadata;
using C1.Data.Util;
using C1.LiveLinq;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Globalization;
using C1.LiveLinq.LiveViews.Relation;

namespace C1.Data.ClientDb {
    partial class ClientTable<T> {
        /// <summary>
        /// Wraps a fetch result. On success it copies the items into MutableItems, so the query
        /// tree can edit cached results in place. Its events are raised through Synced.Post.
        /// </summary>
        class MutableQueryResult : QueryResult.Proxy<T>, IClientQueryResult<T> {
            readonly Synced _synced = new Synced();
            public readonly ObservableCollection<T> MutableItems = new ObservableCollection<T>();
            /// <summary>
            /// Created lazily over MutableItems, so readers see later in-place edits.
            /// </summary>
            public override ReadOnlyCollection<T> Items { get { return _readOnlyItems ?? (_readOnlyItems = new ReadOnlyCollection<T>(MutableItems)); } }
            ReadOnlyCollection<T> _readOnlyItems;

            public event NotifyCollectionChangedEventHandler ItemsChanged;
            public bool IsValid { get; private set; }
            public event Action Invalidated;
            /// <summary>
            /// Fires Invalidated only on the first call; after IsValid turns false, further calls
            /// do nothing.
            /// </summary>
            public void Invalidate() {
                if (!IsValid) return;
                IsValid = false;
                var handler = Invalidated;
                if (handler != null) _synced.Post(handler);
            }

            int _totalItemCount;
            public override int TotalItemCount { get { return _totalItemCount; } }
            public event Action TotalItemCountChanged;
            /// <summary>
            /// Raises TotalItemCountChanged only when the value actually changes.
            /// </summary>
            public void SetTotalItemCount(int value) {
                if (_totalItemCount == value) return;
                _totalItemCount = value;
                var handler = TotalItemCountChanged;
                if (handler != null) _synced.Post(handler);
            }

            public ClientQuery<T> Query { get; private set; }

            public MutableQueryResult(ClientQuery<T> query, IQueryResult<T> result)
                : base(result) {
                IsValid = true;
                Query = query;
                // Forwards every change to MutableItems as ItemsChanged, posted through _synced
                // with the same event arguments.
                MutableItems.CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs e) {
                    var handler = ItemsChanged;
                    if (handler != null) _synced.Post(() => handler(this, e));
                };
            }

            /// <summary>
            /// Items and total are copied only on success; a failed or cancelled result keeps an
            /// empty MutableItems.
            /// </summary>
            protected override void OnFinished() {
                if (State == QueryResultState.Success) {
                    foreach (var item in Real.Items) {
                        MutableItems.Add(item);
                    }
                    SetTotalItemCount(Real.TotalItemCount);
                }
                base.OnFinished();
            }
        }

        // leaf node in the query tree
        class LoadingNode {
            /// <summary>
            /// Loaded is the merged finished result. Loading holds in-flight results, newest first.
            /// </summary>
            public PropertyNode Loaded;
            public readonly LinkedList<PropertyNode> Loading = new LinkedList<PropertyNode>();
            public bool IsEmpty { get { return Loaded == null && Loading.Count == 0; } }

            /// <summary>
            /// Registers an in-flight result at the front of Loading and returns a consumer of it.
            /// The entry is removed when the result finishes or all its consumers cancel. On
            /// success, the result becomes Loaded, or replaces Loaded with a node that unites both
            /// property sets.
            /// </summary>
            internal IClientQueryResult<T> AddResult(MutableQueryResult result) {
                // attach result to query tree (loading node)
                var loadingNode = Loading.AddFirst(new PropertyNode(result.Query.IncludedProperties, result));
                Action free = () => {
                    // After removal the node's List is null, so free can run twice without effect.
                    if (loadingNode.List != null) loadingNode.List.Remove(loadingNode);
                };
                loadingNode.Value.Consumers.Canceled += free;

                result.Finished += delegate {
                    free();
                    if (result.State != QueryResultState.Success) return;
                    var result2 = loadingNode.Value;
                    // The merged node keeps the newest result while claiming the property union
                    // with the previous Loaded node.
                    if (Loaded == null) Loaded = result2;
                    else Loaded = new PropertyNode(Loaded.Properties.Union(result2.Properties), result);
                };
                var consumer = loadingNode.Value.Consumers.CreateConsumer();
                return consumer;
            }

            // invalidate the result to tell the query tree it's invalid
            internal bool Invalidate(HashSet<T> items) {
                // A null set invalidates unconditionally; otherwise only a Loaded result
                // containing one of the items is dropped. Loaded is cleared before the result is
                // notified; in-flight results are not touched.
                if (Loaded == null) return false;
                var result = Loaded.Result;
                if (items != null && !items.Overlaps(result.Items)) return false;
                Loaded = null;
                result.Invalidate();
                return true;
            }
            /// <summary>
            /// Returns true only when Loaded exists and actually contained the item.
            /// </summary>
            internal bool Exclude(T item) {
                return Loaded != null && Loaded.Result.MutableItems.Remove(item);
            }
            internal void Include(T item) {
                if (Loaded != null) Loaded.Result.MutableItems.Add(item);
            }
        }

        /// <summary>
        /// Pairs a cached result with the fan-out of its consumers and the names of the included
        /// properties it was loaded with.
        /// </summary>
        class PropertyNode {
            public MutableQueryResult Result;
            public ClientQueryResult.ManyConsumers<T> Consumers;
            public HashSet<string> Properties;

            public PropertyNode(IEnumerable<string> properties, MutableQueryResult result) {
                this.Result = result;
                this.Consumers = new ClientQueryResult.ManyConsumers<T>(result);
                this.Properties = new HashSet<string>(properties);
            }

            /// <summary>
            /// True when every requested property was loaded; an empty request is always satisfied.
            /// </summary>
            public bool Includes(IEnumerable<string> properties) {
                return Properties.IsSupersetOf(properties);
            }
        }

        /// <summary>
        /// Pages for one page size and sort order. Children stays sorted by PageIndex because
        /// inserts go to the binary-search position.
        /// </summary>
        class PageSizeNode {
            public readonly int PageSize;
            public readonly ReadOnlyCollection<IRemoteQueryOrderKey<T>> Order;
            readonly List<PageIndexNode> Children = new List<PageIndexNode>();
            public bool IsEmpty { get { return Children.Count == 0; } }

            public PageSizeNode(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> order) {
                this.PageSize = pageSize;
                this.Order = order;
            }

            /// <summary>
            /// Finds a page by binary search. A negative result is the complement of the insert
            /// position, which keeps Children ascending; with create false a missing page yields
            /// null.
            /// </summary>
            internal PageIndexNode GetChild(int pageIndex, bool create = true) {
                int pos = Algorithms.BinarySearch(Children, pageIndex, page => page.PageIndex);
                if (pos < 0) {
                    if (!create) return null;
                    pos = ~pos;
                    Children.Insert(pos, new PageIndexNode(pageIndex));
                }
                return Children[pos];
            }
            internal IEnumerable<PageIndexNode> AllChildren() {
                return Children;
            } 

            /// <summary>
            /// Passes no start or excluded index, so every page is considered.
            /// </summary>
            internal void Invalidate(HashSet<T> items = null) {
                Invalidate(items, default, default);
            }
            /// <summary>
            /// Children is sorted, so TakeWhile stops at the first page at or after pageIndex.
            /// Example: pages 0, 1 and 3 with 2, 1 and 4 exclusions give 3 for pageIndex 3.
            /// </summary>
            internal int GetDeletedItemCountBefore(int pageIndex) {
                return Children
                    .TakeWhile(page => page.PageIndex < pageIndex)
                    .Sum(page => page.ExcludedItemCount);
            }

            /// <summary>
            /// Pages from the last page of the shorter count onward are invalidated; earlier pages
            /// cannot have changed. Example: PageSize 10, old count 45 (5 pages), new 52 (6 pages)
            /// invalidates from index 4. An unknown old count invalidates nothing.
            /// </summary>
            internal void OnTotalServerItemCountChanged(int? oldItemCount, int newItemCount) {
                if (!oldItemCount.HasValue) return;
                int oldPageCount = Misc.CalcPageCount(oldItemCount.Value, PageSize);
                int newPageCount = Misc.CalcPageCount(newItemCount, PageSize);
                int unchangedLength = Math.Min(oldPageCount, newPageCount) - 1;
                Invalidate(startPageIndex: unchangedLength);
            }
            internal void OnTotalClientItemCountChanged(int newValue) {
                foreach (var page in Children) {
                    if (page.Loaded != null) page.Loaded.Result.SetTotalItemCount(newValue);
                }
            }

            /// <summary>
            /// Puts an entity back into the loaded page where its sort order places it. A binary
            /// search over the non-empty loaded pages compares the entity with each page's first
            /// and last item. Overflow is pushed into following consecutive loaded pages. Returns
            /// false when no page is found.
            /// </summary>
            internal bool Include(T entity) {
                var comparer = new ComparerExtensions.CompositeComparer<T>(Order.Select(o => o.CreateComparer(CultureInfo.CurrentCulture)).ToArray());
                // Each loaded page keeps its position i in Children, because the chosen pageIndex
                // is later used to index Children.
                var loadedChildren = Children.Select((c, i) => new { c, i }).Where(t => t.c.Loaded != null && t.c.Loaded.Result.Items.Any()).ToArray();
                int pageIndex = -1;
                for (int l = 0, r = loadedChildren.Length - 1; l <= r; ) {
                    int m = (l + r) / 2;
                    var items = loadedChildren[m].c.Loaded.Result.Items;
                    int first = comparer.Compare(entity, items.First());
                    int last = comparer.Compare(entity, items.Last());
                    if (first >= 0) {
                        // The entity belongs here if it sorts at or after the first item and
                        // before the last, or equal to the last while the page still has room.
                        if (last < 0 || last == 0 && items.Count < PageSize) {
                            pageIndex = loadedChildren[m].i;
                            break;
                        }
                    }
                    if (l == r) break;
                    // The entity sorts before page m. When the search window starts at the lowest
                    // loaded page, Children[0] is chosen.
                    if (first < 0) {
                        if (l == 0) {
                            pageIndex = 0;
                            break;
                        }
                        r = m;
                    }
                    else l = m + 1;
                }
                if (pageIndex == -1) return false;

                // An entity that was counted as excluded on this page is back, so that count drops
                // by one.
                Children[pageIndex].ExcludedItemCount--;
                // Inserts the entity at its sorted position. If the page now exceeds PageSize, its
                // last item is carried into the next page, as long as that page is loaded and
                // directly follows.
                do {
                    var items = Children[pageIndex].Loaded.Result.MutableItems;
                    int insertIndex = Algorithms.BinarySearchForInsert(items, comparer, entity);
                    items.Insert(insertIndex, entity);
                    pageIndex++;
                    if (items.Count <= PageSize) break;
                    entity = items[items.Count - 1];
                    items.RemoveAt(items.Count - 1);
                }
                while (pageIndex < Children.Count && Children[pageIndex].Loaded != null && Children[pageIndex].PageIndex == Children[pageIndex - 1].PageIndex + 1);

                Invalidate(startPageIndex: pageIndex);

                return true;
            }
            /// <summary>
            /// Removes the entity from the first page that holds it and counts the exclusion once
            /// on that page. The first item of the next consecutive loaded page moves up to refill
            /// the gap; the loop continues so that moved item is then removed from its old page.
            /// Invalidation starts where the chain stops.
            /// </summary>
            internal bool Exclude(T entity) {
                bool found = false;
                for (int k = 0; k < Children.Count; k++) {
                    var page = Children[k];
                    if (page.Exclude(entity)) {
                        if (!found) {
                            page.ExcludedItemCount++;
                            found = true;
                        }
                        int invalidateFrom = k;
                        if (k + 1 < Children.Count) {
                            var next = Children[k + 1];
                            if (next.PageIndex == page.PageIndex + 1 && next.Loaded != null && next.Loaded.Result.Items.Any()) {
                                entity = next.Loaded.Result.Items.First();
                                page.Loaded.Result.MutableItems.Add(entity);
                                continue;
                            }
                        }
                        else if (page.Loaded.Result.MutableItems.Count < PageSize - 1) {
                            // trigger loading the next page
                            invalidateFrom += 1;
                        }
                        Invalidate(startPageIndex: invalidateFrom);
                        break;
                    }
                }
                return found;
            }

            /// <summary>
            /// Appends new entities only to the page that was last under the old client count, up
            /// to PageSize. Earlier pages are left alone. Example: old count 23 with PageSize 10
            /// makes page 2 the last page, with 3 free slots.
            /// </summary>
            internal void OnNewEntitiesAdded(T[] newItems, int? oldTotalClientItemCount) {
                if (!oldTotalClientItemCount.HasValue) return;
                int lastPageIndex = Misc.CalcPageCount(oldTotalClientItemCount.Value, PageSize) - 1;

                // on older pages, the added items will be loaded when loaded
                // just find the last page to fill it with as many items as possible
                PageIndexNode lastPage = null;
                // Scans from the highest page down; the first page at or below the last index is
                // used only if it is exactly that index.
                for (int i = Children.Count - 1; i >= 0; i--) {
                    var page = Children[i];
                    if (page.PageIndex <= lastPageIndex) {
                        if (page.PageIndex != lastPageIndex) break;
                        lastPage = page;
                        break;
                    }
                }
                if (lastPage == null || lastPage.Loaded == null) return;
                
                var items = lastPage.Loaded.Result.MutableItems;
                for (int i = 0; items.Count < PageSize && i < newItems.Length; i++) {
                    items.Add(newItems[i]);
                }
            }

            /// <summary>
            /// Walks pages from the highest index down. It stops below startPageIndex; a null start
            /// never stops, because comparing with null is false. The page at exceptPageIndex is
            /// skipped, and emptied pages are removed, which reverse order makes safe. Returns
            /// whether any page dropped its result.
            /// </summary>
            internal bool Invalidate(HashSet<T> items = null, int? startPageIndex = default, int? exceptPageIndex = default) {
                bool changed = false;
                for (int i = Children.Count - 1; i >= 0; i--) {
                    var child = Children[i];
                    if (child.PageIndex < startPageIndex) break;
                    if (child.PageIndex != exceptPageIndex) {
                        changed |= child.Invalidate(items);
                        if (child.IsEmpty) Children.RemoveAt(i);
                    }
                }
                return changed;
            }
        }

        /// <summary>
        /// ExcludedItemCount counts server items of this page left out because they were deleted or
        /// failed the filter; later pages shift their server offset by it.
        /// </summary>
        class PageIndexNode : LoadingNode {
            public readonly int PageIndex;
            public int ExcludedItemCount;

            public PageIndexNode(int pageIndex) {
                this.PageIndex = pageIndex;
            }
        }

        /// <summary>
        /// Paging data for one filter node. Besides the page-size nodes, it tracks client-side
        /// changes to the counts. IncludedEntities holds added entities that pass the filter, and
        /// ExcludedEntities holds entities to hide from server pages.
        /// </summary>
        class PagingTree {
            public readonly FilterNode Parent;

            readonly Dictionary<ChildKey, PageSizeNode> Children = new Dictionary<ChildKey, PageSizeNode>();

            /// <summary>
            /// Equality compares the order keys element by element, so equal orders in different
            /// collection instances map to the same page-size node.
            /// </summary>
            struct ChildKey : IEquatable<ChildKey> {
                public int PageSize;
                public ReadOnlyCollection<IRemoteQueryOrderKey<T>> Order;
                public bool Equals(ChildKey other) {
                    return this.PageSize == other.PageSize && this.Order.SequenceEqual(other.Order);
                }
                public override bool Equals(object obj) {
                    return obj is ChildKey && Equals((ChildKey)obj);
                }
                public override int GetHashCode() {
                    return this.PageSize ^ this.Order.GetSequenceHashCode();
                }
            }

            public bool IsEmpty { get { return Children.Count == 0; } }

            public PageSizeNode GetChild(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, bool create = true) {
                PageSizeNode child;
                var key = new ChildKey { PageSize = pageSize, Order = order };
                if (!Children.TryGetValue(key, out child) && create) {
                    Children[key] = child = new PageSizeNode(pageSize, order);
                }
                return child;
            }

            /// <summary>
            /// Iterates over a copy, so emptied nodes can be removed from the dictionary during the
            /// loop.
            /// </summary>
            internal void Invalidate(HashSet<T> items = null, Func<PageSizeNode, bool> predicate = null) {
                foreach (var child in Children.ToList()) {
                    if (predicate == null || predicate(child.Value)) {
                        child.Value.Invalidate(items);
                        if (child.Value.IsEmpty) Children.Remove(child.Key);
                    }
                }
            }

            public readonly ObservableSet<T> ExcludedEntities;
            public readonly ObservableCollection<T> IncludedEntities;

            /// <summary>
            /// Seeds the client sets from the table's current added and deleted entities that pass
            /// the filter, then computes the count change once.
            /// </summary>
            public PagingTree(FilterNode parent) {
                Parent = parent;
                IncludedEntities = new ObservableCollection<T>();
                foreach (var item in Table._addedEntities) {
                    if (PassesFilter(item)) IncludedEntities.Add(item);
                }

                ExcludedEntities = new ObservableSet<T>(false);
                ExcludedEntities.UnionWith(Table._deletedEntities.Where(PassesFilter));

                IncludedEntities.CollectionChanged += (a, b) => UpdateClientItemCountChange();
                ExcludedEntities.Changed += (a, b) => UpdateClientItemCountChange();
                UpdateClientItemCountChange();
            }

            bool PassesFilter(T item) {
                return Parent.PassesFilter(item);
            }

            ClientTable<T> Table { get { return Parent.Parent.Table; } }

            public int? _totalServerItemCount;
            public int? TotalServerItemCount { get { return _totalServerItemCount; } }
            /// <summary>
            /// Every page-size node sees the old and new total; TotalClientItemCount has a value
            /// here because the server total was just set.
            /// </summary>
            public void UpdateTotalServerItemCount(int newValue) {
                var oldValue = _totalServerItemCount;
                if (oldValue == newValue) return;
                _totalServerItemCount = newValue;
                foreach (var child in Children.Values) {
                    child.OnTotalServerItemCountChanged(oldValue, newValue);
                    child.OnTotalClientItemCountChanged(TotalClientItemCount.Value);
                }
            }
            /// <summary>
            /// Net client-side change: included minus excluded entities.
            /// </summary>
            int _clientItemCountChange;
            public int ClientItemCountChange {
                get { return _clientItemCountChange; }
                private set {
                    if (_clientItemCountChange == value) return;
                    _clientItemCountChange = value;
                    if (TotalClientItemCount.HasValue) {
                        foreach (var child in Children.Values) {
                            child.OnTotalClientItemCountChanged(TotalClientItemCount.Value);
                        }
                    }
                }
            }
            /// <summary>
            /// Null while the server total is unknown. Example: server 100, 3 included, 1 excluded
            /// gives 102.
            /// </summary>
            public int? TotalClientItemCount {
                get {
                    int? serverValue = TotalServerItemCount;
                    int clientValue = ClientItemCountChange;
                    return serverValue == null ? null : (int?)serverValue + clientValue;
                }
            }
            void UpdateClientItemCountChange() {
                ClientItemCountChange = IncludedEntities.Count - ExcludedEntities.Count;
            }

            /// <summary>
            /// Searches every loaded page of every page-size node.
            /// </summary>
            bool Contains(T entity) {
                foreach (var pageSize in Children.Values) {
                    foreach (var page in pageSize.AllChildren()) {
                        if (page.Loaded != null && page.Loaded.Result.Items.Contains(entity)) return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// If the entity now passes the filter, a previously excluded entity is restored, or it
            /// is added as new when no loaded page has it. Otherwise it is removed from the
            /// included set, or failing that excluded from the pages.
            /// </summary>
            internal void OnEntityModified(T entity) {
                if (PassesFilter(entity)) {
                    if (!TryIncludeExcluded(entity)) {
                        if (!Contains(entity)) Include(new T[] { entity });
                    }
                }
                else {
                    if (!TryExcludeIncluded(entity)) {
                        Exclude(entity);
                    }
                }
            }
            /// <summary>
            /// Excluded if it is on a loaded page or would pass the filter.
            /// </summary>
            internal void OnEntityDeleted(T entity) {
                if (Contains(entity) || PassesFilter(entity)) {
                    Exclude(entity);
                }
            }
            /// <summary>
            /// Returns true only when the entity was not already in ExcludedEntities.
            /// </summary>
            internal bool Exclude(T entity) {
                foreach (var child in Children.Values) {
                    child.Exclude(entity);
                }
                return ExcludedEntities.Add(entity);
            }
            internal bool TryIncludeExcluded(T entity) {
                if (!ExcludedEntities.Remove(entity)) return false;

                foreach (var child in Children.Values) {
                    child.Include(entity);
                }
                return true;
            }
            /// <summary>
            /// Each page-size node tries to take the entity back; nodes where Include fails are
            /// invalidated. Returns false when no node is left, so the caller drops the whole
            /// paging tree.
            /// </summary>
            internal bool OnDeletedEntityRestored(T entity) {
                Invalidate(predicate: p => !p.Include(entity));
                return !IsEmpty;
            }
            internal void Include(T[] newEntities) {
                // Captured before the additions, so the last page is located under the previous
                // count.
                var oldCount = TotalClientItemCount;
                foreach (var entity in newEntities) {
                    IncludedEntities.Add(entity);
                }
                foreach (var child in Children.Values) {
                    child.OnNewEntitiesAdded(newEntities, oldCount);
                }
            }

            internal bool TryExcludeIncluded(T entity) {
                if (!IncludedEntities.Remove(entity)) return false;

                foreach (var pagingNode in Children.Values) {
                    pagingNode.Exclude(entity);
                }
                return true;
            }
        }

        /// <summary>
        /// One node per filter set. NonFilteringChild caches its unpaged results, and Paging is
        /// created on first paged request.
        /// </summary>
        class FilterNode {
            internal readonly RootNode Parent;
            public readonly ReadOnlyCollection<IItemFilter<T>> Filters;
            public readonly LoadingNode NonFilteringChild = new LoadingNode();
            public FilterNode(RootNode parent, IEnumerable<IItemFilter<T>> filters) {
                this.Parent = parent;
                this.Filters = filters.ToList().AsReadOnly();
            }
            ClientEntityProperty[][] _dependencyProperties;
            HashSet<string> _dependencyTopPropertiesNames;
            List<IDisposable> _dependencies;

            internal PagingTree Paging;

            public bool PassesFilter(T item) {
                foreach (var filter in Filters) {
                    if (!filter.PassesFilter(item)) return false;
                }
                return true;
            }

            /// <summary>
            /// Maps a reflected property path to client metadata. Returns null when any step's
            /// declaring type or property is unknown; such paths are skipped.
            /// </summary>
            ClientEntityProperty[] ConvertPropertyPath(PropertyInfo[] propertyPath) {
                var clientPath = new ClientEntityProperty[propertyPath.Length];
                for (int i = 0; i < propertyPath.Length; i++) {
                    var prop = propertyPath[i];
                    var entityType = Parent.Table.Database.GetEntityType(prop.DeclaringType);
                    if (entityType == null) return null;
                    clientPath[i] = entityType.Properties[prop.Name];
                    if (clientPath[i] == null) return null;
                }
                return clientPath;
            }

            public ClientEntityProperty[][] DependencyProperties {
                get {
                    if (_dependencyProperties == null) {
                        _dependencyProperties = Filters.SelectMany(f => f.Expression.FindPropertyDependencies()
                            .Select(path => new { path, clientPath = ConvertPropertyPath(path) })
                            .Where(a => a.clientPath != null)
                            .Select(a => a.clientPath)
                            ).ToArray();
                    }
                    return _dependencyProperties;
                }
            }
            /// <summary>
            /// Names from single-step paths only; RootNode.OnEntityModified matches them against
            /// changed property names.
            /// </summary>
            public HashSet<string> DependencyTopPropertiesNames {
                get {
                    if (_dependencyTopPropertiesNames == null) {
                        _dependencyTopPropertiesNames = new HashSet<string>(
                            DependencyProperties.Where(ps => ps.Length == 1).Select(ps => ps[0].Name)
                            );
                    }
                    return _dependencyTopPropertiesNames;
                }
            }
            /// <summary>
            /// Paths through related entities are registered with the database, so a change on a
            /// related entity calls OnEntityModified with the dependent entity.
            /// </summary>
            public void RegisterDependencies() {
                _dependencies = _dependencies ?? new List<IDisposable>();
                foreach (var propertyPath in DependencyProperties) {
                    if (propertyPath.Length >= 2) {
                        _dependencies.Add(Parent.Table.Database.RegisterDependent(propertyPath, x => OnEntityModified((T)x), 0));
                    }
                }
            }
            /// <summary>
            /// _dependencies is created only by RegisterDependencies; RootNode never calls this for
            /// its unfiltered node, which is never registered.
            /// </summary>
            public void UnregisterDepenedencies() {
                foreach (var handling in _dependencies) {
                    handling.Dispose();
                }
                _dependencies.Clear();
            }

            /// <summary>
            /// Nothing cached, so RootNode may drop this node.
            /// </summary>
            public bool IsEmpty { get { return NonFilteringChild.IsEmpty && Paging == null; } }

            public PageSizeNode GetPage(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, bool create = true) {
                if (Paging == null) {
                    if (create) Paging = new PagingTree(this);
                    else return null;
                }
                return Paging.GetChild(pageSize, order, create);
            }

            /// <summary>
            /// A paging tree emptied by invalidation is discarded.
            /// </summary>
            internal void Invalidate(HashSet<T> items = null, bool pagingOnly = false) {
                if (!pagingOnly) NonFilteringChild.Invalidate(items);
                if (Paging != null) {
                    Paging.Invalidate(items);
                    if (Paging.IsEmpty) Paging = null;
                }
            }
            internal void InvalidatePaging() {
                Invalidate(pagingOnly: true);
            }

            internal void OnEntityModified(T entity) {
                if (Paging != null) Paging.OnEntityModified(entity);
            }
            internal void OnEntityDeleted(T entity) {
                NonFilteringChild.Exclude(entity);
                if (Paging != null) Paging.Exclude(entity);
            }
            /// <summary>
            /// If the paging tree cannot take the restored entity back, all paging under this
            /// filter is dropped.
            /// </summary>
            internal void OnDeletedEntityRestored(T entity) {
                NonFilteringChild.Include(entity);
                if (Paging != null && !Paging.OnDeletedEntityRestored(entity)) {
                    InvalidatePaging();
                }
            }
            /// <summary>
            /// Only entities passing this node's filters are added; none means no change.
            /// </summary>
            internal void OnNewEntitiesAdded(IEnumerable<T> newEntities) {
                var filteredNewEntities = newEntities.Where(PassesFilter).ToArray();
                if (!filteredNewEntities.Any()) return;
                foreach (var item in filteredNewEntities) {
                    NonFilteringChild.Include(item);
                }
                if (Paging != null) {
                    Paging.Include(filteredNewEntities);
                }
            }
            /// <summary>
            /// Entities removed from the added list while not Unchanged are dropped from the cached
            /// results and from the included set.
            /// </summary>
            internal void OnNewEntitiesCanceled(IEnumerable<T> entities) {
                foreach (var item in entities) {
                    NonFilteringChild.Exclude(item);
                }
                if (Paging != null) {
                    foreach (var item in entities) {
                        Paging.TryExcludeIncluded(item);
                    }
                }
            }
        }
        /// <summary>
        /// Owns the filter nodes and routes table events to them. New filter nodes are added at the
        /// front, so the unfiltered node, added first, stays last.
        /// </summary>
        class RootNode {
            public readonly ClientTable<T> Table;
            public readonly FilterNode NonFilteringChild;

            LinkedList<FilterNode> _filters = new LinkedList<FilterNode>();

            public RootNode(ClientTable<T> table) {
                this.Table = table;
                NonFilteringChild = CreateChild(Enumerable.Empty<IItemFilter<T>>());
                _filters.AddLast(NonFilteringChild);
                Table._addedEntities.CollectionChanged += OnAddedEntitiesChanged;
                Table._deletedEntities.Changed += OnDeletedEntitiesChanged;
            }

            public IClientQueryResult<T> Request(ClientTableRequest<T> request) {
                // A request without a query is treated as the empty query.
                ClientQuery<T> query = request.Query ?? ClientQuery<T>.Empty;
                IClientQueryResult<T> result = null;
                if (!request.IgnoreCache) result = CheckCache(query);
                if (result == null) result = ExecuteQuery(query);
                return result;
            }

            /// <summary>
            /// Looks for a cached result covering the query. An unfiltered unpaged query uses only
            /// the unfiltered node. A paged query needs filter nodes with matching filters; an
            /// unpaged one accepts nodes whose filters include the query's. The existing page node
            /// and the unpaged child of each candidate are checked.
            /// </summary>
            IClientQueryResult<T> CheckCache(ClientQuery<T> query) {
                var page = query.Page;
                var candidates = !query.Filters.Any() && page == null ? new[] { NonFilteringChild } : _filters.Where(f =>
                    page == null ? PredicateAnalysis.Includes(f.Filters, query.Filters) : PredicateAnalysis.Match(f.Filters, query.Filters));
                var loadings = candidates.SelectMany(f =>
                    new LoadingNode[] { 
                        page == null || page.PageSize <= 0 ? null : f.GetPage(page.PageSize, page.Order, false)?.GetChild(page.PageIndex, false),
                        f.NonFilteringChild,
                    }).Where(p => p != null).ToList();

                // Loaded results come before in-flight ones; the first whose loaded properties
                // cover the query's included properties is used.
                var oldResult = loadings.Where(p => p != null).Select(p => p.Loaded).Where(p => p != null).Union(loadings.SelectMany(p => p.Loading))
                    .FirstOrDefault(p => p.Includes(query.IncludedProperties));
                if (oldResult == null) return null;
                return Derive(oldResult, query);
            }
            /// <summary>
            /// Creates the filter node if needed, runs a plain or paged fetcher, and attaches the
            /// new result to the unpaged child or the page node.
            /// </summary>
            IClientQueryResult<T> ExecuteQuery(ClientQuery<T> query) {
                var filtering = GetChild(query.Filters, true);

                LoadingNode node;
                Fetcher f;
                var page = query.Page;
                if (page == null) {
                    f = new Fetcher(query, this, filtering);
                    node = filtering.NonFilteringChild;
                }
                else {
                    PageSizeNode pageSizeNode = filtering.GetPage(page.PageSize, page.Order, true);
                    PageIndexNode pageIndexNode = pageSizeNode.GetChild(page.PageIndex, true);
                    f = new PagedFetcher(query, this, filtering, pageSizeNode, pageIndexNode);
                    node = pageIndexNode;
                }
                f.Fetch();
                var result = node.AddResult(new MutableQueryResult(query, f.Result));
                return result;
            }
            /// <summary>
            /// Same filters and page share the cached result through a new consumer; otherwise a
            /// SubQueryResult filters and pages it locally.
            /// </summary>
            IClientQueryResult<T> Derive(PropertyNode cache, ClientQuery<T> query) {
                var cachedQuery = cache.Result.Query;
                if (cachedQuery.FiltersEqualTo(query.Filters) && Equals(cachedQuery.Page, query.Page)) return cache.Consumers.CreateConsumer();
                else return new SubQueryResult(query, cache.Result, this);
            }

            internal void OnEntityModified(T entity, string[] modifiedProps) {
                foreach (var node in _filters) {
                    // Only filters that depend directly on at least one of the modified
                    // properties are updated; no property name means any may have changed.
                    if (modifiedProps.Length == 0 || node.DependencyTopPropertiesNames.Overlaps(modifiedProps)) {
                        node.OnEntityModified(entity);
                    }
                }
            }
            /// <summary>
            /// An Add means an entity was deleted. A Remove means either the entity is no longer
            /// tracked, which invalidates nodes carrying client changes, or its deletion was
            /// undone.
            /// </summary>
            void OnDeletedEntitiesChanged(object sender, SourceChangeEventArgs<T> e) {
                if (e.ChangeType == SourceChangeType.Add) {
                    foreach (var node in _filters) {
                        node.OnEntityDeleted(e.Item);
                    }
                }
                else if (e.ChangeType == SourceChangeType.Remove) {
                    if (Table.GetEntityState(e.Item) == EntityState.Detached) {
                        InvalidateNodesWithClientChanges();
                    }
                    else {
                        foreach (var node in _filters) {
                            node.OnDeletedEntityRestored(e.Item);
                        }
                    }
                }
            }
            /// <summary>
            /// An Add passes new entities to every filter node. Otherwise the removed items, or the
            /// snapshot taken before a Clear, are examined. If any is now Unchanged, client deltas
            /// are stale and affected nodes are invalidated; otherwise the additions were
            /// cancelled.
            /// </summary>
            void OnAddedEntitiesChanged(object sender, NotifyCollectionChangedEventArgs e) {
                if (e.Action == NotifyCollectionChangedAction.Add) {
                    var newItems = e.NewItems.Cast<T>();
                    foreach (var node in _filters) {
                        node.OnNewEntitiesAdded(newItems);
                    }
                }
                else {
                    var newItems = e.Action == NotifyCollectionChangedAction.Remove ? e.OldItems.Cast<T>() : Table._addedEntities.BeforeClearing;
                    if (newItems.Any(x => Table.GetEntityState(x) == EntityState.Unchanged)) {
                        InvalidateNodesWithClientChanges();
                    }
                    else {
                        foreach (var node in _filters) {
                            node.OnNewEntitiesCanceled(newItems);
                        }
                    }
                }
            }

            /// <summary>
            /// Paging trees holding client-side deltas are dropped; only filter nodes that are then
            /// empty are invalidated and removed.
            /// </summary>
            internal void InvalidateNodesWithClientChanges() {
                Invalidate(predicate: f => {
                    if (f.Paging != null) {
                        if (f.Paging.IncludedEntities.Any() || f.Paging.ExcludedEntities.Any()) {
                            f.Paging = null;
                        }
                    }
                    return f.IsEmpty;
                });
            }

            /// <summary>
            /// The next node is read before removal, so unlinking during the loop is safe. The
            /// unfiltered node is never removed, and removed nodes release their dependency
            /// registrations.
            /// </summary>
            internal void Invalidate(HashSet<T> items = null, Func<FilterNode, bool> predicate = null) {
                LinkedListNode<FilterNode> next;
                for (var n = _filters.First; n != null; n = next) {
                    next = n.Next;
                    if (predicate == null || predicate(n.Value)) {
                        n.Value.Invalidate(items);
                        if (n.Value.IsEmpty && n.Value != NonFilteringChild) {
                            _filters.Remove(n);
                            n.Value.UnregisterDepenedencies();
                        }
                    }
                }
            }
            FilterNode CreateChild(IEnumerable<IItemFilter<T>> filters) {
                return new FilterNode(this, filters);
            }
            /// <summary>
            /// No filters selects the unfiltered node. Otherwise an existing node with matching
            /// filters is reused, or a new one is created and starts tracking its dependencies.
            /// </summary>
            internal FilterNode GetChild(IEnumerable<IItemFilter<T>> filters, bool create = true) {
                if (!filters.Any()) return NonFilteringChild;
                var child = _filters.FirstOrDefault(f => PredicateAnalysis.Match(filters, f.Filters));
                if (child == null & create) {
                    _filters.AddFirst(child = CreateChild(filters));
                    child.RegisterDependencies();
                }
                return child;
            }
        }
        /// <summary>
        /// Live view over a cached result. If the base result is cancelled by something other than
        /// this object's own Cancel, the query is re-requested through the tree.
        /// </summary>
        class SubQueryResult : ClientQueryResult.Proxy<T> {
            ClientTable<T>.RootNode _queryTree;

            public SubQueryResult(ClientQuery<T> query, IClientQueryResult<T> baseResult, ClientTable<T>.RootNode queryTree) : base(new SubQueryBehavior(query, baseResult)) {
                _queryTree = queryTree;
            }

            protected override void OnFinished() {
                // _isCanceling is true only during this object's Cancel, so its own cancellation
                // finishes normally.
                if (Real.State == QueryResultState.Canceled && !_isCanceling) {
                    Real = _queryTree.Request((ClientTableRequest<T>)Query);
                    return;
                }
                base.OnFinished();
            }

            bool _isCanceling;
            public override void Cancel() {
                _isCanceling = true;
                try {
                    base.Cancel();
                }
                finally {
                    _isCanceling = false;
                }
            }

            /// <summary>
            /// Builds a live chain over the base items: a filter when the filters differ, then a
            /// page window when the query is paged.
            /// </summary>
            class SubQueryBehavior : ClientQueryResult.Proxy<T> {
                int _totalItemCount;
                ReadOnlyObservableCollection<T> _items;
                ClientQuery<T> _query;

                public override int TotalItemCount { get { return _totalItemCount; } }
                public override ReadOnlyCollection<T> Items { get { return _items; } }
                public override event NotifyCollectionChangedEventHandler ItemsChanged {
                    add { ((INotifyCollectionChanged)_items).CollectionChanged += value; }
                    remove { ((INotifyCollectionChanged)_items).CollectionChanged -= value; }
                }
                public override ClientQuery<T> Query { get { return _query; } }

                public SubQueryBehavior(ClientQuery<T> query, IClientQueryResult<T> baseResult)
                    : base(baseResult) {
                    _query = query;
                    INotifyCollectionChanged source = ClientQueryResult.AsNotifyCollectionChanged(baseResult);
                    if (!query.FiltersEqualTo(baseResult.Query.Filters))
                        source = CollectionExtensions.LiveWhere<T>(source, query.PassesFilter);
                    if (query.Page != null)
                        source = CollectionExtensions.LivePage<T>(source, query.Page.PageSize, query.Page.PageIndex);
                    _items = (ReadOnlyObservableCollection<T>)source;
                    // When the base result already finished, completion is handled immediately.
                    if (State != QueryResultState.Loading)
                        OnFinished();
                }

                protected override void OnFinished() {
                    // Guards against a call made before the constructor has built _items.
                    if (_items == null) return;
                    if (State == QueryResultState.Success) {
                        // The total is computed locally from the base items instead of being
                        // copied from the base result.
                        _totalItemCount = Query.Apply(Real.Items, false).Count();
                    }
                    base.OnFinished();
                }
                /// <summary>
                /// Only a loading result can be cancelled; it is replaced by a cancelled result for
                /// the same query.
                /// </summary>
                public override void Cancel() {
                    if (State != QueryResultState.Loading) return;
                    Real = ClientQueryResult.CreateCanceled(Query);
                }
            }
        }
    }
}
