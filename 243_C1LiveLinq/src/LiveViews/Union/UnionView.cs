/*
 * Base for union views over two child views of one item type; the arguments go through
 * DestroyOrder before the base sees them, and ExpectedValues is the LINQ Union of both sides'
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.Diagnostics;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Union
{
    internal abstract partial class UnionView<T> : UnionBaseView<T>
    {
        protected UnionView(BinaryViewArgs<T, T> args)
            : base(args.DestroyOrder())
        {
        }

        public override OperatorType OpType
        {
            get { return OperatorType.Union; }
        }

        internal override IEnumerable<T> ExpectedValues
        {
            get { return Outer.View.AsItems().Union(Inner.View.AsItems()); }
        }
    }
}
