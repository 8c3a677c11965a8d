// Written for the build: a key value of an index scan given as an expression without parameters (a
// literal or a captured variable; no part holds the class). It is evaluated each time the scan runs, so
// a query re-run after its captured variables change uses their new values.
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal sealed class Constant<T>
    {
        private Func<T> _eval;

        public Constant(Expression expression)
        {
            Argument.NotNull(expression, "expression");
            if (expression.Type != typeof(T))
                expression = System.Linq.Expressions.Expression.Convert(expression, typeof(T));
            Expression = expression;
        }

        public Expression Expression { get; private set; }

        /// <summary>The current value of the expression.</summary>
        public T Eval()
        {
            var constant = Expression as ConstantExpression;
            if (constant != null)
                return (T)constant.Value;
            if (_eval == null)
                _eval = System.Linq.Expressions.Expression.Lambda<Func<T>>(Expression).Compile();
            return _eval();
        }

        public override string ToString()
        {
            return Expression.ToString();
        }
    }
}
