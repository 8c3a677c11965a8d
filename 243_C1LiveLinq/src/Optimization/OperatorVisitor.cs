/*
 * Base visitor over logical operators. Visit switches on OpType, casts the operator to the
 * interface for its kind, and calls the matching virtual method, passing a caller-defined
 * parameter through. By default every kind method forwards to VisitDefault, which throws
 * NotSupportedException here. A subclass therefore overrides just the kinds it handles, and any
 * other kind raises an error. OperatorRewriter changes that default to return the operator
 * unchanged, so a rewrite leaves alone every kind it does not override.
 */
using System;
using System.Linq;

using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.Optimization
{
    internal class OperatorVisitor<TInput, TOutput>
    {
        /// <summary>
        /// Fallback reached by every kind method that is not overridden; throwing makes an
        /// unhandled operator kind an error instead of a silent default result.
        /// </summary>
        protected virtual TOutput VisitDefault(IOperator op, TInput param)
        {
            throw new NotSupportedException();
        }

        protected virtual TOutput Visit(IOperator op, TInput param)
        {
            // op must not be null, since OpType is read first. The casts use as, so an operator
            // whose OpType does not match its interface arrives as null in the typed method.
            switch (op.OpType)
            {
                // Relation has no specific interface and is passed on as a plain IOperator.
                case OperatorType.Relation:
                    return VisitRelation(op, param);

                case OperatorType.Selection:
                    return VisitSelection(op as ISelection, param);

                case OperatorType.Projection:
                    return VisitProjection(op as IProjection, param);

                case OperatorType.Join:
                    return VisitEquiJoin(op as IJoin, param);

                case OperatorType.CartesianProduct:
                    return VisitCartesianProduct(op as ICartesianProduct, param);

                case OperatorType.Expansion:
                    return VisitExpansion(op as IExpansion, param);

                case OperatorType.Ordering:
                    return VisitOrdering(op as IOrdering, param);

                case OperatorType.Grouping:
                    return VisitGrouping(op as IGrouping, param);

                case OperatorType.GroupJoin:
                    return VisitGroupJoin(op as IJoin, param);

                case OperatorType.Aggregation:
                    return VisitAggregation(op as IUnaryOperator, param);

                case OperatorType.Concat:
                    return VisitConcat(op as IBinaryOperator, param);

                case OperatorType.Union:
                    return VisitUnion(op as IBinaryOperator, param);

                case OperatorType.Other:
                    return VisitOther(op, param);

                // Any OperatorType value not listed above is rejected.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected virtual TOutput VisitUnion(IBinaryOperator union, TInput param)
        {
            return VisitDefault(union, param);
        }

        protected virtual TOutput VisitConcat(IBinaryOperator concat, TInput param)
        {
            return VisitDefault(concat, param);
        }

        protected virtual TOutput VisitAggregation(IUnaryOperator aggregation, TInput param)
        {
            return VisitDefault(aggregation, param);
        }

        protected virtual TOutput VisitGrouping(IGrouping grouping, TInput param)
        {
            return VisitDefault(grouping, param);
        }

        protected virtual TOutput VisitOrdering(IOrdering ordering, TInput param)
        {
            return VisitDefault(ordering, param);
        }

        protected virtual TOutput VisitExpansion(IExpansion expansion, TInput param)
        {
            return VisitDefault(expansion, param);
        }

        protected virtual TOutput VisitGroupJoin(IJoin groupJoin, TInput param)
        {
            return VisitDefault(groupJoin, param);
        }

        protected virtual TOutput VisitSelection(ISelection selection, TInput param)
        {
            return VisitDefault(selection, param);
        }

        protected virtual TOutput VisitRelation(IOperator relation, TInput param)
        {
            return VisitDefault(relation, param);
        }

        protected virtual TOutput VisitCartesianProduct(ICartesianProduct cartesianProduct, TInput param)
        {
            return VisitDefault(cartesianProduct, param);
        }

        protected virtual TOutput VisitEquiJoin(IJoin join, TInput param)
        {
            return VisitDefault(join, param);
        }

        protected virtual TOutput VisitProjection(IProjection projection, TInput param)
        {
            return VisitDefault(projection, param);
        }

        /// <summary>
        /// Reached for OperatorType.Other.
        /// </summary>
        protected virtual TOutput VisitOther(IOperator op, TInput param)
        {
            return VisitDefault(op, param);
        }
    }

    /// <summary>
    /// Rewriter whose result is an operator. By default each operator is returned as it is, so
    /// overrides decide where to build replacements.
    /// </summary>
    internal class OperatorRewriter<TInput> : OperatorVisitor<TInput, IOperator>
    {
        protected override IOperator VisitDefault(IOperator op, TInput param)
        {
            return op;
        }
    }
}
