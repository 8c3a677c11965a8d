/*
 * Builds a list picker's drop-down pane: an up button, a scrollable column of list items and a
 * down button, stacked vertically. Layout shows the buttons only when the picker's collection
 * holds more entries than its visible-item count. It sizes the scroll area to that many rows of
 * the first item's height and matches the button widths to it. Each button click scrolls by one
 * first-item height. Accessibility clients see the visible buttons around the items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using System.Collections.Generic;
using C1.Util.Localization;
using C1.Win.Localization;

namespace C1.Win.Calendar.UI
{
  internal class ScrolledListPickerDropDownPane : BasePanel, IAccessibleElementsHolder
  {
    private readonly ListPicker _ownerDropDown;
    /// <summary>
    /// A shared template style; each pane takes its own clone, so changing one pane's style leaves
    /// the others alone.
    /// </summary>
    private static readonly Style _st;
    private readonly ColumnPanel _items;
    private readonly ScrollablePanel _sp;

    static ScrolledListPickerDropDownPane()
    {
      _st = new Style();
      _st.Padding = new Thickness(0, 3);
      _st.ChildSpacing = new Size(2, 2);
      _st.BackBrush = SystemBrushes.Window;
      _st.HorizontalAlignment = Alignment.Stretch;
    }

    public ScrolledListPickerDropDownPane(ListPicker ownerPicker)
    {
      SetFlags(ElementFlags.AutoWidth, true);
      Style = _st.Clone();
      _ownerDropDown = ownerPicker;
      ButtonDown = new AccessibleButtonElement { Name = "Button Down" };
      ButtonDown .Style = new Style();
      ButtonDown .Style.HorizontalAlignment = Alignment.Far;
      ButtonDown .Style.VerticalAlignment = Alignment.Far;
      ButtonDown.Click += new EventHandler(btnDown_Click);

      ButtonUp = new AccessibleButtonElement { Name = "Button Up" };
      ButtonUp .Style = new Style();
      ButtonUp .Style.HorizontalAlignment = Alignment.Far;
      ButtonUp .Style.VerticalAlignment = Alignment.Far;
      ButtonUp.Click += new EventHandler(btnUp_Click);

      _items = new ColumnPanel();
      _items.Style = new Style();
      _items.Style.HorizontalAlignment = Alignment.Stretch;
      _sp = new ScrollablePanel();
      _sp.AutoHeight = false;
      _sp.ContentElement = _items;
      Children.Add(ButtonUp);
      Children.Add(_sp);
      Children.Add(ButtonDown);
    }

    void btnDown_Click(object sender, EventArgs e)
    {
      if (_items.HasChildren)
        _sp.ScrollPosition = new Point(0, _sp.ScrollPosition.Y - _items.Children[0].Height);
    }

    void btnUp_Click(object sender, EventArgs e)
    {
      if (_items.HasChildren)
        _sp.ScrollPosition = new Point(0, _sp.ScrollPosition.Y + _items.Children[0].Height);
    }

    /// <summary>
    /// Stacks the children top to bottom from the content origin, skipping hidden buttons.
    /// </summary>
    protected override void LayoutChildren(Graphics g)
    {
      Rectangle r = ContentBounds;
      Point p = r.Location;
      if (ButtonUp.Visible)
      {
        ButtonUp.Location = p;
        p.Y += ButtonUp.Height;
      }
      _sp.Location = p;
      p.Y += _sp.Height;
      if (ButtonDown.Visible)
        ButtonDown.Location = p;
    }

    protected override void AlignChildren(Graphics g)
    {
      if (!HasChildren)
        return;
      Rectangle r = ContentBounds;
      for (int i = 0; i < Children.Count; i++)
      {
        // Each child is aligned to the far horizontal edge of the content area.
        AlignHorizontally(r, Alignment.Far, i, 1);
      }
    }

    public override void Layout(Graphics g)
    {
      // Only a dirty pane lays out again. Children are laid out twice: the first pass yields the
      // item height and the scroll-area width, and the second applies the new scroll height and
      // button widths. Example: with 12 items of height 18 and 7 visible, the buttons show and the
      // scroll area is 126 high.
      if (IsDirty)
      {
          if (_ownerDropDown.Collection != null && _ownerDropDown.VisibleItems < _ownerDropDown.Collection.Count)
          {
              ButtonDown.Visible = true;
              ButtonUp.Visible = true;
          }
          else
          {
              ButtonDown.Visible = false;
              ButtonUp.Visible = false;
          }

        foreach (Element e in Children)
        {
          if (e.Visible)
          {
            e.Layout(g);
          }
        }
        if (_items.Children.Count > 0)
        {
          _sp.Height = _items.Children[0].Height * _ownerDropDown.VisibleItems;
        }
        ButtonUp.Width = _sp.Width;
        ButtonDown.Width = _sp.Width;
        foreach (Element e in Children)
        {
          if (e.Visible)
          {
            e.Layout(g);
          }
        }
        base.Layout(g);
      }
    }

    internal ButtonElement ButtonUp { get; }

    internal ButtonElement ButtonDown { get; }

    /// <summary>
    /// Scrolls the item IndentItemsCount + 1 places from the end into view. With 10 items and an
    /// indent count of 3, that is index 6.
    /// </summary>
    internal void ScrollToIndentItem()
    {
      ElementList items = _items.Children;
      Element startItem = items[items.Count - _ownerDropDown.IndentItemsCount - 1];
      _sp.ScrollIntoView(startItem);
    }

    internal ElementList Items
    {
      get { return _items.Children; }
    }

    public void ClearItems()
    {
      _items.Children.Clear();
    }

    public void AddChild(ListElement item)
    {
      _items.Children.Add(item);
    }

    /// <summary>
    /// The key comes from the child at that position, which must be a ListElement for the cast to
    /// succeed.
    /// </summary>
    public int GetKeyByIndex(int index)
    {
      return ((ListElement)_items.Children[index]).Key;
    }


    List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
    {
      List<IAccessibleElement> r = new List<IAccessibleElement>();
      if(ButtonUp.Visible)
        r.Add( ButtonUp as IAccessibleElement );
      r.AddRange(Items.GetAccessibleChildren());
      if (ButtonDown.Visible)
        r.Add(ButtonDown as IAccessibleElement);
      return r;
    }
  }
}
