/*
 * Scans an index for keys on one side of a limit: direction true selects keys greater than the
 * limit, false selects keys less than it, and _limitIncluding adds the limit itself. The limit is
 * a constant expression evaluated at each lookup. GetQuery reuses the last FindGreater or FindLess
 * result while the evaluated limit is unchanged. Union with another ray or with a segment is
 * worked out here from the evaluated bounds, giving one widened range or the whole source
 * sequence, while unions with point-style scans are sent back to those classes. TryMerge turns an
 * intersection of two opposite rays into a SegmentIndexScan.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{

	internal sealed class RayIndexScan<T, TKey> : IndexScanOp<T, TKey>, IRayIndexScan
	{
		public readonly Constant<TKey> _limit;
		public readonly bool _limitIncluding;
		public readonly bool _direction;

		private Function<T, bool> _predicate;
		private TKey _lastLimit;
		private IndexQuery<T> _lastQuery;

		/// <summary>
		/// Built lazily from ComparisonType, so an inclusive greater ray gives key &gt;= limit;
		/// cached after the first access.
		/// </summary>
		public override Function<T, bool> Predicate =>
			_predicate ?? (_predicate = CreateKeyPredicate(Expression.MakeBinary(ComparisonType, KeyBody, _limit.Expression)));

		bool IRayIndexScan.Direction => _direction;

		public ExpressionType ComparisonType
		{
			get
			{
				if (_direction)
				{
					if (_limitIncluding)
					{
						return ExpressionType.GreaterThanOrEqual;
					}
					else
					{
						return ExpressionType.GreaterThan;
					}
				}
				else
				{
					if (_limitIncluding)
					{
						return ExpressionType.LessThanOrEqual;
					}
					else
					{
						return ExpressionType.LessThan;
					}
				}
			}
		}

		public RayIndexScan(IndexSource<T> indexSource, Constant<TKey> limit, bool inclusive, bool direction, Order order)
			: base(indexSource, order)
		{
			Debug.Assert(limit != null);

			_limit = limit;
			_direction = direction;
			_limitIncluding = inclusive;
		}

		public RayIndexScan(IndexSource<T> indexSource, Expression limit, bool inclusive, bool direction, Order order)
			: this(indexSource, new Constant<TKey>(limit), inclusive, direction, order)
		{
			Debug.Assert(limit != null);
		}

		public override IndexQuery<T> GetQuery()
		{
			var limit = _limit.Eval();
			if (_lastQuery == null || !object.Equals(limit, _lastLimit))
			{
				// The base class's _keyPredicate and KeyOrder are passed through to the scanner.
				_lastQuery = _direction ?
					GetScanner().FindGreater(limit, _limitIncluding, _keyPredicate, KeyOrder) :
					GetScanner().FindLess(limit, _limitIncluding, _keyPredicate, KeyOrder);
				_lastLimit = limit;
			}
			return _lastQuery;
		}

		protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> op) => op.Union(this);

		public override IEnumerator<T> Union(PointIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(PointsIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(ContainsIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(RayIndexScan<T, TKey> other)
		{
			var limit1 = _limit.Eval();
			var limit2 = other._limit.Eval();

			var sign = Compare(limit1, limit2);

			// Same direction: the wider ray contains the narrower one, so only one is enumerated.
			// For greater rays the smaller limit is wider. With equal limits the inclusive ray
			// wins, and this scan wins when both match.
			if (_direction == other._direction)
			{
				if (sign == 0)
				{
					return _limitIncluding == other._limitIncluding || _limitIncluding ? GetEnumerator() : other.GetEnumerator();
				}

				return (_direction ? sign < 0 : sign > 0) ?
				GetEnumerator() :
				other.GetEnumerator();
			}

			// Opposite directions with equal limits cover every key except possibly the limit. If
			// either ray includes it, the whole sequence is returned; otherwise a compiled filter
			// keeps rows whose key differs from the limit.
			if (sign == 0)
			{
				if (_limitIncluding || other._limitIncluding)
				{
					return this.IndexSource.Sequence.GetEnumerator();
				}

				var par = Expression.Parameter(typeof(T), "x");
				var predicate = Expression.Lambda<Func<T, bool>>(
					Expression.NotEqual(
						Lambda.ExtractBody(this.IndexSource.Definition.KeySelector, par),
						Expression.Constant(limit1)),
					par);

				return this.IndexSource.Sequence.Where(predicate.Compile()).GetEnumerator();
			}

			// Opposite rays that cross cover every key. Example: key > 3 union key < 7 gives sign
			// < 0 for the greater ray and returns the whole sequence, while key > 7 union key < 3
			// leaves a gap, so the two scans are concatenated.
			if (_direction)
			{
				if (sign < 0)
				{
					return this.IndexSource.Sequence.GetEnumerator();
				}
			}
			else
			{
				if (sign > 0)
				{
					return this.IndexSource.Sequence.GetEnumerator();
				}
			}

			return ConcatWith(other);
		}

		public override IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
		{
			var limitIncluding = this._limitIncluding;
			// first item
			var thisBounds = _limit.Eval();
			// second item
			var otherMin = other._min.Eval();
			var otherMax = other._max.Eval();

			var thisPredicate = _keyPredicate;
			var otherPredicate =  other._keyPredicate;

			// An empty segment adds nothing, so this ray alone is enumerated.
			if (SegmentIndexScan<T, TKey>.IsEmpty(otherMin, other._minIncluding, otherMax, other._maxIncluding))
			{
				return GetEnumerator();
			}

			// check first not bound that is not checked in other
			var inclusive = this._direction ? other._maxIncluding : other._minIncluding;
			var check = this._direction ? otherMax : otherMin;
			var sign = Compare(thisBounds, check);
			// A limit past the segment's far bound means the segment lies outside the ray, so both
			// scans are concatenated; an equal limit joins them only when both sides include it.
			if (sign == 0)
			{
				if (!inclusive || !limitIncluding)
				{
					return ConcatWith(other);
				}
			}
			else
			{
				if (this._direction ? sign > 0 : sign < 0)
				{
					return ConcatWith(other);
				}
			}

			// The segment reaches the ray, so if its near bound lies beyond the limit, the ray is
			// extended to start there with the segment's inclusiveness. Example: segment [2, 6]
			// and ray key > 4 become key >= 2.
			inclusive = this._direction ? other._minIncluding : other._maxIncluding;
			check = this._direction ? otherMin : otherMax;
			sign = Compare(thisBounds, check);
			if (sign == 0)
			{
				if (!limitIncluding && inclusive)
				{
					thisBounds = check;
					limitIncluding = inclusive;
				}
				// else use this limit
			}
			else if (this._direction ? sign > 0 : sign < 0)// direction affects Compare result
			{
				// new limit is from other
				thisBounds = check;
				limitIncluding = inclusive;
				thisPredicate = otherPredicate;
			}

			// The merged range is looked up without ordering.
			if (this._direction)
			{
				return GetScanner().FindGreater(
					thisBounds,
					limitIncluding,
					thisPredicate,
					C1.LiveLinq.Order.Unordered).GetEnumerator();
			}
			else
			{
				return GetScanner().FindLess(
					thisBounds,
					limitIncluding,
					thisPredicate,
					C1.LiveLinq.Order.Unordered).GetEnumerator();
			}
		}

		public override IndexScanOp<T> TryMerge(PhysicalOperator<T> another, MergeType type)
		{
			// Only opposite rays with the same key order merge, and the greater ray supplies the
			// segment's minimum. Example: key >= 3 intersected with key < 8 becomes [3, 8).
			if (type == MergeType.Intersection && another is RayIndexScan<T, TKey> scan &&
				scan._direction != _direction && scan.KeyOrder == KeyOrder)
			{
				if (this._direction)
				{
					return new SegmentIndexScan<T,TKey>(IndexSource, _limit, _limitIncluding, scan._limit, scan._limitIncluding, KeyOrder);
				}
				else
				{
					return new SegmentIndexScan<T,TKey>(IndexSource, scan._limit, scan._limitIncluding, _limit, _limitIncluding, KeyOrder);
				}
			}
			return base.TryMerge(another, type);
		}
	}
}
