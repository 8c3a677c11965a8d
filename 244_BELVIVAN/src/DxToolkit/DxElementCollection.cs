/*
 * Keeps each DxElement's parent link in step with its membership in the list. Inserting or
 * replacing attaches the element to the owning panel, and removing or clearing detaches it. Every
 * change that reaches the overrides calls SetDirty on the panel, except clearing a list that is
 * already empty. The _disposingItems flag is raised only inside Clear(bool) and RemoveAt(bool), so
 * the removal overrides know whether to dispose the elements they detach. Both methods reset the
 * flag in a finally block, even when removal throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace BELVIVAN.DxToolkit
{
  /// <summary>
  /// A collection class that holds DxElement's.
  /// </summary>
  /// <remarks>
  /// This class dirties the parent panel everytime it is modified.
  /// </remarks>
  internal class DxElementCollection : Collection<DxElement>
  {

    #region ** fields

    DxBasePanel _panel;
    /// <summary>
    /// True only while Clear(true) or RemoveAt(index, true) runs; RemoveItem, ClearItems and
    /// subclasses (through DisposingItems) read it.
    /// </summary>
    bool _disposingItems = false;

    #endregion

    #region ** initialization & disposing

    internal DxElementCollection(DxBasePanel panel)
    {
      _panel = panel;
    }

    #endregion

    #region ** object model

    /// <summary>
    /// Gets the parent panel
    /// </summary>
    internal DxBasePanel Panel
    {
      get { return _panel; }
    }

    internal IList<DxElement> InnerList
    {
      // Returns the backing list itself. Edits made through it skip InsertItem, SetItem,
      // RemoveItem and ClearItems, so no parent links change and the panel is not dirtied.
      get { return Items; }
    }

    internal bool DisposingItems
    {
      get { return _disposingItems; }
    }

    public void Clear(bool dispose)
    {
      if (dispose == false)
      {
        Clear();
        return;
      }

      // The flag must be set before Clear runs, because Collection.Clear reaches ClearItems, which
      // reads it.
      _disposingItems = true;
      try
      {
        Clear();
      }
      finally
      {
        _disposingItems = false;
      }
    }

    public void RemoveAt(int index, bool dispose)
    {
      if (dispose == false)
      {
        RemoveAt(index);
        return;
      }

      // Same pattern as Clear(bool): RemoveAt reaches RemoveItem, which disposes only while this
      // flag is set.
      _disposingItems = true;
      try
      {
        RemoveAt(index);
      }
      finally
      {
        _disposingItems = false;
      }
    }

    #endregion

    #region ** overrides

    protected override void InsertItem(int index, DxElement element)
    {
      // Nulls are rejected before the base insert, so the list never holds null; the other
      // overrides call methods on stored items without checking.
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }
      base.InsertItem(index, element);
      element.SetParent(_panel);
      _panel.SetDirty();
    }

    protected override void SetItem(int index, DxElement element)
    {
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }

      // detach the currently stored item
      Items[index].SetParent(null);
      // add new item
      base.SetItem(index, element);
      // Only the outgoing item is detached, and SetItem never disposes it, whatever DisposingItems
      // says.
      element.SetParent(_panel);
      _panel.SetDirty();
    }

    protected override void RemoveItem(int index)
    {
      // The element is read before the base removal, because after it the index points at the next
      // item.
      DxElement element = this.Items[index];
      base.RemoveItem(index);
      element.SetParent(null);
      if (_disposingItems)
      {
        element.Dispose();
      }
      _panel.SetDirty();
    }

    protected override void ClearItems()
    {
      int count = Items.Count;
      // Clearing an empty collection returns without calling SetDirty.
      if (count > 0)
      {
        // Snapshot taken because base.ClearItems empties Items; the elements are then detached
        // (and disposed if flagged) after the list is already empty.
        DxElement[] visibles = new DxElement[count];
        Items.CopyTo(visibles, 0);
        base.ClearItems();
        for (int i = 0; i < count; i++)
        {
          DxElement element = visibles[i];
          element.SetParent(null);
          if (_disposingItems)
          {
            element.Dispose();
          }
        }
        _panel.SetDirty();
      }
    }

    #endregion
  }
}
