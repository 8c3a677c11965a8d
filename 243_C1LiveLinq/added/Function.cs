// Written for the build: the function wrapper the files pass around as Function<..> (no part
// holds it). It keeps a lambda expression (for query analysis) and its compiled delegate; only
// the members the built files call.
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq
{
    internal class Function<T, TResult>
    {
        private Func<T, TResult> _delegate;

        public Function(Expression<Func<T, TResult>> expression)
        {
            Argument.NotNull(expression, "expression");
            Expression = expression;
        }

        public Expression<Func<T, TResult>> Expression { get; }

        public Func<T, TResult> AsDelegate() => _delegate ?? (_delegate = Expression.Compile());

        public override string ToString() => Expression.ToString();
    }

    internal class Function<T1, T2, TResult>
    {
        private Func<T1, T2, TResult> _delegate;

        public Function(Expression<Func<T1, T2, TResult>> expression)
        {
            Argument.NotNull(expression, "expression");
            Expression = expression;
        }

        public Expression<Func<T1, T2, TResult>> Expression { get; }

        public Func<T1, T2, TResult> AsDelegate() => _delegate ?? (_delegate = Expression.Compile());

        public override string ToString() => Expression.ToString();
    }
}
