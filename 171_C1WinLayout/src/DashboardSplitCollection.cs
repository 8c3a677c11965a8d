using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Util;

namespace C1.Win.Layout
{
  /// <summary>
  /// A collection of control items that are hosted and arranged by <see cref="ETypeName(DashboardSplitContainer)" />.
  /// </summary>
  /// <remarks>
  /// Typically you use instances of this class through the <see cref="ETypeName(C1DashboardLayout)"/>'s <see cref="ETypeName(DashboardItemCollection)" />.
  /// </remarks>
  internal class DashboardSplitCollection : DashboardControlCollection
  {
    /// <summary>
    /// The root split container, taken from the helper's control; stays null if that control is not
    /// a C1SplitContainer.
    /// </summary>
    private C1SplitContainer.C1SplitContainer _container;

    /// <summary>
    /// Replacing the helper re-targets the container, so the item list is marked dirty and rebuilt
    /// on next access.
    /// </summary>
    internal override void SetHelper(ControlLayoutHelper helper)
    {
      base.SetHelper(helper);
      _container = _control as C1SplitContainer.C1SplitContainer;
      Dirty = true;
    }

    //Scans the target splitter panels (_layout.LayoutItemContainers) and 
    //creates dashboard control items on the fly
    protected override void Populate() 
    {
      // Cleared before scanning so that lookups through this[id] during the scan do not trigger
      // another rebuild.
      Dirty = false;
      _items.Clear();
      foreach (C1SplitContainer.C1SplitterPanel _item in _layout.LayoutItemContainers)
      {
        string id = _helper.GetId(_item);
        // Two panels resolving to the same id would make id lookups ambiguous, so the rebuild
        // fails instead of keeping either.
        if (this[id] != null)
        {
          throw new DuplicateIdException();
        }
        DashboardItem xItem = new DashboardControlItem(_helper, _item, id, _item.Controls);
        _items.Add(xItem);
      }
    }

    //Creates a splitter panel. Should be used as container target in ControlLayoutHelper.CreateItemContainer
    private C1SplitContainer.C1SplitterPanel CreatePanel(string id, C1SplitContainer.C1SplitterPanel origin)
    {
      // The layout creates and attaches the panel; the returned panel is found later through
      // Populate by its id.
      var newPanel = _layout.CreateItemContainer(id) as C1SplitContainer.C1SplitterPanel;
      if (origin != null)
      {
        // Copying the neighbour's Dock keeps the new panel oriented like its siblings.
        newPanel.Dock = origin.Dock;
      }
      return newPanel;
    }

    //Returns a possibly new or changed splitter panel for the given item. If it's a new one, calls CreatePanel()
    //otherwise, uses the internal container (item.ItemContainer)
    private C1SplitContainer.C1SplitterPanel GetPanel(DashboardItem newItem, C1SplitContainer.C1SplitterPanel origin)
    {
      C1SplitContainer.C1SplitterPanel panel = null;
      // An item already in this collection is moved with its existing panel rather than recreated.
      if (_items.Contains(newItem))
      {
        panel = newItem.ItemContainer as C1SplitContainer.C1SplitterPanel;
      }
      else if (this[newItem.Id] != null)
      {
        // A new item may not reuse an id already present.
        throw new DuplicateIdException();
      }
      // Also covers an existing item whose container is not a splitter panel: a fresh panel is
      // created for it.
      if (panel == null)
      {
        panel = CreatePanel(newItem.Id, origin);
      }
      return panel;
    }

    //Buried inserter method
    private void Insert(bool after, string id, DashboardItem newItem)
    {
      DashboardItem otherItem = this[id];
      if (otherItem == null)
      {
        throw new IdNotFoundException();
      }
      // The target's panel; its index and Dock decide where and how the moved panel is placed.
      C1SplitContainer.C1SplitterPanel origin = otherItem.ItemContainer as C1SplitContainer.C1SplitterPanel;
      C1SplitContainer.C1SplitterPanel newPanel = GetPanel(newItem, origin);
      // the existing panel that the dragged item should position relative to
      int existingIndex = origin.SplitContainer.Panels.IndexOf(origin);
      C1SplitContainer.C1SplitContainer oldParent = newPanel.SplitContainer;
      // Deletion from old container should be performed in separate BeginUpdate/EndUpdate block
      if (oldParent.Panels.Contains(newPanel))
      {
        // Removing an earlier panel from the same container shifts the target's index down by one.
        if (oldParent == origin.SplitContainer && oldParent.Panels.IndexOf(newPanel) < existingIndex)
        {
          existingIndex--;
        }
        oldParent.Panels.BeginUpdate();
        oldParent.Panels.Remove(newPanel);
        oldParent.Panels.EndUpdate();
      }
      origin.SplitContainer.Panels.BeginUpdate();
      // add new panel in current container
      origin.SplitContainer.Panels.Insert(after ? existingIndex + 1 : existingIndex, newPanel);
      // set the same dockstyle for the new panel
      newPanel.Dock = origin.Dock;
      origin.SplitContainer.Panels.EndUpdate();
      // Panel structure changed, so items are rebuilt on next access.
      Dirty = true;
    }

    /// <summary>
    /// Removes all items from the collection
    /// </summary>
    public override void Clear()
    {
      // Panels and child controls are both cleared inside one update block so layout is
      // recalculated once.
      _container.Panels.BeginUpdate();
      _container.Panels.Clear();
      _container.Controls.Clear();
      _container.Panels.EndUpdate();
      Dirty = true;
    }

    [Obsolete]
    public override void InsertBefore(string id, DashboardItem newItem)
    {
      MoveBefore(id, newItem);
    }

    /// <summary>
    /// Moves the item before the control identified by id
    /// </summary>
    /// <param name="id">An existing control's id</param>
    /// <param name="newItem">The item to move</param>
    public override void MoveBefore(string id, DashboardItem newItem)
    {
      Insert(false, id, newItem);
    }

    [Obsolete]
    public override void InsertAfter(string id, DashboardItem newItem)
    {
      MoveAfter(id, newItem);
    }

    /// <summary>
    /// Moves the item after the control identified by id
    /// </summary>
    /// <param name="id">An existing control's id</param>
    /// <param name="newItem">The item to move</param>
    public override void MoveAfter(string id, DashboardItem newItem)
    {
      Insert(true, id, newItem);
    }

    /// <summary>
    /// Adds a new item to the collection
    /// </summary>
    /// <param name="id">A unique identifier for item being added</param>
    /// <param name="items">A item list to add</param>
    public override DashboardItem Add(string id, IList items)
    {
      if (this[id] != null)
      {
        throw new DuplicateIdException();
      }
      // A new item takes its Dock from the last existing item's panel; the first item gets the
      // default.
      var origin = Count > 0 ? (C1SplitContainer.C1SplitterPanel)this[Count - 1].ItemContainer : null;
      // Every entry in items must be a Control, otherwise the cast throws.
      CreatePanel(id, origin).Controls.AddRange(items.Cast<Control>().ToArray());
      Dirty = true;
      // Read back through the indexer, which rebuilds the list because Dirty was set.
      return this[id];
    }

    /// <summary>
    /// Removes an item from the collection
    /// </summary>
    /// <param name="id">An existing control's id. (the control is removed with its C1SplitterPanel)</param>
    public override bool Remove(string id)
    {
      DashboardItem item = this[id];
      if (item != null)
      {
        // Removing the panel from its own parent's list also drops the hosted controls with it.
        var panel = item.ItemContainer as C1SplitContainer.C1SplitterPanel;
        panel.SplitContainer.Panels.Remove(panel);
        Dirty = true;
        return true;
      }
      return false;
    }
  }
}
