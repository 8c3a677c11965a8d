/*
 * Extends the element collection so the panel's key table stays in step with its elements. A plain
 * replace, remove or clear first lets the base class detach the elements and then asks the panel
 * to check for orphaned keys. During a disposing remove or clear, the key table is pruned or
 * emptied first, and only then does the base class detach and dispose the elements.
 */
using System.Windows.Markup;

namespace BELVIVAN.DxToolkit
{
  internal class DxKeyedElementCollection : DxElementCollection
  {
    internal DxKeyedElementCollection(DxBasePanel panel)
      : base(panel)
    {
    }

    protected override void SetItem(int index, DxElement element)
    {
      base.SetItem(index, element);
      // The check runs after the base replace, so the outgoing element is already detached when
      // the panel looks for keys left without an element.
      Panel.CheckOrphanedKeys();
    }

    protected override void RemoveItem(int index)
    {
      if (DisposingItems)
      {
        // Runs while the element is still at this index and not yet detached or disposed by
        // base.RemoveItem.
        Panel.RemoveFromKeys(Items[index]);
        base.RemoveItem(index);
      }
      else
      {
        base.RemoveItem(index);
        Panel.CheckOrphanedKeys();
      }
    }

    /// <summary>
    /// When disposing, the key table is cleared before base.ClearItems; otherwise orphaned keys are checked after it.
    /// </summary>
    protected override void ClearItems()
    {
      if (DisposingItems)
      {
        Panel.ClearKeys();
        base.ClearItems();
      }
      else
      {
        base.ClearItems();
        Panel.CheckOrphanedKeys();
      }
    }

  }
}
