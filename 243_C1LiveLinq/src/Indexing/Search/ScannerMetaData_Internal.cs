/*
 * Extends the public index scanner with internal join and group-join overloads, and defines the
 * relational operators a join can use. These overloads take Function key selectors and JoinOptions
 * instead of Func delegates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.PhysicalOperators;

namespace C1.LiveLinq.Indexing.Search
{
	internal interface IInternalIndexScanner<T, TKey> : IIndexScanner<T, TKey>
	{
		/// <summary>
		/// Unlike the public overloads, these return IOrderedSequence, whose Order property exposes
		/// the ordering of the result.
		/// </summary>
		IOrderedSequence<TResult> Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T, T2, TResult> options);
		IOrderedSequence<TResult> Join<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, T2, TResult> options);

		IOrderedSequence<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, IEnumerable<T2>, TResult> options);
		IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<IEnumerable<T>, T2, TResult> options);
		IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T, IEnumerable<T2>, TResult> options);
	}

	/// <summary>
	/// Describes a relational join operator.
	/// </summary>
	public enum JoinOperator
	{
		Equal, Less, LessOrEqual, Greater, GreaterOrEqual
	}
}
