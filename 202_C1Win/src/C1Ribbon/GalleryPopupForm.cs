/*
 * Shows a gallery's drop-down pane as a popup, sizes and places it on screen, and drives keyboard
 * navigation through its contents. When the popup opens, the visible and enabled gallery items are
 * collected into _items, followed by the extra buttons, drop-downs and toggle-group buttons, and
 * each gets an item_HotChanged handler; closing up removes the highlight, unsubscribes the
 * handlers and empties the list. The arrow keys move SelectedItem through _items, treating
 * adjacent items that share a Top as one row. PreparePopupLocation resets the scroll state and
 * item sizes, and UpdatePopupLocation computes the final size, scroll bars and position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using System.Collections.Generic;

namespace C1.Win.C1Ribbon
{
	internal class GalleryPopupForm : BasePopupForm
	{
		private XRibbonGallery _gallery;
		private XRibbonGalleryPane _pane;
		/// <summary>
		/// Element currently highlighted by the keyboard, or null. Change it only through
		/// SelectedItem, UpdateSelectedItem or DeselectCurrentItem so its hot state stays in step.
		/// </summary>
		private XRibbonElement _selectedItem;
		#region Constructor

		/// <summary>
		/// Later members use _pane without a null check, so the gallery's DropDownPane must be an
		/// XRibbonGalleryPane. OnKeyDown gives Return and Escape their own handling.
		/// </summary>
		public GalleryPopupForm(XRibbonGallery gallery) : base(gallery)
		{
			_gallery = gallery;
			_pane = _gallery.DropDownPane as XRibbonGalleryPane;
			Focusable = true;
			AlwaysPostChanges = true;
			NoPostOnEnter = true;
			NoCancelOnEscape = true;
			if (gallery.CustomStyle)
				PlainBorders = true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Does nothing when the value is unchanged. Otherwise it un-highlights the old element and
		/// marks the new one's clickable part hot. Gallery items are also scrolled into view.
		/// InSelectItem is raised for the duration so that item_HotChanged ignores the hot changes
		/// made here.
		/// </summary>
		internal XRibbonElement SelectedItem
		{
			get {  return _selectedItem; }
			set
			{
				if (value != _selectedItem)
				{
					InSelectItem = true;

					DeselectCurrentItem();
					_selectedItem = value;
					if (_selectedItem != null)
					{
						if (_selectedItem is XRibbonGalleryItem)
						{
							XRibbonElement.SetHotWithoutCheck(((XRibbonGalleryItem)_selectedItem).Button, true);
							_pane.ScrollablePanel.ScrollIntoView(_selectedItem);
						}
						else if (_selectedItem is XRibbonButton)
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
					}
					InSelectItem = false;
				}
			}
		}
		/// <summary>
		/// Nulling the field first, without un-highlighting, defeats the setter's equality check,
		/// so newItem is highlighted again even if it is already stored. The Escape handling in
		/// OnKeyDown calls this on the host popup to re-highlight the owner.
		/// </summary>
		internal void UpdateSelectedItem(XRibbonElement newItem)
		{
			_selectedItem = null;
			SelectedItem = newItem;
		}
		#endregion

		/// <summary>
		/// Uses the theme's gallery background unless the ribbon uses a custom style.
		/// </summary>
		protected override Image PopupBackground
		{
			get
			{
				IRibbonControl c1Ribbon = OwnerDropDown.RibbonItem.RibbonControl;
				if (!c1Ribbon.CustomStyle)
					return c1Ribbon.Theme.GalleryPopupBackground;
				return base.PopupBackground;
			}
		}

		#region PreparePopupForm, UpdatePopupForm

		/// <summary>
		/// Clears the previous scroll offset and sizes and recomputes item sizes, except for an
		/// expanded gallery. The theme path needs a Graphics from XView and is skipped once XView
		/// is disposed. It leaves x, y, width and height untouched and returns false.
		/// </summary>
		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			ScrollBarPanel scrollPanel = _pane.ScrollBarPanel;
			scrollPanel.ScrollBars = ScrollBars.Vertical;
			scrollPanel.ScrollablePanel.ScrollPosition = Point.Empty;
			scrollPanel.Width = -1;
			_pane.Width = -1;
			_pane.Height = -1;

			if (!_gallery.IsExpanded)
			{
				if (_gallery.CustomStyle)
					_gallery.AdjustItemSize();
				else
				{
					RibbonTheme theme = _gallery.RibbonItem.RibbonControl.Theme;
					if (!this.XView.IsDisposed)
					{
						using (Graphics g = XView.CreateGraphics())
							_gallery.AdjustItemSize(theme, g);
					}
				}
			}
			return false;
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			ScrollBarPanel scrollPanel = _pane.ScrollBarPanel;

			// Height of the parts outside the scrolling area. For example, a separator of 3, an
			// extra panel of 50 and a grip of 10 give 63.
			int nonGalleryParts = 0;
			if (_pane.ExtraItemPanel.HasChildren)
				nonGalleryParts += _pane.PanelSeparator.Height + _pane.ExtraItemPanel.Height;
			if (_gallery.GripHandleVisible)
				nonGalleryParts += _pane.GripPanel.Height;

			Rectangle r = ownerBounds;

			Rectangle onScreen = Screen.FromRectangle(r).WorkingArea;


			bool above = false;
			bool rtl = _gallery.Rtl;

			// Cap on the visible gallery height, scaled for DPI.
			int maxH = Util.Scale(420);

			// calculate new width and height
			int popupH = _gallery.GalleryPanel.Height;

			// check item's min height (when collapsed, or initially when gallery is auto-sized part of group that collapses)
			int itemMinH = Util.Scale(_gallery.ItemSize.Height);
			if (popupH < itemMinH)
				popupH = itemMinH;

			int galleryWidth = _gallery.GalleryPanel.Width;
			// MinHeight limits how small the pane can become. A collapsed gallery keeps 60 scaled
			// pixels, or a style constant, of gallery area. An expanded gallery keeps up to its
			// own height less 4, less padding in custom style, capped by maxH.
			if (!_gallery.IsExpanded)
			{
				if (!_gallery.CustomStyle)
					_pane.MinHeight = nonGalleryParts + Util.Scale(60);
				else
					_pane.MinHeight = nonGalleryParts + _gallery.RibbonStyle.ConstSet[StyleConst.ExpandedGalleryHeight] - 4;
			}
			else
			{
				int maxAvailHeight = _gallery.Height - 4;
				if (_gallery.CustomStyle)
					maxAvailHeight -= _gallery.RibbonStyle.ConstSet[StyleConst.ExpandedGalleryPadding] * 2;

				_pane.MinHeight = nonGalleryParts + Math.Min(maxH, maxAvailHeight);
			}
			// With popupH 600, maxH 420 and nonGalleryParts 63, height is 483 and the scroll panel
			// is 420 high.
			height = nonGalleryParts + Math.Min(maxH, popupH);
			// The popup is never narrower than the width passed in, and a wider gallery widens it.
			int popupW = galleryWidth;
			if (popupW < width)
				popupW = width;
			else
				width = popupW;
			scrollPanel.Height = height - nonGalleryParts;
			scrollPanel.Width = width;
			// The popup is 4 pixels larger than its content each way; the check below subtracts
			// this 4 again. In the example, 487 − 63 − 4 = 420 < 600, so scroll bars are forced
			// and the width grows by the bar width.
			width += 4;
			height += 4;

			if (_gallery.GripHandleVisible || (height - nonGalleryParts - 4) < popupH)
			{
				scrollPanel.ForceScrollBars = true;
				popupW += scrollPanel.ScrollBarVertical.Width;
				scrollPanel.Width = popupW;
				width = popupW + 4;
			}
			else
			{
				scrollPanel.ForceScrollBars = false;
				scrollPanel.ScrollBars = ScrollBars.None;
			}

			// MinWidth includes any scroll bar added above.
			_pane.MinWidth = popupW + 1;

			// An expanded gallery popup starts at the owner's top. If it runs past the screen
			// bottom, its bottom aligns with the owner's bottom, or it is pinned to the screen
			// top. above is set only when that fits. In right-to-left mode, the right edges align.
			if (_gallery.IsExpanded)
			{
				y = r.Top;
				if (y + height > onScreen.Bottom)
				{
					y = r.Bottom - height;
					if (y >= onScreen.Top)
						above = true;
					else
						y = onScreen.Top;
				}

				if (!rtl)
				{
					x = r.X;
					if (x + width > onScreen.Right)
						x = onScreen.Right - width;
				}
				else
				{
					x = r.Right - width;
				}
			}
			else
			{
				// Opens beside the owner with a 1-pixel gap and switches sides if it would leave
				// the screen. If the popup is taller than the screen, it is pinned to the top and
				// its height is cut to the working area.
				if (_gallery.StickPopupToSideBorder)
				{
					if (!rtl)
					{
						x = r.Right + 1;
						if (x + width > onScreen.Right)
							x = r.Left - width - 1;
					}
					else
					{
						x = r.Left - width - 1;
						if (x < onScreen.Left)
							x = r.Right + 1;
					}

					y = r.Top;
					if (y + height > onScreen.Bottom) // No space at the bottom. Move popup above owner.
					{
						y = onScreen.Bottom - height;
						if (y >= onScreen.Top)
							above = true;
						else
						{
							y = onScreen.Top;
							//adjust height to avoid vScrollBar 
							height = onScreen.Bottom - y;
						}
					}
				}
				else
				{
					switch (_gallery.DropDownAlign)
					{
						case DropDownAlignment.Default:
							// Default: a popup at least as wide as the owner shares its leading
							// edge, and a narrower one shares the trailing edge. For example, with
							// width 200 and an owner of width 80 at X=100, x is 100 in
							// left-to-right mode.
							if (!rtl)
								x = width >= r.Width ? r.X : r.Right - width;
							else
								x = width >= r.Width ? r.Right - width : r.X;
							break;
						case DropDownAlignment.Left:
							x = !rtl ? r.X : r.Right - width;
							break;
						case DropDownAlignment.Center:
							x = r.X + (r.Width - width) / 2; // center of control not popup !!!
							break;
						case DropDownAlignment.Right:
							x = !rtl ? r.Right - width : r.X;
							break;
					}
					if (x + width > onScreen.Right)
						x = onScreen.Right - width;

					// In a status bar, the popup always opens above the owner, clamped to the
					// screen top.
					if (IsHostedInStatusBar)
					{
						y = r.Top - height;
						above = true;

						if (y < onScreen.Top)
							y = onScreen.Top;
					}
					else
					{
						// Opens below the owner, or above it if there is no room. If neither fits,
						// it stays below and its height is trimmed to the screen bottom.
						y = r.Bottom;
						if (y + height > onScreen.Bottom) // No space at the bottom. Move popup above owner.
						{
							y = r.Top - height;
							if (y >= onScreen.Top)
								above = true;
							else
							{
								y = r.Bottom;
								//adjust height to avoid vScrollBar 
								height = onScreen.Bottom - y;
							}
						}
					}
				}
			}
			// This left clamp runs last, so it wins over the right-edge clamps when the popup is
			// wider than the screen.
			if (x < onScreen.Left)
				x = onScreen.Left;

			// When the popup opens above its owner, the grip moves to the top edge.
			_pane.GripOnTop = above;
		}
		#endregion

		internal override AccessibleRole PopupRole
		{
			get { return AccessibleRole.Window; }
		}

		/// <summary>
		/// The order of _items is the navigation order: gallery items first, then extra items. Only
		/// visible, enabled elements are added, except that toggle-group children are added without
		/// checking their own state. Every HotChanged subscription made here is removed in
		/// OnCloseUp.
		/// </summary>
		protected override void OnDroppedDown()
		{
			_items.Clear();
			foreach (Element item in _pane.Items)
			{
				if (item.Visible && item.Enabled)
				{
					XRibbonGalleryItem galItem = item as XRibbonGalleryItem;
					if (galItem != null)
					{
						_items.Add(galItem);
						galItem.HotChanged += item_HotChanged;
					}
				}
			}
			foreach (Element item in _pane.ExtraItems)
			{
				if (item.Visible && item.Enabled)
				{
					if (item is XRibbonButton || item is XRibbonDropDownBase)
					{
						XRibbonElement b = (XRibbonElement)item;
						_items.Add(b);
						b.HotChanged += item_HotChanged;
					} 
					else if (item is XRibbonToggleGroup)
					{
						XRibbonToggleGroup tg = (XRibbonToggleGroup)(item as XRibbonToggleGroup);
						foreach (XRibbonToggleButton btn in tg.Children)
						{
							_items.Add(btn);
							btn.HotChanged += item_HotChanged;
						}
					}
				}
			}
			base.OnDroppedDown();

			_pane.FirstLayout = true;
		}

		/// <summary>
		/// Unsubscribing here keeps the next OnDroppedDown from attaching the handlers a second
		/// time.
		/// </summary>
		protected override void OnCloseUp()
		{
			base.OnCloseUp();
			DeselectCurrentItem();
			for (int i = 0; i < _items.Count; i++)
			{
				_items[i].HotChanged -= item_HotChanged;
			}
			_items.Clear();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The direction is read before the base call, and keys are handled only when the base
			// left them unhandled and no key tips are shown.
			bool rtl = this.OwnerDropDown.Rtl;
			base.OnKeyDown(e);
			if (!e.Handled && !KeyTipsVisible)
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
						// Enter stays with a combo box whose list is open or whose text is being
						// edited.
						if (IsOpenComboBox() || IsFocusedComboBox())
							return;
						if (_selectedItem is XRibbonGalleryItem || _selectedItem is XRibbonButton || _selectedItem is XRibbonSplitButton || _selectedItem is XRibbonComboBox)
						{
							_selectedItem.DoClick();
							e.Handled = true;
							return;
						}
						// Enter on a drop-down item opens it, the same as Right (Left in right-to-left mode).
						if (rtl)
							goto case Keys.Left;
						goto case Keys.Right;
					// An open combo list is closed on its own, and an edited combo text is left
					// alone. Otherwise this popup closes and the owner is highlighted again in the
					// host popup, so keyboard navigation continues there.
					case Keys.Escape:
						if (IsOpenComboBox())
							((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup(false);
						else
						{
							if (IsFocusedComboBox() && ((XRibbonComboBox)_selectedItem).TextChanged)
								return;

							//close popup
							this.ClosePopup(false);

							XRibbonDropDownBase owner = this.OwnerDropDown;
							if (owner.HostDropDownForm is MenuPopupForm)
								((MenuPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
							else if (owner.HostDropDownForm is AppMenuPopupForm)
								((AppMenuPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
							else if (owner.HostDropDownForm is GalleryPopupForm)
								((GalleryPopupForm)owner.HostDropDownForm).UpdateSelectedItem(owner);
						}
						e.Handled = true;
						return;
					// Inside the gallery, this moves to the previous item in the row, wrapping
					// around. Otherwise it closes an open combo list, or acts as Escape when this
					// popup is nested inside another popup.
					case Keys.Left:
						if (!rtl)
						{
							if (_selectedItem is XRibbonGalleryItem)
							{
								LeftKeyPressed();
								e.Handled = true;
								return;
							}

							if (IsFocusedComboBox())
								return;

							if (IsOpenComboBox())
							{
								((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup();
								e.Handled = true;
								return;
							}

							if (!(GetParentForm() is BasePopupForm))
								return;

							goto case Keys.Escape;
						}
						else
						{
							if (_selectedItem is XRibbonGalleryItem)
							{
								RightKeyPressed();
								e.Handled = true;
								return;
							}

							if (IsFocusedComboBox())
								return;

							// Opens the selected drop-down and highlights the first item of a
							// MenuPopupForm that opens with items.
							if (!(_selectedItem is XRibbonDropDownBase))
								return;

							XRibbonDropDownBase item = (XRibbonDropDownBase)_selectedItem;
							item.ClickDropDown();
							MenuPopupForm mpf = item.PopupForm as MenuPopupForm;
							if (mpf != null && mpf.Visible && mpf._items.Count > 0)
								mpf.SelectedItem = mpf._items[0];
							e.Handled = true;
							return;
						}

					case Keys.Right:
						if (!rtl)
						{
							if (_selectedItem is XRibbonGalleryItem)
							{
								RightKeyPressed();
								e.Handled = true;
								return;
							}

							if (IsFocusedComboBox())
								return;

							if (!(_selectedItem is XRibbonDropDownBase))
								return;

							XRibbonDropDownBase item = (XRibbonDropDownBase)_selectedItem;
							item.ClickDropDown();
							MenuPopupForm mpf = item.PopupForm as MenuPopupForm;
							if (mpf != null && mpf.Visible && mpf._items.Count > 0)
								mpf.SelectedItem = mpf._items[0];

							e.Handled = true;
							return;
						}
						else
						{
							if (_selectedItem is XRibbonGalleryItem)
							{
								LeftKeyPressed();
								e.Handled = true;
								return;
							}

							if (IsFocusedComboBox())
								return;

							if (IsOpenComboBox())
							{
								((XRibbonComboBox)_selectedItem).PopupForm.ClosePopup();
								e.Handled = true;
								return;
							}

							if (!(GetParentForm() is BasePopupForm))
								return;

							goto case Keys.Escape;
						}

					// Up and Down are marked handled even when _items is empty, unless a combo
					// list is open.
					case Keys.Up:
						if (IsOpenComboBox())
							return;
						if (_items.Count > 0)
							UpKeyPressed();
						e.Handled = true;
						break;
					case Keys.Down:
						if (IsOpenComboBox())
							return;
						if (_items.Count > 0)
							DownKeyPressed();
						e.Handled = true;
						break;
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled && !KeyTipsVisible)
			{
				// Only printable characters above space are looked up as mnemonics in the pane.
				// The highlight is cleared before the element handles the mnemonic.
				if (e.KeyChar > 32)
				{
					IMnemonicElement imElement = Element.FindMnemonic(this._pane, e.KeyChar);
					if (imElement != null)
					{
						DeselectCurrentItem();
						e.Handled = imElement.HandleMnemonic();
					}
				}
			}
		}

		private List<XRibbonElement> _items = new List<XRibbonElement>();

		/// <summary>
		/// A gallery item made hot by the mouse is scrolled into view. Changes made by the
		/// SelectedItem setter are ignored.
		/// </summary>
		private void item_HotChanged(object sender, EventArgs e)
		{
			if (!InSelectItem)
			{
				XRibbonElement item = (XRibbonElement)sender;
				if (item.IsHot && item is XRibbonGalleryItem)
					_pane.ScrollablePanel.ScrollIntoView(item);
			}
		}

		/// <summary>
		/// Moves to the previous item in the same row, or wraps to the row's last gallery item. For
		/// a row at indices 3, 4 and 5, index 4 goes to 3 and index 3 goes to 5. Each keyboard move
		/// also stamps the current time on the pane.
		/// </summary>
		private void LeftKeyPressed()
		{
			int y = _selectedItem.Top;
			int curIndex = _items.IndexOf(_selectedItem);
			if (curIndex > 0 && _items[curIndex - 1].Top == y)
				curIndex--;
			else
				while (curIndex < _items.Count - 1 && _items[curIndex + 1].Top == y && _items[curIndex + 1] is XRibbonGalleryItem)
					curIndex++;
			SelectedItem = _items[curIndex];
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Moves to the next gallery item in the same row, or wraps to the row's first item. For a
		/// row at indices 3 to 5, index 5 goes to 3.
		/// </summary>
		private void RightKeyPressed()
		{
			int y = _selectedItem.Top;
			int curIndex = _items.IndexOf(_selectedItem);
			if (curIndex < _items.Count - 1 && _items[curIndex + 1].Top == y && _items[curIndex + 1] is XRibbonGalleryItem)
				curIndex++;
			else
				while (curIndex > 0 && _items[curIndex - 1].Top == y)
					curIndex--;
			SelectedItem = _items[curIndex];
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// With nothing selected, this picks the last item. A non-gallery item steps back one
		/// index, and at index 0 it wraps to the last item. A gallery item skips the rest of its
		/// row, then scans the previous row right to left for the smallest |Left − x|, stopping
		/// once the distance grows. For example, with x=100 and a previous row with Lefts 0, 60 and
		/// 120, index 2 (distance 20) wins because 40 is larger. In the first row, it wraps to the
		/// last item.
		/// </summary>
		private void UpKeyPressed()
		{
			int newIndex = _items.Count - 1;
			if (_selectedItem != null)
			{
				int index = _items.IndexOf(_selectedItem) - 1;
				if (_selectedItem is XRibbonGalleryItem)
				{
					var y = _selectedItem.Top;
					var x = _selectedItem.Left;
					for (; index >= 0 && _items[index].Top == y; --index) ;
					if (index >= 0)
					{
						y = _items[index].Top;
						int newX = Math.Abs(_items[index].Left - x);
						newIndex = index;
						index--;
						for (; index >= 0 && _items[index].Top == y; index--)
						{
							int curX = Math.Abs(_items[index].Left - x);
							if (curX > newX)
								break;
							newX = curX;
							newIndex = index;
						}
					}
				}
				else
				{
					if (index >= 0)
						newIndex = index;
				}
			}
			SelectedItem = _items[newIndex];
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// With nothing selected, this picks the first item, and from the last item it does
		/// nothing. If the next item is not a gallery item, it is selected. Otherwise the current
		/// row is skipped, and the item in the next row with the nearest Left is chosen, scanning
		/// left to right until the distance grows. After the last gallery row, it selects the
		/// following extra item, or wraps to index 0 when there is none.
		/// </summary>
		private void DownKeyPressed()
		{
			int newIndex = 0;
			int cnt = _items.Count;
			if (_selectedItem != null)
			{
				int index = _items.IndexOf(_selectedItem) + 1;
				if (index >= cnt)
					return;

				if (_items[index] is XRibbonGalleryItem)
				{
					var y = _selectedItem.Top;
					var x = _selectedItem.Left;
					while (index < cnt)
					{
						if (_items[index].Top != y || !(_items[index] is XRibbonGalleryItem))
							break;
						index++;
					}
					if (index < cnt)
					{
						newIndex = index;
						if (_items[index] is XRibbonGalleryItem)
						{
							y = _items[index].Top;
							int newX = Math.Abs(_items[index].Left - x);
							index++;
							while (index < cnt)
							{
								if (_items[index].Top != y || !(_items[index] is XRibbonGalleryItem))
									break;
								int curX = Math.Abs(_items[index].Left - x);
								if (curX > newX)
									break;
								newX = curX;
								newIndex = index;
								index++;
							}
						}
					}
				}
				else
					newIndex = index;
			}
			SelectedItem = _items[newIndex];
			_pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Clears the hot state for every element kind, including menus and galleries, which the
		/// SelectedItem setter handles only through their drop-down button. It always ends with no
		/// selection.
		/// </summary>
		internal void DeselectCurrentItem()
		{
			if (_selectedItem != null)
			{
				if (_selectedItem is XRibbonGalleryItem)
					XRibbonElement.SetHotWithoutCheck(((XRibbonGalleryItem)_selectedItem).Button, false);
				else if (_selectedItem is XRibbonButton)
				{
					XRibbonButton button = (XRibbonButton)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(button.Button, false);
					if (button.IsMenuItem)
						button.ImageCell.IsHot = false;
				}
				else if (_selectedItem is XRibbonSplitButton)
				{
					XRibbonSplitButton button = (XRibbonSplitButton)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(button.MainButton, false);
					XRibbonElement.SetHotWithoutCheck(button.DropDownButton, false);
					if (button.IsMenuItem)
						button.ImageCell.IsHot = false;
				}
				else if (_selectedItem is XRibbonComboBox)
				{
					XRibbonComboBox button = (XRibbonComboBox)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(button, false);
					XRibbonElement.SetHotWithoutCheck(button.DropDownButton, false);
					if (button.IsMenuItem)
					{
						button.ImageCell.IsHot = false;
						button.GetComboOuterPanel().IsHot = false;
					}
				}
				else if (_selectedItem is XRibbonMenu)
				{
					XRibbonMenu menu = (XRibbonMenu)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(menu.DropDownButton, false);
					if (menu.IsMenuItem)
						menu.ImageCell.IsHot = false;
				}
				else if (_selectedItem is XRibbonGallery)
				{
					XRibbonGallery gal = (XRibbonGallery)_selectedItem;
					XRibbonElement.SetHotWithoutCheck(gal.DropDownButton, false);
					if (gal.IsMenuItem)
						gal.ImageCell.IsHot = false;
				}
			}
			_selectedItem = null;
		}

		private bool IsOpenComboBox()
		{
			XRibbonComboBox cb = _selectedItem as XRibbonComboBox;
			return cb != null && cb.IsDroppedDown;
		}

		/// <summary>
		/// True only for an editable combo box whose text box has focus. OnKeyDown then leaves most
		/// keys to the text box.
		/// </summary>
		private bool IsFocusedComboBox()
		{
			XRibbonComboBox cb = _selectedItem as XRibbonComboBox;
			return cb != null && cb.Editable && cb.TextBox.Focused;
		}
	}
}
