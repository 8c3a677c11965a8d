/*
 * Shows a split button's child items as a drop-down list and keeps one of them selected and hot,
 * either from the keyboard or from mouse hover. Opening the owner's drop-down gathers the visible,
 * enabled child items into Items and subscribes to their views' HotChanged events; closing
 * unsubscribes and empties the list. Keyboard selection goes through the SelectedItem setter,
 * which sets InSelectItem so Item_HotChanged ignores the hot changes it causes, while hover
 * selection arrives through Item_HotChanged and drives the HoverTimer. The view is only created in
 * GetDropDownPane, so the members that use it need that call first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Base.DropDownForms;
using C1.Win.Input.Utils;
using C1.Win.Input.Views;
using C1.Win.Themes;

namespace C1.Win.Input.DropDownForms
{
  /// <summary>
  /// Implements drop-down pane of SplitButton
  /// </summary>
  internal class SplitDropDownForm : DropDownFormXViewBase, ISplitDropDownForm
  {
    private ISplitButtonDropDownView _view = null;
    /// <summary>
    /// The highlighted item, or null when nothing is selected; Item_HotChanged writes it directly,
    /// bypassing the SelectedItem setter.
    /// </summary>
    private ISplitButtonItem _selectedItem = null;
    private readonly ISplitButtonItem _dropDownItem;

    /// <summary>
    /// Visible, enabled child items in owner order, filled on opening and cleared on closing;
    /// keyboard navigation indexes into this list.
    /// </summary>
    public List<ISplitButtonItem> Items { get; } = new List<ISplitButtonItem>();

    /// <summary>
    /// Initializes a new instance of SplitDropDownForm.
    /// </summary>
    /// <param name="item">SplitButtonItem that type to call drop down form.</param>
    public SplitDropDownForm(ISplitButtonItem item) : base(item)
    {
      _dropDownItem = item;

      Focusable = true;
      AlwaysPostChanges = true;
      NoPostOnEnter = true;
      NoCancelOnEscape = true;
    }

    /// <summary>
    /// <para>Disposes resources.</para>
    /// </summary>
    /// <param name="disposing">Whether managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
      if (IsDisposed) return;
      if (disposing)
      {
        HoverTimer?.Dispose();
      }
      base.Dispose(disposing);
    }

    internal ISplitButtonItem SelectedItem
    {
      get => _selectedItem;
      set
      {
        // Assigning the current value does nothing, and assigning null only clears the field and
        // leaves the old item's hot state as it was, which is why callers use DeselectCurrentItem.
        if (value == _selectedItem) return;
        _selectedItem = value;

        if (_selectedItem != null)
        {
          // InSelectItem stays set while the hot flags change, so the HotChanged events those
          // changes raise are not treated as hover; UpdateHoveredElement(null) then stops and
          // drops any pending hover timer.
          InSelectItem = true;
          SetHotElement(_selectedItem.ContentElement, true);
          _view.SelectedItem(_selectedItem.ContentElement);
          UpdateHoveredElement(null);
          InSelectItem = false;
        }
      }
    }

    public void Populate(IEnumerable<ISplitButtonItem> items)
    {
      _view.Items.Clear();
      _view.Items.AddRange(items.Select(x => x.ContentElement).ToArray());
    }

    public override void ApplyStyle(BaseStyle style, int dpi)
    {
      _view.ApplyStyle(style, dpi);
    }

    protected override bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height,
      Rectangle ownerBounds)
    {
      XView.AutoSizeElement = AutoSizeElement.Both;
      _view.RightToLeft = DropDownOwner.IsRightToLeft;
      // The panel is laid out from the top with its size reset to -1, and its bounds inflated by
      // the view style become the pane size.
      var sp = _view.ScrollablePanel;
      sp.ScrollPosition = Point.Empty;
      sp.Width = -1;
      sp.Height = -1;
      sp.Layout();
      var spSize = _view.Style.Inflate(sp.Bounds).Size;
      _view.StackPanel.Size = spSize;
      width = spSize.Width;
      height = spSize.Height;
      // MinHeight is capped at 72: a 50-pixel list gets 50, a 300-pixel list gets 72.
      _view.MinHeight = Math.Min(height, 72);
      _view.MaxHeight = sp.Height;

      Rectangle ownerRect = ownerBounds;
      Rectangle screenArea = Screen.FromRectangle(ownerRect).WorkingArea;

      var rtl = DropDownOwner.IsRightToLeft;
      // Side mode opens beside the owner, on the right in LTR, and flips sides if it would leave
      // the screen. Example: owner Left 700, Right 900, width 200, screen Right 1000; 900+200
      // exceeds 1000, so x becomes 500.
      if (DropDownOwner.StickDropDownToSideBorder)
      {
        if (!rtl)
        {
          x = ownerRect.Right;
          if (x + width > screenArea.Right)
            x = ownerRect.Left - width;
        }
        else
        {
          x = ownerRect.Left - width;
          if (x < screenArea.Left)
            x = ownerRect.Right;
        }
        y = ownerRect.Top;
        // A pane running past the bottom is raised to end there; if that crosses the top, it is
        // pinned to the top and shrunk, with the stack panel resized to match.
        if (y + height > screenArea.Bottom)
        {
          y = screenArea.Bottom - height;
          if (y < screenArea.Top)
          {
            y = screenArea.Top;
            height = screenArea.Bottom - y;
            _view.StackPanel.Height = height;
          }
        }
      }
      else
      {
        // Below mode aligns left edges in RTL and right edges in LTR, then pulls x back inside the
        // right screen edge.
        x = rtl ? ownerRect.X : ownerRect.Right - width;
        if (x + width > screenArea.Right)
          x = screenArea.Right - width;

        y = ownerRect.Bottom;
        // Example: owner Top 100, Bottom 130, height 900, screen 0 to 768. Below fails because
        // 130+900 > 768, and above gives -800, so the pane stays at 130 and its height shrinks to
        // 638.
        if (y + height > screenArea.Bottom)
        {
          y = ownerRect.Top - height;
          if (y < screenArea.Top)
          {
            y = ownerRect.Bottom;
            height = screenArea.Bottom - y;
            _view.StackPanel.Height = height;
          }
        }
      }
      
      // The left screen edge wins over the right-edge adjustments made above.
      if (x < screenArea.Left)
        x = screenArea.Left;
      
      return true;
    }

    protected override void OnOwnerDropDownOpened()
    {
      Items.Clear();
      foreach (SplitButtonItem item in _dropDownItem.Items)
      {
        // Hidden or disabled items are left out, so arrow keys and hot tracking cannot reach them.
        if (item.Visible && item.Enabled)
        {
          Items.Add(item);
          (((IDropDownOwnerExtended)item).ContentElement as ISplitButtonItemView).HotChanged += Item_HotChanged;
        }
      }
      DeselectCurrentItem();
      base.OnOwnerDropDownOpened();
    }

    protected override void OnOwnerDropDownClosed()
    {
      base.OnOwnerDropDownClosed();
      DeselectCurrentItem();

      // Removes exactly the handlers added on opening, so a later opening does not attach them
      // twice.
      foreach (var item in Items)
      {
        (item.ContentElement as ISplitButtonItemView).HotChanged -= Item_HotChanged;
      }
      Items.Clear();
    }

    internal void UpdateSelectedItem(ISplitButtonItem newItem)
    {
      // Deselecting first nulls the field, so the setter's equality check cannot skip re-applying
      // the same item.
      DeselectCurrentItem();
      SelectedItem = newItem;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      bool rtl = DropDownOwner.IsRightToLeft;
      
      base.OnKeyDown(e);
      if (e.Handled) return;

      switch (e.KeyCode)
      {
        // Enter clicks the selected item, and the key counts as handled even with no selection.
        case Keys.Enter:
          _selectedItem?.PerformClick();
          e.Handled = true;
          break;

        case Keys.Escape:
        case Keys.F4:
          {
            CloseAllForms();
            e.Handled = true;
            break;
          }
        // In LTR, Left closes the forms only when this pane has a drop-down parent form, and
        // otherwise returns unhandled; in RTL it opens the selected item's nested list. Right
        // mirrors this.
        case Keys.Left:
          if (!rtl)
          {
            if (GetParentForm() is DropDownFormXViewBase) goto case Keys.Escape;
            return;
          }
          else
          {
            _selectedItem?.PerformClick();
            // If, after the click, the item's form is a visible SplitDropDownForm with items,
            // selection moves to its first item.
            var f = _selectedItem?.DropDownForm as SplitDropDownForm;
            if (f != null && f.Visible && f.Items.Count > 0)
            {
              f.SelectedItem = f.Items[0];
            }
          }
          
          e.Handled = true;
          break;

        case Keys.Right:
          if (!rtl)
          {
            _selectedItem?.PerformClick();
            var f = _selectedItem?.DropDownForm as SplitDropDownForm;
            if (f != null && f.Visible && f.Items.Count > 0)
            {
              f.SelectedItem = f.Items[0];
            }

            e.Handled = true;
          }
          else
          {
            if (GetParentForm() is DropDownFormXViewBase) goto case Keys.Escape;
          }

          break;

        case Keys.Up:
          // The navigation helpers index Items directly, so they only run on a non-empty list; the
          // key is handled either way.
          if (Items.Count > 0)
          {
            SelectPrevious();
          }
          e.Handled = true;
          break;

        case Keys.Down:
          // Alt+Down closes all forms, and the selection step below still runs.
          if (e.Modifiers == Keys.Alt)
          {
            CloseAllForms();
          }
          if (Items.Count > 0)
          {
            SelectNext();
          }
          e.Handled = true;
          break;

        case Keys.Home:
          if (Items.Count > 0)
          {
            SelectFirst();
          }
          e.Handled = true;
          break;

        case Keys.End:
          if (Items.Count > 0)
          {
            SelectLast();
          }
          e.Handled = true;
          break;
      }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);
      if (e.Handled)
        return;

      // Control characters and space are ignored; any other character that matches a mnemonic
      // clears the selection and counts as handled only if the element handles it.
      if (e.KeyChar > ' ')
      {
        var el = Element.FindMnemonic(_view.GetElement(), e.KeyChar);
        if (el != null)
        {
          DeselectCurrentItem();
          e.Handled = el.HandleMnemonic();
        }
      }
    }

    protected override Element GetDropDownPane()
    {
      if (_view == null)
        _view = new SplitDropDownView(DropDownOwner);
      return _view.GetElement();
    }

    /// <summary>
    /// With hot true, this walks Items and their nested Items depth-first, making the given element
    /// hot and every other visited content element not hot; with hot false, it clears only the
    /// given element.
    /// </summary>
    private void SetHotElement(Element element, bool hot, IEnumerable<ISplitButtonItem> items = null)
    {
      if (hot)
      {
        items ??= Items;
        foreach (var item in items)
        {
          SetHotElement(element, true, item.Items);
          var el = item.ContentElement;
          if (el == element)
            element.IsHot = true;
          else
            el.IsHot = false;
        }
      }
      else
        element.IsHot = false;
    }

    private void Item_HotChanged(object sender, EventArgs e)
    {
      // When the selected item's view loses hot, the selection is dropped with InSelectItem set,
      // so the resulting hot change is not processed again; when another view becomes hot, it
      // becomes the selection and starts the hover timer.
      if (!InSelectItem)
      {
        var item = (ISplitButtonItemView) sender;
        if (item.GetItem() == _selectedItem && !item.IsHot)
        {
          InSelectItem = true;
          DeselectCurrentItem();
          InSelectItem = false;
        }
        else if (item.IsHot && item != _selectedItem) 
        {
          _selectedItem = item.GetItem();
          _view.SelectedItem(item.GetElement());
          UpdateHoveredElement(_selectedItem);
        }
      }
    }

    private void DeselectCurrentItem()
    {
      if (_selectedItem != null)
        SetHotElement(_selectedItem.ContentElement, false);
      _selectedItem = null;
    }

    private void SelectFirst()
    {
      SelectedItem = Items[0];
      // Each keyboard selection helper stamps the current UTC ticks into the view's
      // ForbidMouseEnterTime.
      _view.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
    }

    private void SelectLast()
    {
      SelectedItem = Items[Items.Count - 1];
      _view.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
    }

    private void SelectNext()
    {
      // Wraps around: with 3 items and index 2 selected, 3 is out of range, so index 0 is chosen,
      // which is also the choice with no selection.
      int index = 0;
      if (_selectedItem != null)
      {
        var selIndex = Items.IndexOf(_selectedItem) + 1;
        if (selIndex < Items.Count)
          index = selIndex;
      }

      SelectedItem = Items[index];
      _view.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
    }

    private void SelectPrevious()
    {
      // With nothing selected or index 0 selected, the last item is picked; an item not found
      // gives -1-1 = -2, which also picks the last.
      int index = Items.Count - 1;
      if (_selectedItem != null)
      {
        var selIndex = Items.IndexOf(_selectedItem) - 1;
        if (selIndex >= 0)
          index = selIndex;
      }

      SelectedItem = Items[index];
      _view.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
    }

    private HoverTimer HoverTimer { get; set; }

    private void UpdateHoveredElement(ISplitButtonItem hoveredItem)
    {
      // Null gives the timer a final transition to null and then disposes it; an item creates the
      // timer on demand and transitions to that item.
      if (hoveredItem == null)
      {
        if (HoverTimer != null)
        {
          HoverTimer.Transition(hoveredItem);
          HoverTimer.Dispose();
          HoverTimer = null;
        }
      }
      else
      {
        HoverTimer ??= new HoverTimer();
        HoverTimer.Transition(hoveredItem);
      }
    }

  }
}
