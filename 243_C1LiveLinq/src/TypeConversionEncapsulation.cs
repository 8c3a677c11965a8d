/*
 * Removes an outer Convert or ConvertChecked node from an expression and remembers its target type
 * and checkedness. Restore then wraps a rewritten expression back in the same kind of conversion.
 */
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq
{
    // Extracts conversion information from expression trees using Try/Finally
    internal class TypeConversionEncapsulation
    {
        private Type _convertType;
        private bool _checkedConversion;
        public TypeConversionEncapsulation(ref Expression expression)
        {
            if (expression.NodeType == ExpressionType.Convert ||
                expression.NodeType == ExpressionType.ConvertChecked)
            {
                _convertType = expression.Type;
                _checkedConversion = expression.NodeType == ExpressionType.ConvertChecked;
                var unary = (UnaryExpression)expression;
                expression = unary.Operand;
            }
        }
        public void Restore(ref Expression expr)
        {
            if (_convertType == null) return;
            if (_checkedConversion) expr = Expression.ConvertChecked(expr, _convertType);
            else expr = Expression.Convert(expr, _convertType);
            // Clearing the type makes later Restore calls do nothing, so the conversion is
            // reapplied at most once.
            _convertType = null;
        }
        public Expression Restore(Expression expr) { Restore(ref expr); return expr; }
    }
}
