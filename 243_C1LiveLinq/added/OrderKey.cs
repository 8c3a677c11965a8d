// Written for the build: one key of a result order (ResultOrder<T>.Keys, the ordering operator's keys;
// no part holds it): a key selector and a direction; only the members the files call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq
{
    /// <summary>
    /// A key of an order over elements of type T.
    /// </summary>
    public abstract class OrderKey<T> : IKeyComponent<T>, IEquatable<OrderKey<T>>
    {
        internal OrderKey(bool ascending)
        {
            Ascending = ascending;
        }

        /// <summary>The key selector.</summary>
        public abstract LambdaExpression KeySelector { get; }

        /// <summary>True for an ascending key.</summary>
        public bool Ascending { get; private set; }

        public Order Order
        {
            get { return Ascending ? Order.Ascending : Order.Descending; }
        }

        internal abstract IComparer<T> CreateComparer(CultureInfo locale);

        internal abstract IOrderedEnumerable<T> OrderBy(IEnumerable<T> source);

        internal abstract IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> source);

        /// <summary>The same key over TResult, reached from a TResult through selector.</summary>
        internal abstract OrderKey<TResult> Project<TResult>(Function<TResult, T> selector);

        /// <summary>A key of the same key type and direction with another selector over T2.</summary>
        internal abstract OrderKey<T2> Create<T2>(LambdaExpression keySelector);

        /// <summary>The index of source that is keyed by this key's selector, or null.</summary>
        internal IIndexScanner<T> FindIndex(IIndexedSource<T> source)
        {
            return source == null ? null : source.Indexes.Find(KeySelector);
        }

        IOrderedEnumerable<T> IKeyComponent<T>.OrderBy(IEnumerable<T> source) { return OrderBy(source); }

        IOrderedEnumerable<T> IKeyComponent<T>.ThenBy(IOrderedEnumerable<T> source) { return ThenBy(source); }

        internal IKeyComponent Clone(LambdaExpression keySelector, Order order)
        {
            Argument.NotNull(keySelector, "keySelector");
            Type keyType = typeof(OrderKey<,>).MakeGenericType(typeof(T), keySelector.Body.Type);
            return (IKeyComponent)Activator.CreateInstance(keyType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { keySelector, order == Order.Ascending }, null);
        }

        IKeyComponent IKeyComponent.Clone(LambdaExpression keySelector, Order order) { return Clone(keySelector, order); }

        object IKeyComponent.ToOrderKey() { return this; }

        public bool Equals(OrderKey<T> other)
        {
            return other != null && other.Ascending == Ascending &&
                new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex).Equals(KeySelector, other.KeySelector);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OrderKey<T>);
        }

        public override int GetHashCode()
        {
            return KeySelector.Body.Type.GetHashCode() ^ (Ascending ? 1 : 0);
        }

        public override string ToString()
        {
            return KeySelector + (Ascending ? "" : " descending");
        }
    }

    /// <summary>
    /// A key of type TKey of an order over elements of type T.
    /// </summary>
    public class OrderKey<T, TKey> : OrderKey<T>
    {
        private readonly Function<T, TKey> _keySelector;

        internal OrderKey(Function<T, TKey> keySelector, bool ascending) : base(ascending)
        {
            Argument.NotNull(keySelector, "keySelector");
            _keySelector = keySelector;
        }

        public OrderKey(Expression<Func<T, TKey>> keySelector, bool ascending)
            : this(new Function<T, TKey>(keySelector), ascending)
        {
        }

        public override LambdaExpression KeySelector
        {
            get { return _keySelector.Expression; }
        }

        internal Function<T, TKey> KeySelectorFunc
        {
            get { return _keySelector; }
        }

        internal override IComparer<T> CreateComparer(CultureInfo locale)
        {
            IComparer<TKey> keyComparer = ComparerExtensions.GetDefaultComparer<TKey>(true, locale);
            IComparer<T> comparer = keyComparer.Project<T, TKey>(_keySelector.AsDelegate());
            return Ascending ? comparer : new ComparerExtensions.ReverseComparer<T>(comparer);
        }

        internal override IOrderedEnumerable<T> OrderBy(IEnumerable<T> source)
        {
            return Ascending ? source.OrderBy(_keySelector.AsDelegate()) : source.OrderByDescending(_keySelector.AsDelegate());
        }

        internal override IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> source)
        {
            return Ascending ? source.ThenBy(_keySelector.AsDelegate()) : source.ThenByDescending(_keySelector.AsDelegate());
        }

        internal override OrderKey<TResult> Project<TResult>(Function<TResult, T> selector)
        {
            return new OrderKey<TResult, TKey>(_keySelector.Substitute<TResult, T>(selector), Ascending);
        }

        internal override OrderKey<T2> Create<T2>(LambdaExpression keySelector)
        {
            return new OrderKey<T2, TKey>((Expression<Func<T2, TKey>>)keySelector, Ascending);
        }
    }
}
