/*
 * Computes a live average from one accumulator that holds a running sum and count, in place of the
 * base view's plain accumulator functions. Adds and removes change the sum and count in place, and
 * the result is the supplied division of sum by count. The plain form throws on an empty source.
 * The nullable form keeps the sum null while nothing is counted and then yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.OpBagImpl;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	/// <summary>
	/// Structure for storing sum and count for working with average
	/// </summary>
	/// <typeparam name="TResult">Type of sum</typeparam>
	internal struct AverageAccumulator<TResult>
	{
		public TResult Sum;
		public Int32 Count;

		public override string ToString()
		{
			return "{ Sum = " + Sum + ", Count = " + Count + " }";
		}
	}

	internal class AverageViewImpl<TSource, TResult, TAvgResult> : AggregationViewImpl<TSource, TResult, AverageAccumulator<TResult>, TAvgResult>
	{
		protected readonly Function<TResult, TResult, TResult> _funcAdd, _funcRemove;
		protected readonly Function<TResult, Int32, TAvgResult> _division;

		/// <summary>
		/// The base receives null functions because FuncAdd, FuncRemove, FuncRemoveDefined and
		/// ResultSelector are all overridden to work on the sum and count.
		/// </summary>
		internal AverageViewImpl(ViewArgument<TSource> source, Function<TResult, TResult, TResult> funcAdd, Function<TResult, TResult, TResult> funcRemove,
			Function<TResult, Int32, TAvgResult> division, Function<TSource, TResult> selector) : base(source, null /* funcAdd */, null, null, selector, null)
		{
			_funcAdd = funcAdd;
			_funcRemove = funcRemove;
			_division = division;
		}

		protected override UnaryView<TSource, TAvgResult> Clone(ViewArgument<TSource> newSource)
		{
			return new AverageViewImpl<TSource, TResult, TAvgResult>(
					newSource, _funcAdd, _funcRemove, _division, _selector);
		}

		/// <summary>
		/// While empty, the first value starts the sum and sets the count to one, so no seed is
		/// needed. Example: adding 4 then 6 gives Sum 4, Count 1, then Sum 10, Count 2, and the
		/// result is division(10, 2).
		/// </summary>
		protected override AverageAccumulator<TResult> FuncAdd(AverageAccumulator<TResult> a, TResult x, ref bool empty)
		{
			var result = new AverageAccumulator<TResult>
			{
				Sum = x == null ? a.Sum : (empty ? x : _funcAdd.Invoke(a.Sum, x)),
				Count = empty ? 1 : (a.Count + 1),
			};
			if (x != null)
				empty = false;
			return result;
		}

		protected override AverageAccumulator<TResult> FuncRemove(AverageAccumulator<TResult> a, TResult x)
		{
			var result = new AverageAccumulator<TResult>
			{
				Sum = x == null ? a.Sum : _funcRemove.Invoke(a.Sum, x),
				Count = a.Count - 1,
			};
			return result;
		}

		/// <summary>
		/// Always true, so a removal never forces a rebuild; the removed value is taken off the sum
		/// and the count drops by one.
		/// </summary>
		protected override bool FuncRemoveDefined(AverageAccumulator<TResult> a, TResult x)
		{
			return true;
		}

		// Called only once, without raising events
		protected override TAvgResult ResultSelector(AverageAccumulator<TResult> a)
		{
			return _division.Invoke(a.Sum, a.Count);
		}

		/// <summary>
		/// False here, so GetValue throws on an empty source.
		/// </summary>
		protected override bool IsEmptyAllowed { get { return false; } }
	}

	internal class NullableAverageViewImpl<TSource, TResult, TAvgResult> : AverageViewImpl<TSource, TResult?, TAvgResult?>
		where TResult : struct
		where TAvgResult : struct
	{
		internal NullableAverageViewImpl(ViewArgument<TSource> source, Function<TResult?, TResult?, TResult?> funcAdd, Function<TResult?, TResult?, TResult?> funcRemove,
			Function<TResult?, Int32, TAvgResult?> division, Function<TSource, TResult?> selector) : base(source, funcAdd, funcRemove, division, selector)
		{
		}

		protected override UnaryView<TSource, TAvgResult?> Clone(ViewArgument<TSource> newSource)
		{
			return new NullableAverageViewImpl<TSource, TResult, TAvgResult>(
					newSource, _funcAdd, _funcRemove, _division, _selector);
		}

		protected override void AfterAccumulationSteps(ref AverageAccumulator<TResult?> accumulator, bool empty)
		{
			if (empty)
				accumulator.Sum = null;   // precondition: this is T which must accept assigning null
		}

		/// <summary>
		/// A rebuild restarts from a null sum and a zero count instead of a seed.
		/// </summary>
		protected override void BeforeAccumulationSteps(ref AverageAccumulator<TResult?> accumulator)
		{
			accumulator.Sum = null;
			accumulator.Count = 0;
		}

		/// <summary>
		/// The sum starts from GetValueOrDefault, so with int values the first non-null 3 gives
		/// funcAdd(0, 3); the count grows on every call.
		/// </summary>
		protected override AverageAccumulator<TResult?> FuncAdd(AverageAccumulator<TResult?> a, TResult? x, ref bool empty)
		{
			if (x != null)
				empty = false;
			var result = new AverageAccumulator<TResult?>()
			{
				Sum = x == null ? a.Sum : _funcAdd.Invoke(a.Sum.GetValueOrDefault(), x),
				Count = a.Count + 1,
			};
			return result;
		}

		/// <summary>
		/// When the count reaches zero the sum becomes null, so ResultSelector returns null instead
		/// of dividing.
		/// </summary>
		protected override AverageAccumulator<TResult?> FuncRemove(AverageAccumulator<TResult?> a, TResult? x)
		{
			var countAfterDecrement = a.Count - 1;
			var result = new AverageAccumulator<TResult?>()
			{
				Sum = countAfterDecrement == 0 ? null : (x == null ? a.Sum : _funcRemove.Invoke(a.Sum, x)),
				Count = countAfterDecrement,
			};
			return result;
		}

		// Called only once, without raising events
		protected override TAvgResult? ResultSelector(AverageAccumulator<TResult?> a)
		{
			if (a.Sum != null)
				return _division.Invoke(a.Sum, a.Count);
			else
				return null;
		}

		/// <summary>
		/// True, so GetValue on an empty source returns the null result instead of throwing.
		/// </summary>
		protected override Boolean IsEmptyAllowed { get { return true; } }
	}

}
