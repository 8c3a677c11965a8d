/*
 * Keeps a live minimum or maximum of the items, combining each new item with the current extreme
 * through the supplied function.
 */
using System;
using System.Collections.Generic;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	internal class MinMaxViewImpl<TSource>
		: AggregationViewNoSeedNoSelector<TSource, TSource>
	{
		internal MinMaxViewImpl(ViewArgument<TSource> source, Function<TSource, TSource, TSource> funcAdd)
			: base(source, funcAdd, g_funcRemove, g_funcRemoveDefined, IdentityFunction<TSource>.Function)
		{}

		protected override UnaryView<TSource, TSource> Clone(ViewArgument<TSource> newSource)
		{
			return new MinMaxViewImpl<TSource>(newSource, RawFuncAdd);
		}

		private static readonly Function<TSource, TSource, TSource> g_funcRemove = new Function<TSource, TSource, TSource>((a, x) => a);
		/// <summary>
		/// Removing a value equal to the current extreme forces a rescan: for Max over 3 and 7,
		/// removing 3 keeps 7, while removing 7 rebuilds to 3.
		/// </summary>
		private static readonly Function<TSource, TSource, bool> g_funcRemoveDefined = new Function<TSource, TSource, bool>((a, x) => x == null || !EqualityComparer<TSource>.Default.Equals(x, a));
	}
}
