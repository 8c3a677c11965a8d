/*
 * Describes one sort key: a key selector plus a direction. It can sort a sequence through LINQ's
 * OrderBy and ThenBy families, and it can compare two items directly. Compare and the untyped
 * KeyComparer both use one comparer for TKey, built in the constructor with the current culture.
 * Compare flips its sign for descending order. The IKeyComponent members return the segment itself
 * or its selector expression.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Ordering
{
    internal sealed class OrderingKeySegment<T, TKey> : KeySegment<T, TKey>, IOrderingKeySegment<T>
    {
        private readonly IComparer<TKey> _baseComparer;
        private readonly bool _ascending;

        /// <summary>
        /// Built on the first read of KeyComparer and cached after that. It casts each object key
        /// to TKey, so a key of any other type makes the cast fail.
        /// </summary>
        private IComparer<object> _untypedKeyComparer;
        IComparer<object> IOrderingKeySegment<T>.KeyComparer
        {
            get
            {
                if (_untypedKeyComparer == null)
                {
                    _untypedKeyComparer = _baseComparer.Project<object, TKey>(k => (TKey)k);
                }
                return _untypedKeyComparer;
            }
        }

        public bool Ascending
        {
            get
            {
                return _ascending;
            }
        }

        public Order Order
        {
            get
            {
                return Ascending ? Order.Ascending : Order.Descending;
            }
        }

        public OrderingKeySegment(Function<T, TKey> keySelector, bool ascending)
            : base(keySelector)
        {
            _ascending = ascending;
            // The comparer is fixed here with the culture that is current at construction; a later
            // culture change does not affect this segment.
            _baseComparer = ComparerExtensions.GetDefaultComparer<TKey>(true, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Starts a new sort with this key as the primary key. LINQ's default comparer for TKey is
        /// used here, not _baseComparer.
        /// </summary>
        public IOrderedEnumerable<T> OrderBy(IEnumerable<T> source)
        {
            if (Ascending)
            {
                return source.OrderBy(Selector.AsDelegate());
            }
            else
            {
                return source.OrderByDescending(Selector.AsDelegate());
            }
        }

        /// <summary>
        /// Adds this key as a secondary key after the sorts already applied to source.
        /// </summary>
        public IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> source)
        {
            if (Ascending)
            {
                return source.ThenBy(Selector.AsDelegate());
            }
            else
            {
                return source.ThenByDescending(Selector.AsDelegate());
            }
        }

        public int Compare(T x, T y)
        {
            var rslt = _baseComparer.Compare(Selector.Invoke(x), Selector.Invoke(y));
            // Negating the result reverses the order: if the base comparer gives 1 (x after y), a
            // descending segment returns -1, so x comes first.
            if (!Ascending)
            {
                rslt *= -1;
            }
            return rslt;
        }

        IKeyComponent IKeyComponent.Clone(LambdaExpression keySelector, Order order)
        {
            return this;
        }

        LambdaExpression IKeyComponent.KeySelector
        {
            get
            {
                return Selector.Expression;
            }
        }

        /// <summary>
        /// The segment itself serves as the order key.
        /// </summary>
        object IKeyComponent.ToOrderKey()
        {
            return this;
        }
    }
}
