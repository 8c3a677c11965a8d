using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Concurrent;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Properties;

namespace C1.LiveLinq
{
    /// <summary>
    /// List of standard query operations available on an indexed source.
    /// </summary>
    /// <remarks>
    /// The operations are the same as in LINQ; however, instead of <see cref="IEnumerable{T}"/>
    /// they work on <see cref="IIndexedSource{T}"/>. This means that only explicitly indexed source
    /// can be queried.
    /// </remarks>
    public static class IndexedQueryExtensions
    {
        /// <summary>
        /// Casts the sequence as an indexed source.
        /// </summary>
        /// <typeparam name="T">Type of data.</typeparam>
        /// <param name="source">Source sequence.</param>
        public static IIndexedSource<T> AsIndexed<T>(this IIndexedSource<T> source)
        {
            // Rejects null here so callers fail at the conversion point rather than later in query
            // building; otherwise this returns the same instance unchanged.
            Argument.NotNull(source, "source");

            return source;
        }

        /// <summary>
        /// Converts an <see cref="IObservableSource{T}"/> to an <see cref="IIndexedSource{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of data.</typeparam>
        /// <param name="source">Observable source to convert.</param>
        public static IIndexedSource<T> ToIndexed<T>(this IObservableSource<T> source)
        {
            Argument.NotNull(source, "source");
            // The wrapper is built over the observable source itself, so the indexed view follows
            // that source rather than a snapshot of it.
            return new IndexedWrapper<T>(source);
        }

        /// <summary>
        /// Converts <see cref="IBindingList"/> to an <see cref="IndexedCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of items in the <see cref="IBindingList"/>.</typeparam>
        /// <param name="source">The source <see cref="IBindingList"/>.</param>
        /// <returns>Created <see cref="IndexedBindingList{T}"/> instance.</returns>
        public static IndexedCollection<T> ToIndexed<T>(this IBindingList source)
        {
            return new IndexedBindingList<T>(source);
        }

        /// <summary>
        /// Converts <see cref="IBindingList"/> to an <see cref="IndexedCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of items in the <see cref="BindingList{T}"/>.</typeparam>
        /// <param name="source">The source <see cref="BindingList{T}"/>.</param>
        /// <returns>Created <see cref="IndexedBindingList{T}"/> instance.</returns>
        public static IndexedCollection<T> ToIndexed<T>(this BindingList<T> source)
        {
            // Casting to the non-generic interface routes a typed BindingList through the same
            // IBindingList path, so both overloads produce the same kind of collection.
            return ((IBindingList)source).ToIndexed<T>();
        }


        /// <summary>
        /// Chooses the indexing structure for a key.
        /// </summary>
        /// <param name="keySelector">Lambda expression of the key</param>
        /// <returns>Selected indexing algorithm</returns>
        internal static IndexingAlgorithm SelectIndexingAlgorithm(this LambdaExpression keySelector, bool keyIsUnique)
        {
            // Every key currently gets a red-black tree; neither the key expression nor uniqueness
            // affects the choice, so callers must not rely on a hash structure.
            return IndexingAlgorithm.RedBlackTree;
        }


        /// <summary>
        /// Converts a boxed key to TKey through Convert.ChangeType, so the source value must be
        /// convertible by that call (an IConvertible value or one already of type TKey).
        /// </summary>
        internal static TKey CastKey<TKey>(this object key)
        {
            try
            {
                return (TKey) Convert.ChangeType(key, typeof (TKey));
            }
            catch (Exception e)
            {
                // Only cast and format failures between two anonymous types get the clearer
                // message; every other failure, and these failures for non-anonymous types, is
                // rethrown as is.
                if (e is InvalidCastException || e is FormatException)
                {
                    if (typeof(TKey).IsAnonymous() && key.GetType().IsAnonymous())
                        throw new InvalidOperationException(EMCommon.Cast_InvalidAnonumousType.InvariantFormat(key));
                }

                // A bare throw keeps the original stack trace of the conversion failure.
                throw;
            }
        }

        /// <summary>
        /// Null is rejected eagerly here, because the iterator below would only fail on first
        /// enumeration.
        /// </summary>
        internal static IEnumerable<TKey> CastKeys<TKey>(this IEnumerable keys)
        {
            Argument.NotNull(keys, "keys");

            // An already typed sequence is returned as the same instance, so no per-item
            // conversion happens.
            var typedKeys = keys as IEnumerable<TKey>;
            if (typedKeys != null)
                return typedKeys;

            // Conversion is deferred: each key is cast when the result is enumerated, so a bad key
            // only throws at that point.
            return CastKeysIterator<TKey>(keys);
        }

        /// <summary>
        /// Kept separate from CastKeys so that the argument check runs at call time and not lazily
        /// inside the iterator.
        /// </summary>
        internal static IEnumerable<TKey> CastKeysIterator<TKey>(IEnumerable keys)
        {
            foreach (var key in keys)
            {
                yield return key.CastKey<TKey>();
            }
        }

        internal static IOperator Optimize(this IOperator op)
        {
            // The default keeps any ordering the operator carries.
            return op.Optimize(removeOrder: false);
        }

        internal static IOperator Optimize(this IOperator op, bool removeOrder)
        {
            return OperatorOptimizer.Instance.Optimize(op, removeOrder);
        }

        internal static LogicalOperator<T> AsLogicalOperator<T>(this IEnumerable<T> sequence)
        {
            Argument.NotNull(sequence, "sequence");

            // Order of checks matters: an existing logical operator is reused first, then an
            // ordering contributes its optimized form, and any other sequence is wrapped as a
            // plain relation.
            var op = sequence as LogicalOperator<T>;
            if (op != null)
                return op;

            var ordering = sequence as Ordering<T>;
            if (ordering != null)
                return ordering.Optimized;

            return new Relation<T>(sequence);
        }

        /// <summary>
        /// Filters an <see cref="IIndexedSource{T}"/> based on a predicate.
        /// </summary>
        /// <typeparam name="T">Type of elements in <paramref name="source"/> collection.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/>.</param>
        /// <param name="predicate">An Expression based on a <typeparamref name="T"/> condition.</param>
        /// <returns>A collection that contains elements from the input collection that satisfy the condition.</returns>
        public static IIndexedSource<T> Where<T>(this IIndexedSource<T> source, Expression<Func<T, bool>> predicate)
        {
            // Without the flag, result order may follow whatever index the optimizer picks rather
            // than the source order.
            return Where(source, predicate, false);
        }

        /// <summary>
        /// Filters an <see cref="IIndexedSource{T}"/> based on a predicate.
        /// </summary>
        /// <typeparam name="T">Type of elements in <paramref name="source"/> collection.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/>.</param>
        /// <param name="predicate">An Expression based on a <typeparamref name="T"/> condition.</param>
        /// <param name="preserveOriginalOrder"><c>true</c> to preserve the original order of source collection
        /// items in the result; <c>false</c> - otherwise.</param>
        /// <returns>A collection that contains elements from the input collection that satisfy the condition.</returns>
        public static IIndexedSource<T> Where<T>(this IIndexedSource<T> source, Expression<Func<T, bool>> predicate, bool preserveOriginalOrder)
        {
            // The operator tree is optimized at construction, so the returned source is the
            // optimized plan, not the raw selection.
            return new Selection<T>(source.AsLogicalOperator(), predicate, preserveOriginalOrder, null).Optimize();
        }

        /// <summary>
        /// Maps an <see cref="IIndexedSource{T}"/> using a projection function.
        /// </summary>
        /// <typeparam name="TSource">Type of elements in <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TResult">Type of elements in <paramref name="source"/> collection after applying
        /// the projection function.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{Tsource}"/>.</param>
        /// <param name="selector">Projection function to be applied to each element of <paramref name="source"/>.</param>
        /// <returns>The mapped <see cref="IIndexedSource{T}"/> collection.</returns>
        public static IIndexedSource<TResult> Select<TSource, TResult>(this IIndexedSource<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            return new Projection<TSource, TResult>(source, selector).Optimize();
        }

        /// <summary>
        /// Expands each element of <paramref name="source"/> collection into a collection.
        /// </summary>
        /// <typeparam name="TSource">Type of elements in <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TCollection">Type of intermediate elements.</typeparam>
        /// <typeparam name="TResult">Type of result elements.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/> collection.</param>
        /// <param name="collectionSelector">Projection function mapping each element of <typeparamref name="TSource"/>
        /// into <see cref="IEnumerable{T}"/> collection.</param>
        /// <param name="resultSelector">Projection function mapping combined elements of  <typeparamref name="TSource"/>
        /// and the intermediate element to the result element.</param>
        /// <returns>A collection where each element equals to the result of the <paramref name="resultSelector"/>
        /// applied to the each source element and result of <paramref name="collectionSelector"/> applied to it;
        /// combined together.</returns>
        /// <exception cref="InvalidOperationException">The expression passed to the <paramref name="collectionSelector"/>
        /// evaluates to <c>null</c>.</exception>
        public static IIndexedSource<TResult> SelectMany<TSource, TCollection, TResult>(this IIndexedSource<TSource> source,
                                                                                        Expression<Func<TSource, IEnumerable<TCollection>>> collectionSelector,
                                                                                        Expression<Func<TSource, TCollection, TResult>> resultSelector)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(collectionSelector, "collectionSelector");
            Argument.NotNull(resultSelector, "resultSelector");

            // A collection selector that reads its parameter must be expanded per element; one
            // that does not is evaluated once and treated as a fixed second source for a cartesian
            // product.
            if (collectionSelector.IsDependentOnParameters())
                return new Expansion<TSource, TCollection, TResult>(source, collectionSelector, resultSelector).Optimize();

            // The constant inner collection is evaluated immediately, so it is captured when the
            // query is built, not when it is enumerated.
            var inner = collectionSelector.Body.Eval<IEnumerable<TCollection>>();
            // A null constant collection cannot be turned into a relation, so it fails at build
            // time.
            if (inner == null)
                throw new InvalidOperationException(EMOptimization.Linq_InnerIsNull);

            Relation<TCollection> secondSource = new Relation<TCollection>(inner);

            return new CartesianProduct<TSource, TCollection, TResult>(source, secondSource, resultSelector).Optimize();
        }

        /// <summary>
        /// Expands each element of <paramref name="source"/> collection into a collection.
        /// </summary>
        /// <remarks>
        /// Basically, this method is like the other overload of <see cref="SelectMany{TSource,TCollection,TResult}(C1.LiveLinq.Indexing.IIndexedSource{TSource},System.Linq.Expressions.Expression{System.Func{TSource,System.Collections.Generic.IEnumerable{TCollection}}},System.Linq.Expressions.Expression{System.Func{TSource,TCollection,TResult}})"/>,
        /// except that the result selector is omitted.
        /// </remarks>
        /// <typeparam name="TSource">Type of elements in <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TResult">Type of result elements.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/> collection.</param>
        /// <param name="selector">Projection function mapping each source element into <see cref="IEnumerable{T}"/>
        /// collection.</param>
        /// <returns>The collection of result elements assembled by applying <paramref name="selector"/> to each
        /// source element of <paramref name="source"/> collection.</returns>
        public static IIndexedSource<TResult> SelectMany<TSource, TResult>(this IIndexedSource<TSource> source,
                                                                           Expression<Func<TSource, IEnumerable<TResult>>> selector)
        {
            // The result selector just returns the inner element, reducing this to the
            // three-argument overload.
            return source.SelectMany(selector, (x, y) => y);
        }

        /// <summary>
        /// Joins <paramref name="outer"/> collection with the <paramref name="inner"/> collection based on the keys
        /// and projecting corresponding pairs of outer and inner elements.
        /// </summary>
        /// <typeparam name="TOuter">The data type of elements in <paramref name="outer"/> collection.</typeparam>
        /// <typeparam name="TInner">The data type of elements in <paramref name="inner"/> collection.</typeparam>
        /// <typeparam name="TKey">The data type of the join key.</typeparam>
        /// <typeparam name="TResult">The data type of the final result collection.</typeparam>
        /// <param name="outer">Collection of elements to join to.</param>
        /// <param name="inner">Collection to join with.</param>
        /// <param name="outerKeySelector">Function to extract a key out of the outer collection element.</param>
        /// <param name="innerKeySelector">Function to extract a key out of the inner collection element.</param>
        /// <param name="resultSelector">Function that projects corresponding pairs of elements into the final
        /// result element.</param>
        /// <returns>Collection of elements assembled by applying <paramref name="resultSelector"/> to each matching
        /// pair of elements from <paramref name="outer"/> and <paramref name="inner"/> collections.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexedSource<TOuter> outer, IEnumerable<TInner> inner, Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            // The join is requested with no key order; callers needing sorted output must order
            // the result.
            return new EquiJoin<TOuter, TInner, TKey, TResult>(outer, inner, outerKeySelector, innerKeySelector, resultSelector, Order.Unordered).Optimize();
        }

        /// <summary>
        /// Joins <paramref name="outer"/> collection with the <paramref name="inner"/> collection based on the keys
        /// and projecting corresponding pairs of outer and inner elements.
        /// </summary>
        /// <typeparam name="TOuter">The data type of elements in <paramref name="outer"/> collection.</typeparam>
        /// <typeparam name="TInner">The data type of elements in <paramref name="inner"/> collection.</typeparam>
        /// <typeparam name="TKey">The data type of the join key.</typeparam>
        /// <typeparam name="TResult">The data type of the final result collection.</typeparam>
        /// <param name="outer">Collection of elements to join to.</param>
        /// <param name="inner">Collection to join with.</param>
        /// <param name="outerKeySelector">Function to extract a key out of the outer collection element.</param>
        /// <param name="innerKeySelector">Function to extract a key out of the inner collection element.</param>
        /// <param name="resultSelector">Function that projects corresponding pairs of elements into the final
        /// result element.</param>
        /// <returns>Collection of elements assembled by applying <paramref name="resultSelector"/> to each matching
        /// pair of elements from <paramref name="outer"/> and <paramref name="inner"/> collections.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> Join<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer, IIndexedSource<TInner> inner, Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            return new EquiJoin<TOuter, TInner, TKey, TResult>(outer, inner, outerKeySelector, innerKeySelector, resultSelector, Order.Unordered).Optimize();
        }

        /// <summary>
        /// Joins <paramref name="outer"/> collection with the <paramref name="inner"/> collection based on the keys
        /// and projecting corresponding pairs of outer and inner elements.
        /// </summary>
        /// <typeparam name="TOuter">The data type of elements in <paramref name="outer"/> collection.</typeparam>
        /// <typeparam name="TInner">The data type of elements in <paramref name="inner"/> collection.</typeparam>
        /// <typeparam name="TKey">The data type of the join key.</typeparam>
        /// <typeparam name="TResult">The data type of the final result collection.</typeparam>
        /// <param name="outer">Collection of elements to join to.</param>
        /// <param name="inner">Collection to join with.</param>
        /// <param name="outerKeySelector">Function to extract a key out of the outer collection element.</param>
        /// <param name="innerKeySelector">Function to extract a key out of the inner collection element.</param>
        /// <param name="resultSelector">Function that projects corresponding pairs of elements into the final
        /// result element.</param>
        /// <returns>Collection of elements assembled by applying <paramref name="resultSelector"/> to each matching
        /// pair of elements from <paramref name="outer"/> and <paramref name="inner"/> collections.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexedSource<TOuter> outer, IIndexedSource<TInner> inner, Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            return new EquiJoin<TOuter, TInner, TKey, TResult>(outer, inner, outerKeySelector, innerKeySelector, resultSelector, Order.Unordered).Optimize();
        }

        /// <summary>
        /// Sorts elements of an <see cref="IIndexedSource{T}"/> collection according to a key.
        /// </summary>
        /// <typeparam name="T">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/> collection.</param>
        /// <param name="keySelector">Function that extracts a key by which to order the <paramref name="source"/>.</param>
        /// <returns>Collection ordered by key.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static Ordering<T> OrderBy<T, TKey>(this IIndexedSource<T> source, Expression<Func<T, TKey>> keySelector)
        {
            // The last argument marks ascending order; the descending variant passes false.
            return Ordering<T>.Create(AsLogicalOperator(source), keySelector, true);
        }

        /// <summary>
        /// Sorts elements of an <see cref="IIndexedSource{T}"/> collection according to a key in decending order.
        /// </summary>
        /// <typeparam name="T">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <param name="source">Source <see cref="IIndexedSource{T}"/> collection.</param>
        /// <param name="keySelector">Function that extracts a key by which to order the <paramref name="source"/>.</param>
        /// <returns>Collection ordered by key in descending order.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static Ordering<T> OrderByDescending<T, TKey>(this IIndexedSource<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return Ordering<T>.Create(AsLogicalOperator(source), keySelector, false);
        }

        /// <summary>
        /// Groups the elements of an <see cref="IIndexedSource{T}"/> according to a specified key selector function, and
        /// creates a result collection from each group and its key.
        /// </summary>
        /// <typeparam name="TSource">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <typeparam name="TElement">The type of the elements in result groups.</typeparam>
        /// <typeparam name="TResult">The type of the result elements.</typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector">Function that extracts a key by which to group source elements.</param>
        /// <param name="elementSelector">Function that projects source elements to the elements of result groups.</param>
        /// <param name="resultSelector">Function that projects a key and a collection of corresponding elements
        /// to the result element.</param>
        /// <returns>Collection of projected results of each group formed in the <paramref name="source"/>.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> GroupBy<TSource, TKey, TElement, TResult>(this IIndexedSource<TSource> source, Expression<Func<TSource, TKey>> keySelector, Expression<Func<TSource, TElement>> elementSelector, Expression<Func<TKey, IEnumerable<TElement>, TResult>> resultSelector)
        {
            // keySelector and elementSelector are not checked here and are handed straight to the
            // grouping.
            Argument.NotNull(source, "source");
            Argument.NotNull(resultSelector, "resultSelector");

            // Since the logical operators can only produce IGroupings of anonymous
            // value+key pairs, build the LogicalOperator differently to avoid the double projects.
            LogicalOperator<IGrouping<TKey, TElement>> groupOp =
                Grouping<TSource, TKey, TElement>.CreateFromCompositeKey(source.AsLogicalOperator(), keySelector.ToFunc(), elementSelector.ToFunc()).Optimize();

            // The user result selector takes (key, elements) but the projection needs a
            // single-argument function of the group, so its body is rewritten over a new group
            // parameter.
            var groupParam = Expression.Parameter(typeof(IGrouping<TKey, TElement>), "g");
            var groupKey = Expression.Property(groupParam, "Key");
            // Only the selector's own parameters are replaced: the first becomes g.Key and the
            // second, meaning the element collection, becomes g itself, which works because
            // IGrouping is an IEnumerable of its elements.
            var resultFunc = new Function<IGrouping<TKey, TElement>, TResult>(resultSelector.Body.Replace(x => x == resultSelector.Parameters[0] || x == resultSelector.Parameters[1],
                                                                                                          x => x == resultSelector.Parameters[0] ? groupKey : groupParam),
                                                                              groupParam);

            // The rewritten function is projected over the optimized grouping, giving one result
            // per group.
            return new Projection<IGrouping<TKey, TElement>, TResult>(groupOp, resultFunc).Optimize();
        }

        /// <summary>
        /// Groups the elements of an <see cref="IIndexedSource{T}"/> according to a specified key selector function.
        /// </summary>
        /// <typeparam name="TSource">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <typeparam name="TElement">The type of the elements in result groups.</typeparam>
        /// <param name="source">The <see cref="IIndexedSource{T}"/> to group elements of.</param>
        /// <param name="keySelector">Function that extracts a key by which to group source elements.</param>
        /// <param name="elementSelector">Function that projects source elements to the elements of result groups.</param>
        /// <returns>Collection of groups of elements by the key. Each group is an <see cref="IGrouping{TKey,TElement}"/>
        /// where the <see cref="IGrouping{TKey,TElement}.Key"/> is the key and the elements of type
        /// <typeparamref name="TElement"/> are those elements of the <paramref name="source"/> that have the same
        /// key.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for the key type.
        /// </remarks>
        public static IIndexedSource<IGrouping<TKey, TElement>> GroupBy<TSource, TKey, TElement>(this IIndexedSource<TSource> source, Expression<Func<TSource, TKey>> keySelector, Expression<Func<TSource, TElement>> elementSelector)
        {
            Argument.NotNull(source, "source");

            return Grouping<TSource, TKey, TElement>.CreateFromCompositeKey(source.AsLogicalOperator(), keySelector.ToFunc(), elementSelector.ToFunc()).Optimize();
        }

        /// <summary>
        /// Groups the elements of an <see cref="IIndexedSource{T}"/> according to a key selector function and
        /// creates a result collection from each group and its key.
        /// </summary>
        /// <typeparam name="TSource">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <typeparam name="TResult">The type of the result elements.</typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector">Function that extracts a key by which to group source elements.</param>
        /// <param name="resultSelector">Function that projects a key and a collection of corresponding elements
        /// to the result element.</param>
        /// <returns>Collection of projected results of each group formed in the <paramref name="source"/>.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> GroupBy<TSource, TKey, TResult>(this IIndexedSource<TSource> source, Expression<Func<TSource, TKey>> keySelector, Expression<Func<TKey, IEnumerable<TSource>, TResult>> resultSelector)
        {
            // Uses the identity element selector so each group holds the source elements
            // themselves.
            return source.GroupBy(keySelector, IdentityFunction<TSource>.Function.Expression, resultSelector);
        }

        /// <summary>
        /// Groups the elements of an <see cref="IIndexedSource{T}"/> according to a key selector function.
        /// </summary>
        /// <typeparam name="TSource">The type of elements of the <paramref name="source"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key by which the sorting is done.</typeparam>
        /// <param name="source">The <see cref="IIndexedSource{T}"/> to group elements of.</param>
        /// <param name="keySelector">Function that extracts a key by which to group source elements.</param>
        /// <returns>Collection of groups of elements by the key. Each group is an <see cref="IGrouping{TKey,TElement}"/>
        /// where the <see cref="IGrouping{TKey,TElement}.Key"/> is the key and the elements of the group are those
        /// elements of the <paramref name="source"/> that have the same key.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for the key type.
        /// </remarks>
        public static IIndexedSource<IGrouping<TKey, TSource>> GroupBy<TSource, TKey>(this IIndexedSource<TSource> source, Expression<Func<TSource, TKey>> keySelector)
        {
            return source.GroupBy(keySelector, IdentityFunction<TSource>.Function.Expression);
        }


        /// <summary>
        /// Joins elements of two collections based on a specified key selector functions and correlates the resulting pairs
        /// of elements and the matching elements in the second collection.
        /// </summary>
        /// <typeparam name="TOuter">The type of elements of the first <paramref name="outer"/> collection.</typeparam>
        /// <typeparam name="TInner">The type of elements of the second <paramref name="inner"/> collection.</typeparam>
        /// <typeparam name="TKey">The type of the key that defines the elements to match.</typeparam>
        /// <typeparam name="TResult">Type of the result elements.</typeparam>
        /// <param name="outer">The first collection to join.</param>
        /// <param name="inner">The collection of elements matching the <paramref name="outer"/> collection with the key.</param>
        /// <param name="outerKeySelector">Function that extracts the join key from a first collection elements.</param>
        /// <param name="innerKeySelector">Function that extracts the key from a second collection elements.</param>
        /// <param name="resultSelector">Function that projects matching pair of elements and the corresponding collection of
        /// elements of the second collection into the result element.</param>
        /// <returns>Collection of the results of applying <paramref name="resultSelector"/> to each matching pair of
        /// elements.</returns>
        /// <remarks>
        /// Comparison of keys uses default <see cref="IEqualityComparer{T}"/> for type <typeparamref name="TKey"/>.
        /// </remarks>
        public static IIndexedSource<TResult> GroupJoin<TOuter, TInner, TKey, TResult>(this IIndexedSource<TOuter> outer, IEnumerable<TInner> inner, Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<TOuter, IEnumerable<TInner>, TResult>> resultSelector)
        {
            Argument.NotNull(outer, "outer");
            Argument.NotNull(inner, "inner");
            Argument.NotNull(outerKeySelector, "outerKeySelector");
            Argument.NotNull(innerKeySelector, "innerKeySelector");
            Argument.NotNull(resultSelector, "resultSelector");

            // All five arguments are checked up front, unlike Join, which relies on the operator
            // for validation.
            return new GroupEquiJoin<TOuter, TInner, TKey, TResult>(outer, inner, outerKeySelector, innerKeySelector, resultSelector, Order.Unordered).Optimize();
        }
    }
}
