/*
 * Scans an index for keys between a lower and an upper bound, each a constant expression with its
 * own inclusiveness. GetQuery reuses the last FindBetween result while both evaluated bounds equal
 * those of the previous lookup. Union with another segment drops empty sides, concatenates
 * disjoint ranges, and otherwise looks up one widened range. Unions with other scan kinds are sent
 * back to those classes, and the static IsEmpty is shared with RayIndexScan.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{

	internal sealed class SegmentIndexScan<T, TKey> : IndexScanOp<T, TKey>
	{
		public readonly Constant<TKey> _min;
		public readonly Constant<TKey> _max;
		public readonly bool _minIncluding;
		public readonly bool _maxIncluding;

		private Function<T, bool> _predicate;
		private TKey _lastMin;
		private TKey _lastMax;
		private IndexQuery<T> _lastQuery;

		public SegmentIndexScan(
			IndexSource<T> indexSource,
			Constant<TKey> min, bool minInclusive,
			Constant<TKey> max, bool maxInclusive,
			Order order)
			: base(indexSource, order)
		{
			_min = min;
			_maxIncluding = maxInclusive;
			_max = max;
			_minIncluding = minInclusive;
		}

		public SegmentIndexScan(
			IndexSource<T> indexSource,
			Expression min, bool minInclusive,
			Expression max, bool maxInclusive,
			Order order)
			: this(indexSource,
				  new Constant<TKey>(min), minInclusive,
				  new Constant<TKey>(max), maxInclusive,
				  order)
		{
		}

		public override Function<T, bool> Predicate
		{
			get
			{
				if (_predicate == null)
				{
					// The predicate is the min check AND the max check over the key expression,
					// built once and cached.
					var predicateMin = ExpressionTools.Greater(KeyBody, _min.Expression, _minIncluding);
					var predicateMax = ExpressionTools.Less(KeyBody, _max.Expression, _maxIncluding);
					_predicate = CreateKeyPredicate(Expression.AndAlso(predicateMin, predicateMax));
				}
				return _predicate;
			}
		}

		public override IndexQuery<T> GetQuery()
		{
			var min = _min.Eval();
			var max = _max.Eval();

			// A change in either evaluated bound forces a new FindBetween.
			if (_lastQuery == null || !Equals(min, _lastMin) || !Equals(max, _lastMax))
			{
				_lastQuery = GetScanner().FindBetween(min, _minIncluding, max, _maxIncluding, _keyPredicate, KeyOrder);
				_lastMax = max;
				_lastMin = min;
			}
			return _lastQuery;
		}

		protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, TKey> op) => op.Union(this);

		public override IEnumerator<T> Union(PointIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(PointsIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(RayIndexScan<T, TKey> other) => other.Union(this);

		public override IEnumerator<T> Union(SegmentIndexScan<T, TKey> other)
		{
			var thisMin = _min.Eval();
			var thisMax = _max.Eval();
			var otherMin = other._min.Eval();
			var otherMax = other._max.Eval();
			// empty
			if (IsEmpty(thisMin, _minIncluding, thisMax, _maxIncluding))
			{
				if (IsEmpty(otherMin, other._minIncluding, otherMax, other._maxIncluding))
				{
					return EmptyEnumerator<T>.Instance;
				}
				else
				{
					return other.GetEnumerator();
				}
			}
			else if (IsEmpty(otherMin, other._minIncluding, otherMax, other._maxIncluding))
			{
				return GetEnumerator();
			}
			else
			{
				// thisMin is compared with otherMax and thisMax with otherMin to see whether the
				// ranges overlap or touch. Ranges that touch at one shared key merge only when
				// both sides include it. Example: [1, 5) and [5, 9] are concatenated, while [1, 5]
				// and [5, 9] merge to [1, 9].
				var compareMin = Compare(thisMin, otherMax);
				var compareMax = Compare(thisMax, otherMin);
				if (compareMin < 0)
				{
					if (compareMax < 0)
					{
						return ConcatWith(other);
					}
					else if (compareMax == 0 && (!_maxIncluding || !other._minIncluding))
					{
						return ConcatWith(other);
					}
				}
				else
				{
					if (compareMin > 0)
					{
						return ConcatWith(other);
					}
					else if (!_minIncluding || !other._maxIncluding)
					{
						return ConcatWith(other);
					}
				}

				// The merged range takes the lower of the two mins and the higher of the two
				// maxes, and the lookup passes a null key predicate.
				var min = GetLimit(thisMin, _minIncluding, otherMin, other._minIncluding, true, out var minIncluding);
				var max = GetLimit(thisMax, _maxIncluding, otherMax, other._maxIncluding, false, out var maxIncluding);

				return GetScanner().FindBetween(min, minIncluding, max, maxIncluding, null, GetCommonOrder(other)).GetEnumerator();
			}
		}

		public static bool IsEmpty(TKey min, bool minInclusive, TKey max, bool maxInclusive)
		{
			var sign = Compare(min, max);
			// Example: (4, 4] is empty, while [4, 4] holds the single key 4.
			return sign > 0 || (sign == 0 && (!minInclusive || !maxInclusive));
		}

		private static TKey GetLimit(TKey x, bool xIncluding, TKey y, bool yIncluding, bool getMin, out bool minInclusive)
		{
			var sign = Compare(x, y);
			if (!getMin)
			{
				// Flipping the sign lets the same branches pick the larger value for a max.
				// Example: maxes 5 and 9 give sign -1, flipped to 1, so 9 is chosen.
				sign *= -1;
			}
			TKey min;
			if (sign == 0)
			{
				min = x;
				// Equal bounds are inclusive if either side includes them.
				minInclusive = yIncluding || xIncluding;
			}
			else if (sign < 0)
			{
				min = x;
				minInclusive = xIncluding;
			}
			else
			{
				min = y;
				minInclusive = yIncluding;
			}

			return min;
		}

		public override IEnumerator<T> Union(ContainsIndexScan<T, TKey> other) => other.Union(this);

	}
}
