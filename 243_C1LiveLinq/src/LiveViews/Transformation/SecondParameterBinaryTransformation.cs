/*
 * Holds one shared transformation per type pair whose selector (x, y) => y returns the inner
 * argument unchanged, built with null source infos.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
    internal static class SecondParameterBinaryTransformation<TSource, TResult>
    {
        public static readonly BinaryTransformation<TSource, TResult, TResult> Instance
            = new BinaryTransformation<TSource, TResult, TResult>(
                new Function<TSource, TResult, TResult>((Expression<Func<TSource, TResult, TResult>>)((x, y) => y)), null, null);
    }
}
