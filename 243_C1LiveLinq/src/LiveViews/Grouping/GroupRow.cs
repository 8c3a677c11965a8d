/*
 * Row of a grouping view that stands for one group. It wraps the group implementation, registers
 * itself as that implementation's Row, and reads its key from it. When the row is unpinned inside
 * a GroupingView, every element is passed back through ProcessKeyChange. Elements whose key no
 * longer matches this group then move to their proper group.
 */
using System;
using System.Linq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;
using System.Collections.Generic;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews.Grouping
{
  internal class GroupRow<TSource, TKey, TElement> : ViewRow<GroupView<TKey, TElement>>
  {
    internal bool __raiseReset;
    public readonly IGroupImpl<TSource, TKey, TElement> Impl;
    public TKey Key { get { return Impl.Key; } }

    public bool KeyIs(TKey key)
    {
      return EqualityComparer<TKey>.Default.Equals(key,Key);
    }

    internal GroupRow(IGroupImpl<TSource, TKey, TElement> impl, GroupingView<TSource, TKey, TElement> owner)
      : base(impl.Wrapper, owner)
    {
      Impl = impl;
      // This back-link lets code holding only the implementation reach its row, as
      // GroupingView.RemoveGroup does through groupImpl.Row.
      Impl.Row = this;
    }

    internal override ViewRow GetUpdateTarget()
    {
      return null;
    }

    internal override void OnUnpinning()
    {
      if (!(Owner is GroupingView<TSource, TKey, TElement>))
        return;
      var owner = (GroupingView<TSource, TKey, TElement>) Owner;
      var groupOrdinal = owner.IndexOf(this);
      // The source rows are copied with ToList before any are moved, because ProcessKeyChange
      // removes rows from this group during the loop.
      foreach (var change in Impl.AsRowSequence().Cast<ViewRow<TElement>>().Select(elem =>  Impl.GetSource(elem)).ToList())
      {
        owner.ProcessKeyChange(change, this ,groupOrdinal);
      }
    }
  }
}
