/*
 * Physical index scan that returns the items whose index key is in a list of values, with a lazily
 * built predicate of the form values.Contains(key). GetQuery evaluates the list and asks the index
 * scanner for those keys, reusing the last query while the same list object comes back. The Union
 * overloads take part in the double dispatch of IndexScanOp. Against another list scan they merge
 * the two value sets. Against a ray or segment scan they look up only the values outside the range
 * and concatenate those items with the range scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{
    internal sealed class ContainsIndexScan<T, TKey> : IndexScanOp<T, TKey>
    {
        public readonly MethodInfo Method;
        public readonly Constant<IEnumerable<TKey>> Values;
        /// <summary>
        /// Built once, on the first read of Predicate, and reused afterwards.
        /// </summary>
        Function<T, bool> _predicate;

        public ContainsIndexScan(IndexSource<T> indexSource, Constant<IEnumerable<TKey>> listSource, MethodInfo method, Order order)
            : base(indexSource, order)
        {
            Values = listSource;
            Method = method;
        }

        public ContainsIndexScan(IndexSource<T> indexSource, Expression values, MethodInfo method, Order order)
            : this(indexSource, new Constant<IEnumerable<TKey>>(values), method, order)
        { }

        public override Function<T, bool> Predicate
        {
            get
            {
                if (_predicate == null)
                    _predicate = CreateKeyPredicate(Expression.Call(Values.Expression, Method, KeyBody));
                return _predicate;
            }
        }

        #region Get

        /// <summary>
        /// Cache for GetQuery, valid only for the list object held in _lastValues.
        /// </summary>
        private IndexQuery<T> _lastQuery;
        private IEnumerable<TKey> _lastValues;

        public override IndexQuery<T> GetQuery()
        {
            var values = Values.Eval();
            // Reuse is keyed on reference identity: a different list object, even one with equal
            // contents, builds a new query.
            if (_lastQuery == null || !ReferenceEquals(values, _lastValues))
            {
                _lastQuery = GetScanner().FindKeys(values, KeyOrder);
                _lastValues = values;
            }

            return _lastQuery;
        }

        #endregion

        #region Merge

        protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> other)
        {
            // Double dispatch: other picks its Union overload for a ContainsIndexScan and handles
            // the pair.
            return other.Union(this);
        }

        public override IEnumerator<T> Union(ContainsIndexScan<T, TKey> other)
        {
            // Distinct values of this scan. After the next loop it also holds those of other, and
            // it is the set searched when neither scan alone covers the union.
            var copy = new HashSet<TKey>();
            foreach (var value in Values.Eval())
                copy.Add(value);

            int count = copy.Count;
            int addedCount = 0;
            int otherCount = 0;
            var seen = new HashSet<TKey>();
            foreach (var value in other.Values.Eval())
            {
                // seen skips duplicates within other, so otherCount counts its distinct values and
                // addedCount counts the distinct values it shares with this scan.
                if (!seen.Add(value)) continue;
                otherCount++;
                if (!copy.Add(value)) addedCount++;
            }

            // With no shared value the two scans return disjoint items, so plain concatenation is
            // the union.
            if (addedCount == 0) return ConcatWith(other);
            if (count < addedCount)
            {
                if (otherCount >= addedCount) return other.GetEnumerator();
            }
            else if (otherCount <= addedCount) return GetEnumerator();

            // Example: this scan {1, 2} and other {2, 3} give count 2, otherCount 2 and addedCount
            // 1, so keys {1, 2, 3} are searched. The result keeps a key order only if both scans
            // share one.
            var newOrder = GetCommonOrder(other);
            return GetScanner().FindKeys(copy, newOrder).GetEnumerator();
        }

        public override IEnumerator<T> Union(PointIndexScan<T, TKey> other)
        {
            return other.Union(this);
        }

        public override IEnumerator<T> Union(PointsIndexScan<T, TKey> other)
        {
            return other.Union(this);
        }

        public override IEnumerator<T> Union(RayIndexScan<T, TKey> other)
        {
            var bound = other._limit.Eval();

            var check = new List<TKey>();
            foreach (var value in Values.Eval())
            {
                int comparison = Compare(value, bound);
                // unite is true when the ray already covers the value. Direction true means keys
                // above the bound and false means keys below, with the bound itself included only
                // when _limitIncluding is set.
                bool unite = other._direction
                                 ? other._limitIncluding
                                       ? comparison >= 0
                                       : comparison > 0
                                 : other._limitIncluding
                                       ? comparison <= 0
                                       : comparison < 0;

                // Only values outside the ray need a separate lookup. Example: a ray of keys >= 5
                // and values {3, 7} leaves check as {3}.
                if (!unite) check.Add(value);
            }

            // Every value lies inside the ray, so the ray scan alone is the union.
            if (check.Count == 0) return other.GetEnumerator();

            var newOrder = GetCommonOrder(other);
            return Sequence.Concat<T>(GetScanner().FindKeys(check, newOrder), other.GetEnumerator());
        }

        public override IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
        {
            var min = other._min.Eval();
            var max = other._max.Eval();

            var check = new List<TKey>();
            // Comparer results are integers, so requiring >= 1 for an exclusive minimum means
            // strictly greater, and <= -1 for an exclusive maximum means strictly less.
            int minOffset = other._minIncluding ? 0 : 1;
            int maxOffset = other._maxIncluding ? 0 : -1;
            foreach (var value in Values.Eval())
            {
                bool unite = Compare(value, min) >= minOffset && Compare(value, max) <= maxOffset;
                if (!unite) check.Add(value);
            }

            // Every value lies inside the segment, so the segment scan alone is the union.
            if (check.Count == 0) return other.GetEnumerator();

            var newOrder = GetCommonOrder(other);
            return Sequence.Concat<T>(GetScanner().FindKeys(check, newOrder), other.GetEnumerator());
        }

        #endregion
    }
}
