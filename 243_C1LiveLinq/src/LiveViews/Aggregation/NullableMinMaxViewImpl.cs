/*
 * Keeps a live minimum or maximum over nullable values, skipping nulls and yielding null instead
 * of throwing when no non-null value remains.
 */
using System;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
    internal class NullableMinMaxViewImpl<TSource>
        : MinMaxViewImpl<TSource?>
        where TSource : struct
    {
        private readonly Function<TSource, TSource, TSource> _funcAdd; // min or max

        /// <summary>
        /// The base gets no add function because FuncAdd is fully overridden to apply the
        /// non-nullable one to unwrapped values.
        /// </summary>
        internal NullableMinMaxViewImpl(ViewArgument<TSource?> source, Function<TSource, TSource, TSource> funcAdd)
            : base(source, null)
        {
            _funcAdd = funcAdd;
        }

        protected override UnaryView<TSource?, TSource?> Clone(ViewArgument<TSource?> newSource)
        {
            return new NullableMinMaxViewImpl<TSource>(newSource, _funcAdd);
        }

        protected override void AfterAccumulationSteps(ref TSource? accumulator, bool empty)
        {
            if (empty)
                accumulator = null; // precondition: this is T which must accept assigning null
        }

        protected override TSource? FuncAdd(TSource? a, TSource? x, ref bool empty)
        {
            if (x == null)
                return a;
            // Any value left in the accumulator is dropped while empty, so the first non-null
            // value becomes the extreme.
            if (empty)
                a = null;
            empty = false;
            if (a == null)
                return x;
            return _funcAdd.Invoke(a.Value, x.Value);
        }

        protected override Boolean IsEmptyAllowed { get { return true; } }
    }
}
