/*
 * Scans an index for a list of keys, each held as a constant expression that is evaluated at
 * lookup time. GetQuery keeps the evaluated keys from the last lookup and repeats FindKeys only
 * when one of them changes. AddValue appends a key and clears every cached piece, so the
 * predicate, the key array and the query are all rebuilt. The Union overloads are reached by
 * double dispatch through ApplyUnion and skip keys already covered by the other scan. TryMerge
 * folds further point scans into one key list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{
	internal sealed class PointsIndexScan<T, TKey> : IndexScanOp<T, TKey>
	{
		/// <summary>
		/// Kept in insertion order; the position of each key matches its slot in lastKeys.
		/// </summary>
		public readonly LinkedList<Constant<TKey>> _values;
		public IEnumerable<Constant<TKey>> Values => _values;

		private Function<T, bool> _predicate;
		private TKey[] lastKeys;
		private IndexQuery<T> query;

		public void AddValue(Constant<TKey> value)
		{
			_values.AddLast(value);
			query = null;
			lastKeys = null;
			_predicate = null;
		}

		public override Function<T, bool> Predicate
		{
			get
			{
				if (_predicate == null)
				{
					var context = KeyBody;
					Expression exp = null;
					// Equalities are joined with OrElse, so keys a and b give key == a || key ==
					// b. The list always holds at least one key, since both constructors add one.
					for (var item = _values.First; item != null; item = item.Next)
					{
						var sub = Expression.Equal(context, item.Value.Expression);
						exp = exp == null ? (Expression)sub : Expression.OrElse(exp, sub);
					}
					_predicate = CreateKeyPredicate(exp);
				}
				return _predicate;
			}
		}

		public PointsIndexScan(IndexSource<T> indexSource, Constant<TKey> value, Order order)
			: base(indexSource, order)
		{
			_values = new LinkedList<Constant<TKey>>();
			_values.AddLast(value);
		}

		public PointsIndexScan(IndexSource<T> indexSource, Expression value, Order order)
			: this(indexSource, new Constant<TKey>(value), order)
		{
		}

		public override IndexQuery<T> GetQuery()
		{
			// The array is sized from the key count only when missing; AddValue resets it to null,
			// so its size follows _values.
			if (lastKeys == null)
			{
				lastKeys = new TKey[_values.Count];
			}
			if (query == null)
			{
				int i = 0;
				foreach (var item in Values)
				{
					lastKeys[i++] = item.Eval();
				}
				query = GetScanner().FindKeys(lastKeys, KeyOrder);
			}
			else
			{
				// Each key is re-evaluated and compared with its stored value. Any change drops
				// the query, and the loop still runs to the end, so lastKeys holds every fresh
				// value before the new lookup.
				int i = 0;
				foreach (var item in Values)
				{
					var key = lastKeys[i];
					var value = item.Eval();
					if (!Equals(key, value))
					{
						query = null;
					}
					lastKeys[i++] = value;
				}
				if (query == null)
				{
					query = GetScanner().FindKeys(lastKeys, KeyOrder);
				}
			}
			return query;
		}

		protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> op) => op.Union(this);

		public override IEnumerator<T> Union(PointIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(PointsIndexScan<T, TKey> other)
		{
			// keys gathers this scan's evaluated keys, and overlap counts the other scan's keys
			// that were already in the set, so afterwards the set is the union of both key lists.
			var keys = new HashSet<TKey>();
			foreach (var item in Values)
			{
				keys.Add(item.Eval());
			}

			int overlap = 0;
			foreach (var item in other.Values)
			{
				if (!keys.Add(item.Eval()))
				{
					overlap++;
				}
			}

			if (overlap == 0)
			{
				return ConcatWith(other);
			}
			else if (_values.Count < overlap ? other._values.Count >= overlap : other._values.Count <= overlap)
			{
				return _values.Count < overlap ? other.GetEnumerator() : GetEnumerator();
			}
			else
			{
				return GetScanner().FindKeys(keys, GetCommonOrder(other)).GetEnumerator();
			}
		}

		public override IEnumerator<T> Union(ContainsIndexScan<T, TKey> other)
		{
			var keys = new HashSet<TKey>();
			foreach (var item in Values)
			{
				keys.Add(item.Eval());
			}

			int overlap = 0;
			int otherCount = 0;
			// Same approach as the union with another point list, but the other key collection is
			// evaluated as one sequence and counted while it is iterated.
			foreach (var key in other.Values.Eval())
			{
				++otherCount;
				if (!keys.Add(key))
				{
					overlap++;
				}
			}

			if (overlap == 0)
			{
				return ConcatWith(other);
			}
			else if (_values.Count < overlap ? otherCount >= overlap : otherCount <= overlap)
			{
				return _values.Count < overlap ? other.GetEnumerator() : GetEnumerator();
			}
			else
			{
				return GetScanner().FindKeys(keys, GetCommonOrder(other)).GetEnumerator();
			}
		}

		public override IEnumerator<T> Union(RayIndexScan<T, TKey> other)
		{
			var limit = other._limit.Eval();
			var list = new List<TKey>(_values.Count);
			foreach (var item in Values)
			{
				var value = item.Eval();
				var sign = Compare(value, limit);

				// a > 0; >= 0; <= 0; < 0
				if (!(other._direction && other._limitIncluding ? sign >= 0 :
						other._direction ? sign > 0 : // greater
						other._limitIncluding ? sign <= 0 : // less or equal
						sign < 0)) // less
				{
					list.Add(value);
				}
			}
			if (list.Count == 0)
			{
				return other.GetEnumerator();
			}
			return Sequence.Concat(GetScanner().FindKeys(list, GetCommonOrder(other)), other.GetEnumerator());
		}

		public override IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
		{
			var min = other._min.Eval();
			var max = other._max.Eval();
			var list = new List<TKey>(_values.Count);
			// The bounds become thresholds on Compare: an exclusive min needs a result of at least
			// 1, and an exclusive max needs at most -1. Example: segment (2, 6] drops 6 as covered
			// but keeps 2 as outside.
			var minSign = other._minIncluding ? 0 : 1;
			var maxSign = other._maxIncluding ? 0 : -1;
			foreach (var item in Values)
			{
				var value = item.Eval();
				if (!(Compare(value, min) >= minSign &&
					Compare(value, max) <= maxSign))
				{
					list.Add(value);
				}
			}
			if (list.Count == 0)
			{
				return other.GetEnumerator();
			}
			else
			{
				return Sequence.Concat(GetScanner().FindKeys(list, GetCommonOrder(other)), other.GetEnumerator());
			}
		}

		public override IndexScanOp<T> TryMerge(PhysicalOperator<T> another, MergeType type)
		{
			if (type == MergeType.Union)
			{
				if (another is PointIndexScan<T, TKey> another1)
				{
					// Delegates to the single-point scan, which also checks that both scans use
					// the same index definition.
					return another1.TryMerge(this, type);
				}
				else if (another is PointsIndexScan<T, TKey> another2)
				{
					// Appends the other list's key expressions to this scan and returns this same
					// instance.
					UnionMerge(another2);
					return this;
				}
			}
			return base.TryMerge(another, type);
		}

		private void UnionMerge(PointsIndexScan<T, TKey> points)
		{
			foreach (var item in points._values)
			{
				AddValue(item);
			}
		}
	}
}
