/*
 * Turns a one-argument function over items into a function over view rows. Its expression is
 * rebuilt with Lambda.ExtractBody using ViewRow<T>.ItemProperty and bound to ViewRow<T>.Parameter.
 * The compiled delegate reuses the original function's delegate on row.Item.
 */
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

#nullable disable

namespace C1.LiveLinq.LiveViews 
{
    internal class RowFunction<T, TResult> : Function<ViewRow<T>, TResult>
    {
        public Function<T, TResult> Original { get; private set; }

        /// <summary>
        /// Identity is judged on the original item function, not on the row-based expression.
        /// </summary>
        public override bool IsIdentityFunction(bool allowConversion)
        {
            return Original.IsIdentityFunction(allowConversion);
        }

        static Expression<System.Func<ViewRow<T>, TResult>> ChangeArgType(Expression<System.Func<T, TResult>> lambda)
        {
            return Lambda.Function<ViewRow<T>, TResult>
                (
                    Lambda.ExtractBody(lambda, ViewRow<T>.ItemProperty),
                    ViewRow<T>.Parameter
                );
        }

        public RowFunction(Function<T, TResult> lambda) : base(ChangeArgType(lambda.Expression))
        {
            Original = lambda;
        }

        /// <summary>
        /// Compiles through the original function rather than the rebuilt expression, and reads
        /// Item from each row passed in.
        /// </summary>
        protected override System.Func<ViewRow<T>, TResult> Compile()
        {
            var compiled = Original.AsDelegate();
            return row => compiled(row.Item);
        }
    }
}
