/*
 * Flattens a filter tree. A binary expression is reduced bottom-up, and any reduced child that is
 * an n-ary expression with the same combination has its operands spliced into one combined list
 * instead of staying nested. Other expressions are returned unchanged.
 */
using C1.DataCollection;

namespace C1.DataEngine
{
    internal static class FilteExpressionEx
    {
        public static FilterExpression Reduce(this FilterExpression expression)
        {
            // Only binary nodes are reduced, so n-ary and leaf expressions, and anything nested
            // inside an n-ary, come back as they are.
            if (!(expression is FilterBinaryExpression ex))
                return expression;
            FilterExpression leftExpression = Reduce(ex.LeftExpression);
            FilterExpression rightExpression = Reduce(ex.RightExpression);
            FilterNaryExpression left = leftExpression as FilterNaryExpression;
            FilterNaryExpression right = rightExpression as FilterNaryExpression;
            // Merging needs a matching combination, so in And(Or(A,B),C) the Or(A,B) part stays a
            // single operand.
            bool mergeLeft = left != null && left.FilterCombination == ex.FilterCombination;
            bool mergeRight = right != null && right.FilterCombination == ex.FilterCombination;
            if (mergeLeft || mergeRight)
            {
                // Operand order is kept, left before right, so And(And(A,B),C) becomes And(A,B,C)
                // when the reduced left child is n-ary.
                System.Collections.Generic.List<FilterExpression> expressions = new System.Collections.Generic.List<FilterExpression>();
                if (mergeLeft)
                    expressions.AddRange(left.Expressions);
                else
                    expressions.Add(leftExpression);
                if (mergeRight)
                    expressions.AddRange(right.Expressions);
                else
                    expressions.Add(rightExpression);
                return FilterExpression.Combine(ex.FilterCombination, expressions.ToArray());
            }
            return FilterExpression.Combine(ex.FilterCombination, leftExpression, rightExpression);
        }
    }
}
