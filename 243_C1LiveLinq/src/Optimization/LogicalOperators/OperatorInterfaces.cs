/*
 * Declares the logical operator tree used in query optimization. Every operator reports its
 * OperatorType and item type, carries optimization and order-removal flags, and can create
 * selections, orderings and ordering keys over itself. Unary and binary operators add their inputs
 * and a Clone that rebuilds the node over new inputs, and each operator kind adds its own lambdas.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
	internal interface IOperatorFactory
	{
		ISelection Where(LambdaExpression predicate, OperatorOrder order);
		IOrdering OrderBy(IList<IKeyComponent> keys);
		IKeyComponent CreateOrderingKey(LambdaExpression keySelector, Order order);
	}

	internal interface IOperator : IOperatorFactory
	{
		OperatorType OpType { get; }
		bool IsOptimized { get; set; }
		bool OrderIsRemoved { get; set; }
		Type ItemType { get; }
	}

	internal interface IUnaryOperator : IOperator
	{
		IOperator Source { get; }
		/// <summary>
		/// Clone takes a new source, so a rewrite can rebuild a node over a changed child.
		/// </summary>
		IUnaryOperator Clone(IOperator source);
	}

	internal interface IBinaryOperator : IOperator
	{
		IOperator Outer { get; }
		IOperator Inner { get; }
		/// <summary>
		/// Takes both new inputs, so a rewrite can replace either side of the node.
		/// </summary>
		IBinaryOperator Clone(IOperator outer, IOperator inner);
	}

	internal interface ICartesianProduct : IBinaryOperator
	{
		LambdaExpression ResultSelector { get; }
		bool PreservesOrder { get; }
		ICartesianProduct SwapArgs();
	}

	internal interface IExpansion : IUnaryOperator
	{
		LambdaExpression CollectionSelector { get; }
		LambdaExpression ResultSelector { get; }
	}

	internal interface IGrouping : IUnaryOperator
	{
		IList<IKeyComponent> Keys { get; }
		LambdaExpression KeyBuilder { get; }
		LambdaExpression ElementSelector { get; }
		/// <summary>
		/// Beyond the source, this Clone also replaces the key components and the key builder.
		/// </summary>
		IGrouping Clone(IOperator source, IEnumerable<IKeyComponent> keys, LambdaExpression keyBuilder);
	}

	internal interface IJoin : IBinaryOperator
	{
		LambdaExpression OuterKeySelector { get; }
		LambdaExpression InnerKeySelector { get; }
		LambdaExpression ResultSelector { get; }
		Order KeyOrder { get; }
		bool SupportsOrdering { get; }
		/// <summary>
		/// Returns an IJoin instead of void, so callers must use the returned operator.
		/// </summary>
		IJoin ApplyKeyOrder(Order keyOrder);
	}

	internal interface IOrdering : IUnaryOperator
	{
		IList<IKeyComponent> Keys { get; }
	}

	internal interface IProjection : IUnaryOperator
	{
		LambdaExpression Selector { get; }
	}

	internal interface ISelection : IUnaryOperator
	{
		LambdaExpression Predicate { get; }
		ISelection Clone(IOperator source, LambdaExpression predicate);
		OperatorOrder Order { get; }
		bool SupportsPreferredOrder { get; }
		/// <summary>
		/// Like Clone, this returns an ISelection that callers must use.
		/// </summary>
		ISelection ApplyOrder(OperatorOrder order);
	}

	internal enum OperatorType
	{
		Relation,
		Selection,
		Projection,
		Join,
		CartesianProduct,
		Expansion,
		Ordering,
		Grouping,
		GroupJoin,
		Aggregation,
		Other,
		Union,
		Concat
	}
}
