using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search.Enumerable;
using C1.LiveLinq.Indexing.Search.Partitioning;
using C1.LiveLinq.Mapping;

namespace C1.LiveLinq.Indexing.Search
{
    /// <summary>
    /// ScannerAdapter associates a ListChange{T} stream with a index scanner of type IIndexScanner{T,TKey}
    /// and an index definition of typ IIndexDefinition{T}.
    /// </summary>
    /// <typeparam name="T">The type of items in the result ListChange.</typeparam>
    /// <typeparam name="TKey">The type of keys maintained by the queried index.</typeparam>
    internal abstract class ScannerAdapter<T, TKey> : IInternalIndexScanner<T, TKey>
    {
        private readonly IndexQuery<T> _parentQuery;

        /// <summary>
        /// ScannerAdapter initializes <see cref="ScannerAdapter{T,TKey}.Definition"/> and <see cref="ScannerAdapter{T,TKey}._parentQuery"/>
        /// </summary>
        protected ScannerAdapter(Subindex<T> definition, IndexQuery<T> parentQuery)
        {
            // better throw an exception here than in each query
            _ = definition.Algorithm;
            Definition = definition;
            _parentQuery = parentQuery;
        }

        /// <summary>
        /// The number of keys in the scanned index.
        /// </summary>
        public abstract int KeyCount { get; }

        /// <summary>
        /// The list of keys in the scanned index.
        /// </summary>
        public abstract IEnumerable<TKey> Keys(Order order);

        /// <summary>
        /// Scans the index to ensure whether a specified key is maintained in the index.
        /// </summary>
        public abstract bool ContainsKey(TKey key);

        /// <summary>
        /// Creates a query that applies the specified selector to the scanned index.
        /// </summary>
        protected abstract IndexQuery<T, TKey> Find(Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector, Order order);

        /// <summary>
        /// Creates a join sequence that applies the specified selector to the scanned index.
        /// </summary>
        protected abstract IOrderedSequence<TResult> Join<T2, TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector,
            JoinOptions<T, T2, TResult> options);

        /// <summary>
        /// Creates a group join sequence that applies the specified selector to the scanned index.
        /// </summary>
        protected abstract IOrderedSequence<TResult> GroupJoin<TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector);

        /// <summary>
        /// Definition returns the definition used to construct the index.
        /// </summary>
        public IndexDefinition<T> Definition { get; private set; }

        /// <summary>
        /// Parent query.
        /// </summary>
        IIndexScanner<T> IIndexScanner<T>.ParentScanner
        {
            get { return _parentQuery.ParentScanner; }
        }

        /// <summary>
        /// Returns a query that scans the whole index.
        /// </summary>
        public IndexQuery<T, TKey> All(Order order)
        {
            return Find(idx => idx.All(order), order);
        }

        IndexQuery<T> IIndexScanner<T>.All(Order order)
        {
            return All(order);
        }

        private ResultOrder<T> GetQueryOrder(Order newKeyOrder)
        {
            if (_parentQuery.Order != null)
            {
                // No-op queries don't change the result order,
                // e.g.: this.Find(key).Where(x => true), etc.
                if (!_parentQuery.Order._canBeContinued)
                    return _parentQuery.Order;

                if (newKeyOrder == Order.Unordered)
                    return _parentQuery.Order.Clone(false);

                return _parentQuery.Order.AddKey(
                    Definition.KeySelectorFunc as Function<T, TKey>,
                    newKeyOrder == Order.Ascending);
            }

            return null;
        }

#if !XAMARIN
        // This is currently used only for Inner Join, since key order otherwise doesn't change and thus we
        // don't need to recompute the order in Outer, Left or Right Join.
        private ResultOrder<TResult> GetEquiJoinQueryOrder<T2, TResult>(Order newKeyOrder,
            Function<T, T2, TResult> resultSelector)
        {
            // Try to support simple joins that don't restructure/remove the query results.
            var queryResultSelector = resultSelector.InvertParameter1();
            if (queryResultSelector == null)
                return null;      // JoinResult doesn't depend on query result.

            var order = GetQueryOrder(newKeyOrder);
            if (order == null)
                return null;

            return order.Project(queryResultSelector);
        }
#endif

        public IndexQuery<T, TKey> FindKeys(IEnumerable<TKey> keys, Order order)
        {
            Argument.NotNull(keys, "keys");
            return Find(x => x.FindKeys(keys, order), order);
        }

        public IndexQuery<T, TKey> Find(TKey key)
        {
            return Find(x => x.Find(key), Order.Ascending);
        }

        public IndexQuery<T, TKey> FindGreater(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return Find(x => x.FindGreater(limit, inclusive, keyPredicate, order), order);
        }

        public IndexQuery<T, TKey> FindLess(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return Find(x => x.FindLess(limit, inclusive, keyPredicate, order), order);
        }

        public IndexQuery<T, TKey> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive,
            Func<TKey, bool> keyPredicate, Order order)
        {
            return Find(x => x.FindBetween(min, minInclusive, max, maxInclusive, keyPredicate, order), order);
        }

        public IEnumerable<TResult> Join<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, TKey> keySelector,
            Func<T, T2, TResult> resultSelector,
            JoinOperator op)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            var options = new JoinOptions<T, T2, TResult>(resultSelector, op);

            return Join<T2, TResult>(source, keySelector.ToFunc(), options);
        }

#if !XAMARIN
        public IOrderedSequence<TResult> Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
            JoinOptions<T, T2, TResult> options)
        {
           return Join<T2, TResult>(scan => scan.Join(source, keySelector, options), options);
        }
#endif

        public IEnumerable<TResult> Join<T2, TResult>(
            IIndexScanner<T2, TKey> source,
            Func<T, T2, TResult> resultSelector,
            JoinOperator op)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(resultSelector, "resultSelector");

            var options = new JoinOptions<T, T2, TResult>(resultSelector, op);

            return Join<T2, TResult>(source, options);
        }

#if !XAMARIN
        public IOrderedSequence<TResult> Join<T2, TResult>(IIndexScanner<T2, TKey> source,
            JoinOptions<T, T2, TResult> options)
        {
            if (!Definition.Algorithm.SupportsJoin && options.KeyOrder != Order.Unordered)
                throw new NotSupportedException();

            return Join<T2, TResult>(scan => scan.Join(source, options), options);
        }
#endif

        public IEnumerable<TResult> GroupJoin<T2, TResult>(
            IIndexScanner<T2, TKey> source,
            Func<T, IEnumerable<T2>, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(resultSelector, "resultSelector");

            var options = new JoinOptions<T, IEnumerable<T2>, TResult>(resultSelector);

            return GroupJoin<T2, TResult>(source, options);
        }

        public IOrderedSequence<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source,
            JoinOptions<T, IEnumerable<T2>, TResult> options)
        {
            return GroupJoin<TResult>(s => s.GroupJoin(source, options));
        }

        public IEnumerable<TResult> GroupJoin<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, TKey> keySelector,
            Func<IEnumerable<T>, T2, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            var options = new JoinOptions<IEnumerable<T>, T2, TResult>(resultSelector);

            return GroupJoin<T2, TResult>(source, keySelector.ToFunc(), options);
        }

#if !XAMARIN
        public IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
            JoinOptions<IEnumerable<T>, T2, TResult> options)
        {
            return GroupJoin<TResult>(s => s.GroupJoin(source, keySelector, options));
        }
#endif

        public IEnumerable<TResult> GroupJoin<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, TKey> keySelector,
            Func<T, IEnumerable<T2>, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            var options = new JoinOptions<T, IEnumerable<T2>, TResult>(resultSelector);

            return GroupJoin<T2, TResult>(source, keySelector.ToFunc(), options);
        }

#if !XAMARIN
        public IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
            JoinOptions<T, IEnumerable<T2>, TResult> options)
        {
            return GroupJoin<TResult>(s => s.GroupJoin(source, keySelector, options));
        }
#endif

        public IndexQuery<T, string> FindStartingWith(string value, Func<string, bool> keyPredicate, Order order)
        {
            Argument.NotNull(value, "value");

            if (!Definition.Algorithm.SupportsStartsWith)
                throw new NotSupportedException();

            if (typeof(TKey) != typeof(string))
                throw new InvalidOperationException(EMIndexing.RBIndex_KeyIsNotString);

            return Find(scanner => scanner.FindStartingWith(value, keyPredicate, order) as IndexQuery<T, TKey>, order) as IndexQuery<T, string>;
        }

        #region IIndexScanner implementations

        IndexQuery<T> IIndexScanner<T>.Find(object key)
        {
            return Find(key.CastKey<TKey>());
        }

        IndexQuery<T> IIndexScanner<T>.FindKeys(IEnumerable keys, Order order)
        {
            Argument.NotNull(keys, "keys");
            return FindKeys(keys.CastKeys<TKey>(), order);
        }

        IndexQuery<T> IIndexScanner<T>.FindGreater(object limit, bool inclusive, Order order)
        {
            return FindGreater(limit.CastKey<TKey>(), inclusive, null, order);
        }

        IndexQuery<T> IIndexScanner<T>.FindLess(object limit, bool inclusive, Order order)
        {
            return FindLess(limit.CastKey<TKey>(), inclusive, null, order);
        }

        IndexQuery<T> IIndexScanner<T>.FindBetween(object min, bool minInclusive, object max, bool maxInclusive,
            Order order)
        {
            return FindBetween(min.CastKey<TKey>(), minInclusive, max.CastKey<TKey>(), maxInclusive, null, order);
        }

        IEnumerable<TResult> IIndexScanner<T>.Join<T2, TResult>(
            IIndexScanner<T2> source,
            Func<T, T2, TResult> resultSelector,
            JoinOperator op)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(resultSelector, "resultSelector");

            var castedSource = (IIndexScanner<T2, TKey>)source;
            return Join<T2, TResult>(castedSource, resultSelector, op);
        }

        private static Func<T2, TKey> CastKeySelector<T2>(Func<T2, object> keySelector)
        {
            return x => (TKey)keySelector(x);
        }

        IEnumerable<TResult> IIndexScanner<T>.Join<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, object> keySelector,
            Func<T, T2, TResult> resultSelector,
            JoinOperator op)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            return Join(source, CastKeySelector(keySelector), resultSelector, op);
           
        }

        IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(
            IIndexScanner<T2> source,
            Func<T, IEnumerable<T2>, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(resultSelector, "resultSelector");

            var castedSource = (IIndexScanner<T2, TKey>)source;
            return GroupJoin(castedSource, resultSelector);
        }

        IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, object> keySelector,
            Func<IEnumerable<T>, T2, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            return GroupJoin(source, CastKeySelector(keySelector), resultSelector);
        }

        IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(
            IEnumerable<T2> source,
            Func<T2, object> keySelector,
            Func<T, IEnumerable<T2>, TResult> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            return GroupJoin(source, CastKeySelector(keySelector), resultSelector);
        }

        bool IIndexScanner<T>.ContainsKey(object key)
        {
            return ContainsKey(key.CastKey<TKey>());
        }

        #endregion

        #region IndexSearchResult types

        /// <summary>
        /// SearchResult is the base class for the result of a query against a RBIndexScanner
        /// </summary>
        protected abstract class SearchQueryAdapter : IndexQuery<T, TKey>
        {
            protected readonly ScannerAdapter<T, TKey> _owner;
            protected Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> _querySelector;

            private readonly Order _keyOrder;
            private ResultOrder<T> _resultOrder;
            private bool _resultOrderComputed;
   
            public abstract override GroupingQuery<TKey, T> GroupByKey();

            #region Overrides

            /// <summary>
            /// The parent index.
            /// </summary>
            internal override IIndexScanner<T, TKey> ParentScanner
            {
                get { return _owner; }
            }

            internal override ResultOrder<T> Order
            {
                get
                {
                    if (!_resultOrderComputed)
                    {
                        _resultOrder = _owner.GetQueryOrder(_keyOrder);
                        _resultOrderComputed = true;
                    }

                    return _resultOrder;
                }
            }

            internal override IndexQuery<T> GetParentQuery()
            {
                return _owner._parentQuery;
            }

            internal override bool CanClone
            {
                get { return true; }
            }

            internal override IndexQuery<T> Clone(IIndexScanner<T> newSource)
            {
                var source = newSource as IIndexScanner<T, TKey>;
                return _querySelector(source);
            }

            #endregion

            #region Constructor

            /// <summary>
            /// SearchResult initializes the query associated by the parent index (parentIndex)
            /// and the parent query (parentQuery).
            /// </summary>
            /// <param name="owner">The parent index.</param>
            /// <param name="querySelector">The parent query.</param>
            /// <param name="keyOrder">The ordering on keys.</param>
            protected SearchQueryAdapter(
                ScannerAdapter<T, TKey> owner,
                Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector,
                Order keyOrder)
            {
                _owner = owner;
                _keyOrder = keyOrder;
                _querySelector = querySelector;
            }

            #endregion

            protected abstract class GroupingQueryAdapter :
                GroupingQuery<TKey, T>,
                IEnumerable
            {
                private ResultOrder<IndexedGroup<TKey, T>> _order;

                internal override ResultOrder<IndexedGroup<TKey, T>> Order
                {
                    get
                    {
                        if (_order == null && _owner._keyOrder != C1.LiveLinq.Order.Unordered)
                            _order = ResultOrder<IndexedGroup<TKey, T>>.Create(x => x.Key, _owner._keyOrder == C1.LiveLinq.Order.Ascending);
                        return _order;
                    }
                }

                protected readonly SearchQueryAdapter _owner;

                protected GroupingQueryAdapter(SearchQueryAdapter owner)
                {
                    _owner = owner;
                }

                #region Overriden members

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return GetEnumerator();
                }

                internal override IndexQuery<T, TKey> ParentQuery
                {
                    get { return _owner; }
                }
                #endregion
            }
        }
        #endregion

        #region JoinOperator types
        protected abstract class GroupJoinQueryAdapter<TResult>
            : JoinQueryAdapterBase<TResult>
        {
            protected readonly Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> _querySelector;

            protected GroupJoinQueryAdapter(ScannerAdapter<T, TKey> owner,
                Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector)
                : base(owner)
            {
                _querySelector = querySelector;
            }

            public override ResultOrder<TResult> Order
            {
                get { return null; }
            }
        }

        protected abstract class JoinQueryAdapter<T2, TResult>
            : JoinQueryAdapterBase<TResult>
        {
            protected readonly Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> _querySelector;

            readonly JoinOptions<T, T2, TResult> _options;

            protected JoinQueryAdapter(ScannerAdapter<T, TKey> owner,
                Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector,
                JoinOptions<T, T2, TResult> options)
                : base(owner)
            {
                _options = options;
                _querySelector = querySelector;
            }

            private bool _resultOrderComputed;
            ResultOrder<TResult> _resultOrder;

            public override ResultOrder<TResult> Order
            {
                get
                {
#if !XAMARIN
                    if (!_resultOrderComputed)
                    {
                        // Result order is only maintained for inner joins (for other joins, it's not
                        // the result sequences would not be a superset of the source).
                        if (_options.Operator == JoinOperator.Equal)
                            _resultOrder = _owner.GetEquiJoinQueryOrder(_options.KeyOrder, _options.ResultSelectorFunc);

                        _resultOrderComputed = true;
                    }
#endif
                    return _resultOrder;
                }
            }
        }

        public abstract class JoinQueryAdapterBase<TResult> : 
               IOrderedSequence<TResult>
        {
            protected readonly ScannerAdapter<T, TKey> _owner;
            public abstract ResultOrder<TResult> Order { get; }
            public abstract System.Collections.Generic.IEnumerator<TResult> GetEnumerator();

            protected JoinQueryAdapterBase(ScannerAdapter<T, TKey> owner)
            {
                _owner = owner;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        #endregion
    }
}
