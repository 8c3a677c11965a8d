/*
 * Base for join views. Both sides carry a key selector and are exposed typed as JoinSide. Through
 * IJoin the join describes itself as unordered, with the sides' key selector expressions and the
 * transformation's function as result selector. Cloning turns binary view arguments into join
 * arguments and hands them to the subclass Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Operators;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.LiveViews.Source;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.ToSql;
using System.Data.SqlClient;

namespace C1.LiveLinq.LiveViews.Join
{
	internal abstract class JoinBaseView<TOuter, TInner, TKey, TResult> : BinaryView<TOuter, TInner, TResult>, IJoin
	{
		protected abstract BinaryView<TOuter, TInner, TResult> Clone(JoinViewArgs<TOuter, TInner, TKey> args);

		public new JoinSide<TOuter, TKey> Outer
		{
			// Uses an as cast, so this is null if the base side is not a JoinSide.
			get { return base.Outer as JoinSide<TOuter, TKey>; }
		}

		public new JoinSide<TInner, TKey> Inner
		{
			get { return base.Inner as JoinSide<TInner, TKey>; }
		}

		internal JoinViewArgs<TOuter, TInner, TKey> ViewArgs
		{
			// Builds a new arguments object on every access from the current sides and
			// IsUpdateTarget.
			get { return new JoinViewArgs<TOuter, TInner, TKey>() { Outer = Outer, Inner = Inner, IsUpdateTarget = IsUpdateTarget }; }
		}

		protected JoinBaseView(JoinViewArgs<TOuter, TInner, TKey> args)
			: base(args.ToBinary())
		{
		}

		protected override BinaryView<TOuter, TInner, TResult> Clone(BinaryViewArgs<TOuter, TInner> args)
		{
			return Clone(JoinViewArgs<TOuter, TInner, TKey>.From(args));
		}

		#region IJoin impl

		IJoin IJoin.ApplyKeyOrder(Order keyOrder)
		{
			// Matches SupportsOrdering returning false and KeyOrder being Unordered.
			throw new NotSupportedException();
		}

		LambdaExpression IJoin.InnerKeySelector
		{
			get { return Inner.KeySelector.Expression; }
		}

		Order IJoin.KeyOrder
		{
			get { return C1.LiveLinq.Order.Unordered; }
		}

		LambdaExpression IJoin.OuterKeySelector
		{
			get { return Outer.KeySelector.Expression; }
		}

		LambdaExpression IJoin.ResultSelector
		{
			get { return Transformation.Function; }
		}

		bool IJoin.SupportsOrdering
		{
			get { return false; }
		}
		#endregion

		#region ViewMappingInfo implementation

		protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
		{
			// Adds the outer key selector tagged 0 and the inner one tagged 1 to the base
			// expressions.
			var list = base.GetUsedExpressions();
			list.Add(0, Outer.KeySelector.Expression);
			list.Add(1, Inner.KeySelector.Expression);

			return list;
		}

		#endregion
	}
}
