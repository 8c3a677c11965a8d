/*
 * Shared base for both concatenation views. Items are the outer view's items followed by the inner
 * view's, and the count is the sum of the two operand counts.
 */
using System.Collections.Generic;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Linq;

namespace C1.LiveLinq.LiveViews.Union
{
	internal abstract class ConcatView<T> : UnionBaseView<T>
	{
		protected ConcatView(BinaryViewArgs<T, T> args)
			: base(args)
		{}

		public override OperatorType OpType
		{
			get { return OperatorType.Concat; }
		}

		protected override IEnumerable<T> CreateQuery()
		{
			return Outer.View.AsItems().Concat(Inner.View.AsItems());
		}

		internal override IEnumerable<T> ExpectedValues
		{
			get { return Outer.View.AsItems().Concat(Inner.View.AsItems()); }
		}

		protected override int GetCount()
		{
			return Outer.View.Count + Inner.View.Count;
		}
	}
}
