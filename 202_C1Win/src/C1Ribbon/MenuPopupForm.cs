#pragma warning disable 1591

using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Popup for a ribbon menu: sizes the pane, places it beside or below its owner on the screen,
	/// and moves a keyboard selection through the visible, enabled items collected when it drops
	/// down.
	/// </summary>
	internal class MenuPopupForm : BasePopupForm
	{
		protected XRibbonMenuPane _pane;
		private XRibbonElement _selectedItem;
		/// <summary>
		/// Filled in OnDroppedDown and cleared in OnCloseUp; toggle groups appear as their
		/// individual toggle buttons, so keyboard order follows buttons rather than groups.
		/// </summary>
		internal List<XRibbonElement> _items = new List<XRibbonElement>();

		public MenuPopupForm(XRibbonDropDownBase ownerDropDown) : base(ownerDropDown)
		{
			_pane = ownerDropDown.DropDownPane as XRibbonMenuPane;
			Focusable = true;
			AlwaysPostChanges = true;  // force post changes on closing
			NoPostOnEnter = true;      // prevent post changes on Enter
			NoCancelOnEscape = true;   // prevent cancel changes on Escape
			if (ownerDropDown.CustomStyle)
			{
				PlainBorders = true;
			}
		}

		internal XRibbonElement SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				// Setting the same item again does nothing; UpdateSelectedItem clears the field
				// first so the hot state and scrolling are applied again.
				if (value != _selectedItem)
				{
					_selectedItem = value;
					if (_selectedItem != null)
					{
						// Raised while hot flags are set so item_HotChanged ignores the events
						// this setter causes itself.
						InSelectItem = true;
						if (_selectedItem is XRibbonButton)
						{
							XRibbonElement.SetHotWithoutCheck(((XRibbonButton)_selectedItem).Button, true);
						}
						else if (_selectedItem is XRibbonSplitButton)
						{
							XRibbonElement.SetHotWithoutCheck(((XRibbonSplitButton)_selectedItem).MainButton, true);
						}
						else if (_selectedItem is XRibbonComboBox)
						{
							XRibbonElement.SetHotWithoutCheck(((XRibbonComboBox)_selectedItem).DropDownButton, true);
							((XRibbonComboBox)_selectedItem).ImageCell.IsHot = true;
						}
						else if (_selectedItem is XRibbonDropDownBase)
						{
							XRibbonElement.SetHotWithoutCheck(((XRibbonDropDownBase)_selectedItem).DropDownButton, true);
						}

						// See if there is a previous item that is a label, if so make sure that label is visible by scrollintoview
						// before we scrollintoview the newly selected item.
						int otherItemIndex;
						
						Element parent = _selectedItem.Parent;
						ElementList menuChildren = _pane.Items;

						// For a toggle button, a label only matters when no visible button comes
						// before it in its group; otherwise -1 skips the label check.
						if (parent is XRibbonToggleGroup)
						{
							otherItemIndex = parent.Children.IndexOf(_selectedItem) - 1;
							
							while (otherItemIndex >= 0 && !parent.Children[otherItemIndex].Visible)
							{
								otherItemIndex--;
							}

							if (otherItemIndex < 0)
							{
								otherItemIndex = menuChildren.IndexOf(parent) - 1;
							}
							else
							{
								otherItemIndex = -1;
							}
						}
						else
						{
							otherItemIndex = menuChildren.IndexOf(_selectedItem) - 1;
						}

						// Hidden items are skipped so the label found is the one shown directly
						// above the selection.
						while (otherItemIndex >= 0 && !menuChildren[otherItemIndex].Visible) { otherItemIndex--; }

						if (otherItemIndex >= 0 && menuChildren[otherItemIndex] is XRibbonLabel)
						{
							_pane.ScrollablePanel.ScrollIntoView(menuChildren[otherItemIndex]);
						}

						// The label is scrolled in first and the selected item last, so the item
						// stays visible even when both cannot fit.
						_pane.ScrollablePanel.ScrollIntoView(_selectedItem);
						_pane.StackPanel.SetHotElement(_selectedItem);
						InSelectItem = false;
					}
				}
			}
		}

		/// <summary>
		/// Forces the selection to be reapplied, for example after a submenu closes and its owner
		/// item has to become hot again.
		/// </summary>
		internal void UpdateSelectedItem(XRibbonElement newItem)
		{
			_selectedItem = null;
			SelectedItem = newItem;
		}

		protected override Image PopupBackground
		{
			get
			{
				IRibbonControl ribbon = OwnerDropDown.RibbonItem.RibbonControl;
				return (!ribbon.CustomStyle) ? ribbon.Theme.MenuPopupBackground : base.PopupBackground;
			}
		}

		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// process dropdown windows size for the menu and its submenus
			// to do this we should collect not only dimensions but also align items
			
			int popupWidth = 0;
			int maxItems = 0;
			if (!OwnerDropDown.IsHostedInAppMenu)
			{
				var ddMenu = OwnerDropDown as XRibbonMenu;
				var ddSplit = OwnerDropDown as XRibbonSplitButton;
				if (ddMenu != null)
				{
					popupWidth = ddMenu.LargeItemDropDownWidth;
					maxItems = ddMenu.MaxDropDownItems;
				}
				else if (ddSplit != null)
				{
					popupWidth = ddSplit.LargeItemDropDownWidth;
					maxItems = ddSplit.MaxDropDownItems;
				}
			}

			var panel = _pane.ScrollablePanel;
			panel.ScrollPosition = Point.Empty;
			panel.Width = -1; panel.Height = -1;
			
			// A configured width is used only from 100 upward; smaller values, including 0 in the
			// app menu, leave the width to layout.
			if (popupWidth >= 100)
			{
				XView.AutoSizeElement = AutoSizeElement.Width;
				width = popupWidth;
				_pane.StackPanel.Width = width;
				_pane.ItemPanel.Width = width;
				panel.Width = width;
				if (!XView.IsDisposed)
				{
					using (Graphics gr = XView.CreateGraphics())
						panel.Layout(gr);
				}
				ApplyTheme();
			}
			if (!XView.IsDisposed)
			{
				using (Graphics gr = XView.CreateGraphics())
					panel.Layout(gr);
			}
			// Layout with width and height of -1 lets the panel size itself to its content.
			width = panel.Width;
			height = panel.Height;

			// if maxItems specified, decrease height
			if (maxItems > 0 && _pane.Items.Count > 0)
			{
				// get items' heights
				List<int> heightsList = new List<int>(_pane.Items.Count);
				FillHeightsList(heightsList, _pane.Items);
				int visItems = heightsList.Count;
				// Heights are removed from the end. For example, with five items of 22 each and
				// maxItems 3, height drops from 110 to 66 and then one scroll button height is
				// added.
				while (visItems > maxItems)
				{
					visItems--;
					height -= heightsList[visItems];
				}
				if (visItems < heightsList.Count)
					height += _pane.StackPanel.ButtonSize;
			}
			_pane.StackPanel.Size = new Size(width, height);

			// calulate grip dimension
			int gripCorr = 0;
			if (OwnerDropDown.GripHandleVisible && !OwnerDropDown.IsAppMenuItem)
			{
				gripCorr = _pane.GripPanel.Height;
				_pane.GripPanel.Width = panel.Width;
			}

			// set min and max height to this dropdown pane
			// it makes sure that user resizes it it's size changes
			_pane.MinHeight = gripCorr + Math.Min(height, Util.Scale(72));
			_pane.MaxHeight = gripCorr + panel.Height;

			// offset sizes for border
			height += gripCorr;
			// Two pixels of border on each side.
			width += 4;
			height += 4;

			// compare size with screen working area and stick to the ownerBounds rectangle.
			Rectangle bounds = ownerBounds;
			Rectangle workingArea = Screen.FromRectangle(bounds).WorkingArea;

			// update pane and corrections
			bool gripOnTop = false;
			bool rtl = OwnerDropDown.Rtl;

			// Try changing x
			if (OwnerDropDown.StickPopupToSideBorder)
			{
				// prefferd that it's first position is to the right of the owner.
				if (!rtl)
				{
					x = bounds.Right + 1;
					if (x + width > workingArea.Right)
						// right position is invalid - try left
						x = bounds.Left - width - 1;
				}
				else // if (rtl)
				{
					x = bounds.Left - width - 1;
					if (x < workingArea.Left)
						// left position is invalid - try right
						x = bounds.Right + 1;
				}

				// Try changing y
				y = bounds.Top;
				// When the popup does not fit below, it is moved up against the bottom of the
				// screen; if it is taller than the working area, it is clipped to that area and
				// the stack panel scrolls.
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
					if (y >= workingArea.Top)
						gripOnTop = true;
					else
					{
						y = workingArea.Top;
						height = (workingArea.Bottom - y);
						_pane.StackPanel.Height = height - gripCorr - 4;
					}
				}
			}
			else
			{
				// prefferd that it's first position is aligned to the dropdown button.

				// Try changing x
				switch (OwnerDropDown.DropDownAlign)
				{
					case DropDownAlignment.Default:
						// A popup at least as wide as its owner starts at the owner's leading
						// edge; a narrower one ends at the owner's trailing edge.
						if (width >= bounds.Width)
						{
							x = !rtl ? bounds.X : bounds.Right - width;
						}
						else
						{
							x = !rtl ? bounds.Right - width : bounds.X;
						}
						break;

					case DropDownAlignment.Left:
						x = !rtl ? bounds.X : bounds.Right - width;
						break;

					case DropDownAlignment.Center:
						x = bounds.X + (bounds.Width - width) / 2;
						break;

					case DropDownAlignment.Right:
						x = !rtl ? bounds.Right - width : bounds.X;
						break;
				}

				if (x + width > workingArea.Right)
					x = workingArea.Right - width;

				// Try changing y
				if (IsHostedInStatusBar)
				{
                    // In a status bar the popup always opens above its owner.
                    y = bounds.Top - height;
                    gripOnTop = true;
                    if (y < workingArea.Top) y = workingArea.Top;
				}
				else
				{
					y = bounds.Bottom;
					if (y + height > workingArea.Bottom)
					{
					// Opens above the owner when it does not fit below; if it fits neither way, it
					// stays below and is shrunk to the space that remains.
					y = bounds.Top - height;
					if (y >= workingArea.Top)
						gripOnTop = true;
					else
					{
						y = bounds.Bottom;
						height = (workingArea.Bottom - y);
						_pane.StackPanel.Height = height - gripCorr - 4;
						}
					}
				}
			}

			// try changing final x
			if (x < workingArea.Left)
				x = workingArea.Left;

			_pane.GripOnTop = gripOnTop;

			return true;
		}

		protected override void OnDroppedDown()
		{
			_items.Clear();
			foreach (Element item in _pane.Items)
			{
				if (item.Visible && item.Enabled)
				{
					if (item is XRibbonButton || item is XRibbonDropDownBase)
                    {
						XRibbonElement xitem = (XRibbonElement)item;
						_items.Add(xitem);
						// Handlers are detached in OnCloseUp; each drop-down attaches them anew
						// after clearing the list.
						xitem.HotChanged += new EventHandler(item_HotChanged); 
                    }
					else if (item is XRibbonToggleGroup)
					{
						XRibbonToggleGroup g = (XRibbonToggleGroup)item;
						foreach (XRibbonToggleButton btn in g.Children)
                        {
							_items.Add(btn);
							btn.HotChanged += new EventHandler(item_HotChanged); 
                        }
					}
				}
			}

			// remove current selection
			DeselectCurrentItem();

			base.OnDroppedDown();
		}

		protected override void OnCloseUp()
		{
			// do not activate the selected item on closeup
			base.OnCloseUp();

			// remove current selection
			DeselectCurrentItem();
			// remove collected items
			for (int i = 0; i < _items.Count; i++)
				_items[i].HotChanged -= new EventHandler(item_HotChanged); 
			_items.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			bool rtl = OwnerDropDown.Rtl;
			base.OnKeyDown(e);
			// Key tips take precedence, and keys the base class already handled are left alone.
			if (!e.Handled && !KeyTipsVisible)
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
						if (IsOpenComboBox() || IsFocusedComboBox())
							return;
						if (!(_selectedItem is XRibbonButton) &&
							!(_selectedItem is XRibbonSplitButton) &&
							!(_selectedItem is XRibbonComboBox))
						{
							// Items that are not plain buttons or combo boxes open their submenu
							// on Enter, the same way the Right key does (Left in right-to-left mode).
							if (rtl)
								goto case Keys.Left;
							goto case Keys.Right;
						}
						_selectedItem.DoClick();
                        e.Handled = true;
						break;

					case Keys.Escape:
						if (IsOpenComboBox())
						{
							((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup(false);
						}
						else
						{
							// Escape in an edited combo box leaves the menu open so the text edit
							// can handle the key.
							if (IsFocusedComboBox() && ((XRibbonComboBox)_selectedItem).TextChanged)
							{
								return;
							}
							ClosePopup(false);
                            // we need to select the parent again, in case the popup/menu
                            // was re-opened while navigating on keys:
                            XRibbonDropDownBase owner = OwnerDropDown;
                            if (owner.HostDropDownForm is MenuPopupForm)
                            {
                                ((MenuPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
                            }
                            else if (owner.HostDropDownForm is AppMenuPopupForm)
                            {
                                ((AppMenuPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
                            }
                            else if (owner.HostDropDownForm is GalleryPopupForm)
                            {
                                ((GalleryPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
                            }
						}
						e.Handled = true;
						break;

					case Keys.Left:
						if (IsFocusedComboBox())
							return;
						if (!rtl)
						{
							if (IsOpenComboBox())
							{
								((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup();
								e.Handled = true;
							}
							else if (GetParentForm() is BasePopupForm)
								goto case Keys.Escape;
						}
						else
						{
							if (!(_selectedItem is XRibbonDropDownBase))
								break;
							XRibbonDropDownBase ddButton = (XRibbonDropDownBase)_selectedItem;
							ddButton.ClickDropDown();
							MenuPopupForm sub = ddButton.PopupForm as MenuPopupForm;
							// The first item of the submenu is selected so keyboard navigation
							// carries on inside it.
							if (sub != null && sub.Visible && sub._items.Count > 0)
								sub.SelectedItem = sub._items[0];
							e.Handled = true;
						}
						break;

					case Keys.Right:
						if (IsFocusedComboBox())
							return;
						if (!rtl)
						{
							if (!(_selectedItem is XRibbonDropDownBase))
								break;
							XRibbonDropDownBase ddButton = (XRibbonDropDownBase)_selectedItem;
							ddButton.ClickDropDown();
							MenuPopupForm sub = ddButton.PopupForm as MenuPopupForm;
							if (sub != null && sub.Visible && sub._items.Count > 0)
								sub.SelectedItem = sub._items[0];
							e.Handled = true;
						}
						else
						{
							if (IsOpenComboBox())
							{
								((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup();
								e.Handled = true;
							}
							else if (GetParentForm() is BasePopupForm)
								goto case Keys.Escape;
						}
						break;

					case Keys.Up:
						if (IsOpenComboBox())
							return;
						if (_items.Count > 0)
							SelectPrevious();
						e.Handled = true;
						break;

					case Keys.Down:
						if (IsOpenComboBox())
							return;
						if (_items.Count > 0)
							SelectNext();
						e.Handled = true;
						break;

					case Keys.Home:
						if (IsOpenComboBox() || IsFocusedComboBox())
							return;
						if (_items.Count > 0)
							SelectFirst();
						e.Handled = true;
						break;

					case Keys.End:
						if (IsOpenComboBox() || IsFocusedComboBox())
							return;
						if (_items.Count > 0)
							SelectLast();
						e.Handled = true;
						break;
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Control characters and the space character never trigger a mnemonic.
			if (!e.Handled && !KeyTipsVisible && e.KeyChar > ' ')
			{
				IMnemonicElement element = Element.FindMnemonic(_pane, e.KeyChar);
				if (element != null)
				{
					DeselectCurrentItem();
					e.Handled = element.HandleMnemonic();
				}
			}
		}

		private void item_HotChanged(object sender, EventArgs e)
		{
			if (!InSelectItem)
			{
				XRibbonElement item = (XRibbonElement)sender;
				// The selection is dropped when the mouse leaves the selected item and follows the
				// mouse onto a new hot item; changes made by this form itself are ignored.
				if (item == _selectedItem && !item.IsHot)
				{
					InSelectItem = true;
					DeselectCurrentItem();
					InSelectItem = false;
				}
				else if (item.IsHot && item != _selectedItem)
				{
					_selectedItem = item;
					_pane.ScrollablePanel.ScrollIntoView(item);
					_pane.StackPanel.SetHotElement(item);
				}
			}
		}

		void FillHeightsList(List<int> list, ElementList items)
		{
			for (int index = 0; index < items.Count; index++)
			{
				Element element = items[index];
				if (element.Visible)
				{
					if (element is XRibbonToggleGroup)
					{
						FillHeightsList(list, ((XRibbonToggleGroup)element).Children);
					}
					else
					{
						list.Add(element.Height);
					}
				}
			}
		}

		private void DeselectCurrentItem()
		{
			if (_selectedItem != null)
			{
				if (_selectedItem is XRibbonButton)
				{
					XRibbonButton button = (XRibbonButton)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(button.Button, false);
					// in the case when the button is CheckOnClick and has group then it can has a hot image cell
					if (button.IsMenuItem)
					{
						button.ImageCell.IsHot = false;
					}
				}
				else if (_selectedItem is XRibbonSplitButton)
				{
					XRibbonSplitButton splitbutton = (XRibbonSplitButton)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(splitbutton.MainButton, false);
					XRibbonElement.SetHotWithoutCheck(splitbutton.DropDownButton, false);
					// in the case when the button is CheckOnClick and has group then it can has a hot image cell
					if (splitbutton.IsMenuItem)
					{
						splitbutton.ImageCell.IsHot = false;
					}
				}
				else if (_selectedItem is XRibbonComboBox)
				{
					XRibbonComboBox combobox = (XRibbonComboBox)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(combobox, false);
					XRibbonElement.SetHotWithoutCheck(combobox.DropDownButton, false);
					// in the case when the control has group then it can has a hot image cell
					if (combobox.IsMenuItem)
					{
						combobox.ImageCell.IsHot = false;
						combobox.GetComboOuterPanel().IsHot = false;
					}
				}
				else if (_selectedItem is XRibbonMenu)
				{
					XRibbonMenu menu = (XRibbonMenu)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(menu.DropDownButton, false);
					// in the case when the menu has group then it can has a hot image cell
					if (menu.IsMenuItem)
					{
						menu.ImageCell.IsHot = false;
					}
				}
				else if (_selectedItem is XRibbonGallery)
				{
					XRibbonGallery gallery = (XRibbonGallery)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(gallery.DropDownButton, false);
					// in the case when the gallery has group then it can has a hot image cell
					if (gallery.IsMenuItem)
					{
						gallery.ImageCell.IsHot = false;
					}
				}
			}
			_selectedItem = null;
		}

		private void SelectFirst()
		{
			SelectedItem = _items[0];
			// stop processing mouse hit test
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		private void SelectLast()
		{
			SelectedItem = _items[_items.Count - 1];
			// stop processing mouse hit test
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		private void SelectNext()
		{
			// Down from the last item, or with nothing selected, wraps to the first item.
			int selInd = 0;
			if (_selectedItem != null)
			{
				int nextSelInd = _items.IndexOf(_selectedItem) + 1;
				if (nextSelInd < _items.Count)
					selInd = nextSelInd;
			}
			SelectedItem = _items[selInd];
			// stop processing mouse hit test
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		private void SelectPrevious()
		{
			// Up from the first item, or with nothing selected, wraps to the last item.
			int selInd = _items.Count - 1;
			if (_selectedItem != null)
			{
				int nextSelInd = _items.IndexOf(_selectedItem) - 1;
				if (nextSelInd >= 0)
					selInd = nextSelInd;
			}
			SelectedItem = _items[selInd];
			// stop processing mouse hit test
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		private bool IsOpenComboBox()
		{
			XRibbonComboBox combobox = _selectedItem as XRibbonComboBox;
			return combobox != null && combobox.IsDroppedDown;
		}

		private bool IsFocusedComboBox()
		{
			XRibbonComboBox combobox = _selectedItem as XRibbonComboBox;
			return combobox != null && combobox.Editable && combobox.TextBox.Focused;
		}
	}
}
