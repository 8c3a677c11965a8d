// Written for the build: the base of the optimizer's expression preparer (no part holds it). It rewrites a
// predicate into the form the index matcher looks for: a comparison with the constant side on the left
// is turned around (5 < x.A becomes x.A > 5), and a negated comparison becomes the opposite comparison
// (!(x.A == 5) becomes x.A != 5).
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal abstract class CanonicalExpressionRewriter
    {
        /// <summary>The expression in canonical form.</summary>
        public Expression Rewrite(Expression expr)
        {
            return Visit(expr);
        }

        protected virtual Expression Visit(Expression expr)
        {
            if (expr == null)
                return null;
            var binary = expr as BinaryExpression;
            if (binary != null)
                return VisitBinary(binary);
            if (expr.NodeType == ExpressionType.Not)
            {
                var operand = Visit(((UnaryExpression)expr).Operand);
                var comparison = operand as BinaryExpression;
                if (comparison != null && comparison.Method == null)
                {
                    switch (comparison.NodeType)
                    {
                        case ExpressionType.Equal: return Expression.NotEqual(comparison.Left, comparison.Right);
                        case ExpressionType.NotEqual: return Expression.Equal(comparison.Left, comparison.Right);
                    }
                }
                return Expression.Not(operand);
            }
            var lambda = expr as LambdaExpression;
            if (lambda != null)
                return Expression.Lambda(lambda.Type, Visit(lambda.Body), lambda.Parameters);
            return expr;
        }

        private Expression VisitBinary(BinaryExpression binary)
        {
            var left = Visit(binary.Left);
            var right = Visit(binary.Right);
            if (binary.Method == null && IsConstant(left) && !IsConstant(right))
            {
                switch (binary.NodeType)
                {
                    case ExpressionType.LessThan: return Expression.GreaterThan(right, left);
                    case ExpressionType.LessThanOrEqual: return Expression.GreaterThanOrEqual(right, left);
                    case ExpressionType.GreaterThan: return Expression.LessThan(right, left);
                    case ExpressionType.GreaterThanOrEqual: return Expression.LessThanOrEqual(right, left);
                    case ExpressionType.Equal: return Expression.Equal(right, left);
                    case ExpressionType.NotEqual: return Expression.NotEqual(right, left);
                }
            }
            if (left == binary.Left && right == binary.Right)
                return binary;
            return Expression.MakeBinary(binary.NodeType, left, right, binary.IsLiftedToNull, binary.Method, binary.Conversion);
        }

        private static bool IsConstant(Expression expr)
        {
            return expr.NodeType == ExpressionType.Constant;
        }
    }
}
