// Written for the build: the function wrappers the files pass around as Function<..> (no part holds
// them). A function keeps a lambda expression (for query analysis) and its compiled delegate; one made
// from a delegate only (Lambda.ToFunc) gets a lambda that invokes that delegate. Only the members the files call.
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq
{
    /// <summary>
    /// A lambda expression with its delegate compiled on first use.
    /// </summary>
    internal abstract class Lambda<TDelegate> where TDelegate : class
    {
        private TDelegate _delegate;

        protected Lambda(Expression<TDelegate> expression)
        {
            Argument.NotNull(expression, "expression");
            Expression = expression;
        }

        public Expression<TDelegate> Expression { get; }

        public Expression Body => Expression.Body;

        public System.Collections.ObjectModel.ReadOnlyCollection<ParameterExpression> Parameters => Expression.Parameters;

        public TDelegate AsDelegate() => _delegate ?? (_delegate = Compile());

        /// <summary>Makes the delegate AsDelegate returns (once).</summary>
        protected virtual TDelegate Compile() => Expression.Compile();

        public static explicit operator TDelegate(Lambda<TDelegate> lambda) => lambda == null ? null : lambda.AsDelegate();

        public override string ToString() => Expression.ToString();
    }

    internal class Function<T, TResult> : Lambda<Func<T, TResult>>
    {
        public Function(Expression<Func<T, TResult>> expression) : base(expression)
        {
        }

        /// <summary>A function over a lambda of another delegate type with one parameter of a type T converts to.</summary>
        public Function(LambdaExpression expression) : base(Lambda.Retype<Func<T, TResult>>(expression))
        {
        }

        /// <summary>The function with the given body over parameter.</summary>
        public Function(Expression body, ParameterExpression parameter) : base(Lambda.Function<T, TResult>(body, parameter))
        {
        }

        public static implicit operator Function<T, TResult>(Func<T, TResult> function) => function.ToFunc();

        public static implicit operator Func<T, TResult>(Function<T, TResult> function) => function == null ? null : function.AsDelegate();

        public ParameterExpression Parameter => Expression.Parameters[0];

        public TResult Invoke(T arg) => AsDelegate()(arg);

        /// <summary>
        /// True when the function returns its argument (x => x), or with allowConversion, its argument
        /// converted to the result type.
        /// </summary>
        public virtual bool IsIdentityFunction(bool allowConversion = false)
        {
            return Expression.IsIdentityFunction(allowConversion);
        }

        /// <summary>
        /// This function applied to the result of inner: x => this(inner(x)).
        /// </summary>
        public Function<TNew, TResult> Substitute<TNew, TArg>(Function<TNew, TArg> inner)
        {
            Argument.NotNull(inner, "inner");
            Expression argument = inner.Body;
            if (argument.Type != typeof(T))
                argument = System.Linq.Expressions.Expression.Convert(argument, typeof(T));
            return new Function<TNew, TResult>(Lambda.Function<TNew, TResult>(Body.Replace(Parameter, argument), inner.Parameter));
        }

        /// <summary>
        /// The function that gives back the argument from a result (r => x), or null when the result does not
        /// carry the argument.
        /// </summary>
        public Function<TResult, T> Invert()
        {
            var inverted = Lambda.Invert(Expression, 0);
            return inverted == null ? null : new Function<TResult, T>(inverted);
        }
    }

    internal class Function<T1, T2, TResult> : Lambda<Func<T1, T2, TResult>>
    {
        public Function(Expression<Func<T1, T2, TResult>> expression) : base(expression)
        {
        }

        public Function(LambdaExpression expression) : base(Lambda.Retype<Func<T1, T2, TResult>>(expression))
        {
        }

        public static implicit operator Function<T1, T2, TResult>(Func<T1, T2, TResult> function) => function.ToFunc();

        public static implicit operator Func<T1, T2, TResult>(Function<T1, T2, TResult> function) => function == null ? null : function.AsDelegate();

        public ParameterExpression Parameter1 => Expression.Parameters[0];

        public ParameterExpression Parameter2 => Expression.Parameters[1];

        public TResult Invoke(T1 arg1, T2 arg2) => AsDelegate()(arg1, arg2);

        /// <summary>The same function with its parameters swapped: (y, x) => this(x, y).</summary>
        public Function<T2, T1, TResult> AsReversed()
        {
            return new Function<T2, T1, TResult>(System.Linq.Expressions.Expression.Lambda<Func<T2, T1, TResult>>(Body, Parameter2, Parameter1));
        }

        /// <summary>The function that gives back the first argument from a result, or null.</summary>
        public Function<TResult, T1> InvertParameter1()
        {
            var inverted = Lambda.Invert(Expression, 0);
            return inverted == null ? null : new Function<TResult, T1>(inverted);
        }

        /// <summary>The function that gives back the second argument from a result, or null.</summary>
        public Function<TResult, T2> InvertParameter2()
        {
            var inverted = Lambda.Invert(Expression, 1);
            return inverted == null ? null : new Function<TResult, T2>(inverted);
        }

        /// <summary>True when the function returns its first argument (with allowConversion, also converted).</summary>
        public bool ReturnsParameter1(bool allowConversion)
        {
            var body = allowConversion ? Body.StripConversion() : Body;
            return body == Parameter1;
        }

        /// <summary>True when the function returns its second argument (with allowConversion, also converted).</summary>
        public bool ReturnsParameter2(bool allowConversion)
        {
            var body = allowConversion ? Body.StripConversion() : Body;
            return body == Parameter2;
        }

        /// <summary>
        /// The lambda that gives back the argument at ordinal (0 or 1) from a result, or null.
        /// </summary>
        public LambdaExpression Invert(int ordinal)
        {
            return Lambda.Invert(Expression, ordinal);
        }
    }
}
