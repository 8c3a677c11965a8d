/*
 * Front end of one group's element view that forwards each ViewRowAdding event of the group's row
 * collection to the owning grouping view's row collection. Wiring waits until the owner's
 * collection exists, and until then it subscribes to the owner's RowCollectionInitialized event.
 */
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq.LiveViews.Grouping
{
  internal class GroupViewFrontEnd<TSource, TKey, TElement> : ViewFrontEnd<TElement>
  {
    internal GroupViewFrontEnd(ViewImpl<TElement> rootOp)
      : base(rootOp)
    {
    }

    private void WireRowCollection()
    {
      RowCollection.ViewRowAdding += (s, e) => 
        (((IGroupImpl) RootOp).Owner as GroupingView<TSource, TKey, TElement>).FrontEnd.RowCollection.InvokeViewRowAdding(e.Row);
    }

    protected override void OnRowCollectionInitialized(EventArgs e)
    {
      var owner = ((IGroupImpl) RootOp).Owner as GroupingView<TSource, TKey, TElement>;
      // A root whose owner is not a GroupingView with these type arguments gets no forwarding.
      if(owner == null)
      {
        return;
      }
      var ownerFrontEnd = owner.FrontEnd;
      if (ownerFrontEnd.RowCollectionIsInitialized)
      {
        WireRowCollection();
      }
      else
      {
        ownerFrontEnd.RowCollectionInitialized += (a, b) => WireRowCollection();
      }
      base.OnRowCollectionInitialized(e);
    }
  }
}
