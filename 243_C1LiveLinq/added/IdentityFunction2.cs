// Written for the build: the two-argument identity lambdas the transformations use (IdentityFunction<T>
// of Functions.cs has the one-argument one; no part holds these).
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq
{
    internal static class IdentityFunction<T1, T2>
    {
        /// <summary>(x, y) =&gt; x</summary>
        public static readonly LambdaExpression Lambda1 = (Expression<Func<T1, T2, T1>>)((x, y) => x);

        /// <summary>(x, y) =&gt; y</summary>
        public static readonly LambdaExpression Lambda2 = (Expression<Func<T1, T2, T2>>)((x, y) => y);
    }
}
