/*
 * Counts source rows as a seeded aggregation: each row selects the value 1, the seed is 0, adds
 * increment the total and removes decrement it. The predicate variant checks its predicate both
 * when counting and when caching rows, so rows that were never counted are skipped on removal.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	/// <summary>
	/// View that provides number of items
	/// </summary>
	/// <typeparam name="TSource">Type of items</typeparam>
	internal class CountView<TSource> : AggregationViewWithSeed<TSource, int, int, int>
	{
		/// <summary>
		/// True, so null items are counted instead of being skipped by the base null checks.
		/// </summary>
		internal override bool CanProcessNulls => true;
		/// <summary>
		/// Example: three rows give 0 + 1 + 1 + 1 = 3; removing one gives 2 without rescanning the
		/// source.
		/// </summary>
		internal CountView(ViewArgument<TSource> source)
			: base(source, 0, g_funcAdd, g_funcRemove, Functions<int, int>.AlwaysTrue, g_selector, IdentityFunction<int>.Function)
		{} // for operators only...

		protected override UnaryView<TSource, int> Clone(ViewArgument<TSource> newSource)
		{
			return new CountView<TSource>(newSource);
		}

		private static readonly Function<int, int, int> g_funcAdd = new Function<int, int, int>((a, x) => a + 1);
		private static readonly Function<int, int, int> g_funcRemove = new Function<int, int, int>((a, x) => a - 1);
		private static readonly Function<TSource, int> g_selector = new Function<TSource, int>(x => 1);
	}

	/// <summary>
	/// View that provides number of items conforming to specified predicate
	/// </summary>
	/// <typeparam name="TSource">Type of items</typeparam>
	internal class CountViewWithPredicate<TSource> : CountView<TSource>
	{
		private readonly Function<TSource, Boolean> _predicate;

		internal CountViewWithPredicate(ViewArgument<TSource> source, Function<TSource, Boolean> predicate)
			: base(source)
		{
			_predicate = predicate;
		}

		protected override UnaryView<TSource, int> Clone(ViewArgument<TSource> newSource)
		{
			return new CountViewWithPredicate<TSource>(newSource, _predicate);
		}

		protected override void AccumulationStep(ref int accumulator, TSource sourceItem, ref bool empty)
		{
			if (_predicate.Invoke(sourceItem))
				base.AccumulationStep(ref accumulator, sourceItem, ref empty);
		}

		protected override int FuncAddSource(int a, TSource sourceItem, ref bool empty)
		{
			if (!_predicate.Invoke(sourceItem))
				return a;

			return base.FuncAddSource(a, sourceItem, ref empty);
		}

		/// <summary>
		/// Only matching rows are cached, so the cache and the empty flag follow matching rows
		/// alone.
		/// </summary>
		protected override void AddAccumulatedRow(ViewRow<TSource> row)
		{
			if (_predicate.Invoke(row.Item))
				base.AddAccumulatedRow(row);
		}

		/// <summary>
		/// A row missing from the cache was not counted, so returning false leaves the accumulator
		/// alone; x is set only to fill the out parameter.
		/// </summary>
		protected override bool RemoveAccumulatedRow(ViewRow<TSource> row, out int x)
		{
			if (!_accumulatedRows.ContainsKey(row))
			{
				x = 0;
				return false;
			}

			return base.RemoveAccumulatedRow(row, out x);
		}
	}
}
