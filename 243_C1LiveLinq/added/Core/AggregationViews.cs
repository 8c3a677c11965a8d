// Written for the build: the sum and the selector-based min/max aggregations that LiveViewExtensions
// creates (no part holds them); they are built, like MinMaxViewImpl and NullableMinMaxViewImpl beside them,
// on the aggregation bases of AggregateView.cs. A sum of no items (or of nulls only) is zero, as in LINQ;
// a min or max of nullable values skips the nulls and is null when nothing is left.
using System;
using System.Collections.Generic;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
    internal class SumViewImpl<T> : AggregationViewNoSeedNoSelector<T, T>
    {
        internal SumViewImpl(ViewArgument<T> source, Function<T, T, T> funcAdd, Function<T, T, T> funcRemove)
            : base(source, funcAdd, funcRemove, Functions<T, T>.AlwaysTrue, IdentityFunction<T>.Function)
        {
        }

        protected override UnaryView<T, T> Clone(ViewArgument<T> newSource)
        {
            return new SumViewImpl<T>(newSource, RawFuncAdd, RawFuncRemove);
        }

        protected override bool IsEmptyAllowed { get { return true; } }

        protected override void AfterAccumulationSteps(ref T accumulator, bool empty)
        {
            if (empty)
                accumulator = default(T);
        }
    }

    internal class SumWithSelectorViewImpl<TSource, T> : AggregationViewNoSeed<TSource, T, T>
    {
        internal SumWithSelectorViewImpl(ViewArgument<TSource> source, Function<T, T, T> funcAdd, Function<T, T, T> funcRemove, Function<TSource, T> selector)
            : base(source, funcAdd, funcRemove, Functions<T, T>.AlwaysTrue, selector, IdentityFunction<T>.Function)
        {
        }

        protected override UnaryView<TSource, T> Clone(ViewArgument<TSource> newSource)
        {
            return new SumWithSelectorViewImpl<TSource, T>(newSource, RawFuncAdd, RawFuncRemove, _selector);
        }

        protected override bool IsEmptyAllowed { get { return true; } }

        protected override void AfterAccumulationSteps(ref T accumulator, bool empty)
        {
            if (empty)
                accumulator = default(T);
        }
    }

    internal class NullableSumViewImpl<T> : AggregationViewNoSeedNoSelector<T?, T?> where T : struct
    {
        internal NullableSumViewImpl(ViewArgument<T?> source, Function<T?, T?, T?> funcAdd, Function<T?, T?, T?> funcRemove)
            : base(source, funcAdd, funcRemove, Functions<T?, T?>.AlwaysTrue, IdentityFunction<T?>.Function)
        {
        }

        protected override UnaryView<T?, T?> Clone(ViewArgument<T?> newSource)
        {
            return new NullableSumViewImpl<T>(newSource, RawFuncAdd, RawFuncRemove);
        }

        protected override bool IsEmptyAllowed { get { return true; } }

        protected override T? FuncAdd(T? a, T? x, ref bool empty)
        {
            return NullableSum.Add(a, x, ref empty, RawFuncAdd);
        }

        protected override T? FuncRemove(T? a, T? x)
        {
            return x == null ? a : base.FuncRemove(a, x);
        }

        protected override void AfterAccumulationSteps(ref T? accumulator, bool empty)
        {
            if (empty || accumulator == null)
                accumulator = default(T);
        }
    }

    internal class NullableSumWithSelectorViewImpl<TSource, T> : AggregationViewNoSeed<TSource, T?, T?> where T : struct
    {
        internal NullableSumWithSelectorViewImpl(ViewArgument<TSource> source, Function<T?, T?, T?> funcAdd, Function<T?, T?, T?> funcRemove, Function<TSource, T?> selector)
            : base(source, funcAdd, funcRemove, Functions<T?, T?>.AlwaysTrue, selector, IdentityFunction<T?>.Function)
        {
        }

        protected override UnaryView<TSource, T?> Clone(ViewArgument<TSource> newSource)
        {
            return new NullableSumWithSelectorViewImpl<TSource, T>(newSource, RawFuncAdd, RawFuncRemove, _selector);
        }

        protected override bool IsEmptyAllowed { get { return true; } }

        protected override T? FuncAdd(T? a, T? x, ref bool empty)
        {
            return NullableSum.Add(a, x, ref empty, RawFuncAdd);
        }

        protected override T? FuncRemove(T? a, T? x)
        {
            return x == null ? a : base.FuncRemove(a, x);
        }

        protected override void AfterAccumulationSteps(ref T? accumulator, bool empty)
        {
            if (empty || accumulator == null)
                accumulator = default(T);
        }
    }

    internal static class NullableSum
    {
        /// <summary>a + x where a null x adds nothing and the first value starts the sum.</summary>
        public static T? Add<T>(T? a, T? x, ref bool empty, Function<T?, T?, T?> add) where T : struct
        {
            if (x == null)
                return a;
            if (empty || a == null)
            {
                empty = false;
                return x;
            }
            return add.Invoke(a, x);
        }
    }

    internal class NullableMinMaxWithSelectorViewImpl<TSource, T> : AggregationViewNoSeed<TSource, T?, T?> where T : struct
    {
        private readonly Function<T, T, T> _funcMinMax;

        internal NullableMinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<T, T, T> funcAdd, Function<TSource, T?> selector)
            : base(source, null, g_funcRemove, g_funcRemoveDefined, selector, IdentityFunction<T?>.Function)
        {
            _funcMinMax = funcAdd;
        }

        protected override UnaryView<TSource, T?> Clone(ViewArgument<TSource> newSource)
        {
            return new NullableMinMaxWithSelectorViewImpl<TSource, T>(newSource, _funcMinMax, _selector);
        }

        protected override bool IsEmptyAllowed { get { return true; } }

        protected override T? FuncAdd(T? a, T? x, ref bool empty)
        {
            if (x == null)
                return a;
            if (empty || a == null)
            {
                empty = false;
                return x;
            }
            return _funcMinMax.Invoke(a.Value, x.Value);
        }

        protected override void AfterAccumulationSteps(ref T? accumulator, bool empty)
        {
            if (empty)
                accumulator = null;
        }

        private static readonly Function<T?, T?, T?> g_funcRemove = new Function<T?, T?, T?>((a, x) => a);
        private static readonly Function<T?, T?, bool> g_funcRemoveDefined = new Function<T?, T?, bool>((a, x) => x == null || !EqualityComparer<T?>.Default.Equals(x, a));
    }

    /// <summary>The least (isMin) or greatest value the selector gives, by the value type's default order.</summary>
    internal class ComparableMinMaxWithSelectorViewImpl<TSource, TResult> : MinMaxWithSelectorViewImpl<TSource, TResult>
    {
        private readonly bool _isMin;

        internal ComparableMinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<TSource, TResult> selector, bool isMin)
            : base(source, isMin ? g_min : g_max, selector)
        {
            _isMin = isMin;
        }

        protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
        {
            return new ComparableMinMaxWithSelectorViewImpl<TSource, TResult>(newSource, _selector, _isMin);
        }

        private static readonly Function<TResult, TResult, TResult> g_min =
            new Function<TResult, TResult, TResult>((a, x) => Comparer<TResult>.Default.Compare(x, a) < 0 ? x : a);

        private static readonly Function<TResult, TResult, TResult> g_max =
            new Function<TResult, TResult, TResult>((a, x) => Comparer<TResult>.Default.Compare(x, a) > 0 ? x : a);
    }
}
