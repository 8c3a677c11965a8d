/*
 * Shows the items of an XInputMenu as a popup: it measures the list, limits it to MaxDropDownItems
 * rows, and places it either beside a parent menu or below the owner. OnDroppedDown builds _items
 * from visible, enabled buttons and submenus, and arrow, page, Home and End keys move through that
 * list with SetHighlighted. SetHighlighted tracks one highlighted item in _highlightedItem and
 * shows it on the item's button element. The nested view turns mouse hovering into the same
 * highlight, but only once 200 ms have passed since the static tick recorded by
 * UpdateDropDownTick. OnCloseUp clears the highlight and the list.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	#region MenuPopupForm

	internal class MenuPopupForm : BasePopupForm
	{
		#region ** fields

		private XInputElement _highlightedItem;
		private XInputMenu _menu;
		/// <summary>
		/// Static, so it is shared by all menu popups; the view ignores hovering until 2,000,000
		/// ticks (200 ms) after this value.
		/// </summary>
		private static long _dropDownTick;
		internal static long DropDownTick { get { return _dropDownTick; } }
		internal static void UpdateDropDownTick()
		{
			_dropDownTick = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Keyboard navigation order, rebuilt on each drop-down. It holds only XInputButton and
		/// XInputMenu items, so arrow keys skip split buttons.
		/// </summary>
		private List<XInputElement> _items = new List<XInputElement>();

		#endregion

		#region ** construction

		public MenuPopupForm(XInputMenu ownerMenu)
			: base(ownerMenu)
		{
			_menu = ownerMenu;

			AlwaysPostChanges = true;
			Focusable = true;
			NoPostOnEnter = true;
			NoCancelOnEscape = true;
			if (ownerMenu.NoHideOnItemClick)
			{
				NoHideOnItemClick = true;
			}

			PlainBorders = true;
		}

		#endregion

		#region ** object model

		internal XInputMenu XInputMenu { get { return _menu; } }

		#endregion

		#region ** privates

		/// <summary>
		/// Resets the scroll position and sets sizes to automatic (-1), lays the panel out to get
		/// its natural size, then trims, adds the grip and borders, and places the popup on the
		/// screen's working area.
		/// </summary>
		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			XInputMenuPane menuPane = (XInputMenuPane)OwnerDropDown.DropDownPane;

			int maxDropDownItems = _menu.MaxDropDownItems;

			ScrollablePanel scrollablePanel = menuPane.ScrollablePanel;
			menuPane.StackPanel.ScrollPosition = Point.Empty;
			scrollablePanel.Width = -1;
			scrollablePanel.Height = -1;
			menuPane.ItemPanel.Width = -1;

			//* measure panel & its children
			using (Graphics graphics = XView.CreateGraphics())
			{
				scrollablePanel.Layout(graphics);
			}
			width = scrollablePanel.Width;
			height = scrollablePanel.Height;
			// Drops the heights of trailing visible items until MaxDropDownItems remain. Example:
			// five items of 20 pixels with a maximum of 3 give 100-40=60, plus ButtonSize because
			// some items are hidden.
			if (maxDropDownItems > 0 && menuPane.Items.Count > 0)
			{
				List<int> heightList = new List<int>(menuPane.Items.Count);
				FillHeightsList(heightList, menuPane.Items);
				int itemCount = heightList.Count;
				while (itemCount > maxDropDownItems)
				{
					itemCount--;
					height -= heightList[itemCount];
				}

				if (itemCount < heightList.Count)
				{
					height += menuPane.StackPanel.ButtonSize; // last visible item can be partially clipped
				}
			}
			menuPane.StackPanel.Size = new Size(width, height);

			int gripHeight = 0;

			// grip panel
			if (_menu.GripHandleVisible)
			{
				gripHeight = menuPane.GripPanel.Height; // panel height is determined by resize button height 
				menuPane.GripPanel.Width = scrollablePanel.Width;
			}

			// The grip can resize the pane from the grip plus at most 72 pixels up to the grip
			// plus the full natural height of all items.
			menuPane.MinHeight = gripHeight + Math.Min(height, 72);
			menuPane.MaxHeight = gripHeight + scrollablePanel.Height;

			height += gripHeight;

			// set popup borders
			int borderWidths = 0;
			// 4 pixels are added to width and height only when plain borders or a popup background
			// are used; StackPanel heights set later subtract the same amount.
			if (PlainBorders || PopupBackground != null)
			{
				borderWidths = 4;
			}
			width += borderWidths;
			height += borderWidths;

			Rectangle ownerRect = ownerBounds;
			Rectangle screenRect = Screen.FromRectangle(ownerRect).WorkingArea;

			// Beside a parent menu, the popup goes right with a 1-pixel gap, else left, else flush
			// with the screen's right edge. Vertically it aligns to the owner's top and moves up
			// if it overflows; if it is taller than the screen it fills the screen and the
			// StackPanel shrinks.
			bool gripOnTop = false;

			// set popup location

			//* calculate popup position
			if (OwnerDropDown.StickPopupToSideBorder)
			{
				// this block shows popup menu beside parent menu

				// try to fit right
				x = ownerRect.Right + 1;
				if (x + width > screenRect.Right)
				{
					// try to fit left
					x = ownerRect.Left - width - 1;
					if (x < screenRect.Left)
					{
						// align to the right screen edge
						x = screenRect.Right - width;
					}
				}

				// try to fit bottom
				y = ownerRect.Top;
				if (y + height > screenRect.Bottom)
				{
					// align to the bottom screen edge
					y = screenRect.Bottom - height;
					if (y >= screenRect.Top)
					{
						gripOnTop = true;
					}
					else
					{
						// fill the screen from top to bottom
						y = screenRect.Top;
						height = screenRect.Bottom - y;

						menuPane.StackPanel.Height = height - gripHeight - borderWidths;
					}
				}
			}
			else
			{
				//* this block shows popup menu below parent item

				// try to fit right
				x = ownerRect.X;
				// Below the owner it is left-aligned, or moved left when it overflows. It is
				// widened to the owner's width only when it already fits on the right and starts
				// on the screen.
				if (x + width > screenRect.Right)
				{
					// try to fit left
					x = screenRect.Right - width;
				}
				else if (width < ownerRect.Width && x >= screenRect.Left)
				{
					// widen width
					width = ownerRect.Width;
					int clientWidth = width - borderWidths;
					menuPane.StackPanel.Width = clientWidth;
					menuPane.ScrollablePanel.Width = clientWidth;
					menuPane.ItemPanel.Width = clientWidth;
				}

				// try to fit below owner
				y = ownerRect.Bottom;
				if (y + height > screenRect.Bottom)
				{
					// try to fit above owner
					y = ownerRect.Top - height;
					if (y >= screenRect.Top)
					{
						gripOnTop = true;
					}
					else
					{
						// try to fit both top and bottom
						if (screenRect.Bottom - ownerRect.Bottom > ownerRect.Top - screenRect.Top)
						{
							// try to fit below owner
							y = ownerRect.Bottom;
							// Neither side fits, so the larger gap is used and the height is
							// clipped to it; the grip goes on top only when the popup is above the
							// owner.
							height = screenRect.Bottom - y;
						}
						else
						{
							// try to fit above owner
							y = screenRect.Top;
							height = ownerRect.Top - y;
							gripOnTop = true;
						}

						menuPane.StackPanel.Height = height - gripHeight - borderWidths;
					}
				}
			}

			// The final left clamp covers a popup wider than the screen after it was moved left.
			if (x < screenRect.Left)
			{
				x = screenRect.Left;
			}

			menuPane.GripOnTop = gripOnTop;

			return true;
		}

		/// <summary>
		/// Only visible items are counted, so the list can be shorter than Items.Count.
		/// </summary>
		private void FillHeightsList(List<int> list, ElementList items)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Element item = items[i];
				if (item.Visible)
				{
					list.Add(item.Height);
				}
			}
		}

		/// <summary>
		/// Returns null for any other element type.
		/// </summary>
		private InputBaseButtonElement GetButtonElement(XInputElement item)
		{
			InputBaseButtonElement button = null;

			if (item is XInputButton)
			{
				button = ((XInputButton)item).ButtonElement;
			}
			else if (item is XInputSplitButton)
			{
				button = ((XInputSplitButton)item).ButtonElement;
			}
			else if (item is XInputMenu)
			{
				button = ((XInputMenu)item).DropDownElement;
			}
			return button;
		}

		/// <summary>
		/// With highlight true, the same item returns at once, and the previous item is
		/// un-highlighted unless it is a drop-down that is still open, so a parent entry stays lit
		/// while its submenu shows. Passing null with true un-highlights the previous item and
		/// clears the hover.
		/// </summary>
		internal void SetHighlighted(XInputElement item, bool highlight)
		{
			if (highlight)
			{
				if (item == _highlightedItem)
				{
					// do nothing
					return;
				}

				if (_highlightedItem != null)
				{
					if (!(_highlightedItem is XInputDropDown) || !((XInputDropDown)_highlightedItem).IsDroppedDown)
					{
						SetHighlighted(_highlightedItem, false);
					}
				}
			}

			if (item != null)
			{
				Element button = GetButtonElement(item);

				// The previous InternalHotChange value is saved and restored, so the recursive
				// un-highlight above does not reset the flag for the caller.
				bool oldHotChanging = InternalHotChange;
				InternalHotChange = true;
				if (highlight)
				{
					button.IsHot = true;
					_highlightedItem = item;

					// Scrolls so that a keyboard highlight beyond the visible rows comes into
					// view.
					XInputMenuPane menuPane = (XInputMenuPane)OwnerDropDown.DropDownPane;
					// scroll to highlighted item
					menuPane.ScrollablePanel.ScrollIntoView(item);
					menuPane.StackPanel.SetHotElement(item);
				}
				else
				{
					button.IsPressed = false;
					button.IsHot = false;
					// The field is cleared only when un-highlighting the current item, so
					// un-highlighting another item keeps it.
					if (item == _highlightedItem)
					{
						_highlightedItem = null;
					}
				}

				InternalHotChange = oldHotChanging;
			}
			else
			{
				// remove item hover state
				XInputElement.UpdateHoveredElement(null);
			}
		}

		internal override XView CreateXView()
		{
			return new MenuPopupXView(this);
		}

		protected override void OnDroppedDown()
		{
			base.OnDroppedDown();

			_items.Clear();
			InputComponentCollection children = _menu.InputMenu.Items;
			for (int i = 0; i < children.Count; i++)
			{
				XInputElement item = children[i].XInputElement;
				if (item.Visible && item.Enabled)
				{
					if (item is XInputButton || item is XInputMenu)
					{
						_items.Add(item);
					}
				}
			}

			// Starts every drop-down with no highlighted item and no hovered element.
			SetHighlighted(null, true);
		}

		protected override void OnCloseUp()
		{
			base.OnCloseUp();

			SetHighlighted(null, true);
			_items.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Alt+Up closes only this popup, except in menu-item mode, where the key is left for
			// other handlers.
			if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up && !_menu.MenuItemMode && !e.Handled)
			{
				e.Handled = true;
				ClosePopup();
				return;
			}

			// Only unmodified keys. The navigation keys fall through to set Handled; Right and
			// Left mark the key handled only when they act, and other keys are left unhandled.
			if (!e.Handled && e.Modifiers == 0)
			{
				switch (e.KeyCode)
				{
					case Keys.F4:
						CloseAllPopups();
						break;

					case Keys.Up:
						PreviousItem();
						break;

					case Keys.Down:
						NextItem();
						break;

					case Keys.PageUp:
						PreviousPage();
						break;

					case Keys.PageDown:
						NextPage();
						break;

					case Keys.Home:
						FirstItem();
						break;

					case Keys.End:
						LastItem();
						break;

					case Keys.Right:
						// Right opens the highlighted submenu by clicking its drop-down element.
						if (_highlightedItem is XInputMenu)
						{
							((XInputMenu)_highlightedItem).DropDownElement.PerformClick();
							e.Handled = true;
						}
						return;

					case Keys.Left:
						if (_menu.MenuItemMode)
						{
							ReturnToParentMenu();
							e.Handled = true;
						}
						return;

					default:
						return;
				}
				e.Handled = true;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (!e.Handled)
			{
				switch (e.KeyChar)
				{
					// With NoHideOnItemClick, Enter closes all popups instead of clicking, and
					// Space clicks the highlighted item; otherwise Enter clicks it and Space is
					// left unhandled.
					case (char)Keys.Enter:
						if (NoHideOnItemClick)
						{
							CloseAllPopups();
						}
						else if (_highlightedItem != null)
						{
							GetButtonElement(_highlightedItem).PerformClick();
						}

						e.Handled = true;
						break;

					case (char)Keys.Space:
						if (NoHideOnItemClick)
						{
							if (_highlightedItem != null)
							{
								GetButtonElement(_highlightedItem).PerformClick();
							}
							e.Handled = true;
						}
						break;

					case (char)Keys.Escape:
						// Escape closes only this level and returns to the parent menu.
						ReturnToParentMenu();
						e.Handled = true;
						break;
				}
			}
		}

		private void ReturnToParentMenu()
		{
			// StayHotOnCloseUp is set only while closing, so the owner menu item stays hot after
			// its popup closes.
			_menu.StayHotOnCloseUp = true;
			_menu.IsDroppedDown = false;
			_menu.StayHotOnCloseUp = false;
		}

		/// <summary>
		/// Wraps from the first item to the last. With no highlight, or a highlight not in _items
		/// (IndexOf -1), it picks the first item; for example, with 4 items, index 0 becomes 3.
		/// </summary>
		private void PreviousItem()
		{
			if (_items.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// current highlight Index
					index = _items.IndexOf(_highlightedItem);

					if (index > 0)
					{
						index--;
					}
					else if (index == 0)
					{
						index = _items.Count - 1;
					}
					else
					{
						index = 0;
					}
				}

				SetHighlighted(_items[index], true);
				// Clears the mouse hover so that only the keyboard highlight is shown.
				XInputElement.UpdateHoveredElement(null);
			}
		}

		/// <summary>
		/// Wraps from the last item to 0; an unknown highlight also goes to 0.
		/// </summary>
		private void NextItem()
		{
			if (_items.Count > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// current highlight Index
					index = _items.IndexOf(_highlightedItem);

					if (index >= 0 && index < _items.Count - 1)
					{
						index++;
					}
					else
					{
						index = 0;
					}
				}

				SetHighlighted(_items[index], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		/// <summary>
		/// Does nothing when MaxDropDownItems is 0. Steps back one page and clamps at 0, but from
		/// index 0 wraps to the last item. Example: with a page of 3, index 2 goes to -1, which is
		/// clamped to 0.
		/// </summary>
		private void PreviousPage()
		{
			if (_items.Count > 0 && _menu.MaxDropDownItems > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// current highlight Index
					index = _items.IndexOf(_highlightedItem);

					if (index > 0)
					{
						index -= _menu.MaxDropDownItems;
						if (index < 0)
						{
							index = 0;
						}
					}
					else if (index == 0)
					{
						index = _items.Count - 1;
					}
					else
					{
						index = 0;
					}
				}

				SetHighlighted(_items[index], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		/// <summary>
		/// Steps forward one page and clamps at the last item without wrapping. Example: with 10
		/// items and a page of 3, index 8 goes to 11, which is clamped to 9.
		/// </summary>
		private void NextPage()
		{
			if (_items.Count > 0 && _menu.MaxDropDownItems > 0)
			{
				int index = 0;
				if (_highlightedItem != null)
				{
					// current highlight Index
					index = _items.IndexOf(_highlightedItem);

					if (index < 0)
					{
						index = 0;
					}
					else
					{
						index += _menu.MaxDropDownItems;
						if (index >= _items.Count)
						{
							index = _items.Count - 1;
						}
					}
				}

				SetHighlighted(_items[index], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		internal void FirstItem()
		{
			if (_items.Count > 0)
			{
				SetHighlighted(_items[0], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}

		private void LastItem()
		{
			if (_items.Count > 0)
			{
				SetHighlighted(_items[_items.Count - 1], true);
				XInputElement.UpdateHoveredElement(null);
			}
		}
		#endregion

		#region ** nested types

		#region ** PopupXView

		private class MenuPopupXView : XView
		{
			#region ** fields

			private MenuPopupForm _form;

			#endregion

			#region ** construction

			internal MenuPopupXView(MenuPopupForm form)
			{
				_form = form;
			}

			#endregion

			#region ** event processing

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (IsDisposed) return;

				base.OnMouseDown(e);

				// Releasing capture unless the grip is being dragged makes the click resolve on
				// mouse up against the element under the pointer.
				if (!_form.InternalResizing)
				{
					// always wait for mouse up
					CapturedElement = null;
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed) return;

				base.OnMouseUp(e);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (IsDisposed) return;

				// While resizing, the base view handles the move and no highlight changes.
				if (_form.InternalResizing)
				{
					// if grip handle is captured, then hover state should be propagated
					base.OnMouseMove(e);
					return;
				}

				// Hovering is ignored for 200 ms after the drop-down tick, so a pointer resting
				// where the menu opens does not highlight an item at once.
				if (DateTime.UtcNow.Ticks > DropDownTick + 2000000L)
				{
					_form.InternalHotChange = true;
					base.OnMouseMove(e);
					_form.InternalHotChange = false;

					Element element = HoveredElement;
					XInputElement inputElement = null;

					// Maps the hovered button, submenu or split-button element to the input
					// element that owns it.
					if (element is InputButtonElement)
					{
						inputElement = ((InputButtonElement)element).Owner;
					}
					else if (element is InputMenuElement)
					{
						inputElement = ((InputMenuElement)element).Owner;
					}
					else if (element is InputSplitButtonElement)
					{
						inputElement = ((InputSplitButtonElement)element).Owner;
					}

					if (inputElement != null)
					{
						_form.SetHighlighted(inputElement, true);
						XInputElement.UpdateHoveredElement(inputElement);
					}
					else
					{
						// remove highlight when mouse doesn't hover inside menu
						_form.SetHighlighted(null, true);
					}
				}
			}

			#endregion
		}

		#endregion

		#endregion
	}

	#endregion
}
