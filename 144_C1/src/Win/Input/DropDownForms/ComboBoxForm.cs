/*
 * Shows the combo box's drop-down list and keeps a single selected item, marked by setting its
 * element hot. ComboDropDownForm gets items and their elements from the item factory, and sizes
 * the popup from DropDownWidth, MaxDropDownItems and half the screen's free height. Arrow keys,
 * Home, End, item clicks and item HotChanged events all end in SelectedItem or SetHotElement.
 * InSelectItem marks the form's own selection changes so the hot-change handler does not treat
 * them as user actions. Items is refilled when the list opens and cleared when it closes, and at
 * closing the item handlers that Populate attached are removed. ComboDropDownXView marks the item
 * under the mouse hot and places the item tooltip, raising TooltipShowing, which the form passes
 * on to its own subscribers.
 */
using C1.Framework;
using C1.Win.Input.Base.DropDownForms;
using C1.Win.Input.Styles;
using C1.Win.Input.Views;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.Input.DropDownForms
{
    internal class ComboDropDownForm : DropDownFormXViewBase, IComboDropDownForm
    {
        #region field

        /// <summary>
        /// Created lazily by GetDropDownPane. ApplyStyle, PrepareDropDownLocation and Dispose use
        /// it without a null check, so they expect the pane to exist already.
        /// </summary>
        private IComboDropDownView _view;
        private readonly IComboBox _combobox;
        private readonly ItemViewFactory _itemFactory;
        /// <summary>
        /// The selected item, or null for no selection. SetHotElement looks up its element through
        /// the factory.
        /// </summary>
        private ComboBoxItem _selectedItem;
        private ComboDropDownXView _dropDownView;

        #endregion

        #region properties

        /// <summary>
        /// A copy of the factory's items, taken each time the list opens. Keyboard navigation and
        /// SetHotElement walk this list and not the view's elements, so arrow keys still reach
        /// items that SetFilter has hidden.
        /// </summary>
        private List<ComboBoxItem> Items { get; } = new List<ComboBoxItem>();

        #endregion

        #region constructors

        public ComboDropDownForm(IComboBox owner, IComboBoxItemsFactoryHolder holder, IDropDownOwner dropDownOwner)
            : base(dropDownOwner)
        {
            _itemFactory = new ItemViewFactory(holder);
            _combobox = owner;
            this.Focusable = false;
            this.AlwaysPostChanges = true;
            this.NoPostOnEnter = true;
            this.NoCancelOnEscape = true;
            // CreateXView returns a ComboDropDownXView, so this cast gets that type. Its tooltip
            // event is then raised again from this form's TooltipShowing.
            _dropDownView = this.XView as ComboDropDownXView;
            _dropDownView.TooltipShowing += Xview_TooltipShowing;
        }

        #endregion

        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _itemFactory.Dispose();
                _view.Dispose();
            }
            base.Dispose(disposing);
        }

        internal override XView CreateXView()
        {
            return new ComboDropDownXView(this);
        }

        protected override Element GetDropDownPane()
        {
            if (_view == null)
                _view = new ComboDropDownView();

            return _view.GetElement();
        }

        /// <summary>
        /// The style is cast directly to ComboBoxStyles, so passing any other BaseStyle throws
        /// InvalidCastException. The tooltip takes the default item colors, so it looks like a list
        /// row.
        /// </summary>
        public override void ApplyStyle(Themes.BaseStyle style, int dpi)
        {
            _view.ApplyStyle(style, dpi);
            var cbStyle = (ComboBoxStyles)style;
            XView.BorderStyle = BorderStyle.FixedSingle;
            XView.BorderColor = cbStyle.DropDown.BorderColor;
            XView.EffectiveTooltip.ForeColor = cbStyle.Item.Default.ForeColor;
            XView.EffectiveTooltip.BackColor = cbStyle.Item.Default.BackColor;
            XView.EffectiveTooltip.BorderColor = cbStyle.DropDown.BorderColor;
            XView.EffectiveTooltip.BackgroundGradient = C1.Win.SuperTooltip.BackgroundGradient.None;
        }

        /// <summary>
        /// Lays out the pane and measures it, then caps the height. For example, with a working
        /// area 1040 high and an owner 30 high, desktopAreaHeight is (1040 - 30) / 2 = 505. A
        /// MaxDropDownItems of 0 caps the height only at 505. A value of 8 with 20-pixel items caps
        /// it at 160 plus style and border padding, and at 505 if that is smaller. A negative value
        /// applies no cap at all.
        /// </summary>
        protected override bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            XView.AutoSizeElement = AutoSizeElement.Column;
            XView.ScrollBars = ScrollBars.Vertical;
            XView.RightToLeft = DropDownOwner.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            _view.RightToLeft = DropDownOwner.IsRightToLeft;
            _view.SetItemHeight(_combobox.ItemHeight);
            _view.Width = _combobox.DropDownWidth;

            // Layout must run first, so that _view.Bounds holds the measured content size used
            // below.
            _view.Layout();
            var newSize = XViewEx.InflateBorder(XView, _view.Style.Inflate(_view.Bounds.Size));

            // The view's scroll extent is its element, whose height follows the items (AutoSizeElement.Column).
            // A DropDownWidth of -1 sizes the list to its measured content, and any other value is
            // used as the pixel width as it is.
            if (_combobox.DropDownWidth == -1)
            {
                XView.Width = newSize.Width;
            }
            else
            {
                XView.Width = _combobox.DropDownWidth;
            }
            XView.Height = newSize.Height;
            width = XView.Width;
            height = XView.Height;
            var bounds = ownerBounds;
            int desktopAreaHeight = (Screen.FromHandle(((Control)_combobox).Handle).WorkingArea.Height - bounds.Height) / 2;
            if (_combobox.MaxDropDownItems == 0)
            {
                height = Math.Min(height, desktopAreaHeight);
            }
            else if(_combobox.MaxDropDownItems > 0)
            {
                var maxHeight = XViewEx.InflateBorderHeight(XView, _view.Style.InflateHeight(_view.GetItemHeight() * _combobox.MaxDropDownItems));
                height = Math.Min(Math.Min(maxHeight, height), desktopAreaHeight);
            }
            // The height was cut below the content height, so the list scrolls. In right-to-left
            // mode the item width shrinks to the scrollable rectangle so the rows fit beside the
            // scrollbar.
            if (DropDownOwner.IsRightToLeft && height < XView.Height)
            {
                _view.Width = XView.ScrollableRectangle.Width;
            }
            
            ApplyDropDownAlign(ref x, ref y, ref width, ref height, bounds);

            return true;
        }

        /// <summary>
        /// Copies the factory's current items before the base opens the form, so it sees any added
        /// or removed items. Any selection left from the last opening is also cleared.
        /// </summary>
        protected override void OnOwnerDropDownOpened()
        {
            Items.Clear();
            //lets make sure any modifications are accounted for
            foreach (var item in _itemFactory.GetItems())
            {
                Items.Add(item);
            }
            DeselectCurrentItem();
            XView.ShowToolTips = _combobox.ShowTooltip;
            base.OnOwnerDropDownOpened();
        }

        protected override void OnOwnerDropDownClosed()
        {
            // The base closes the form first. Then the tooltip is hidden, the hot marks are
            // cleared, and the handlers are removed from each view in the pane, undoing the
            // subscriptions Populate made.
            base.OnOwnerDropDownClosed();
            _dropDownView.EffectiveTooltip?.Hide();
            DeselectCurrentItem();
            foreach (IComboBoxItemView item in _view.Items)
            {
                item.Click -= ItemView_Click;
                item.HotChanged -= ItemView_HotChanged;
            }
            Items.Clear();
        }

        /// <summary>
        /// The base handler gets the key first, and handled keys stop here. Right in left-to-right
        /// mode, or Left in right-to-left mode, moves into a child drop-down: if the selected item
        /// owns one that is visible and has items, its first item is selected. The other direction
        /// acts like Escape, but only when this form is itself hosted in a drop-down form.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var rtl = DropDownOwner.IsRightToLeft;
            base.OnKeyDown(e);
            if (e.Handled)
                return;

            switch (e.KeyCode)
            {
                case Keys.Enter:
                    CloseDropDown(true);
                    e.Handled = true;
                    break;
                case Keys.Escape:
                    CloseDropDown(false);
                    e.Handled = true;
                    break;
                case Keys.Left:
                    if (rtl)
                    {
                        // The selected item itself is tested as an IDropDownOwner. An ordinary
                        // item fails this pattern match, so the key is only marked handled.
                        if (_selectedItem is IDropDownOwner owner && owner.DropDownForm is ComboDropDownForm dropDown && dropDown.Visible && dropDown.Items.Count > 0)
                        {
                            dropDown.SelectedItem = dropDown.Items[0];
                        }
                        e.Handled = true;
                    }
                    else if (GetParentForm() is DropDownFormXViewBase)
                        goto case Keys.Escape;
                    break;
                case Keys.Right:
                    if (!rtl)
                    {
                        if (_selectedItem is IDropDownOwner owner && owner.DropDownForm is ComboDropDownForm dropDown && dropDown.Visible && dropDown.Items.Count > 0)
                        {
                            dropDown.SelectedItem = dropDown.Items[0];
                        }
                        e.Handled = true;
                    }
                    else if (GetParentForm() is DropDownFormXViewBase)
                        goto case Keys.Escape;
                    break;
                case Keys.Up:
                    // Up and Down wrap around (see SelectPrevious and SelectNext). The keys are
                    // marked handled even when the list is empty.
                    if (Items.Count > 0)
                    {
                        SelectPrevious();
                    }
                    e.Handled = true;
                    break;
                case Keys.Down:
                    if (Items.Count > 0)
                    {
                        SelectNext();
                    }
                    e.Handled = true;
                    break;
                case Keys.Home:
                    if (Items.Count > 0)
                    {
                        SelectedItem = Items[0];
                    }
                    e.Handled = true;
                    break;
                case Keys.End:
                    if (Items.Count > 0)
                    {
                        SelectedItem = Items[Items.Count - 1];
                    }
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Applies the style and then recomputes the form's bounds, since colors and padding can
        /// change the measured size.
        /// </summary>
        public void ReapplyStyle(Themes.BaseStyle style, int dpi)
        {
            ApplyStyle(style, dpi);
            RefreshBounds();
        }

        /// <summary>
        /// If no views exist yet, they are created first, so that the factory can hand back a built
        /// element for the item. An image comes back only when that element is an HtmlElement. A
        /// null item, or an element of any other kind, gives null.
        /// </summary>
        public Image GetSelectedHtmlItemImage(ComboBoxItem item)
        {
            if (item != null)
            {
                if (_view.Items.Count == 0)
                {
                    _view.Items.AddRange(_itemFactory.CreateViews().Select(x => x.GetElement()).ToArray());
                }
                if (_itemFactory.GetElement(item) is C1.Framework.Html.HtmlElement ele)
                {
                    return ele.GetInnerImage();
                }
            }

            return null;
        }

        /// <summary>
        /// Setting a different non-null item scrolls its element into view and makes it the only
        /// hot element. InSelectItem is set while this happens, so ItemView_HotChanged only shows
        /// the tooltip. Setting null clears every hot mark. Setting the current item again changes
        /// nothing.
        /// </summary>
        public ComboBoxItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value != _selectedItem)
                {
                    _selectedItem = value;

                    if (_selectedItem != null)
                    {
                        InSelectItem = true;
                        var element = _itemFactory.GetElement(_selectedItem);
                        XView.ScrollIntoView(element);
                        this.SetHotElement(element, true);
                        InSelectItem = false;
                    }
                }
                if (_selectedItem == null)
                {
                    this.SetHotElement(null, false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the pane's element list from the factory's views. Each view is made visible
        /// again, which undoes an earlier SetFilter. Click and HotChanged handlers are attached
        /// here and removed again in OnOwnerDropDownClosed.
        /// </summary>
        public void Populate()
        {
            _view.Items.Clear();

            var views = _itemFactory.CreateViews();
            var dirties = new List<IComboBoxItemView>();
            foreach (var iview in views)
            {
                if (!iview.IsDirty)
                {
                    dirties.Add(iview);
                }
                iview.Visible = true;
                iview.Click += ItemView_Click;
                iview.HotChanged += ItemView_HotChanged;
                _view.Items.Add(iview.GetElement());
            }
            foreach (var iview in dirties)
            {
                iview.SetContentClean();
            }
            if (dirties.Count == _view.Items.Count)
            {
                _view.SetDirty(false);
            }
            // The old views are replaced, so the mouse tracker must forget its last hovered view.
            _dropDownView.ResetHoveredItem();
        }

        /// <summary>
        /// The index counts visible items only. For example, with A, B and C, where B is filtered
        /// out and C is hot, the result is 1. The result is -1 when no visible item is hot.
        /// </summary>
        public int GetHighlightItemIndex()
        {
            var visibleItems = _view.Items.Cast<IComboBoxItemView>().Where(x => x.Visible).ToList();
            for (int i = 0; i < visibleItems.Count; i++)
            {
                if (visibleItems[i].IsHot)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same visible-only indexing as GetHighlightItemIndex, but also returns the view.
        /// The tooltip handler uses both the view and its index.
        /// </summary>
        public (IComboBoxItemView item, int index) GetHighlightItem()
        {
            var visibleItems = _view.Items.Cast<IComboBoxItemView>().Where(x => x.Visible).ToList();
            for (int i = 0; i < visibleItems.Count; i++)
            {
                if (visibleItems[i].IsHot)
                {
                    return (visibleItems[i], i);
                }
            }
            return (null, -1);
        }

        /// <summary>
        /// Makes the item's element hot and scrolls it to the top edge. _selectedItem is not
        /// changed.
        /// </summary>
        public void ScrollItemToTop(ComboBoxItem item)
        {
            var element = _itemFactory.GetElement(item);
            this.SetHotElement(element, true);
            this.ScrollItemToTop(element);
        }

        /// <summary>
        /// Does nothing if the views were never built. Matching ignores case under the current
        /// culture. With filter "an", "Andes" (index 0) is shown in both modes, while "Banana"
        /// (index 1) is shown only in Contains mode. A null or empty filter shows every item.
        /// Bounds are then recomputed, because the number of visible rows sets the height.
        /// </summary>
        public void SetFilter(AutoSuggestMode mode, string filter)
        {
            if (_view.Items.Count == 0)
                return;

            foreach (IComboBoxItemView i in _view.Items)
            {
                i.Visible = true;
                if (!string.IsNullOrEmpty(filter))
                {
                    var index = i.Text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase);
                    i.Visible = index == 0 || mode == AutoSuggestMode.Contains && index >= 0;
                }
            }

            RefreshBounds();
        }

        public int GetVisibleItemsCount()
        {
            return _view.Items.Cast<IComboBoxItemView>().Where(x => x.Visible).Count();
        }

        /// <summary>
        /// The index counts visible items only. An index outside that range makes ElementAt throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ComboBoxItem GetVisibleItem(int index)
        {
            return _view.Items.Cast<IComboBoxItemView>().Where(x => x.Visible).ElementAt(index).GetItem();
        }

        /// <summary>
        /// Searches in a circle for the next visible item whose text starts with the character,
        /// beginning just after the hot item. With Apple, Avocado and Banana visible: if Apple is
        /// hot, the search skips one item and finds Avocado. If Avocado is hot, it skips two, finds
        /// nothing, and goes back to Apple. With no hot item, hlIndex is -1, so nothing is skipped.
        /// StartsWith(string) here compares case-sensitively under the current culture.
        /// </summary>
        public ComboBoxItem GetVisibleItem(char prefix)
        {
            var hlIndex = GetHighlightItemIndex();

            var visibleItems = _view.Items
                .Cast<IComboBoxItemView>()
                .Where(x => x.Visible);
            var hlItem = visibleItems
                    .Skip(hlIndex + 1)
                    .FirstOrDefault(x => x.Text.StartsWith(prefix.ToString()));
            if (hlItem == null)
            {
                hlItem = visibleItems
                    .FirstOrDefault(x => x.Text.StartsWith(prefix.ToString()));
            }
            if(hlItem == null)
                return null;
            return hlItem.GetItem();
        }

        /// <summary>
        /// The factory's cache is rebuilt, so the selected item now maps to a new element that is
        /// not yet hot. The selection is therefore applied again, the same way the SelectedItem
        /// setter does it.
        /// </summary>
        public void ClearCache()
        {
            _itemFactory.ClearCache();
            this.Populate();
            if (_selectedItem == null)
            {
                return;
            }

            // beginning of OnSelectionChanged
            this.InSelectItem = true;

            var element = _itemFactory.GetElement(_selectedItem);
            XView.ScrollIntoView(element);
            this.SetHotElement(element, true);

            this.InSelectItem = false;
            // end of OnSelectionChanged
        }

        #endregion

        #region events

        public event EventHandler<ItemTooltipShowingEventArgs> TooltipShowing;

        protected virtual void OnTooltipShowing(ItemTooltipShowingEventArgs e)
        {
            TooltipShowing?.Invoke(this, e);
        }

        private void Xview_TooltipShowing(object sender, ItemTooltipShowingEventArgs e)
        {
            OnTooltipShowing(e);
        }

        /// <summary>
        /// Hot changes made inside a programmatic selection only refresh the tooltip. Otherwise, a
        /// view that turned hot becomes the selection without going through the SelectedItem
        /// setter. It is scrolled into view, set as the only hot element, and its tooltip is shown.
        /// </summary>
        private void ItemView_HotChanged(object sender, EventArgs e)
        {
            if (!InSelectItem)
            {
                var item = (IComboBoxItemView)sender;
                if (item == _selectedItem && !item.IsHot)
                {
                    this.InSelectItem = true;
                    this.DeselectCurrentItem();
                    this.InSelectItem = false;
                }
                else if (item.IsHot && item != _selectedItem)
                {
                    _selectedItem = item.GetItem();
                    XView.ScrollIntoView(item.GetElement());
                    this.SetHotElement(item.GetElement(), true);

                    _dropDownView.ShowToolTip();
                }
            }
            else
            {
                _dropDownView.ShowToolTip();
            }
        }

        /// <summary>
        /// The selection is updated before the base is told of the click, so the base already sees
        /// the clicked item as SelectedItem.
        /// </summary>
        private void ItemView_Click(object sender, EventArgs e)
        {
            var view = sender as IComboBoxItemView;
            this.SelectedItem = view.GetItem();
            this.ItemClicked(view.GetElement());
        }

        #endregion

        #region private methods

        /// <summary>
        /// The scroll position moves to the far end of the content first, so that ScrollIntoView
        /// then scrolls back toward the element and stops with it at the top edge.
        /// </summary>
        private void ScrollItemToTop(Element element)
        {
            XView.ScrollPosition = new Point(0, -XView.ScrollSize.Height);
            XView.ScrollIntoView(element);
        }

        // deselect the current item
        private void DeselectCurrentItem()
        {
            // When there is no selection, only the field is reset, because no element is hot
            // because of it.
            if (_selectedItem != null)
            {
                this.SetHotElement(_itemFactory.GetElement(_selectedItem), false);
            }
            _selectedItem = null;
        }

        // use this method to select non-selected items (for fast scrolling),
        // deselect the selected element (when mouse just leaves)
        // or to select the only element (when clicked o' enter)
        private void SetHotElement(Element element, bool hot)
        {
            // Only elements of items in Items are changed, so nothing happens while Items is
            // empty, before the list opens or after it closes. Passing null with false clears
            // every hot mark.
            foreach (var item in Items)
            {
                Element e = _itemFactory.GetElement(item);
                if (e == element)
                {
                    element.IsHot = hot;
                }
                else
                {
                    e.IsHot = false;
                }
            }
        }

        /// <summary>
        /// Wraps to the first item. With 5 items and index 4 selected, index 5 is not less than 5,
        /// so 0 is chosen. No selection, or a selection not in Items (IndexOf gives -1, so 0), also
        /// gives the first item. Callers make sure Items is not empty.
        /// </summary>
        private void SelectNext()
        {
            int next = 0;
            if (_selectedItem != null)
            {
                int index = Items.IndexOf(_selectedItem) + 1;
                if (index < Items.Count)
                {
                    next = index;
                }
            }

            SelectedItem = Items[next];
        }

        /// <summary>
        /// Wraps to the last item. From index 0 the candidate is -1, so Count - 1 is chosen. No
        /// selection, or a selection not in Items (-1 - 1 = -2), also gives the last item.
        /// </summary>
        private void SelectPrevious()
        {
            int next = Items.Count - 1;
            if (_selectedItem != null)
            {
                int index = Items.IndexOf(_selectedItem) - 1;
                if (index >= 0)
                {
                    next = index;
                }
            }

            SelectedItem = Items[next];
        }


        #endregion
    }

    internal class ComboDropDownXView : DropDownXView
    {
        /// <summary>
        /// Gap in pixels added to the item's right edge to get the tooltip's X position.
        /// </summary>
        private const int TooltipYOffset = 3;
        /// <summary>
        /// The view last marked hot by mouse movement. Only this view is cleared when the pointer
        /// reaches another item.
        /// </summary>
        private IComboBoxItemView _hoveredItem;
        private readonly IComboDropDownForm _comboForm;

        public ComboDropDownXView(IComboDropDownForm comboForm)
        {
            _comboForm = comboForm;
            EffectiveTooltip.RoundedCorners = false;
            EffectiveTooltip.Shadow = false;
            EffectiveTooltip.Popup += EffectiveTooltip_Popup;
        }

        public event EventHandler<ItemTooltipShowingEventArgs> TooltipShowing;

        protected virtual void OnTooltipShowing(ItemTooltipShowingEventArgs e)
        {
            TooltipShowing?.Invoke(this, e);
        }

        /// <summary>
        /// Places the tooltip just right of the highlighted item, level with its top. Subscribers
        /// may change the position or text, or set Handled to cancel the popup. With no highlighted
        /// item the popup is left unchanged.
        /// </summary>
        private void EffectiveTooltip_Popup(object sender, C1.Win.SuperTooltip.PopupEventArgs e)
        {
            var (item, index) = _comboForm.GetHighlightItem();
            if (item != null)
            {
                var bound = RectangleToScreen(GetBounds(item.GetElement()));
                var gofArgs = new ItemTooltipShowingEventArgs(index, e.Text, bound, bound.Right + TooltipYOffset, bound.Top, EffectiveTooltip);

                OnTooltipShowing(gofArgs);

                e.Location = new Point(gofArgs.X, gofArgs.Y);
                e.Text = gofArgs.Text;
                e.Cancel = gofArgs.Handled;
            }
        }

        public void ShowToolTip()
        {
            // Shows the selected item's display text, but only when tooltips are enabled for the
            // list.
            if (ShowToolTips && _comboForm.SelectedItem != null)
            {
                EffectiveTooltip.Show(_comboForm.SelectedItem.DisplayText, this);
            }
        }

        public void ResetHoveredItem()
        {
            _hoveredItem = null;
        }

        /// <summary>
        /// The hot item changes only when the pointer reaches a different item. Moving over empty
        /// space or the border keeps the last item hot.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var hit = HitTest(e.Location);
            var hoveredItem = hit as IComboBoxItemView;

            if (hoveredItem != null && hoveredItem != _hoveredItem)
            {
                if (_hoveredItem != null)
                {
                    _hoveredItem.IsHot = false;
                }

                _hoveredItem = hoveredItem;
                _hoveredItem.IsHot = true;
            }
        }
    }
}
