// Written for the build: the predicate builders of the query optimizer (no part holds them).
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.Expressions
{
    internal static class ExpressionTools
    {
        /// <summary>The lambda in the canonical form the index matcher reads (see ExpressionPreparer).</summary>
        public static Expression<TDelegate> Prepare<TDelegate>(Expression<TDelegate> lambda)
        {
            Argument.NotNull(lambda, "lambda");
            return (Expression<TDelegate>)new ExpressionPreparer().Rewrite(lambda);
        }

        public static Function<T, TResult> Prepare<T, TResult>(Function<T, TResult> function)
        {
            Argument.NotNull(function, "function");
            var prepared = Prepare(function.Expression);
            return prepared == function.Expression ? function : new Function<T, TResult>(prepared);
        }

        /// <summary>value &gt; limit (or &gt;= with inclusive).</summary>
        public static Expression Greater(Expression value, Expression limit, bool inclusive)
        {
            limit = limit.EnsureType(value.Type);
            return inclusive ? Expression.GreaterThanOrEqual(value, limit) : Expression.GreaterThan(value, limit);
        }

        /// <summary>value &lt; limit (or &lt;= with inclusive).</summary>
        public static Expression Less(Expression value, Expression limit, bool inclusive)
        {
            limit = limit.EnsureType(value.Type);
            return inclusive ? Expression.LessThanOrEqual(value, limit) : Expression.LessThan(value, limit);
        }

        private static readonly System.Reflection.ConstructorInfo DateCtor = typeof(DateTime).GetConstructor(new[] { typeof(int), typeof(int), typeof(int) });

        /// <summary>new DateTime(year, 1, 1).</summary>
        public static Expression StartOfYear(Expression year)
        {
            return Expression.New(DateCtor, year.EnsureType(typeof(int)), Expression.Constant(1), Expression.Constant(1));
        }

        /// <summary>new DateTime(year + 1, 1, 1).</summary>
        public static Expression StartOfNextYear(Expression year)
        {
            return StartOfYear(Expression.Add(year.EnsureType(typeof(int)), Expression.Constant(1)));
        }
    }
}
