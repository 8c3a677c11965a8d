// Written for the build: the expression-tree helpers the files call as extensions (replacing, walking,
// evaluating and combining trees; no part holds them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal static partial class ExpressionExtensions
    {
        /// <summary>
        /// What a replacer returns for a node it leaves alone: the node's children are then visited.
        /// </summary>
        public static readonly Expression Nothing = Expression.Default(typeof(void));

        #region Replace

        /// <summary>
        /// The tree with each node replaced by what replacer returns for it; where replacer returns
        /// <see cref="Nothing"/>, the node's children are visited instead.
        /// </summary>
        public static Expression Replace(this Expression expression, Func<Expression, Expression> replacer)
        {
            Argument.NotNull(replacer, "replacer");
            return new Replacer(replacer).Visit(expression);
        }

        /// <summary>The tree with every node that matches replaced by what replacement returns for it.</summary>
        public static Expression Replace(this Expression expression, Func<Expression, bool> match, Func<Expression, Expression> replacement)
        {
            return expression.Replace(x => match(x) ? replacement(x) : Nothing);
        }

        public static Expression Replace(this Expression expression, Func<Expression, bool> match, Expression replacement)
        {
            return expression.Replace(x => match(x) ? replacement : Nothing);
        }

        /// <summary>The tree with every occurrence of oldNode replaced by newNode.</summary>
        public static Expression Replace(this Expression expression, Expression oldNode, Expression newNode)
        {
            return expression.Replace(x => x == oldNode ? newNode : Nothing);
        }

        private sealed class Replacer : ExpressionVisitor
        {
            private readonly Func<Expression, Expression> _replacer;

            public Replacer(Func<Expression, Expression> replacer)
            {
                _replacer = replacer;
            }

            public override Expression Visit(Expression node)
            {
                if (node == null)
                    return null;
                var replacement = _replacer(node);
                return replacement == Nothing ? base.Visit(node) : replacement;
            }
        }

        #endregion

        #region Walking

        /// <summary>Every node of the tree, parents before their children.</summary>
        public static IEnumerable<Expression> Expand(this Expression expression)
        {
            return expression.Expand(x => true);
        }

        /// <summary>Every node of the tree, parents first; the children of a node are listed only when descend is true for it.</summary>
        public static IEnumerable<Expression> Expand(this Expression expression, Func<Expression, bool> descend)
        {
            var collector = new Collector(descend);
            collector.Visit(expression);
            return collector.Nodes;
        }

        private sealed class Collector : ExpressionVisitor
        {
            private readonly Func<Expression, bool> _descend;
            public readonly List<Expression> Nodes = new List<Expression>();

            public Collector(Func<Expression, bool> descend)
            {
                _descend = descend;
            }

            public override Expression Visit(Expression node)
            {
                if (node == null)
                    return null;
                Nodes.Add(node);
                return _descend(node) ? base.Visit(node) : node;
            }
        }

        /// <summary>True when node occurs in the tree.</summary>
        public static bool Contains(this Expression expression, Expression node)
        {
            return expression.Expand().Contains(node);
        }

        /// <summary>True when the lambda's body reads any of its parameters.</summary>
        public static bool IsDependentOnParameters(this LambdaExpression lambda)
        {
            return lambda.Body.Expand().Any(x => lambda.Parameters.Contains(x as ParameterExpression));
        }

        /// <summary>True when the lambda's body reads its parameter at ordinal.</summary>
        public static bool DependsOnParameter(this LambdaExpression lambda, int ordinal)
        {
            return lambda.Body.Contains(lambda.Parameters[ordinal]);
        }

        public static bool IsLogicalAnd(this Expression expression)
        {
            return expression.NodeType == ExpressionType.AndAlso;
        }

        #endregion

        #region Conversions

        /// <summary>The expression without the type conversions around it.</summary>
        public static Expression StripConversion(this Expression expression)
        {
            while (expression != null && (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked))
                expression = ((UnaryExpression)expression).Operand;
            return expression;
        }

        /// <summary>The expression converted to type when it is of another type.</summary>
        public static Expression EnsureType(this Expression expression, Type type)
        {
            return expression.Type == type ? expression : Expression.Convert(expression, type);
        }

        /// <summary>The lambda with its body converted to type.</summary>
        public static LambdaExpression MakeReturnType(this LambdaExpression lambda, Type type)
        {
            return lambda.Body.Type == type ? lambda : Expression.Lambda(lambda.Body.EnsureType(type), lambda.Parameters);
        }

        /// <summary>The lambda with parameters of the given types, each converted to the type the body reads.</summary>
        public static LambdaExpression MakeParameterTypes(this LambdaExpression lambda, params Type[] types)
        {
            if (types.Length != lambda.Parameters.Count)
                throw new ArgumentException(null, "types");
            var parameters = new ParameterExpression[types.Length];
            var arguments = new Expression[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                var old = lambda.Parameters[i];
                parameters[i] = old.Type == types[i] ? old : Expression.Parameter(types[i], old.Name);
                arguments[i] = parameters[i].EnsureType(old.Type);
            }
            return Expression.Lambda(Lambda.ExtractBody(lambda, arguments), parameters);
        }

        /// <summary>The lambda without the conversion around its body.</summary>
        public static LambdaExpression RemoveResultConversion(this LambdaExpression lambda)
        {
            var body = lambda.Body.StripConversion();
            return body == lambda.Body ? lambda : Expression.Lambda(body, lambda.Parameters);
        }

        /// <summary>True for x => x (with allowConversion, also x => (TResult)x).</summary>
        public static bool IsIdentityFunction(this LambdaExpression lambda, bool allowConversion = false)
        {
            if (lambda.Parameters.Count != 1)
                return false;
            var body = allowConversion ? lambda.Body.StripConversion() : lambda.Body;
            return body == lambda.Parameters[0];
        }

        #endregion

        #region Evaluation

        /// <summary>The value of an expression that reads no parameters.</summary>
        public static object Eval(this Expression expression)
        {
            var constant = expression as ConstantExpression;
            if (constant != null)
                return constant.Value;
            var member = expression as MemberExpression;
            if (member != null && (member.Expression == null || member.Expression.NodeType == ExpressionType.Constant))
            {
                object owner = member.Expression == null ? null : ((ConstantExpression)member.Expression).Value;
                var field = member.Member as System.Reflection.FieldInfo;
                if (field != null)
                    return field.GetValue(owner);
                var property = member.Member as System.Reflection.PropertyInfo;
                if (property != null)
                    return property.GetValue(owner, null);
            }
            return Expression.Lambda<Func<object>>(expression.EnsureType(typeof(object))).Compile()();
        }

        public static T Eval<T>(this Expression expression)
        {
            return (T)expression.Eval();
        }

        /// <summary>The expression as a key value evaluated each time it is read.</summary>
        public static Constant<T> ToConst<T>(this Expression expression)
        {
            return new Constant<T>(expression);
        }

        #endregion

        #region Combining

        /// <summary>left &amp;&amp; right, or the one that is not null.</summary>
        public static Expression SafeAndAlso(this Expression left, Expression right)
        {
            if (left == null)
                return right;
            if (right == null)
                return left;
            return Expression.AndAlso(left, right);
        }

        /// <summary>The conjunction of two predicates over the same argument, on the left one's parameter.</summary>
        public static LambdaExpression SafeAndAlso(this LambdaExpression left, LambdaExpression right)
        {
            if (left == null)
                return right;
            if (right == null)
                return left;
            return Expression.Lambda(Expression.AndAlso(left.Body, Lambda.ExtractBody(right, left.Parameters.ToArray())), left.Parameters);
        }

        public static LambdaExpression AndAlso(LambdaExpression left, LambdaExpression right)
        {
            Argument.NotNull(left, "left");
            Argument.NotNull(right, "right");
            return left.SafeAndAlso(right);
        }

        public static Function<T, bool> AndAlso<T>(this Function<T, bool> left, Expression<Func<T, bool>> right)
        {
            if (right == null)
                return left;
            if (left == null)
                return new Function<T, bool>(right);
            return new Function<T, bool>(left.Expression.SafeAndAlso(right));
        }

        /// <summary>
        /// The function over g's result that equals f: f(x) = result(g(x)). Each occurrence of g's body in
        /// f's body becomes the new parameter; null when f reads its argument elsewhere.
        /// </summary>
        public static LambdaExpression InvertSubstitution(this LambdaExpression f, LambdaExpression g)
        {
            Argument.NotNull(f, "f");
            Argument.NotNull(g, "g");
            if (f.Parameters.Count != 1 || g.Parameters.Count != 1 || f.Parameters[0].Type != g.Parameters[0].Type)
                return null;
            var x = f.Parameters[0];
            var gBody = Lambda.ExtractBody(g, x);
            var k = Expression.Parameter(gBody.Type, "k");
            var comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.None);
            var body = f.Body.Replace(node => comparer.Equals(node, gBody) ? k : Nothing);
            if (body.Contains(x))
                return null;
            return Expression.Lambda(body, k);
        }

        #endregion

        /// <summary>The lambda as text for an XML attribute.</summary>
        public static string ToXmlFriendlyString(this LambdaExpression lambda)
        {
            return lambda == null ? string.Empty : lambda.ToString();
        }
    }
}

namespace C1.LiveLinq.Expressions
{
    internal static partial class ExpressionExtensions
    {
        /// <summary>The lambda's body with its parameters replaced by args.</summary>
        public static Expression ExtractBody(this LambdaExpression lambda, params Expression[] args)
        {
            return Lambda.ExtractBody(lambda, args);
        }

        /// <summary>r =&gt; (the argument at ordinal, read back from a result r), or null.</summary>
        public static LambdaExpression Invert(this LambdaExpression lambda, int ordinal)
        {
            return Lambda.Invert(lambda, ordinal);
        }

        /// <summary>
        /// The lambda with each read of a member of a reference that may be null (not a parameter or
        /// constant) guarded: a null reference gives the member type's default instead of an exception.
        /// </summary>
        public static LambdaExpression EliminateNulls(this LambdaExpression lambda)
        {
            var body = lambda.Body.Replace(x =>
            {
                var member = x as MemberExpression;
                if (member == null || member.Expression == null || member.Expression.Type.IsValueType
                    || member.Expression.NodeType == ExpressionType.Parameter || member.Expression.NodeType == ExpressionType.Constant)
                    return Nothing;
                var owner = member.Expression.EliminateNullsIn();
                return Expression.Condition(
                    Expression.Equal(owner, Expression.Constant(null, owner.Type)),
                    Expression.Default(member.Type),
                    Expression.MakeMemberAccess(owner, member.Member));
            });
            return Expression.Lambda(lambda.Type, body, lambda.Parameters);
        }

        private static Expression EliminateNullsIn(this Expression expression)
        {
            return Expression.Lambda(expression).EliminateNulls().Body;
        }
    }
}
