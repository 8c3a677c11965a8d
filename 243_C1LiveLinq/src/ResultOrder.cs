#pragma warning disable 1591
using System;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using C1.LiveLinq.Comparers;
    using C1.LiveLinq.Optimization.LogicalOperators;
    using TypeCoercionMode = Indexing.TypeCoercionMode;
    using System.Globalization;
    using System.Collections;

    /// <summary>
    /// Represents an order between results of a LINQ query. A result order is composed of an
    /// ordered sequence of <see cref="OrderKey{T}"/> objects. Each is requiested in order when
    /// computing if a result is less or greater than another.
    /// </summary>
    internal sealed class ResultOrder<T> : IEquatable<ResultOrder<T>>
    {
        /// <summary>
        /// The keys that compose the result order.
        /// </summary>
        public ReadOnlyCollection<OrderKey<T>> Keys { get; private set; }

        /// <summary>
        /// Safe to cache, because Keys is assigned only while an instance is being constructed.
        /// </summary>
        private string _toString;

        private IList<IKeyComponent> _untypedKeys;

        /// <summary>
        /// An internal flag that the optimizer uses to prevent infinite order reshuffling due to obtuse equality.
        /// </summary>
        internal bool _canBeContinued = true;
        
        /// <summary>
        /// Leaves Keys null until an object initializer sets it, as AddKey does. GetHashCode
        /// returns 0 in that state.
        /// </summary>
        internal ResultOrder() { }

        private void Init(IList<OrderKey<T>> list)
        {
            // The renaming replaces entries of the list in place, so it must run before the list
            // is wrapped.
            MakeSameParamName(list);
            Keys = new ReadOnlyCollection<OrderKey<T>>(list);
        }

        /// <summary>
        /// Rewrites every key selector to use the first key's parameter. For example, x =&gt; x.A,
        /// y =&gt; y.B becomes x =&gt; x.A, x =&gt; x.B. Selectors whose parameter already has the
        /// same name are left as they are. An empty list throws.
        /// </summary>
        private static void MakeSameParamName(IList<OrderKey<T>> keys)
        {
            if (keys.Count == 0)
            {
                throw new ArgumentException(EMCommon.ResultOrder_KeysSeqEmpty);
            }

            var param = keys[0].KeySelector.Parameters[0];

            for (int i = 1; i < keys.Count; i++)
            {
                var keyLambda = keys[i].KeySelector;
                var keyBodyParam = keyLambda.Parameters[0];
                if (param.Name != keyBodyParam.Name)
                {
                    keyLambda = (keyLambda.Replace(keyLambda.Parameters[0], param)) as LambdaExpression;
                    keys[i] = keys[i].Create<T>(keyLambda);
                }
            }
        }


        internal ResultOrder(IEnumerable<IKeyComponent> keyComponents)
            : this(keyComponents.Select(x => x.ToOrderKey() as OrderKey<T>))
        {
        }

        /// <summary>
        /// Creates a result order from the specified sequence of orders.
        /// </summary>
        public ResultOrder(IEnumerable<OrderKey<T>> keys)
        {
            Argument.NotNull(keys, "keys");
            Init(keys.ToList());
        }

        internal ResultOrder(OrderingOperator<T> orderingOperator)
        {
            Argument.NotNull(orderingOperator, "orderingOperator");
            Init(orderingOperator.Keys);
        }

        /// <summary>
        /// Creates a result order from the specified keys.
        /// </summary>
        public ResultOrder(params OrderKey<T>[] keys)
            : this((IEnumerable<OrderKey<T>>)keys)
        {
        }

        /// <summary>
        /// Creates a result order from a single key.
        /// </summary>
        public ResultOrder(OrderKey<T> singleKey)
        {
            // A single key has nothing to align with, so the renaming is skipped.
            Argument.NotNull(singleKey, "singleKey");
            Keys = new ReadOnlyCollection<OrderKey<T>>(new[] { singleKey });
        }

        internal static ResultOrder<T> Create<TKey>(
            Expression<Func<T, TKey>> keySelector,
            bool ascending)
        {
            return new ResultOrder<T>(new OrderKey<T, TKey>(keySelector, ascending));
        }

        internal static ResultOrder<T> Create<TKey>(Function<T, TKey> keySelector, bool ascending)
        {
            return new ResultOrder<T>(new OrderKey<T, TKey>(keySelector, ascending));
        }

        /// <summary>
        /// A null selector gives a null order rather than an exception.
        /// </summary>
        internal ResultOrder<TResult> Project<TResult>(Function<TResult, T> selector)
        {
            if (selector == null)
            {
                return null;
            }
            return new ResultOrder<TResult>(Keys.Select(k => k.Project(selector)));
        }

        internal ResultOrder<TResult> Project<TResult>(Expression<Func<TResult, T>> selector)
        {
            if (selector == null)
            {
                return null;
            }
            return Project<TResult>(selector.ToFunc());
        }

        /// <summary>
        /// Creates an orderer based on this result order, using the current locale.
        /// </summary>
        /// <returns>The orderer instance.</returns>
        public IComparer<T> CreateComparer()
        {
            return CreateComparer(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Creates an orderer based on this result order for the specified locale.
        /// </summary>
        /// <param name="locale">The locale to be used.</param>
        /// <returns>
        /// The orderer instance.
        /// </returns>
        public IComparer<T> CreateComparer(CultureInfo locale)
        {
            // One comparer per key, in key order, which matches the order in which keys are
            // consulted when comparing results.
            IComparer<T>[] keyComparers = new IComparer<T>[Keys.Count];

            for (int i = 0; i < keyComparers.Length; i++)
            {
                keyComparers[i] = Keys[i].CreateComparer(locale);
            }

            return new ComparerExtensions.CompositeComparer<T>(keyComparers);
        }

        internal ResultOrder<T> AddKey<TKey>(Function<T, TKey> selector, bool ascending)
        {
            Argument.NotNull(selector, "selector");
            return AddKey(new OrderKey<T, TKey>(selector, ascending));
        }

        internal ResultOrder<T> AddKey<TKey>(OrderKey<T, TKey> orderKey)
        {
            Argument.NotNull(orderKey, "orderKey");
            // Builds a new order and leaves this one unchanged. Two keys give a three-element
            // array with the new key last.
            var keys = new OrderKey<T>[Keys.Count + 1];
            Keys.CopyTo(keys, 0);
            keys[keys.Length - 1] = orderKey;
            return new ResultOrder<T>
                       {
                           Keys = new ReadOnlyCollection<OrderKey<T>>(keys)
                       };
        }

        /// <summary>
        /// First tries to recover the argument from the result and apply the argument's key
        /// selector to it. If that fails, it tries to invert straight to the key. It returns null
        /// when neither works. For instance, if the inversion for ordinal 0 of (o, i) =&gt; new { O
        /// = o } yields r =&gt; r.O, then o =&gt; o.Id becomes r =&gt; r.O.Id.
        /// </summary>
        internal static Function<TResult, TKey> ComputeResultKeySelector<TSource, TResult, TKey>(Function<TSource, TKey> argKeySelector, LambdaExpression resultSelector, int argOrdinal)
        {
            if (argKeySelector == null)
            {
                return null;
            }

            var resultToArg = Lambda.Invert(resultSelector, argOrdinal);
            if (resultToArg != null)
            {
                return argKeySelector.Substitute<TResult, TSource>(new Function<TResult, TSource>(resultToArg));
            }

            var resultToArgKey = Lambda.Invert(resultSelector, argOrdinal, argKeySelector.Expression);
            if (resultToArgKey != null)
            {
                return new Function<TResult, TKey>(resultToArgKey);
            }
            return null;
        }

        internal static Function<TResult, TKey> ComputeResultKeySelector<TInner, TOuter, TResult, TKey>(
            Function<TOuter, TKey> outerKeySelector,
            Function<TInner, TKey> innerKeySelector,
            Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            // In an equi-join, matched outer and inner keys are equal, so either mapping gives the
            // same order. The outer key is tried first.
            return ComputeResultKeySelector<TOuter, TResult, TKey>(outerKeySelector, resultSelector, 0)
                ?? ComputeResultKeySelector<TInner, TResult, TKey>(innerKeySelector, resultSelector, 1);
        }
        
        internal static ResultOrder<TResult> OfEquiJoin<TInner, TOuter, TResult, TKey>(
            Order keyOrder,
            Function<TOuter, TKey> outerKeySelector,
            Function<TInner, TKey> innerKeySelector,
            Function<TOuter, TInner, TResult> resultSelector)
        {
            // An unordered key, or one that cannot be mapped onto the result, yields no order
            // (null).
            if (keyOrder != Order.Unordered)
            {
                var transformedKeySelector = ComputeResultKeySelector(outerKeySelector, innerKeySelector, resultSelector.Expression);
    
                if (transformedKeySelector != null)
                {
                    return new ResultOrder<TResult>(new OrderKey<TResult, TKey>(transformedKeySelector, keyOrder == Order.Ascending));
                }
            }
            return null;
        }

        /// <summary>
        /// Produces a string representing the order.
        /// </summary>
        /// <returns>The string version of the order.</returns>
        public override string ToString()
        {
            return _toString ?? (_toString = ToString(false));
        }

        /// <summary>
        /// Produces a string representing the order.
        /// </summary>
        public string ToString(bool forXml)
        {
            return LiveLinqExtensions.KeysToString(UntypedKeys, forXml);
        }

        /// <summary>
        /// The list of keys as a weakly typed list of <see cref="IKeyComponent"/>.
        /// </summary>
        public IList<IKeyComponent> UntypedKeys
        {
            get { return _untypedKeys ?? (_untypedKeys = new ListAdapter<IKeyComponent>(Keys)); }
        }

        /// <summary>
        /// Determines if the specified ordering is equal to this one.
        /// </summary>
        /// <param name="other">The other ordering.</param>
        /// <returns>
        /// True if the ordering is equal to this one, false otherwise.
        /// </returns>
        public bool Equals(ResultOrder<T> other)
        {
            // Keys are compared pairwise and in sequence, so the same keys in a different order
            // are not equal.
            return other != null && (ReferenceEquals(this, other) || other.Keys.SequenceEqual(Keys));
        }

        /// <summary>
        /// Determines if the specified object is equal to this result order.
        /// </summary>
        /// <param name="other">The object to check.</param>
        /// <returns>True iff the object is a result order that is equal to this one.</returns>
        public override bool Equals(object other)
        {
            // Requires the exact type, not merely a compatible one.
            return other != null && (ReferenceEquals(this, other) || other.GetType() == typeof(ResultOrder<T>) && Equals((ResultOrder<T>)other));
        }

        /// <summary>
        /// The hash code for this result order.
        /// </summary>
        /// <returns>An integer, consistent with <see cref="Equals(object)"/></returns>
        public override int GetHashCode()
        {
            if (Keys == null)
            {
                return 0;
            }
            // Equal orders always have the same number of keys, so this agrees with Equals. Orders
            // with the same key count share a hash.
            return Keys.Count;
        }

        /// <summary>
        /// Determines if the two specified ordering objects are equal to one another.
        /// </summary>
        public static bool operator ==(ResultOrder<T> left, ResultOrder<T> right)
        {
            // The static object.Equals handles null on either side before calling the override, so
            // this never recurses into the operator.
            return Equals(left, right);
        }

        /// <summary>
        /// Determines if the two specified ordering objects are not equal to one another.
        /// </summary>
        public static bool operator !=(ResultOrder<T> left, ResultOrder<T> right)
        {
            return !Equals(left, right);
        }

        internal ResultOrder<T> Clone(bool canBeContinued)
        {
            // The copy has the same keys and differs only in the flag.
            return new ResultOrder<T>(Keys) { _canBeContinued = canBeContinued };
        }
    }
}

#pragma warning restore 1591
