/*
 * Positions and sizes three ribbon popup windows: a combo box drop-down, a context menu and a date
 * picker. Each overrides location hooks of its base popup form, which pass x, y, width and height
 * by reference. Each form adds 4 pixels of border to the content size and keeps the popup inside
 * the working area of the screen that holds the owner or the click point. When the preferred side
 * does not fit, the popup flips above the owner or to its other side. The combo box and date
 * picker forms also adjust keyboard handling, and the combo box form follows hot items while it is
 * open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class ComboBoxPopupForm : BasePopupForm
	{
		public ComboBoxPopupForm(XRibbonComboBox comboBox)
			: base(comboBox)
		{
			_comboBox = comboBox;
			_pane = (XRibbonComboBoxPane)comboBox.DropDownPane;
			AlwaysPostChanges = true;
			if (comboBox.CustomStyle)
				PlainBorders = true;
			// A non-editable combo box has no text box to take keys, so the popup itself takes
			// focus and OnKeyDown and OnKeyPress below forward keys to the combo box.
			if (!comboBox.Editable)
			{
				Focusable = true;
				NoPostOnEnter = true;
				NoCancelOnEscape = true;
			}
		}

		#region Fields

		XRibbonComboBox _comboBox;
		XRibbonComboBoxPane _pane;

		#endregion 

		#region Overrides

		/// <summary>
		/// Uses the theme's combo box background unless the ribbon control uses a custom style.
		/// </summary>
		protected override Image PopupBackground
		{
			get
			{
				IRibbonControl owner = OwnerDropDown.RibbonItem.RibbonControl;
				if (!owner.CustomStyle)
					return owner.Theme.ComboBoxPopupBackground;
				return base.PopupBackground;
			}
		}

		/// <summary>
		/// Scrolls the list back to the top so every opening starts at the first item; the -1 sizes
		/// are resolved later in UpdatePopupLocation.
		/// </summary>
		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height,
			Rectangle ownerBounds)
		{
			ScrollBarPanel panel = _pane.ScrollBarPanel;
			panel.ScrollBars = ScrollBars.Vertical;
			panel.ScrollablePanel.ScrollPosition = Point.Empty;
			// when width is auto, an extra width calculation step is needed
			panel.ContentElement.Width = -1;
			panel.Width = -1;
			return false;
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height,
			Rectangle ownerBounds)
		{
			ScrollBarPanel panel = _pane.ScrollBarPanel;
			int itemListPrefHeight = _comboBox.GetPreferableItemListHeight();
			panel.Height = itemListPrefHeight;
			int extraHeight = 0;
			if (_pane.ExtraItemPanel.HasChildren)
				extraHeight += _pane.PanelSeparator.Height + _pane.ExtraItemPanel.Height;
			if (_comboBox.GripHandleVisible)
				extraHeight += _pane.GripPanel.Height;
			int itemListMaxHeight = _comboBox.GetMaxItemListHeight();
			// The minimum height allows the list to shrink to 40 scaled pixels, or less if the
			// maximum is smaller. For example, with extraHeight 30 and a maximum of 300, MinHeight
			// is 70 unscaled and MaxHeight is 330.
			_pane.MinHeight = extraHeight + Math.Min(itemListMaxHeight, Util.Scale(40));
			_pane.MaxHeight = extraHeight + itemListMaxHeight;
			height = extraHeight + itemListPrefHeight;
			int panelWidth = _pane.Width;
			panel.ContentElement.Width = panelWidth;
			width = panelWidth;
			width += 4; // borders
			height += 4;
			Rectangle ownerRectangle = ownerBounds;
			Rectangle screenRectangle = Screen.FromRectangle(ownerRectangle).WorkingArea;
			bool gripOnTop = false;
			bool rtl = _comboBox.Rtl;
			if (_comboBox.IsHostedInMenu)
			{
				// position popup aside
				y = ownerRectangle.Top;
				if (y + height > screenRectangle.Bottom) // if bottom edge outside screen:
				{
					// shift popup to match screen bounds
					y = screenRectangle.Bottom - height;
					// gripOnTop is set whenever the popup ends up shifted or placed upward, so the
					// grip is drawn on the edge away from the owner.
					if (y >= screenRectangle.Top)
						gripOnTop = true;
					else // need to resize popup
					{
						// match screen bounds
						y = screenRectangle.Top;
						// Example: in a working area from 0 to 768, a popup 900 high becomes 768
						// high at y 0, and the list panel gets 768 minus extraHeight minus 4.
						height = screenRectangle.Bottom - y;
						panel.Height = height - extraHeight - 4;
					}
				}
			}
			else if (IsHostedInStatusBar)
			{
				// A status bar popup always opens upward and is only moved down to the screen top,
				// never shrunk.
				y = ownerRectangle.Top - height;
				gripOnTop = true;
				if (y < screenRectangle.Top)
				{
					y = screenRectangle.Top;
				}
			}
			else
			{
				y = ownerRectangle.Bottom;
				if (y + height > screenRectangle.Bottom) // if bottom edge outside screen:
				{
					// Flips above the owner when the popup does not fit below it.
					y = ownerRectangle.Top - height;
					if (y >= screenRectangle.Top)
						gripOnTop = true;
					else // need to resize popup
					{
						// If neither side fits, the popup stays below the owner and shrinks to the
						// space left down to the screen bottom.
						y = ownerRectangle.Bottom;
						height = screenRectangle.Bottom - y;
						panel.Height = height - extraHeight - 4;
					}
				}
			}
			// A scroll bar is forced when the list area is shorter than its maximum height or when
			// the grip allows resizing. The popup is then widened so the bar does not cover items.
			// Example: panelWidth 120 with a 17 pixel bar gives a panel of 137 and a popup width
			// of 141.
			if (height - extraHeight - 4 < itemListMaxHeight ||	_comboBox.GripHandleVisible)
			{
				// force scroll-bar 
				panel.ForceScrollBars = true;
				panelWidth += panel.ScrollBarVertical.Width;
				panel.Width = panelWidth;
				width = panelWidth + 4;
			}
			else
			{
				panel.ForceScrollBars = false;
				panel.ScrollBars = ScrollBars.None;
			}
			// In a menu the popup opens beside the owner with a 1 pixel gap: to the right, or to
			// the left in right-to-left layout. It moves to the other side when it would leave the
			// screen.
			if (_comboBox.IsHostedInMenu)
			{
				if (!rtl)
				{
					x = ownerRectangle.Right + 1;
					if (x + width > screenRectangle.Right)
						x = ownerRectangle.Left - width - 1;
				}
				else
				{
					x = ownerRectangle.Left - width - 1;
					if (x < screenRectangle.Left)
						x = ownerRectangle.Right + 1;
				}
			}
			else
			{
				// The popup is made at least as wide as the owner, and the content width excludes
				// the scroll bar when one is forced.
				if (width < ownerRectangle.Width)
				{
					width = ownerRectangle.Width;
					panelWidth = width - 4;
					panel.Width = panelWidth;
					if (panel.ForceScrollBars)
						panelWidth -= panel.ScrollBarVertical.Width;
					panel.ContentElement.Width = panelWidth;
				}
				// Default behaves as Left. Example for Center: an owner at X 100 with width 80 and
				// a popup of 120 gives x = 100 + (80 - 120) / 2 = 80.
				switch (_comboBox.DropDownAlign)
				{
					case DropDownAlignment.Default:
					case DropDownAlignment.Left:
						x = rtl ? ownerRectangle.Right - width : ownerRectangle.X;
						break;
					case DropDownAlignment.Center:
						x = ownerRectangle.X + (ownerRectangle.Width - width) / 2;
						break;
					case DropDownAlignment.Right:
						x = rtl ? ownerRectangle.X : ownerRectangle.Right - width;
						break;
				}
				if (x + width > screenRectangle.Right)
					x = screenRectangle.Right - width;
			}
			// This left clamp runs last, so it wins over the right clamp when the popup is wider
			// than the screen.
			if (x < screenRectangle.Left)
				x = screenRectangle.Left;
			_pane.GripOnTop = gripOnTop;
		}

		internal override AccessibleRole PopupRole
		{
			get { return AccessibleRole.Window; }
		}

		protected override void OnDroppedDown()
		{
			// These handlers are removed in OnCloseUp; both walk ValueItems.
			foreach (XRibbonButton item in _comboBox.ValueItems)
				item.HotChanged += item_HotChanged;
			if (!_comboBox.IsDesignMode() && _comboBox.Editable)
			{
				TextBox tb = _comboBox.TextBox;
				if (!tb.Focused)
					tb.Focus();
			}
            base.OnDroppedDown();
            _pane.FirstLayout = true;
        }

		protected override void OnCloseUp()
		{
			// Clears the highlight so no item stays marked when the list is next opened.
			_comboBox.HighlightedItem = null;
			foreach (XRibbonButton item in _comboBox.ValueItems)
				item.HotChanged -= item_HotChanged;
			base.OnCloseUp();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Editable combo boxes get keys through their text box, which OnDroppedDown focuses.
			if (!e.Handled && !KeyTipsVisible && !_comboBox.Editable)
				_comboBox.ProcessKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled && !KeyTipsVisible && !_comboBox.Editable)
				_comboBox.ProcessKeyPress(e);
		}

		#endregion

		#region Hot tracking

		void item_HotChanged(object sender, EventArgs e)
		{
			// Changes made while InternalHotChange is set are ignored. An item losing hot state
			// leaves the current highlight unchanged.
			if (!InternalHotChange)
			{
				XRibbonButton item = (XRibbonButton)sender;
				if (item.IsHot)
					_comboBox.HighlightedItem = item;
			}
		}

		#endregion
	}

	/// <summary>
	/// Context menu popup placed at a click point or centered on a control, sized exactly to its
	/// content.
	/// </summary>
	internal class ContextMenuPopupForm : MenuPopupForm
	{
		#region Ctor

		public ContextMenuPopupForm(XRibbonContextMenuHolder ownerDropDown)
			: base(ownerDropDown)
		{
		}

		#endregion

		#region Overrides

		protected override bool PreparePopupLocation(ref int x, ref int y, 
			ref int width, ref int height, Rectangle ownerBounds)
		{
			XRibbonContextMenuHolder holder = (XRibbonContextMenuHolder)OwnerDropDown;
			ScrollablePanel scrollablePanel = _pane.ScrollablePanel;
			// Layout runs only while the view is alive; otherwise the panel's current size is
			// used.
			if (XView.IsDisposed == false)
			{
				scrollablePanel.Width = -1;
				scrollablePanel.Height = -1;
				using (Graphics gr = XView.CreateGraphics())
				{
					scrollablePanel.Layout(gr);
				}
			}
			width = scrollablePanel.Width;
			height = scrollablePanel.Height;
			_pane.StackPanel.Size = new Size(width, height);
			// MinHeight equals MaxHeight, so the pane keeps the measured content height.
			_pane.MinHeight = height;
			_pane.MaxHeight = height;
			width += 4; // borders
			height += 4;

			x = holder.PositionOfClick.X;
			y = holder.PositionOfClick.Y;
			Rectangle resBounds;
			Control relativeTo = holder.CenteredRelativeTo;
			// Centers the popup on the part of the control that lies in the working area. Example:
			// with control bounds (100, 100, 400, 300) and a popup of 200 by 100, x = 200 and y =
			// 200.
			if (relativeTo != null && relativeTo.Visible)
			{
				Rectangle boundsOnScreen = relativeTo.RectangleToScreen(relativeTo.ClientRectangle);
				x = boundsOnScreen.Width / 2 + boundsOnScreen.X;
				y = boundsOnScreen.Height / 2 + boundsOnScreen.Y;
				resBounds = Screen.FromPoint(new Point(x, y)).WorkingArea;
				boundsOnScreen.Intersect(resBounds);
				x = (boundsOnScreen.Width - width) / 2 + boundsOnScreen.X;
				if (x + width > resBounds.Right)
					x = resBounds.Right - width;
				if (x < resBounds.Left)
					x = resBounds.Left;

				y = (boundsOnScreen.Height - height) / 2 + boundsOnScreen.Y;
				if (y + height > resBounds.Bottom)
					y = resBounds.Bottom - height;
				if (y < resBounds.Top)
					y = resBounds.Top;
			}
			else
			{
				resBounds = Screen.FromPoint(new Point(x, y)).WorkingArea;
				// Left to right, the menu opens right of the click and flips left if it overflows;
				// if that also overflows, it is pinned to the right edge. Right to left, it opens
				// left and moves right only when its whole width fits there.
				if (!holder.RtlPosition)
				{
					if (x + width > resBounds.Right)
					{
						x -= width;
						if (x < resBounds.Left)
							x = resBounds.Right - width;
					}
				}
				else
				{
					x -= width;
					if (x < resBounds.Left)
					{
						if (x + width + width <= resBounds.Right)
							x += width;
					}
				}
				if (x < resBounds.Left)
					x = resBounds.Left;
				// Flips above the click point when the menu would pass the screen bottom, else
				// pins it to the bottom.
				if (y + height > resBounds.Bottom)
				{
					y -= height;
					if (y < resBounds.Top)
						y = resBounds.Bottom - height;
				}
			}
			return true;
		}

		protected override Control GetHostControl()
		{
			XRibbonContextMenuHolder holder = (XRibbonContextMenuHolder)OwnerDropDown;
			return holder.GetHostControl();
		}

		#endregion
	}

	/// <summary>
	/// Date picker popup that takes focus itself and uses its own view for mouse handling.
	/// </summary>
	internal class DatePickerPopupForm : BasePopupForm
	{
		public DatePickerPopupForm(XRibbonDatePicker ownerDatePicker)
			: base(ownerDatePicker)
		{
			AlwaysPostChanges = true;
			Focusable = true;
			NoPostOnEnter = true;
			NoCancelOnEscape = true;
			if (ownerDatePicker.CustomStyle)
				PlainBorders = true;
		}

		internal override XView CreateXView()
		{
			return new DatePickerPopupXView();
		}

		#region Overrides

		protected override Image PopupBackground
		{
			get
			{
				IRibbonControl owner = OwnerDropDown.RibbonItem.RibbonControl;
				if (!owner.CustomStyle)
					return owner.Theme.MenuPopupBackground;
				return base.PopupBackground;
			}
		}

		internal override AccessibleRole PopupRole
		{
			get { return AccessibleRole.Window; }
		}
		
		protected override void UpdatePopupLocation(ref int x, ref int y, 
			ref int width, ref int height, Rectangle ownerBounds)
		{
			width += 4; // borders
			height += 4;

			Rectangle ownerRectangle = ownerBounds;
			Rectangle screenRectangle = Screen.FromRectangle(ownerRectangle).WorkingArea;
			bool rtl = OwnerDropDown.Rtl;
			switch (OwnerDropDown.DropDownAlign)
			{
				case DropDownAlignment.Default:
					// Default centers a popup at least as wide as the owner. Example: an owner at
					// X 50, width 100, and a popup of 160 give x = 50 - 30 = 20. A narrower popup
					// aligns with the owner's right edge, or its left edge in right-to-left
					// layout.
					if (width >= ownerRectangle.Width)
						x = ownerRectangle.X - (width - ownerRectangle.Width) / 2;
					else
					{
						x = rtl ? ownerRectangle.X : ownerRectangle.Right - width;
					}
					break;
				case DropDownAlignment.Left:
					x = rtl ? ownerRectangle.Right - width : ownerRectangle.X;
					break;
				case DropDownAlignment.Center:
					x = ownerRectangle.X + (ownerRectangle.Width - width) / 2;
					break;
				case DropDownAlignment.Right:
					x = rtl ? ownerRectangle.X : ownerRectangle.Right - width;
					break;
			}
			if (x + width > screenRectangle.Right)
				x = screenRectangle.Right - width;
			if (x < screenRectangle.Left)
				x = screenRectangle.Left;
			// In a status bar the popup opens upward and is only clamped to the screen top.
			if (IsHostedInStatusBar)
			{
				y = ownerRectangle.Top - height;
				if (y < screenRectangle.Top)
				{
					y = screenRectangle.Top;
				}
			}
			else
			{
				y = ownerRectangle.Bottom;
				if (y + height > screenRectangle.Bottom) // if bottom edge outside screen:
				{
					y = ownerRectangle.Top - height;
					// If neither below nor above fits, the popup is pinned to the screen bottom
					// and may overlap the owner.
					if (y < screenRectangle.Top)
						y = screenRectangle.Bottom - height;
				}
			}
		}

		#endregion

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(!e.Handled && !KeyTipsVisible)
			{
				// F4 or Alt+Up closes the popup and marks the key handled.
				if (e.KeyData == Keys.F4 ||
					(e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
				{
					e.Handled = true;
					ClosePopup();
				}
			}
		}

		private class DatePickerPopupXView : PopupXView
		{
			public DatePickerPopupXView()
			{
				SmallChange = new Size(0, 0);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				// Capture is released when the press lands on a calendar day, so later mouse input
				// is not routed to that day element.
				if (CapturedElement is XRibbonCalendar.DayElement)
					CapturedElement = null;
			}
		}
	}
}
