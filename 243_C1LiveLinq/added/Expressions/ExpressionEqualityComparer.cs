// Written for the build: structural equality of expression trees (index and order keys are matched by
// their key selectors; no part holds it). Two trees are equal when they have the same shape, node types,
// result types, members, methods and constant values; with ParametersByIndex, lambda parameters are
// matched by their position instead of their name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal sealed class ExpressionEqualityComparer : IEqualityComparer<Expression>, IEqualityComparer<LambdaExpression>
    {
        private readonly ExpressionComparisonOptions _options;

        public ExpressionEqualityComparer(ExpressionComparisonOptions options)
        {
            _options = options;
        }

        public bool Equals(Expression x, Expression y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return Flatten(x).SequenceEqual(Flatten(y));
        }

        /// <summary>
        /// Compares two trees whose free parameters are numbered by the given maps (a parameter of x and one of
        /// y are equal when they have the same number), as predicates over the same arguments are compared.
        /// </summary>
        public bool Equals(Expression x, Dictionary<ParameterExpression, int> xParameters, Expression y, Dictionary<ParameterExpression, int> yParameters)
        {
            if (x == null || y == null)
                return ReferenceEquals(x, y);
            return Flatten(x, xParameters).SequenceEqual(Flatten(y, yParameters));
        }

        private List<object> Flatten(Expression expression, Dictionary<ParameterExpression, int> parameters)
        {
            var flattener = new Flattener(true, parameters);
            flattener.Visit(expression);
            return flattener.Tokens;
        }

        public int GetHashCode(Expression obj)
        {
            if (obj == null)
                return 0;
            unchecked
            {
                int hash = 17;
                foreach (var token in Flatten(obj))
                    hash = hash * 31 + (token == null ? 0 : token.GetHashCode());
                return hash;
            }
        }

        bool IEqualityComparer<LambdaExpression>.Equals(LambdaExpression x, LambdaExpression y)
        {
            return Equals(x, y);
        }

        int IEqualityComparer<LambdaExpression>.GetHashCode(LambdaExpression obj)
        {
            return GetHashCode(obj);
        }

        private List<object> Flatten(Expression expression)
        {
            var flattener = new Flattener((_options & ExpressionComparisonOptions.ParametersByIndex) != 0);
            flattener.Visit(expression);
            return flattener.Tokens;
        }

        /// <summary>
        /// Lists a tree in prefix order, one token per piece that makes two trees differ.
        /// </summary>
        private sealed class Flattener : ExpressionVisitor
        {
            private readonly bool _parametersByIndex;
            private readonly Dictionary<ParameterExpression, int> _parameterIndexes = new Dictionary<ParameterExpression, int>();
            public readonly List<object> Tokens = new List<object>();

            public Flattener(bool parametersByIndex)
            {
                _parametersByIndex = parametersByIndex;
            }

            public Flattener(bool parametersByIndex, Dictionary<ParameterExpression, int> parameterIndexes)
                : this(parametersByIndex)
            {
                foreach (var pair in parameterIndexes)
                    _parameterIndexes[pair.Key] = pair.Value;
            }

            public override Expression Visit(Expression node)
            {
                if (node == null)
                {
                    Tokens.Add(null);
                    return null;
                }
                Tokens.Add(node.NodeType);
                Tokens.Add(node.Type);
                return base.Visit(node);
            }

            protected override Expression VisitLambda<T>(Expression<T> node)
            {
                foreach (var parameter in node.Parameters)
                {
                    if (!_parameterIndexes.ContainsKey(parameter))
                        _parameterIndexes.Add(parameter, _parameterIndexes.Count);
                }
                Tokens.Add(node.Parameters.Count);
                return base.VisitLambda(node);
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                int index;
                if (_parametersByIndex && _parameterIndexes.TryGetValue(node, out index))
                    Tokens.Add(index);
                else
                    Tokens.Add(node.Name);
                return node;
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                Tokens.Add(node.Value);
                return node;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                Tokens.Add(node.Member);
                return base.VisitMember(node);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                Tokens.Add(node.Method);
                Tokens.Add(node.Arguments.Count);
                return base.VisitMethodCall(node);
            }

            protected override Expression VisitBinary(BinaryExpression node)
            {
                Tokens.Add(node.Method);
                return base.VisitBinary(node);
            }

            protected override Expression VisitUnary(UnaryExpression node)
            {
                Tokens.Add(node.Method);
                return base.VisitUnary(node);
            }

            protected override Expression VisitNew(NewExpression node)
            {
                Tokens.Add(node.Constructor);
                Tokens.Add(node.Arguments.Count);
                return base.VisitNew(node);
            }

            protected override MemberBinding VisitMemberBinding(MemberBinding node)
            {
                Tokens.Add(node.BindingType);
                Tokens.Add(node.Member);
                return base.VisitMemberBinding(node);
            }

            protected override Expression VisitNewArray(NewArrayExpression node)
            {
                Tokens.Add(node.Expressions.Count);
                return base.VisitNewArray(node);
            }

            protected override Expression VisitInvocation(InvocationExpression node)
            {
                Tokens.Add(node.Arguments.Count);
                return base.VisitInvocation(node);
            }
        }
    }

    internal static partial class ExpressionExtensions
    {
        /// <summary>
        /// True when both trees are structurally equal under the given options.
        /// </summary>
        public static bool DeepEquals(this Expression expression, Expression other, ExpressionComparisonOptions options)
        {
            return new ExpressionEqualityComparer(options).Equals(expression, other);
        }
    }

    internal static class LambdaParameterExtensions
    {
        /// <summary>The parameters of a lambda numbered by their position.</summary>
        public static Dictionary<ParameterExpression, int> GetParametersMap(this LambdaExpression lambda)
        {
            var map = new Dictionary<ParameterExpression, int>();
            for (int i = 0; i < lambda.Parameters.Count; i++)
                map[lambda.Parameters[i]] = i;
            return map;
        }
    }
}
