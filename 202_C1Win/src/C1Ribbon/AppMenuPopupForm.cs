/*
 * Runs the application menu's popup window. It places itself against the application button,
 * gathers the visible, enabled items of the left, right and bottom panes into one flat list when
 * it drops down, and handles keyboard and hover selection across that list. `_items` holds the
 * left pane items first, then the right pane list items, then the bottom pane buttons; the three
 * counts mark where each group ends, and `ElementBelongsTo` and the `Select*` helpers depend on
 * that layout. Selection is shown by setting hot state directly. `InSelectItem` keeps the
 * hot-change events this triggers from feeding back into the selection logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Theming;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
	internal class AppMenuPopupForm : BasePopupForm
	{
		private const int WM_NCHITTEST = 0x84;

		private XRibbonAppMenuPane _appMenuPane;
		/// <summary>
		/// Flat navigation order, rebuilt on each drop-down: `[left items][right list items][bottom
		/// buttons]`, sized by `_leftPaneCount`, `_rightPaneCount` and `_bottomPaneCount`.
		/// </summary>
		private List<IRibbonElement> _items = new List<IRibbonElement>();
		/// <summary>
		/// Selectable children of right pane list items. They are kept out of `_items`, so index
		/// arithmetic on `_items` never sees them; `ElementBelongsTo` checks this list to place
		/// them in the right pane.
		/// </summary>
		private List<IRibbonElement> _selectableRibbonListItems = new List<IRibbonElement>();
		private int _leftPaneCount;
		private int _rightPaneCount;
		private int _bottomPaneCount;
		private XRibbonDropDownBase _subMenuParent;
		/// <summary>
		/// Current keyboard or hover selection. It is changed through the `SelectedItem` setter, or
		/// directly in `item_HotChanged` and `DeselectCurrentItem`.
		/// </summary>
		private object _selectedItem;
		/// <summary>
		/// Set when changing the selection scrolled the middle panel. Until the mouse moves,
		/// `item_HotChanged` forces the selected item to stay hot and the others to stay cold,
		/// because scrolling moves items under a still cursor.
		/// </summary>
		bool isScrolled = false;
		private enum PanelLoc { Left, Right, Bottom, None };

		public AppMenuPopupForm(XRibbonAppMenu ownerDropDown) : base(ownerDropDown)
		{
			_appMenuPane = (XRibbonAppMenuPane)ownerDropDown.DropDownPane;
			this.Focusable = true;
			this.AlwaysPostChanges = true;
			this.NoPostOnEnter = true;
			this.NoCancelOnEscape = true;
			// A full-size application menu is both a child form and in a closing-up state from the
			// start.
			this.ClosingUp = this.IsChildForm = _appMenuPane.IsFullSize;
		}

		/// <summary>
		/// Clearing the field first makes the setter always treat `newItem` as a change, so it
		/// scrolls it into view and highlights it. The previous item's hot state is not cleared,
		/// because `SetSelectedItem(false)` then sees a null field.
		/// </summary>
		internal void UpdateSelectedItem(XRibbonElement newItem)
		{
			_selectedItem = null;
			this.SelectedItem = newItem;
		}

		/// <summary>
		/// The width comes from the pane's scaled `DropDownWidth`. `offset1` shifts the popup
		/// sideways past the owner edge, and `offset2` raises its top above the owner's bottom
		/// edge. For the default-DPI Win7 look, `y = rc.Bottom - Util.Scale(24)`.
		/// </summary>
		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			this.XView.AutoSizeElement = AutoSizeElement.Width;

			Rectangle rc = ownerBounds;
			Rectangle rcScreen = Screen.FromRectangle(rc).WorkingArea;

			XRibbonAppMenu ribbonAppMenu = (XRibbonAppMenu)OwnerDropDown;
			width = Util.Scale(_appMenuPane.DropDownWidth);

			bool isRight = ribbonAppMenu.Rtl;

			int offset1 = 0;
			int offset2 = 0;
			if (ribbonAppMenu.CustomStyle)
			{
				if (!_appMenuPane.IsCompact)
					offset2 = ribbonAppMenu.Height;
			}
			else
			{
				if (!ribbonAppMenu.ActualWin7Look)
				{
					offset1 = 1;
					offset2 = Util.Scale(19);
				}
				else
				{
					switch (Util.DpiMode)
					{
						case DpiMode.Default:
							offset1 = Util.Scale(1);
							offset2 = Util.Scale(24);
							break;

						case DpiMode.Dpi120:
							offset1 = Util.Scale(0.8f);
							offset2 = Util.Scale(24);
							break;

						case DpiMode.Dpi144:
							offset1 = Util.Scale(0.67f);
							offset2 = Util.Scale(23.33f);
							break;

						case DpiMode.Dpi168:
							offset1 = Util.Scale(1.143f);
							offset2 = Util.Scale(24);
							break;

						case DpiMode.Dpi192:
							offset1 = Util.Scale(1);
							offset2 = Util.Scale(24);
							break;

						case DpiMode.Dpi240:
							offset1 = Util.Scale(1);
							offset2 = Util.Scale(23.6f);
							break;

                        case DpiMode.HighDpi:
                            offset1 = Util.Scale(1);
                            offset2 = Util.Scale(24);
                            break;

                        default:
							break;
					}
				}
			}

			// With right-to-left layout, the popup's right edge is aligned with the owner's right
			// edge instead of its left edge aligning with the owner's left edge.
			x = isRight ? rc.Right + offset1 - width : rc.X - offset1;
			y = rc.Bottom - offset2;
			// If the popup does not fit below, it opens above the owner and the application button
			// element inside the pane is hidden; it is shown again whenever the popup fits below.
			// The top is clamped to the working area.
			if (y + height > rcScreen.Bottom)
			{
				_appMenuPane.ApplicationButtonElement.Visible = false;
				y = rc.Top - height;
				if (ribbonAppMenu.CustomStyle)
					y += 1;
				if (y < rcScreen.Top)
					y = rcScreen.Top;
			}
			else
			{
				_appMenuPane.ApplicationButtonElement.Visible = true;
			}

			// A child form ignores the computed placement and covers the parent form's whole
			// client area from (0,0).
			if (IsChildForm)
			{
				XView xView = this.GetHostControl() as XView;
				Element parentElement = OwnerDropDown.ContentElement;
				var parentRect = xView.GetBounds(parentElement);
				if(null!=parentElement.Style)
					parentRect = parentElement.Style.MarginsRtl.Deflate(parentRect);
				x = 0;
				y = 0;
				width=this.ParentForm.ClientRectangle.Width;
				height = this.ParentForm.ClientRectangle.Height-y;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Hit-test messages go to the base handler, except over the caption panel, where the
			// result is -1 (transparent), so the mouse falls through to the window below.
			if (m.Msg == WM_NCHITTEST)
			{
				int x = Win32.GET_X_LPARAM(m.LParam);
				int y = Win32.GET_Y_LPARAM(m.LParam);
				// The hit-test `lParam` carries screen coordinates, so they are converted to
				// client coordinates before `XView.HitTest`.
				Point pt = PointToClient(new Point(x, y));
				if (this.XView.HitTest(pt) is XRibbonAppMenuPane.CaptionPanel)
				{
					m.Result = new IntPtr(-1);
					return;
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Any mouse movement ends the scroll override, letting hover change the selection again.
		/// </summary>
		protected override void MouseMoved()
		{
			isScrolled = false;
		}

		/// <summary>
		/// Rebuilds the navigation lists and hooks `HotChanged` on every entry, so that hover and
		/// keyboard share one selection. The selection is cleared before the base class shows the
		/// popup.
		/// </summary>
		protected override void OnDroppedDown()
		{
			_items.Clear();
			_selectableRibbonListItems.Clear();

			_leftPaneCount = _rightPaneCount = _bottomPaneCount = 0;
			foreach (Element child in _appMenuPane.LeftPane.Children)
			{
				if (child.Visible && child.Enabled)
				{
					XRibbonElement el;
					// Buttons, drop-downs and tabs are taken as they are, and a toggle group is
					// replaced by its buttons. Any other left pane element type is skipped.
					if (child is XRibbonButton || child is XRibbonDropDownBase || child is XRibbonAppMenuTab)
					{
						el = (XRibbonElement)child;
						_items.Add(el);
						_leftPaneCount++;
						el.HotChanged += new EventHandler(item_HotChanged);
					}
					else 
					{
						XRibbonToggleGroup toggleGroup = child as XRibbonToggleGroup;
						if (toggleGroup != null)
						{
							foreach (XRibbonToggleButton toggleButton in toggleGroup.Children)
							{
								_items.Add(toggleButton);
								_leftPaneCount++;
								toggleButton.HotChanged += new EventHandler(item_HotChanged);
							}
						}
					}
				}
			}

			// Right pane children are cast to `XRibbonListItem`. Only hit-testable items count,
			// because `SelectItemInRightPane` also skips non-hit-testable entries.
			foreach(XRibbonListItem item in _appMenuPane.RightPane.Children)
			{
				if (item.Visible && item.Enabled && item.HitTestable)
				{
					item.HotChanged += new EventHandler(item_HotChanged);

					_items.Add(item);
					_rightPaneCount++;

					// Selectable children get the hover hook too, but they go only into
					// `_selectableRibbonListItems`.
					foreach (XRibbonElement subitem in item.Children)
					{
						if (subitem.GetFlags(Element.ElementFlags.Selectable))
						{
							subitem.HotChanged += new EventHandler(item_HotChanged);
							_selectableRibbonListItems.Add(subitem);
						}
					}
				}
			}

			foreach (XRibbonButton el in _appMenuPane.BottomPane.Children)
			{
				if (el.Visible && el.Enabled)
				{
					el.HotChanged += new EventHandler(item_HotChanged);
					_items.Add(el);
					_bottomPaneCount++;
				}
			}

			DeselectCurrentItem();
			
			base.OnDroppedDown();
		}

		/// <summary>
		/// Removes the handler from every element in `_items`. Removing with a new delegate works
		/// because delegate equality compares target and method.
		/// </summary>
		protected override void OnCloseUp()
		{
			base.OnCloseUp();
			DeselectCurrentItem();

			for (int i = 0; i < _items.Count; i++)
			{
				XRibbonElement el = _items[i] as XRibbonElement;
				if (el != null)
					el.HotChanged -= new EventHandler(item_HotChanged);
			}
		}

		/// <summary>
		/// Runs only when the base class left the key unhandled and key tips are hidden. Left and
		/// Right are swapped under right-to-left layout, so Left always moves toward the visual
		/// left.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			bool isRight = OwnerDropDown.Rtl;
			
			base.OnKeyDown(e);

			if (e.Handled == false && !KeyTipsVisible)
			{
				switch (e.KeyCode)
				{
					case Keys.Space:
						if (KeySpace())
						{
							e.Handled = true;
						}
						break;

					case Keys.Return:
						if (KeyEnter())
						{
							e.Handled = true;
						}
						break;

					case Keys.Left:
						if (!isRight)
						{
							if (KeyLeft())
							{
								e.Handled = true;
							}
						}
						else
						{
							if (KeyRight())
							{
								e.Handled = true;
							}						
						}

						break;
					// In a child form, `ClosingUp` is cleared before closing the popup.
					case Keys.Escape:
						if (IsChildForm)
							this.ClosingUp = false;
						ClosePopup(false);
						e.Handled = true;
						break;
					case Keys.Right:
						if (!isRight)
						{
							if (KeyRight())
							{
								e.Handled = true;
							}
						}
						else
						{
							if (KeyLeft())
							{
								e.Handled = true;
							}
						}
						break;

					// Up and Down are left unhandled while a selected tab's hosted control has
					// focus, so that control receives the arrow keys.
					case Keys.Up:
                        if (IsCanSelectionItemChanged())
                        {
                            SelectPrevious();
                            e.Handled = true;
                        }
						break;

					case Keys.Down:
                        if (IsCanSelectionItemChanged())
                        {
                            SelectNext();
                            e.Handled = true;
                        }
						break;

					case Keys.Home:
						this.SelectFirst();
						e.Handled = true;
						break;

					case Keys.End:
						this.SelectLast();
						e.Handled = true;
						break;
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// Space and control characters are excluded. Any other character is looked up as a
			// mnemonic anywhere in the pane, and a match clears the keyboard selection before it
			// runs.
			if (!e.Handled && !KeyTipsVisible && e.KeyChar > ' ')
			{
				//Handle mnemonics
				IMnemonicElement el = Element.FindMnemonic(_appMenuPane, e.KeyChar);
				if (el != null)
				{
					DeselectCurrentItem();
					e.Handled = el.HandleMnemonic();
				}
			}
		}
        /// <summary>
        /// Returns false only when a selected left pane tab hosts a control that currently contains
        /// focus.
        /// </summary>
        private bool IsCanSelectionItemChanged()
        {
            foreach(var  item in _appMenuPane.LeftPane.Children)
            {
                if(item is XRibbonAppMenuTab)
                {
                    var tab = item as XRibbonAppMenuTab;
                    if(tab.Selected && tab.Control!= null && tab.Control.ContainsFocus== true)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
		/// <summary>
		/// Ignored while the selection is being changed in code, because that change raises these
		/// events itself. Otherwise, a selected item losing hover clears the selection, and another
		/// item gaining hover becomes the selection. This path writes `_selectedItem` directly, so
		/// hovering never scrolls the panel.
		/// </summary>
		private void item_HotChanged(object sender, EventArgs e)
		{
			if (!InSelectItem)
			{
				Element el = sender as Element;
				if (isScrolled)
				{
					if (el == _selectedItem)
					{
						XRibbonElement.SetHotWithoutCheck(el, true);
					}
					else
					{
						if (el is XRibbonElement)
						{
							XRibbonElement.SetHotWithoutCheck(el, false);
						}
					}
					return;
				}
				if (el == SelectedItem && !el.IsHot)
				{
					InSelectItem = true;
					SetSelectedItem(false);
					_selectedItem = null;
					InSelectItem = false;
				}
				else
				{
					if (el != SelectedItem && el.IsHot)
					{
						InSelectItem = true;
						SetSelectedItem(false);
						_selectedItem = el;
						SetSelectedItem(true);
						InSelectItem = false;
					}
				}				
			}
		}
   
		/// <summary>
		/// Opens the element's drop-down. If the drop-down is a visible `MenuPopupForm` with items,
		/// its first item is selected so keyboard navigation continues inside it.
		/// </summary>
		private void HandleSubMenu(Element el)
		{
			XRibbonDropDownBase dropDownItem = el as XRibbonDropDownBase;
			_subMenuParent = dropDownItem;
			dropDownItem.ClickDropDown();
			MenuPopupForm subMenu = dropDownItem.PopupForm as MenuPopupForm;
			if (subMenu != null && subMenu.Visible && subMenu._items.Count > 0)
				subMenu.SelectedItem = subMenu._items[0];
		}

		/// <summary>
		/// Maps an element to its pane by index in `_items`. For example, with 3 left, 2 right and
		/// 2 bottom items, indices 0–2 are Left, 3–4 are Right and 5–6 are Bottom. Selectable list
		/// children are Right. An element found in neither list is reported as Bottom.
		/// </summary>
		private PanelLoc ElementBelongsTo(Element el)
		{
			int index = _items.IndexOf(el as IRibbonElement);
			if (index >= 0)
			{
                if (index < _leftPaneCount)
                {
                    return PanelLoc.Left;
                }
                else if (index < _leftPaneCount + _rightPaneCount)
                {
                    return PanelLoc.Right;
                }
			}
			else if (_selectableRibbonListItems.Contains(el as IRibbonElement))
			{
                return PanelLoc.Right;
			}

			return PanelLoc.Bottom;
		}

		/// <summary>
		/// Moves within the bottom pane with wraparound. With 3 left, 2 right and 2 bottom items
		/// and index 6 selected, an offset of +1 gives 6−5+1=2, then 2%2=0, which selects
		/// `_items[5]`. From index 5, −1 gives −1, which wraps to the last bottom index, 1, and
		/// selects `_items[6]`.
		/// </summary>
		private void SelectItemInBottomPane(int offset)
		{
			int newSelectedItemIndex = _items.IndexOf(SelectedItem as IRibbonElement) - (_rightPaneCount + _leftPaneCount) + offset;

			if (newSelectedItemIndex < 0) newSelectedItemIndex = _bottomPaneCount - 1;
			else newSelectedItemIndex %= _bottomPaneCount;

			if (newSelectedItemIndex >= 0)
				SelectedItem = _items[_leftPaneCount + _rightPaneCount + newSelectedItemIndex];
		}

		/// <summary>
		/// Coming from the left pane (`checkChildren` false), a split button or menu opens its
		/// submenu instead of moving. Otherwise the first hit-testable right pane item whose bottom
		/// lies below `el`'s top is selected, which lines it up with `el`'s row. With
		/// `checkChildren` set, a list item is replaced by its first selectable child. If no item
		/// matches, the last one checked is used; if the right pane is empty, `el` stays selected.
		/// </summary>
		private void SelectItemInRightPane(Element el, bool checkChildren)
		{
			if (checkChildren == false)
			{
				if (el is XRibbonSplitButton || el is XRibbonMenu)
				{
					HandleSubMenu(el);
					return;
				}
			}

			Rectangle rc = el.GetBounds(_appMenuPane);

            int firstElementIndex = _leftPaneCount;
            int lastElementIndex = _leftPaneCount + _rightPaneCount;
            Element newSelectedItem = el;
            for (int i = firstElementIndex; i < lastElementIndex; i++)
            {
                newSelectedItem = _items[i] as Element;
                if (!newSelectedItem.HitTestable)
                {
                    continue;
                }
                if (newSelectedItem.GetBounds(_appMenuPane).Bottom > rc.Top)
                {
                    //leave the newly selected element if it is not a list or grid or...
                    if (!checkChildren || !(newSelectedItem is XRibbonListItem))
                        break;

                    foreach (XRibbonElement subEl in ((XRibbonListItem)newSelectedItem).Children)
                    {
                        if (subEl.GetFlags(Element.ElementFlags.Selectable))
                        {
                            newSelectedItem = subEl;
                            goto EndLoop;
                        }
                    }

                    break; //leave if nothing to select found in the list :(
                }
            }

		EndLoop:

			this.SelectedItem = newSelectedItem;
		}

		/// <summary>
		/// Selects the first hit-testable left pane item whose top is strictly below `el`'s top. If
		/// none is, the last left item is selected, and with an empty left pane `el` stays
		/// selected.
		/// </summary>
		private void SelectItemInLeftPane(Element el)
		{
			Rectangle rc = el.GetBounds(_appMenuPane);
			int firstElementIndex = 0;
			int lastElementIndex = _leftPaneCount;
			Element newSelectedItem = el;

            for (int i = firstElementIndex; i < lastElementIndex; i++)
            {
                newSelectedItem = _items[i] as Element;
                if (!newSelectedItem.HitTestable)
                    continue;

                if (newSelectedItem.GetBounds(_appMenuPane).Top > rc.Top)
                {
                    break;
                }
            }
			this.SelectedItem = newSelectedItem;
		}

		/// <summary>
		/// Space is never reported as handled here.
		/// </summary>
		private bool KeySpace()
		{
			return false;
		}

		/// <summary>
		/// Enter on a left pane menu opens its submenu and is reported handled. Enter on a button,
		/// split button, combo box, list item or tab clicks it but still returns false.
		/// </summary>
		private bool KeyEnter()
		{
			XRibbonElement el = this.SelectedItem as XRibbonElement;

			if (el is XRibbonMenu && ElementBelongsTo(el) == PanelLoc.Left)
			{
				HandleSubMenu(el);
				return true;
			}
			if (_selectedItem is XRibbonButton || _selectedItem is XRibbonSplitButton || _selectedItem is XRibbonComboBox || _selectedItem is XRibbonListItem || _selectedItem is XRibbonAppMenuTab)
			{
				((XRibbonElement)_selectedItem).DoClick();
			}

			return false;
		}

		/// <summary>
		/// Bottom pane: next button, with wraparound. Right pane list item: its first selectable
		/// child in line with it. Right pane child: back to the left pane, aligned with the parent
		/// list item. Left pane: the right pane row at the same height, or the submenu of a menu or
		/// split button.
		/// </summary>
		private bool KeyRight()
		{
			bool result = false;
			Element el = this.SelectedItem as Element;
			if (el != null)
			{
				switch (ElementBelongsTo(el))
				{
					case PanelLoc.Bottom:
						SelectItemInBottomPane(1);
						result = true;
						break;

					case PanelLoc.Right:
						if (el is XRibbonListItem)
                        {
                            SelectItemInRightPane(el, true);
                        }
                        else
                        {
                            if(el.Parent is XRibbonListItem)
                            {
                                el = el.Parent;
                            }
                            SelectItemInLeftPane(el);
                        }

                        result = true;
						break;

					case PanelLoc.Left:
						SelectItemInRightPane(el, false);
						result = true;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Bottom pane: previous button, with wraparound. Right pane child: its parent's row, with
		/// no descent into children. Right pane list item: the left pane. Left pane: the right pane
		/// at the same height, descending into a list item's first selectable child.
		/// </summary>
		private bool KeyLeft()
		{
			bool result = false;
			Element el = this.SelectedItem as Element;
			if (el != null)
			{
				switch (ElementBelongsTo(el))
				{
					case PanelLoc.Bottom:
						SelectItemInBottomPane(-1);
						result = true;
						break;

					case PanelLoc.Right:
						if (el.Parent is XRibbonListItem)
                        {
                            SelectItemInRightPane(el.Parent, false);
                        }
                        else
                        {
                            SelectItemInLeftPane(el);
                        }
                        result = true;
						break;

					case PanelLoc.Left:
						SelectItemInRightPane(el, true);
						result = true;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Acts only when the selection is a direct child of the left pane. A selected toggle
		/// button is a child of its group, so Home does nothing while one is selected. A first
		/// child that is a toggle group yields that group's first button.
		/// </summary>
		private void SelectFirst()
		{
			if (SelectedItem == null) return;

			if (((ArrayList)_appMenuPane.LeftPane.Children).Contains(this.SelectedItem))
			{
				Element firstItem = _appMenuPane.LeftPane.Children[0];
				if (firstItem is XRibbonButton || firstItem is XRibbonDropDownBase || firstItem is XRibbonAppMenuTab)
				{
					this.SelectedItem = firstItem;
				}
				else if (firstItem is XRibbonToggleGroup)
				{
					XRibbonToggleGroup toggleGroup = firstItem as XRibbonToggleGroup;
					this.SelectedItem = toggleGroup.Children[0];
				}
			}
		}

		private void SelectLast()
		{
			if (SelectedItem == null) return;

			// When the last left pane child is a toggle group, its first button, not its last, is
			// selected.
			if (((ArrayList)_appMenuPane.LeftPane.Children).Contains(this.SelectedItem))
			{
				int nLeftPanelItemsCount = ((ArrayList)_appMenuPane.LeftPane.Children).Count;
				Element lastItem = _appMenuPane.LeftPane.Children[nLeftPanelItemsCount - 1];
				if (lastItem is XRibbonButton || lastItem is XRibbonDropDownBase || lastItem is XRibbonAppMenuTab)
				{
					this.SelectedItem = lastItem;
				}
				else if (lastItem is XRibbonToggleGroup)
				{
					XRibbonToggleGroup toggleGroup = lastItem as XRibbonToggleGroup;
					this.SelectedItem = toggleGroup.Children[0];
				}
				return;
			}
		}

        /// <summary>
        /// Moves forward through `_items` and wraps to the start; with no selection it starts at
        /// the first item. From a list item's child, it moves to the first selectable child of the
        /// next list item, as long as the parent is not the last right pane item. Otherwise it
        /// continues from the item after the parent.
        /// </summary>
        private void SelectNext()
        {
            if (_items.Count == 0) return;
            if (SelectedItem == null)
            {
                SelectedItem = _items[0];
            }
            else
            {
                Element curItem = SelectedItem as Element;
                if(curItem.Parent is XRibbonListItem)
                {
                    int newIndex = _items.IndexOf(curItem.Parent as IRibbonElement);
                    if (newIndex< _leftPaneCount + _rightPaneCount - 1)
                    {
                        foreach (XRibbonElement subEl in ((XRibbonListItem)_items[newIndex + 1]).Children)
                        {
                            if (subEl.GetFlags(Element.ElementFlags.Selectable))
                            {
                                this.SelectedItem = subEl;
                                return;
                            }
                        }
                    }
                    curItem= curItem.Parent;
                }
                int i = _items.IndexOf(curItem as IRibbonElement) + 1;
                if (i > _items.Count - 1)
                    i = 0;

                this.SelectedItem = _items[i];
            }
        }

		/// <summary>
		/// Mirror of `SelectNext`: it wraps to the end, and with no selection it starts at the last
		/// item. The `newIndex &gt; _leftPaneCount` check keeps `newIndex - 1` inside the right
		/// pane range.
		/// </summary>
		private void SelectPrevious()
		{
			if (_items.Count == 0) return;
            if (SelectedItem == null)
            {
                SelectedItem = _items[_items.Count - 1];
            }
            else
            {
                Element curItem = SelectedItem as Element;
                if (curItem.Parent is XRibbonListItem)
                {
                    int newIndex = _items.IndexOf(curItem.Parent as IRibbonElement);
                    if (newIndex > _leftPaneCount )
                    {
                        foreach (XRibbonElement subEl in ((XRibbonListItem)_items[newIndex - 1]).Children)
                        {
                            if (subEl.GetFlags(Element.ElementFlags.Selectable))
                            {
                                this.SelectedItem = subEl;
                                return;
                            }
                        }
                    }
                    curItem = curItem.Parent;
                }


                int i = _items.IndexOf(curItem as IRibbonElement) - 1;

                if (i < 0)
                    i = _items.Count - 1;

                this.SelectedItem = _items[i];
            }
		}

		/// <summary>
		/// Sets hot state on the part that draws the highlight: a button's inner `Button`, a split
		/// button's `MainButton`, or a drop-down's `DropDownButton`. List items and tabs are set
		/// directly. Any other type is left unchanged.
		/// </summary>
		private void SetSelectedItem(bool val)
		{
			if (_selectedItem != null)
			{
				if (_selectedItem is XRibbonButton)
				{
					XRibbonElement.SetHotWithoutCheck(((XRibbonButton)_selectedItem).Button, val);
				}
				else if (_selectedItem is XRibbonSplitButton)
				{
					XRibbonElement.SetHotWithoutCheck(((XRibbonSplitButton)_selectedItem).MainButton, val);
				}
				else if (_selectedItem is XRibbonDropDownBase)
				{
					XRibbonElement.SetHotWithoutCheck(((XRibbonDropDownBase)_selectedItem).DropDownButton, val);
				}
				else if (_selectedItem is XRibbonListItem)
				{
					XRibbonElement.SetHotWithoutCheck((XRibbonListItem)_selectedItem, val);
				}
				else if (_selectedItem is XRibbonAppMenuTab)
				{
					XRibbonElement.SetHotWithoutCheck((XRibbonAppMenuTab)_selectedItem, val);
				}
			}
		}

		/// <summary>
		/// The setter scrolls the new item into view and records whether the panel actually moved,
		/// which turns on the hover override. It then moves hot state from the old item to the new
		/// one, with `InSelectItem` held so `item_HotChanged` ignores the resulting events.
		/// </summary>
		internal object SelectedItem
		{
			get
			{
				 return _selectedItem;
			}
			set
			{
                if (value != _selectedItem)
                {
                    InSelectItem = true;
                    ScrollablePanel scrollablePanel = this._appMenuPane.MiddlePanel.ScrollablePanel;
                    int scrollPosition = scrollablePanel.ScrollPosition.Y;
                    scrollablePanel.ScrollIntoView((Element)value);
                    if (scrollPosition != scrollablePanel.ScrollPosition.Y)
                        this.isScrolled = true;
                    this.SetSelectedItem(false);
                    this._selectedItem = value;
                    this.SetSelectedItem(true);
                    this.InSelectItem = false;
                }
            }
		}

		private void DeselectCurrentItem()
		{
			SetSelectedItem(false);
			_selectedItem = null;
		}

	}
}
