/*
 * Scans an index for the single key that a constant expression evaluates to, and reuses the last
 * index lookup while that key stays the same. Union with another scan over the same key type uses
 * double dispatch: ApplyUnion calls op.Union(this), so the overload that runs matches both
 * concrete scan kinds. Each overload returns the other scan alone when that scan already contains
 * this point, and otherwise returns ConcatWith. TryMerge turns a union of points on the same index
 * definition into one PointsIndexScan.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{

	internal sealed class PointIndexScan<T, TKey> : IndexScanOp<T, TKey>
	{
		public readonly Constant<TKey> Value;

		private Function<T, bool> _predicate;

		private IndexQuery<T> _lastQuery;
		private TKey _lastKey;

		public PointIndexScan(IndexSource<T> indexSource, Constant<TKey> keySource)
			: base(indexSource, C1.LiveLinq.Order.Unordered)
		{
			Debug.Assert(keySource != null);

			Value = keySource;
		}

		public PointIndexScan(IndexSource<T> indexSource, Expression keySource)
			: this(indexSource, new Constant<TKey>(keySource))
		{
			Debug.Assert(keySource != null);
		}

		/// <summary>
		/// Built lazily on first access and cached; the equality compares the key expression with
		/// the value's expression, not with an evaluated key.
		/// </summary>
		public override Function<T, bool> Predicate => _predicate ??
			(_predicate = CreateKeyPredicate(Expression.Equal(KeyBody, Value.Expression)));

		public override IndexQuery<T> GetQuery()
		{
			var value = Value.Eval();
			return GetQuery(value);
		}

		private IndexQuery<T> GetQuery(TKey value)
		{
			// The cache is keyed by the evaluated value: a new Find runs only on the first call or
			// when Value.Eval() returns something not Equal to the key of the last lookup.
			if (_lastQuery == null || !Equals(value, _lastKey))
			{
				_lastQuery = GetScanner().Find(value);
				_lastKey = value;
			}
			return _lastQuery;
		}

		public override IEnumerator<T> GetEnumerator()
		{
			var value = Value.Eval();
			// _keyPredicate comes from the base class; when it rejects the evaluated key no row
			// can match, so the index is not searched.
			if (_keyPredicate != null && !_keyPredicate.Invoke(value))
			{
				return EmptyEnumerator<T>.Instance;
			}

			return GetQuery(value).GetEnumerator();
		}

		protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> op) => op.Union(this);

		public override IEnumerator<T> Union(PointIndexScan<T, TKey> other)
		{
			// Equal points give the same rows, so this scan alone is returned instead of reading
			// them twice.
			if (!Equals(Value.Eval(), other.Value.Eval()))
			{
				return ConcatWith(other);
			}
			else
			{
				return GetEnumerator();
			}
		}

		public override IEnumerator<T> Union(PointsIndexScan<T, TKey> other)
		{
			var x = Value.Eval();
			// If any of the other scan's keys equals this point, the other scan already covers it.
			foreach (var keySource in other.Values)
			{
				if (Equals(x, keySource.Eval()))
				{
					return other.GetEnumerator();
				}
			}
			return ConcatWith(other);
		}

		public override IEnumerator<T> Union(ContainsIndexScan<T, TKey> other)
		{
			var x = Value.Eval();
			foreach (var value in other.Values.Eval())
			{
				if (Equals(x, value))
				{
					return other.GetEnumerator();
				}
			}
			return ConcatWith(other);
		}

		public override IEnumerator<T> Union(RayIndexScan<T, TKey> other)
		{
			var value = Value.Eval();
			var sign = Compare(value, other._limit.Eval());

			// Tests whether the point lies on the ray. Example: other is key >= 5 (direction true,
			// inclusive); value 5 gives sign 0, which passes sign >= 0, so the ray alone is
			// enumerated; value 3 fails and ConcatWith is returned.
			if (other._direction && other._limitIncluding ? sign >= 0 :
					other._direction ? sign > 0 : // greater
					other._limitIncluding ? sign <= 0 : // less or equal
					sign < 0) // less
			{
				return other.GetEnumerator();
			}
			else
			{
				return ConcatWith(other);
			}
		}

		public override IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
		{
			var value = Value.Eval();

			// less bound
			var sign = Compare(value, other._min.Eval());
			// The point must pass both bounds to be inside the segment, and failing either exits
			// early with ConcatWith. Example: for segment (2, 6], value 2 fails the exclusive
			// lower bound and value 6 passes the inclusive upper bound.
			if (other._minIncluding)
			{
				if (sign < 0)
				{
					return ConcatWith(other);
				}
			}
			else
			{
				if (sign <= 0)
				{
					return ConcatWith(other);
				}
			}

			// great bound
			sign = Compare(value, other._max.Eval());
			if (other._maxIncluding)
			{
				if (sign > 0)
				{
					return ConcatWith(other);
				}
			}
			else
			{
				if (sign >= 0)
				{
					return ConcatWith(other);
				}
			}

			return other.GetEnumerator();
		}

		public override IndexScanOp<T> TryMerge(PhysicalOperator<T> another, MergeType type)
		{
			// Merging needs a union over the very same index definition object; every other case
			// falls to the base implementation.
			if (type == MergeType.Union && another is IndexScanOp<T, TKey> another1 &&
				ReferenceEquals(another1.IndexSource.Definition, IndexSource.Definition) )
			{
				if (another1 is PointIndexScan<T, TKey> another2)
				{
					return UnionMerge(another2);
				}
				else if (another1 is PointsIndexScan<T, TKey> another3)
				{
					return UnionMerge(another3);
				}
			}
			return base.TryMerge(another, type);
		}

		/// <summary>
		/// Mutates and returns the given points scan rather than building a new one.
		/// </summary>
		public PointsIndexScan<T, TKey> UnionMerge(PointsIndexScan<T, TKey> points)
		{
			points.AddValue(Value);
			return points;
		}

		public PointsIndexScan<T, TKey> UnionMerge(PointIndexScan<T, TKey> another)
		{
			// The merged scan starts with this point, then adds the other one, and is always
			// unordered.
			var pts = new PointsIndexScan<T, TKey>(IndexSource, Value, C1.LiveLinq.Order.Unordered);
			pts.AddValue(another.Value);
			return pts;
		}
	}
}
