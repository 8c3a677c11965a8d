using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.PhysicalOperators;

namespace C1.LiveLinq.Indexing.Search
{
	/// <summary>
	/// Lets you scan the index in a forward or backward direction.
	/// </summary>
	public interface IIndexScanner<T>
	{
		/// <summary>
		/// Gets a parent index scanner, chained to this one.
		/// </summary>
		IIndexScanner<T> ParentScanner { get; }

		/// <summary>
		/// Gets the index definition owning this scanner.
		/// </summary>
		IndexDefinition<T> Definition { get; }

		#region ** extra methods working with all keys of the index

		/// <summary>
		/// Returns an enumeration of all index entries.
		/// </summary>
		/// <param name="order">The order in which the keys should be returned.</param>
		IndexQuery<T> All(Order order);

		/// <summary>
		/// Returns a value indicating whether the given key is present in the index.
		/// </summary>
		bool ContainsKey(object key);

		/// <summary>
		/// Returns the count of keys in this index.
		/// </summary>
		int KeyCount { get; }

		/// <summary>
		/// Finds index entries using a loose key representation.
		/// </summary>
		IndexQuery<T> Find(object key);

		/// <summary>
		/// Finds index entries using a loose key representation.
		/// </summary>
		IndexQuery<T> FindKeys(IEnumerable keys, Order order);

		/// <summary>
		/// Finds index entries using a loose key representation.
		/// </summary>
		IndexQuery<T> FindGreater(object key, bool inclusive, Order order);

		/// <summary>
		/// Finds index entries using a loose key representation.
		/// </summary>
		IndexQuery<T> FindLess(object key, bool inclusive, Order order);

		/// <summary>
		/// Finds index entries using a loose key representation.
		/// </summary>
		IndexQuery<T> FindBetween(object min, bool minInclusive, object max, bool maxInclusive, Order order);

		/// <summary>
		/// This method makes it possible to work around limitation in string index scanning/sorting.
		/// </summary>
		IndexQuery<T, string> FindStartingWith(string value, Func<string, bool> keyPredicate, Order order);

		/// <summary>
		/// Untyped join: the key selector returns object and JoinOperator picks the key relation,
		/// so non-equality joins are possible.
		/// </summary>
		IEnumerable<TResult> Join<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op);
		/// <summary>
		/// Joins against another index, whose definition supplies the keys of the other side.
		/// </summary>
		IEnumerable<TResult> Join<T2, TResult>(IIndexScanner<T2> source, Func<T, T2, TResult> resultSelector, JoinOperator op);

		/// <summary>
		/// Each item of this index is paired with the sequence of matching items from the other
		/// index.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2> source, Func<T, IEnumerable<T2>, TResult> resultSelector);
		/// <summary>
		/// The grouped side is this index: every source item receives the sequence of matching
		/// items from here.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector);
		/// <summary>
		/// The grouped side is the source: every item here receives the sequence of matching source
		/// items.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector);
		#endregion
	}

	/// <summary>
	/// Lets you scan the index in a forward or backward direction.
	/// </summary>
	public interface IIndexScanner<T, TKey> : IIndexScanner<T>
	{
		#region ** extra methods working with all keys of the index

		/// <summary>
		/// Returns an enumeration of all index entries.
		/// </summary>
		/// <param name="order">The order in which the keys should be returned.</param>
		new IndexQuery<T, TKey> All(Order order);

		/// <summary>
		/// Returns an enumeration of all keys in the index, with the given sort order.
		/// </summary>
		IEnumerable<TKey> Keys(Order order);
		
		/// <summary>
		/// Returns a value indicating whether the given key is present in the index.
		/// </summary>
		bool ContainsKey(TKey key);
		
		/// <summary>
		/// Finds rows matching a key.
		/// </summary>
		IndexQuery<T, TKey> Find(TKey key);

		/// <summary>
		/// Finds rows matching a sequence of keys.
		/// </summary>
		IndexQuery<T, TKey> FindKeys(IEnumerable<TKey> keys, Order order);

		/// <summary>
		/// Finds rows with keys greater than the given one.
		/// </summary>
		IndexQuery<T, TKey> FindGreater(TKey key, bool inclusive, Func<TKey, bool> keyPredicate, Order order);

		/// <summary>
		/// Finds rows with keys less than the given one.
		/// </summary>
		IndexQuery<T, TKey> FindLess(TKey key, bool inclusive, Func<TKey, bool> keyPredicate, Order order);

		/// <summary>
		/// Finds rows with keys between the given ones.
		/// </summary>
		IndexQuery<T, TKey> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order);

		/// <summary>
		/// Typed counterpart of the object-keyed join; both sides must produce keys of type TKey.
		/// </summary>
		IEnumerable<TResult> Join<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op);
		/// <summary>
		/// Both scanners share the key type TKey, so keys compare without conversion.
		/// </summary>
		IEnumerable<TResult> Join<T2, TResult>(IIndexScanner<T2, TKey> source, Func<T, T2, TResult> resultSelector, JoinOperator op);

		/// <summary>
		/// Typed group join; a key missing from the other index still yields a result, paired with
		/// an empty sequence.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, Func<T, IEnumerable<T2>, TResult> resultSelector);
		/// <summary>
		/// Typed group join where items of this index are grouped per source item.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector);
		/// <summary>
		/// Typed group join where source items are grouped per item of this index.
		/// </summary>
		IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector);
		#endregion
	}
}
