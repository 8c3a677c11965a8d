/*
 * Keeps a live minimum or maximum of values selected from each item; the result is the extreme
 * value itself, not the item it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	internal class MinMaxWithSelectorViewImpl<TSource, TResult>
		: AggregationViewNoSeed<TSource, TResult, TResult>
	{
		internal MinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<TResult, TResult, TResult> funcAdd, Function<TSource, TResult> selector)
			: base(source, funcAdd, g_funcRemove, g_funcRemoveDefined, selector, IdentityFunction<TResult>.Function)
		{}

		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new MinMaxWithSelectorViewImpl<TSource, TResult>(newSource, RawFuncAdd, _selector);
		}

		private static readonly Function<TResult, TResult, TResult> g_funcRemove = new Function<TResult, TResult, TResult>((a, x) => a);
		/// <summary>
		/// Needs no null test, since removal returns before this check when the image is null; only
		/// removing a value equal to the current extreme triggers a rebuild.
		/// </summary>
		private static readonly Function<TResult, TResult, bool> g_funcRemoveDefined = new Function<TResult, TResult, bool>((a, x) => !EqualityComparer<TResult>.Default.Equals(x, a));
	}
}
