// Written for the build: building, converting and inverting lambdas (Lambda.* and the ToFunc extensions
// the files call; no part holds them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal static class Lambda
    {
        public static Expression<Func<T, TResult>> Function<T, TResult>(Expression body, ParameterExpression parameter)
        {
            return Expression.Lambda<Func<T, TResult>>(body.EnsureType(typeof(TResult)), parameter);
        }

        public static Expression<Func<T1, T2, TResult>> Function<T1, T2, TResult>(Expression body, ParameterExpression parameter1, ParameterExpression parameter2)
        {
            return Expression.Lambda<Func<T1, T2, TResult>>(body.EnsureType(typeof(TResult)), parameter1, parameter2);
        }

        /// <summary>A lambda of the delegate type its body and parameters give.</summary>
        public static LambdaExpression Function(Expression body, params ParameterExpression[] parameters)
        {
            return Expression.Lambda(body, parameters);
        }

        public static Function<T, TResult> ToFunc<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            return expression == null ? null : new Function<T, TResult>(expression);
        }

        public static Function<T1, T2, TResult> ToFunc<T1, T2, TResult>(this Expression<Func<T1, T2, TResult>> expression)
        {
            return expression == null ? null : new Function<T1, T2, TResult>(expression);
        }

        public static Function<T, TResult> ToFunc<T, TResult>(this Func<T, TResult> function)
        {
            return function == null ? null : new Function<T, TResult>(OfDelegate(function));
        }

        public static Function<T1, T2, TResult> ToFunc<T1, T2, TResult>(this Func<T1, T2, TResult> function)
        {
            return function == null ? null : new Function<T1, T2, TResult>(OfDelegate(function));
        }

        /// <summary>x => function(x), for a function known only as a delegate.</summary>
        internal static Expression<Func<T, TResult>> OfDelegate<T, TResult>(Func<T, TResult> function)
        {
            Argument.NotNull(function, "function");
            var x = Expression.Parameter(typeof(T), "x");
            return Expression.Lambda<Func<T, TResult>>(Expression.Invoke(Expression.Constant(function), x), x);
        }

        internal static Expression<Func<T1, T2, TResult>> OfDelegate<T1, T2, TResult>(Func<T1, T2, TResult> function)
        {
            Argument.NotNull(function, "function");
            var x = Expression.Parameter(typeof(T1), "x");
            var y = Expression.Parameter(typeof(T2), "y");
            return Expression.Lambda<Func<T1, T2, TResult>>(Expression.Invoke(Expression.Constant(function), x, y), x, y);
        }

        /// <summary>
        /// The lambda as an Expression of TDelegate: itself when it is one, else the same body with the
        /// parameters and result converted to the delegate's types.
        /// </summary>
        internal static Expression<TDelegate> Retype<TDelegate>(LambdaExpression expression)
        {
            Argument.NotNull(expression, "expression");
            var typed = expression as Expression<TDelegate>;
            if (typed != null)
                return typed;
            var invoke = typeof(TDelegate).GetMethod("Invoke");
            var parameterTypes = invoke.GetParameters().Select(p => p.ParameterType).ToArray();
            var lambda = expression.MakeParameterTypes(parameterTypes).MakeReturnType(invoke.ReturnType);
            return Expression.Lambda<TDelegate>(lambda.Body, lambda.Parameters);
        }

        /// <summary>The lambda's body with its parameters replaced by args, in order.</summary>
        public static Expression ExtractBody(LambdaExpression lambda, params Expression[] args)
        {
            Argument.NotNull(lambda, "lambda");
            if (args.Length != lambda.Parameters.Count)
                throw new ArgumentException(null, "args");
            var map = new Dictionary<Expression, Expression>();
            for (int i = 0; i < args.Length; i++)
                map[lambda.Parameters[i]] = args[i].EnsureType(lambda.Parameters[i].Type);
            return lambda.Body.Replace(x =>
            {
                Expression replacement;
                return map.TryGetValue(x, out replacement) ? replacement : ExpressionExtensions.Nothing;
            });
        }

        public static Expression ExtractBody<T, TResult>(Expression<Func<T, TResult>> lambda, Expression arg)
        {
            return ExtractBody((LambdaExpression)lambda, arg);
        }

        public static Expression ExtractBody<T1, T2, TResult>(Expression<Func<T1, T2, TResult>> lambda, Expression arg1, Expression arg2)
        {
            return ExtractBody((LambdaExpression)lambda, arg1, arg2);
        }

        /// <summary>
        /// r => (the argument at ordinal, read back from a result r of the lambda), or null when the result
        /// does not hold that argument: (o, i) => new { O = o, X = i.Y } inverts at 0 to r => r.O.
        /// </summary>
        public static LambdaExpression Invert(LambdaExpression resultSelector, int ordinal)
        {
            Argument.NotNull(resultSelector, "resultSelector");
            var parameter = resultSelector.Parameters[ordinal];
            return Invert(resultSelector, x => x == parameter, parameter.Type);
        }

        /// <summary>
        /// r => (the key the key selector gives for the argument at ordinal, read back from a result r), or
        /// null when the result holds neither that key nor the argument.
        /// </summary>
        public static LambdaExpression Invert(LambdaExpression resultSelector, int ordinal, LambdaExpression keySelector)
        {
            Argument.NotNull(resultSelector, "resultSelector");
            Argument.NotNull(keySelector, "keySelector");
            var parameter = resultSelector.Parameters[ordinal];
            var key = ExtractBody(keySelector, parameter);
            var comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.None);
            var direct = Invert(resultSelector, x => comparer.Equals(x, key), key.Type);
            if (direct != null)
                return direct;
            var toArgument = Invert(resultSelector, ordinal);
            if (toArgument == null)
                return null;
            return Expression.Lambda(ExtractBody(keySelector, toArgument.Body), toArgument.Parameters);
        }

        private static LambdaExpression Invert(LambdaExpression resultSelector, Func<Expression, bool> isTarget, Type targetType)
        {
            var r = Expression.Parameter(resultSelector.Body.Type, "r");
            var path = FindPath(resultSelector.Body.StripConversion(), isTarget, r);
            return path == null ? null : Expression.Lambda(path.EnsureType(targetType), r);
        }

        /// <summary>The expression that reads, from what body evaluates to (given as result), a part isTarget matches.</summary>
        private static Expression FindPath(Expression body, Func<Expression, bool> isTarget, Expression result)
        {
            if (isTarget(body))
                return result;
            var nex = body as NewExpression;
            if (nex != null && nex.Members != null)
            {
                for (int i = 0; i < nex.Arguments.Count; i++)
                {
                    var member = nex.Members[i];
                    var found = FindPath(nex.Arguments[i].StripConversion(), isTarget, Expression.MakeMemberAccess(result, AsReadable(member)));
                    if (found != null)
                        return found;
                }
            }
            var init = body as MemberInitExpression;
            if (init != null)
            {
                foreach (var binding in init.Bindings.OfType<MemberAssignment>())
                {
                    var found = FindPath(binding.Expression.StripConversion(), isTarget, Expression.MakeMemberAccess(result, binding.Member));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The property behind an anonymous type's constructor member (given as its get accessor in old frameworks).</summary>
        private static System.Reflection.MemberInfo AsReadable(System.Reflection.MemberInfo member)
        {
            var method = member as System.Reflection.MethodInfo;
            if (method != null && method.IsSpecialName && method.Name.StartsWith("get_", StringComparison.Ordinal))
                return method.DeclaringType.GetProperty(method.Name.Substring(4));
            return member;
        }
    }
}
