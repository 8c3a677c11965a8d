// Written for the build: the query a union view is rebuilt from (UnionView.cs has none; the concat view's
// sits beside it): the set union of both sides' items, outer items first.
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.LiveViews.Union
{
    internal abstract partial class UnionView<T>
    {
        protected override IEnumerable<T> CreateQuery()
        {
            return Outer.View.AsItems().Union(Inner.View.AsItems());
        }
    }
}
