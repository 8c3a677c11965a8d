/*
 * Base classes for physical operators that read items through an index. IndexScanOp<T> ties a scan
 * to an index source and a key order. It takes its result order and its items from the query that
 * GetQuery builds, and it finds subindexes of that index for later steps. IndexScanOp<T, TKey>
 * adds typed key comparison and a double-dispatch union. Union calls ApplyUnion, and a subclass
 * answers by calling back the overload for its own type. Any pair of scan kinds without a
 * specialised override falls back to LINQ Union over the items.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{
    internal abstract class IndexScanOp<T> : PhysicalOperator<T>
    {
        public readonly IndexSource<T> IndexSource;
        public readonly Order KeyOrder;
        public abstract Type KeyType { get; }

        /// <summary>
        /// Body of the index key selector, used to build predicates over the key; its parameter is
        /// the one CreateKeyPredicate binds.
        /// </summary>
        public Expression KeyBody
        {
            get { return IndexSource.Definition.KeySelector.Body; }
        }

        public abstract IndexQuery<T> GetQuery();

        public override ResultOrder<T> Order
        {
            get
            {
                // Builds or fetches the query, so reading Order can trigger index work in
                // subclasses.
                return GetQuery().Order;
            }
        }

        public abstract IEnumerator<T> Union(IndexScanOp<T> another);

        protected Order GetCommonOrder(IndexScanOp<T> other)
        {
            return GetCommonOrder(other.KeyOrder);
        }

        protected Order GetCommonOrder(Order order)
        {
            // Two scans keep a key order only when both have the same one; otherwise the merged
            // result is Unordered.
            return order == KeyOrder ? order : C1.LiveLinq.Order.Unordered;
        }

        protected IndexScanOp(IndexSource<T> indexSource, Order order)
        {
            IndexSource = indexSource;
            KeyOrder = order;
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return GetQuery().GetEnumerator();
        }

        protected sealed override IndexSource<T> FindIndexCore(LambdaExpression keySelector, bool shouldBe)
        {
            bool resultShouldBe = shouldBe;
            // Find may change resultShouldBe through ref, and the changed value goes into the
            // returned source.
            var def = IndexSource.Definition.Subindexes.Find(keySelector, ref resultShouldBe);
            // When no subindex matches, the shared empty source is returned instead of null.
            if (def == null)
                return IndexSource<T>.Empty;
            // The subindex is taken from the query only when the source's delegate runs, not here.
            return new IndexSource<T>(() => GetQuery().Subindex(def), def, this, resultShouldBe, IndexSource.Definition.Subindexes);
        }

        public override void FreeCreatedIndexes()
        {
            IndexSource.FreeIfCreated();
        }

        protected Function<T, bool> CreateKeyPredicate(Expression body)
        {
            return new Function<T, bool>(body, IndexSource.Definition.KeySelector.Parameters[0]);
        }
    }

    internal abstract class IndexScanOp<T, TKey> : IndexScanOp<T>
    {
        /// <summary>
        /// Key-level predicate that TryMerge extends with the conjunction of intersected
        /// predicates.
        /// </summary>
        public Function<TKey, bool> _keyPredicate;

        protected IndexScanOp(IndexSource<T> indexSource, Order order)
            : base(indexSource, order)
        { }

        static protected int Compare(TKey x, TKey y)
        {
            return Comparer<TKey>.Default.Compare(x, y);
        }

        static protected bool Equals(TKey x, TKey y)
        {
            return EqualityComparer<TKey>.Default.Equals(x, y);
        }

        private IEnumerator<T> SimpleUnionWith(IEnumerable<T> other)
        {
            // Enumerable.Union removes duplicate items using the default equality of T, so it
            // works for any pair of scans but does no index work.
            return Enumerable.Union(this, other).GetEnumerator();
        }

        public sealed override IEnumerator<T> Union(IndexScanOp<T> another)
        {
            // Recovers the key-typed overload so that the typed double dispatch can run.
            var anotherWithKey = another as IndexScanOp<T, TKey>;
            return Union(anotherWithKey);
        }

        public IEnumerator<T> Union(IndexScanOp<T, TKey> other)
        {
            return ApplyUnion(other);
        }

        public virtual IEnumerator<T> Union(PointIndexScan<T, TKey> other)
        {
            return SimpleUnionWith(other);
        }

        public virtual IEnumerator<T> Union(PointsIndexScan<T, TKey> other)
        {
            return SimpleUnionWith(other);
        }

        public virtual IEnumerator<T> Union(RayIndexScan<T, TKey> other)
        {
            return SimpleUnionWith(other);
        }

        public virtual IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
        {
            return SimpleUnionWith(other);
        }

        public virtual IEnumerator<T> Union(ContainsIndexScan<T, TKey> other)
        {
            return SimpleUnionWith(other);
        }

        protected abstract IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> other);

        protected IIndexScanner<T, TKey> GetScanner()
        {
            // as yields null when the scan source is not a scanner for this key type.
            return IndexSource.ScanSource() as IIndexScanner<T, TKey>;
        }

        public static Constant<TKey> ToConst(Expression expr)
        {
            return expr.ToConst<TKey>();
        }

        public sealed override Type KeyType
        {
            get { return typeof(TKey); }
        }

        public override IndexScanOp<T> TryMerge(PhysicalOperator<T> another, MergeType type)
        {
            // Only intersections are merged here; other merge types get the base answer.
            if (type != MergeType.Intersection)
                return base.TryMerge(another, type);

            // Rewrites the other operator's predicate in terms of this index's key. A null result
            // means it cannot be expressed over the key, so no merge happens here.
            var resultKeySelector = ((LambdaExpression)another.Predicate.Expression).InvertSubstitution(IndexSource.Definition.KeySelector);

            if (resultKeySelector == null)
                return base.TryMerge(another, type);

            // This scan is changed in place and returned as the merged operator.
            _keyPredicate = _keyPredicate.AndAlso(resultKeySelector as Expression<Func<TKey, bool>>);

            return this;
        }
    }
}
