using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Represents a class that manages the selection state of a control.
  /// </summary>
  internal class C1RangeSelectionManager
  {
    /// <summary>
    /// Occurs after the selection has changed.
    /// </summary>
    public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;
    /// <summary>
    /// Occurs before the selection has changed.
    /// </summary>
    public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanging;

    /// <summary>
    /// Gets or sets the selection mode.
    /// </summary>
    public C1SelectionMode SelectionMode { get; set; }
    /// <summary>
    /// Gets the list of selected items.
    /// </summary>
    public C1OrderedSet SelectedItems { get; private set; }
    /// <summary>
    /// Gets the index of the selected item.
    /// </summary>
    public int? SelectedItem { get; private set; }

    /// <summary>
    /// Initializes an instance of the <see cref="C1RangeSelectionManager"/> class.
    /// </summary>
    public C1RangeSelectionManager()
    {
      SelectionMode = C1SelectionMode.Single;
      SelectedItems = new C1OrderedSet();
    }

    /// <summary>
    /// Initializes the selection properties of the object.
    /// </summary>
    /// <param name="items">The selected items.</param>
    /// <param name="rangeSelectedItem">The last range selected item.</param> 
    /// <param name="selectedItem">The last selected item.</param>
    public void SetSelection(C1OrderedSet items, int rangeSelectedItem, int? selectedItem)
    {
      // The set passed in is adopted, not copied. Later selection changes will mutate the caller's
      // instance.
      SelectedItems = items;
      _rangeSelectedItem = rangeSelectedItem;
      SelectedItem = selectedItem;
    }

    /// <summary>
    /// Processes the selection change according to the selection mode and keys.
    /// </summary>
    /// <param name="index">The current selected item index.</param>
    /// <param name="isSelected">Indicates whether the item is selected or unselected.</param>
    /// <param name="ctrl">Whether the selection interaction has been done with the CTRL key pressed down.</param>
    /// <param name="shift">Whether the selection interaction has been done with the SHIFT key pressed down.</param>
    public void HandleSelectionChange(int index, bool isSelected, bool ctrl = false, bool shift = false)
    {
      // This re-entrancy guard drops calls made from inside SelectionChanging or SelectionChanged
      // handlers. An exception in a handler leaves the flag set, and every later call is then
      // ignored.
      if (_isProcessing == true) return;
      _isProcessing = true;
      switch (SelectionMode)
      {
        case C1SelectionMode.Single:
          {
            HandleSingleSelection(index, isSelected, ctrl);
          }
          break;
        case C1SelectionMode.Multiple:
          {
            HandleNonConsecutiveSelection(index, isSelected);
          }
          break;
        case C1SelectionMode.Extended:
          {
            HandleExtendedSelection(index, isSelected, ctrl, shift);
          }
          break;
      }
      _isProcessing = false;
    }

    /// <summary>
    /// Clear out the set of selected indices.
    /// </summary>
    public void ClearSelection()
    {
      var addedItems = new C1OrderedSet();
      var removedItems = new C1OrderedSet(SelectedItems);
      // The anchor falls back to 0, so a later shift-click extends from index 0.
      _rangeSelectedItem = 0;
      SelectedItem = null;

      OnSelectionChanging(addedItems, removedItems);
      PerformSelection(addedItems, removedItems);
    }

    #region selection_methods

    /// <summary>
    /// Handles the extended selection with the ctrl or shift key pressed to
    /// add or remove rows of the set of selected rows.
    /// </summary>
    /// <param name="index">Index of the selected item.</param>
    /// <param name="isSelected">Whether the item has been selected/unselected.</param>
    /// <param name="ctrl">Whether the control key was held down.</param>
    /// <param name="shift">Whether the shift key was held down.</param>
    private void HandleExtendedSelection(int index, bool isSelected, bool ctrl, bool shift)
    {
      if (ctrl && shift)
      {
        HandleMultipleRangeSelection(index);
      }
      else if (ctrl)
      {
        HandleNonConsecutiveSelection(index, isSelected);
      }
      else if (shift)
      {
        HandleConsecutiveSelection(index);
      }
      else
      {
        // A plain click in Extended mode behaves like Single mode with ctrl held. Clicking the
        // only selected item with isSelected false therefore deselects it.
        HandleSingleSelection(index, isSelected, true);
      }
    }

    /// <summary>
    /// When Ctrl and Shift are pressed simultaneously, the range between the last
    /// selected item and the new selected item is added to the selected items.
    /// </summary>
    /// <param name="index">Index of the current selection being added.</param>
    private void HandleMultipleRangeSelection(int index)
    {
      var addedItems = new C1OrderedSet();
      var removedItems = new C1OrderedSet();
      Range<int> selectedRange = new Range<int>(index, index);
      if (SelectedItem != null)
      {
        selectedRange = (SelectedItem < index) ? new Range<int>((int)SelectedItem, index) : new Range<int>(index, (int)SelectedItem);
      }
      // Without a prior SelectedItem, or on the same index, nothing is added. The events are then
      // suppressed because both sets are empty.
      if (SelectedItem != null)
      {
        if (SelectedItem != index)
        {
          addedItems.Add(selectedRange);
          _rangeSelectedItem = index;
        }
      }

      OnSelectionChanging(addedItems, removedItems);
      PerformSelection(addedItems, removedItems);
    }

    /// <summary>
    /// Handles the non consecutive selection.
    /// </summary>
    /// <param name="index">Index of the selected item.</param>
    /// <param name="isSelected">Boolean to verify if the item was selected.</param>
    private void HandleNonConsecutiveSelection(int index, bool isSelected)
    {
      var addedItems = new C1OrderedSet();
      var removedItems = new C1OrderedSet();
      Range<int> selectedRange = new Range<int>(index, index);

      if (SelectedItems.Contains(index) && !isSelected)
      {
        removedItems.Add(selectedRange);
        OnSelectionChanging(addedItems, removedItems);
        PerformSelection(addedItems, removedItems);
      }
      else if (!SelectedItems.Contains(index) & isSelected)
      {
        addedItems.Add(selectedRange);
        SelectedItem = index;
        _rangeSelectedItem = (int)SelectedItem;

        OnSelectionChanging(addedItems, removedItems);
        PerformSelection(addedItems, removedItems);
      }
    }

    /// <summary>
    /// Handles the consecutive selection.
    /// </summary>
    /// <param name="index">Index of the selected item.</param>
    private void HandleConsecutiveSelection(int index)
    {
      var addedItems = new C1OrderedSet();
      // The whole current selection is removed and replaced by the span from the anchor to index.
      // The anchor itself stays unchanged.
      var removedItems = new C1OrderedSet(SelectedItems);
      Range<int> selectionRange = ((_rangeSelectedItem < index) ? new Range<int>(_rangeSelectedItem, index) : new Range<int>(index, _rangeSelectedItem));
      //check for no change in selection to disable the publish 
      int i;
      // A shift-click on the only selected item is a no-op, so it raises no events.
      if (SelectedItems.Count == 1)
      {
        i = SelectedItems[0];
        if (i.Equals(index))
        {
          return;
        }
      }

      addedItems.Add(selectionRange);
      SelectedItem = index;

      OnSelectionChanging(addedItems, removedItems);
      PerformSelection(addedItems, removedItems);
    }

    /// <summary>
    /// Handles the single selection.
    /// </summary>
    /// <param name="index">Index of the selected item.</param>
    /// <param name="isSelected">Whether is selected.</param>
    /// <param name="ctrl">Whether the control key was pressed.</param>
    private void HandleSingleSelection(int index, bool isSelected, bool ctrl)
    {
      int i;
      if(isSelected)
      {
        if (SelectedItems.Count == 1)
        {
          i = SelectedItems[0];
          if (i.Equals(index))
          {
            return;
          }
        }

        var removedItems = new C1OrderedSet(SelectedItems);
        var addedItems = new C1OrderedSet() { new Range<int>(index, index) };
        // The clicked item becomes both the current item and the anchor for later shift ranges.
        _rangeSelectedItem = i = index;
        SelectedItem = i;

        OnSelectionChanging(addedItems, removedItems);
        PerformSelection(addedItems, removedItems);
      }
      else if (ctrl)
      {
        if (SelectedItems.Count > 0)
        {
          // A deselect only proceeds if it targets the first selected item. Otherwise it is
          // ignored.
          i = SelectedItems[0];
          if (!i.Equals(index))
          {
            return;
          }
        }
        var removedItems = new C1OrderedSet(SelectedItems);
        var addedItems = new C1OrderedSet();
        SelectedItem = null;

        OnSelectionChanging(addedItems, removedItems);
        PerformSelection(addedItems, removedItems);
      }
    }

    /// <summary>
    /// Performs the drawing selection by invalidating the areas where the selections and the unselections
    /// have happened.
    /// </summary>
    /// <param name="addedItems">The new selected items.</param>
    /// <param name="removedItems">The unselected items.</param>
    private void PerformSelection(C1OrderedSet addedItems, C1OrderedSet removedItems)
    {
      if (addedItems.Count > 0 || removedItems.Count > 0)
      {
        // Removal runs before addition, so an index in both sets ends up selected.
        this.SelectedItems.Remove(removedItems);
        this.SelectedItems.Add(addedItems);

        if (SelectedItems.Count == 0)
        {
          SelectedItem = null;
        }

        OnSelectionChanged(addedItems, removedItems);
        // The sets are cleared after the Changed event. Handlers that keep a reference to them
        // will later find them empty.
        addedItems.Clear(); addedItems = null; removedItems.Clear(); removedItems = null;
      }
    }

    #endregion

    /// <summary>
    /// Raises the SelectionChanging event.
    /// </summary>
    /// <param name="addedItems">The new selected items.</param>
    /// <param name="removedItems">The unselected items.</param>
    private void OnSelectionChanging(C1OrderedSet addedItems, C1OrderedSet removedItems)
    {
      if (addedItems.Count > 0 || removedItems.Count > 0)
      {
        if (SelectionChanging != null)
        {
          var e = new SelectionChangedEventArgs<int>(addedItems, removedItems);
          SelectionChanging(this, e);
          e = null;
        }
      }
    }

    /// <summary>
    /// Raises the SelectionChanged event.
    /// </summary>
    /// <param name="addedItems">The new selected items.</param>
    /// <param name="removedItems">The unselected items.</param>
    private void OnSelectionChanged(C1OrderedSet addedItems, C1OrderedSet removedItems)
    {
      if (addedItems.Count > 0 || removedItems.Count > 0)
      {
        if (SelectionChanged != null)
        {
          var e = new SelectionChangedEventArgs<int>(addedItems, removedItems);
          SelectionChanged(this, e);
          e = null;
        }
      }
    }

    /// <summary>
    /// Shifts the selection according to the given index the indices greater than should be shifted.
    /// </summary>
    internal void Shift(int index)
    {
      // Inserts one index position. Selected indices at or above index move up by one.
      SelectedItems.Shift(index, index);
    }

    /// <summary>
    /// Shifts the selection according to the given index the indices greater than will be shifted.
    /// </summary>
    internal void Shrink(int index)
    {
      // Removes the index itself from the selection and moves higher indices down by one.
      SelectedItems.Shrink(index, index);
    }

    #region testing_methods
    /// <summary>
    /// Hadnles the selection according to the state of the event arg.
    /// </summary>
    /// <param name="index">Index of the item selected.</param>
    /// <param name="ctl">Whether ctl is pressed.</param>
    /// <param name="shift">Whether shift is pressed.</param>
    /// <remarks>Used in unit testing.</remarks>
    internal void HandleSelectionChangeTest(int index, bool ctl, bool shift)
    {
      if (_isProcessing == true) return;
      _isProcessing = true;

      switch (SelectionMode)
      {
        case (C1SelectionMode.Multiple):
          {
            HandleMultipleSelectionTest(index, ctl, shift);
          }
          break;
      }
      _isProcessing = false;
    }

    /// <summary>
    /// Handles the selection state of multiple algorithm.
    /// </summary>
    /// <param name="index">Index of the item selected.</param>
    /// <param name="ctl">Whether the CTRL key was held.</param>
    /// <param name="shift">Whether the SHIFT key was held.</param>
    private void HandleMultipleSelectionTest(int index, bool ctl, bool shift)
    {
      if (ctl && shift)
      {
        HandleMultipleRangeSelection(index);
      }
      else if (ctl)
      {
        // In this test path, ctrl alone always selects and never toggles off. A plain click with
        // no keys does nothing.
        HandleNonConsecutiveSelection(index, true);
      }    
      else if (shift)
      {
        HandleConsecutiveSelection(index);
      }
    }

    /// <summary>
    /// Checks if the indices have been selected.
    /// </summary>
    /// <param name="index">Index to be checked.</param>
    /// <returns>Bool that indicates if the index is selected.</returns>
    internal bool Contains(int index)
    {
      return this.SelectedItems.Contains(index);
    }
    #endregion

    private bool _isProcessing;
    private int _rangeSelectedItem;
  }
}
