/*
 * Base for views that pair every outer row with every inner row through a binary transformation.
 * It reports no order preservation, matching the constructor stripping order from its arguments.
 * It also supplies the plain LINQ form of the product, result-row creation, and a new-item factory
 * that exists only when both sides can create items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.SelectMany
{
	internal abstract class CartesianProductView<TOuter, TInner, TResult>
		: BinaryView<TOuter, TInner, TResult>
		, ICartesianProduct
	{
		protected BinaryTransformation<TOuter, TInner, TResult> _transformation;

		#region ICartesianProduct
		System.Linq.Expressions.LambdaExpression ICartesianProduct.ResultSelector
		{
			get { return _transformation.Function.Expression; }
		}

		bool ICartesianProduct.PreservesOrder
		{
			get { return false; }
		}

		public ICartesianProduct SwapArgs()
		{
			throw new NotSupportedException();
		}
		#endregion

		public override Transformation<TResult> Transformation
		{
			get { return _transformation; }
		}

		public override OperatorType OpType
		{
			get { return OperatorType.CartesianProduct; }
		}

		protected CartesianProductView(BinaryViewArgs<TOuter, TInner> args, BinaryTransformation<TOuter, TInner, TResult> transformation)
			: base(args.DestroyOrder())
		{
			_transformation = transformation;
			_transformation.Owner = this;
		}

		/// <summary>
		/// Non-live equivalent: SelectMany over both item sequences, applying the transformation's
		/// delegate to each pair.
		/// </summary>
		protected override IEnumerable<TResult> CreateQuery()
		{
			return Outer.View.AsItems().SelectMany(
				x => Inner.View.AsItems(),
				(x, y) => _transformation.AsDelegate()(x, y));
		}

		protected ResultRow CreateRow(ViewRow<TOuter> outRow, ViewRow<TInner> inRow)
		{
			return new ResultRow(outRow, inRow, _transformation.Transform(outRow, inRow), this);
		}

		public override Func<TResult> CreateNewItem
		{
			// Null when either side lacks a factory; CreateNewResult checks again at call time and
			// throws if a side's factory is then null.
			get { return Outer.View.CreateNewItem == null || Inner.View.CreateNewItem == null
				? null
				: new Func<TResult>(CreateNewResult); }
		}

		private TResult CreateNewResult()
		{
			if (Outer.View.CreateNewItem == null || Inner.View.CreateNewItem == null)
				throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);
			return _transformation.Transform(Outer.View.CreateNewItem(), Inner.View.CreateNewItem());
		}

		protected class ResultRow : BinaryRow<TOuter, TInner, TResult>
		{
			internal ResultRow(ViewRow<TOuter> outer, ViewRow<TInner> inner, TResult item, CartesianProductView<TOuter, TInner, TResult> owner)
				: base(outer, inner, item, owner)
			{
			}
		}

	}
}
