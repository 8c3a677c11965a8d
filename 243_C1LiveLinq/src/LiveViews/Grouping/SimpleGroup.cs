/*
 * Group used when the element transformation is the identity, so element rows are the source rows
 * themselves. CreateRow, GetSource and IndexOf convert between ViewRow<TSource> and
 * ViewRow<TElement> with plain casts, and items are cast through object. Edits are forwarded to
 * OnEdited with the element's position when item ordinals are tracked. New elements come from the
 * source view's CreateNewItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews.Grouping
{
  internal class SimpleGroup<TSource, TKey, TElement> : Group<TSource, TKey, TElement, ViewRow<TElement>>
  {
    public SimpleGroup(IGroupingView<TSource, TKey, TElement> owner, TKey key)
      : base(owner, key){ }

    protected override ViewRow<TElement> CreateRow(ViewRow<TSource> source)
    {
      return source as ViewRow<TElement>;
    }

    protected override ViewRow<TSource> GetSource(ViewRow<TElement> row)
    {
      return row as ViewRow<TSource>;
    }

    public override int IndexOf(ViewRow<TSource> row)
    {
      return _rows.IndexOf(row as ViewRow<TElement>);
    }

    public override void OnSourceRowEdited(ViewRow<TSource> sourceRow, bool itemReplaced, TSource oldItem)
    {
      var elem = sourceRow as ViewRow<TElement>;
      TElement oldElem;
      var b = itemReplaced;
      // A replaced item is cast to TElement as the old element; a modification passes default
      // instead.
      if(b)
      { oldElem = (TElement) (object) oldItem; }
      else
      {
        oldElem = default(TElement);
      }
      OnEdited(elem, itemReplaced,oldElem, GetOrdinal(sourceRow, elem));
    }

    private int GetOrdinal(ViewRow<TSource> sourceRow, ViewRow<TElement> row)
    {
      var ordinal = -1;
      // Without _provideItemOrdinals the result stays -1. With it, a row missing from _rows raises
      // an error instead of editing at position -1.
      if (_provideItemOrdinals)
      {
        ordinal = _rows.IndexOf(row);
        if (ordinal == -1)
          throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(sourceRow));
      }
      return ordinal;
    }

    protected override void RemoveAtInternal(int ordinal, TSource oldItem)
    {
      _rows.RemoveAt(ordinal, (TElement) (object) oldItem);
    }

    protected override IEnumerator<ViewRow<TElement>> GetEnumeratorCore()
    {
      return _rows.GetEnumerator();
    }

    protected override TElement CreateNewElement()
    {
      // A source view without an item factory cannot create new elements, so this throws.
      if (SourceView.CreateNewItem == null)
        throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);
      return (TElement) (object) SourceView.CreateNewItem();
    }

    protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
    {
      return SourceView.GetPropertiesOfNestedCollections(itemProperty);
    }
  }
}
