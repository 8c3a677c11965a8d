/*
 * Two-argument counterpart of the row adapter. The expression over two items is rebuilt as a
 * lambda over two view rows: Lambda.ExtractBody is given each row type's ItemProperty, and the
 * result is bound to both row parameters. The original function is kept in Original.
 */
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

#nullable disable

namespace C1.LiveLinq.LiveViews 
{
    internal class RowFunction<T1, T2, TResult> : Function<ViewRow<T1>, ViewRow<T2>, TResult>
    {
        public Function<T1, T2, TResult> Original { get; private set; }

        /// <summary>
        /// Item properties and parameters are passed in argument order, first T1, then T2.
        /// </summary>
        static Expression<System.Func<ViewRow<T1>, ViewRow<T2>, TResult>> ChangeArgType(Expression<System.Func<T1, T2, TResult>> lambda)
        {
            return Lambda.Function<ViewRow<T1>, ViewRow<T2>, TResult>
                (
                    Lambda.ExtractBody(lambda, 
                        ViewRow<T1>.ItemProperty, 
                        ViewRow<T2>.ItemProperty
                        ),
                    ViewRow<T1>.Parameter,
                    ViewRow<T2>.Parameter
                );
        }

        public RowFunction(Function<T1, T2, TResult> lambda) : base(ChangeArgType(lambda.Expression))
        {
            Original = lambda;
        }
    }
}
