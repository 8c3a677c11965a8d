/*
 * Represents an ordered query as an OrderingOperator over a source operator and a list of sort
 * keys. Enumeration and index access go through the operator's optimized form, which is computed
 * on first use and then cached. ThenBy and ThenByDescending never modify this instance. They
 * return a new Ordering over the same source, with the existing keys followed by the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Optimization;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq
{
    public class Ordering<T> : IIndexedSource<T>, IEnumerable<T>, System.Collections.IEnumerable
	{
		LogicalOperator<T> _optimized;

		internal OrderingOperator<T> Operator { get; set; }

		internal LogicalOperator<T> Optimized
		{
			get
			{
				// Optimize runs once, and later enumerations reuse the result.
				if (_optimized == null)
				{
					_optimized = Operator.Optimize();
				}
				return _optimized;
			}
		}

		ScannerCollection<T> IIndexedSource<T>.Indexes
		{
			get { return Optimized.Indexes; }
		}

		internal Ordering(LogicalOperator<T> source, OrderKey<T> key)
		{
			Argument.NotNull(source, "source");
			Argument.NotNull(key, "key");

			Operator = new OrderingOperator<T>(source, key);
		}

		internal Ordering(LogicalOperator<T> source, IEnumerable<OrderKey<T>> keys)
		{
			Argument.NotNull(source, "source");
			Argument.NotNull(keys, "keys");

			Operator = new OrderingOperator<T>(source, keys);
		}

		internal static Ordering<T> Create<TKey>(LogicalOperator<T> source, Expression<Func<T, TKey>> keySelector, bool ascending)
		{
			return new Ordering<T>(source, new OrderKey<T, TKey>(keySelector, ascending));
		}
		 
		public IEnumerator<T> GetEnumerator()
		{
			return Optimized.GetEnumerator();
		}
		 
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal Ordering<T> ThenBy(OrderKey<T> key)
		{
			Argument.NotNull(key, "key");
			// The keys are copied, so the original Ordering keeps its own key list. For example,
			// ordering by a then calling ThenBy with b yields a new ordering with keys a, b.
			List<OrderKey<T>> keys = Operator.Keys.ToList();
			keys.Add(key);
			return new Ordering<T>(Operator.Source, keys);
		}
		 
		internal Ordering<T> ThenBy<TKey>(Function<T, TKey> keySelector, bool ascending)
		{
			Argument.NotNull(keySelector, "keySelector");
			return ThenBy(new OrderKey<T, TKey>(keySelector, ascending));
		}

		internal Ordering<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending)
		{
			Argument.NotNull(keySelector, "keySelector");
			// The expression is converted to a Function and passed to the overload that builds the
			// OrderKey.
			return ThenBy(keySelector.ToFunc(), ascending);
		}

		public Ordering<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			return ThenBy(keySelector, true);
		}
		 
		/// <summary>
		/// Passes false for ascending, so the added key sorts in reverse.
		/// </summary>
		public Ordering<T> ThenByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			return ThenBy(keySelector, false);
		}
  }
}
