/*
 * Forwards joins and group joins on index scanners to the scanner's internal implementation, and
 * wraps several scanners or a scanner factory into a single scanner. The overloads funnel into one
 * another: the public Join turns its delegate into a Function, the next overload adds the equality
 * operator, the next packs selector, operator and key order into JoinOptions, and the options
 * overload hands off through Cast. Each group-join overload likewise builds JoinOptions and
 * reaches Cast, so the cast check guards every join path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq
{
	internal static class IndexScannerExtensions
	{
		/// <summary>
		/// The key selector is taken from the scanner's Definition, not computed by the scanner
		/// itself.
		/// </summary>
		internal static Function<T, TKey> GetKeySelector<T, TKey>(this IIndexScanner<T, TKey> scanner)
		{
			Argument.NotNull(scanner, "scanner");

			return scanner.Definition.GetKeySelector<TKey>();
		}

        /// <summary>
        /// A scanner that does not also implement IInternalIndexScanner, such as one written
        /// outside this library, gets NotSupportedException. A null scanner lands here too, because
        /// "is" yields false for null.
        /// </summary>
        static IInternalIndexScanner<T, TKey> Cast<T, TKey>(IIndexScanner<T, TKey> scanner)
        {
            var internalScanner = scanner as IInternalIndexScanner<T, TKey>;

            if ((scanner is IInternalIndexScanner<T, TKey>) == false)
                throw new NotSupportedException(EMIndexing.IIndexScannerIsImplementedByUser);

            return internalScanner;
        }

        internal static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IIndexScanner<TInner, TKey> inner, JoinOptions<TOuter, TInner, TResult> options)
        {
            return Cast(outer).Join(inner, options);
        }

		/// <summary>
		/// The only public overload: the chain runs 191, then 196 with JoinOperator.Equal, then
		/// 181, then Cast.
		/// </summary>
		public static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IIndexScanner<TInner, TKey> inner, Func<TOuter, TInner, TResult> resultSelector, Order keyOrder)
		{
			return Join(outer, inner, resultSelector.ToFunc(), keyOrder);
		}

		internal static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IIndexScanner<TInner, TKey> inner, Function<TOuter, TInner, TResult> resultSelector, Order keyOrder)
		{
			return Join(outer, inner, resultSelector, JoinOperator.Equal, keyOrder);
		}

		/// <summary>
		/// Only outer and resultSelector are checked before they are packed into JoinOptions.
		/// </summary>
		internal static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IIndexScanner<TInner, TKey> inner, Function<TOuter, TInner, TResult> resultSelector, JoinOperator op, Order keyOrder)
		{
			Argument.NotNull(outer, "outer");
			Argument.NotNull(resultSelector, "resultSelector");

			return Join(outer, inner, new JoinOptions<TOuter, TInner, TResult>(resultSelector, op, keyOrder));
		}

		/// <summary>
		/// Joins against a plain sequence whose keys come from innerKeySelector, instead of against
		/// a second index.
		/// </summary>
		internal static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IEnumerable<TInner> inner, Function<TInner, TKey> innerKeySelector, Function<TOuter, TInner, TResult> resultSelector, JoinOperator op, Order keyOrder)
		{
			Argument.NotNull(outer, "outer");
			Argument.NotNull(innerKeySelector, "innerKeySelector");

			return Join(outer, inner, innerKeySelector, new JoinOptions<TOuter, TInner, TResult>(resultSelector, op, keyOrder));
		}

        internal static IOrderedSequence<TResult> Join<TOuter, TInner, TKey, TResult>(this IIndexScanner<TOuter, TKey> outer, IEnumerable<TInner> inner, Function<TInner, TKey> innerKeySelector, JoinOptions<TOuter, TInner, TResult> options)
        {
            Argument.NotNull(outer, "outer");
            Argument.NotNull(innerKeySelector, "innerKeySelector");

            return Cast(outer).Join(inner, innerKeySelector, options);
        }

		/// <summary>
		/// Each outer item is paired with the collection of its matching inner items; this
		/// JoinOptions constructor takes no join operator.
		/// </summary>
		internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> outer, IIndexScanner<T2, TKey> inner, Function<T1, IEnumerable<T2>, TResult> resultSelector, Order keyOrder)
		{
			return GroupJoin(outer, inner, new JoinOptions<T1, IEnumerable<T2>, TResult>(resultSelector, keyOrder));
		}

		internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> outer, IIndexScanner<T2, TKey> inner, JoinOptions<T1, IEnumerable<T2>, TResult> options)
		{
            return Cast(outer).GroupJoin(inner, options);
		}

        /// <summary>
        /// Here the grouped side is the scanner: the result selector receives the scanner items
        /// matching each sequence item, unlike the overload at 242, which groups sequence items per
        /// scanner item.
        /// </summary>
        internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> scanner, IEnumerable<T2> sequence, Function<T2, TKey> keySelector, Function<IEnumerable<T1>, T2, TResult> resultSelector, Order keyOrder)
        {
            return GroupJoin(scanner, sequence, keySelector, new JoinOptions<IEnumerable<T1>, T2, TResult>(resultSelector, keyOrder));
        }

        internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> scanner, IEnumerable<T2> sequence, Function<T2, TKey> keySelector, JoinOptions<IEnumerable<T1>, T2, TResult> options)
        {
            Argument.NotNull(scanner, "scanner");
            Argument.NotNull(keySelector, "keySelector");
            return Cast(scanner).GroupJoin(sequence, keySelector, options);
        }

		internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> scanner, IEnumerable<T2> sequence, Function<T2, TKey> keySelector, Function<T1, IEnumerable<T2>, TResult> resultSelector, Order keyOrder)
		{
			return GroupJoin(scanner, sequence, keySelector, new JoinOptions<T1, IEnumerable<T2>, TResult>(resultSelector, keyOrder));
		}

		internal static IOrderedSequence<TResult> GroupJoin<T1, T2, TKey, TResult>(this IIndexScanner<T1, TKey> scanner, IEnumerable<T2> sequence, Function<T2, TKey> keySelector, JoinOptions<T1, IEnumerable<T2>, TResult> options)
		{
			return Cast(scanner).GroupJoin(sequence, keySelector, options);
		}

		/// <summary>
		/// All scanners share one definition and parent query in the combined scanner.
		/// </summary>
		internal static IIndexScanner<T, TKey> Concat<T, TKey>(this IEnumerable<IIndexScanner<T, TKey>> scanners, Subindex<T> definition, IndexQuery<T> parentQuery)
		{
			return new ConcatScanner<T, TKey>(scanners, definition, parentQuery);
		}

        /// <summary>
        /// Defers getting the real scanner to the given delegate, wrapped with the definition and
        /// parent query.
        /// </summary>
        internal static IIndexScanner<T, TKey> MakeScanner<T, TKey>(this Func<IIndexScanner<T, TKey>> scannerSource, Subindex<T> definition, IndexQuery<T> parentQuery)
        {
            return new FuncIndexScanner<T, TKey>(scannerSource, definition, parentQuery);
        }
	}
}
