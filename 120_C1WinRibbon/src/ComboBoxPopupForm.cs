/*
 * Sizes and places the drop-down list of a ribbon combo box, and keeps the combo box's highlighted
 * item in step with the mouse while the list is open. PreparePopupLocation resets the list's
 * scroll panel. UpdatePopupLocation then measures the list plus any extra-item panel and grip,
 * picks a side that fits the screen's working area, and decides whether a vertical scrollbar is
 * needed. OnDroppedDown attaches hot-tracking handlers to every value item, and OnCloseUp detaches
 * them. When the combo box is not editable, the popup takes focus and passes unhandled keys to it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using System.Drawing.Design;
using Win = System.Windows.Forms;

namespace C1.Win.Ribbon
{
	internal class ComboBoxPopupForm : BasePopupForm
	{
		XRibbonComboBox _comboBox;
		XRibbonComboBoxPane _pane;

		public ComboBoxPopupForm(XRibbonComboBox comboBox)
			: base(comboBox)
		{

			_comboBox = comboBox;
			_pane = (XRibbonComboBoxPane)comboBox.DropDownPane;

			AlwaysPostChanges = true;

			PlainBorders = true;

			// A non-editable combo box has no text box to type into, so the popup itself takes
			// focus and keys; Enter and Escape are not treated as post and cancel.
			if (!comboBox.Editable)
			{
				Focusable = true;
				this.NoPostOnEnter = true;
				this.NoCancelOnEscape = true;
			}
		}

	protected override Image PopupBackground
	{
		get
		{
			C1Ribbon ownerRibbon = this.OwnerDropDown.RibbonItem.RibbonControl;
			return base.PopupBackground;
		}
	}

		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Resets the scroll panel before placement: vertical scrolling only, scrolled to the
			// top, and both widths set to -1; UpdatePopupLocation later sets the content width
			// from the pane.
			ScrollBarPanel sbPanel = _pane.ScrollBarPanel;
			
			sbPanel.ScrollBars = ScrollBars.Vertical;
			sbPanel.ScrollablePanel.ScrollPosition = Point.Empty;
			
			sbPanel.ContentElement.Width = -1;
			sbPanel.Width = -1;
			return false;
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{		
			ScrollBarPanel sbPanel = _pane.ScrollBarPanel;
			
			int preferedHeight = _comboBox.GetPreferableItemListHeight();
			sbPanel.Height = preferedHeight;


			// Height taken by everything except the item list: the separator and extra-item panel
			// only when that panel has children, and the grip only when it is shown.
			int surroundingElementsHeight = 0;

			if (_pane.ExtraItemPanel.HasChildren)
				surroundingElementsHeight += _pane.PanelSeparator.Height + _pane.ExtraItemPanel.Height;

			if (_comboBox.GripHandleVisible)
				surroundingElementsHeight += _pane.GripPanel.Height;

			int availableHeight = _comboBox.GetMaxItemListHeight();
			// The list may shrink to 40 logical units, or to the available height if that is
			// smaller; e.g. surroundings 20 and available 300 at 100% scale give MinHeight 60 and
			// MaxHeight 320.
			_pane.MinHeight = surroundingElementsHeight + Math.Min(availableHeight, LogicalToDeviceUnits(40));
			_pane.MaxHeight = surroundingElementsHeight + availableHeight;

			height = surroundingElementsHeight + preferedHeight;
			int pWidth = _pane.Width;
			sbPanel.ContentElement.Width = pWidth;
			width = pWidth;

			int borderMargins = LogicalToDeviceUnits(4);
			width += borderMargins;
			height += borderMargins;

			Rectangle ownerRect = ownerBounds;
			Rectangle workingArea = Screen.FromRectangle(ownerRect).WorkingArea;
			bool reverse = false;

			bool rtl = _comboBox.Rtl;

			// Inside a menu the list opens beside its item, top-aligned; if it runs past the
			// bottom it is moved up, and if it still does not fit it is pinned to the top and the
			// list is cut to the remaining height.
			if (_comboBox.IsHostedInMenu)
			{
				y = ownerRect.Top;

				// reverse if below wa
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
					if (y >= workingArea.Top)
					{
						reverse = true;
					}
					else
					{
						y = workingArea.Top;

						height = workingArea.Bottom - y;
						sbPanel.Height = height - surroundingElementsHeight - borderMargins;
					}
				}
			}
			else if (IsHostedInStatusBar)
			{
				y = ownerRect.Top - height;
				reverse = true;

				if (y < workingArea.Top)
					y = workingArea.Top;
			}
			else
			{
				// Below the owner first, then above it; e.g. bottom 1000, owner bottom 900, height
				// 300: above fits if the owner top is 880 (y = 580), but with top 200 it stays at
				// y = 900 with height 100.
				y = ownerRect.Bottom;

				
				// reverse if below wa
				if (y + height > workingArea.Bottom)
				{
					y = ownerRect.Top - height;

					// reverse
					if (y >= workingArea.Top)
					{
						reverse = true;
					}
					else
					{
						y = ownerRect.Bottom;

						height = workingArea.Bottom - y;
						sbPanel.Height = height - surroundingElementsHeight - borderMargins;
					}
				}
			}

			// The scrollbar is added when the visible list is shorter than the most it could use,
			// or whenever the grip is shown, so resizing never needs a width change.
			if (height - surroundingElementsHeight - borderMargins < availableHeight || _comboBox.GripHandleVisible) // scrollbars needed
			{
				sbPanel.ForceScrollBars = true;
				pWidth += sbPanel.ScrollBarVertical.Width;
				sbPanel.Width = pWidth;
				width = pWidth + borderMargins;
			}
			else
			{
				sbPanel.ForceScrollBars = false;
				sbPanel.ScrollBars = ScrollBars.None;
			}
						
			if (_comboBox.IsHostedInMenu)
			{
				int borderBreakPoint = LogicalToDeviceUnits(1);

				// One logical unit of gap; the list goes right of the item (left under RTL) and
				// flips sides when it leaves the working area.
				if (!rtl)
				{
					x = ownerRect.Right + borderBreakPoint;

					if (x + width > workingArea.Right)
						x = ownerRect.Left - width - borderBreakPoint;
				}
				else
				{
					x = ownerRect.Left - width - borderBreakPoint;
					if (x < workingArea.Left)
						x = ownerRect.Right + borderBreakPoint;
				}
			}
			else
			{
				// The popup is never narrower than its owner; the extra width goes to the content,
				// minus the scrollbar when one is forced.
				if (width < ownerRect.Width)
				{
					width = ownerRect.Width;

					pWidth = width - borderMargins;
					sbPanel.Width = pWidth;

					if (sbPanel.ForceScrollBars)
						pWidth -= sbPanel.ScrollBarVertical.Width;

					sbPanel.ContentElement.Width = pWidth;
				}

				switch (this._comboBox.DropDownAlign)
				{
					case DropDownAlignment.Default:
					case DropDownAlignment.Left:
						x = rtl ? ownerRect.Right - width : ownerRect.X;
						break;
					case DropDownAlignment.Center:
						// E.g. owner X 100, width 200, popup width 150: x = 125.
						x = ownerRect.X + (ownerRect.Width - width) / 2;
						break;
					case DropDownAlignment.Right:
						x = rtl ? ownerRect.X : ownerRect.Right - width;
						break;
				}

				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
				}
			}

			// The left clamp runs last, so a popup wider than the working area keeps its left edge
			// on screen.
			if (x < workingArea.Left)
				x = workingArea.Left;

			// The grip moves to the top whenever the popup ends up above or pushed up beside its
			// owner.
			_pane.GripOnTop = reverse;
		}
		internal override AccessibleRole PopupRole
		{
			get
			{
				return AccessibleRole.Window;
			}
		}

		protected override void OnDroppedDown()
		{
			// Every item opened with is unsubscribed in OnCloseUp; the same method is used, so the
			// delegates compare equal there.
			foreach (XRibbonButton ri in _comboBox.ValueItems)
			{
				ri.HotChanged += new EventHandler(item_HotChanged);
			}

			if (!_comboBox.IsDesignMode())
			{
				if (_comboBox.Editable)
				{
					TextBox tw = _comboBox.TextBox;
				
					if (!tw.Focused)
						tw.Focus();
				}
			}

			base.OnDroppedDown();

			_pane.FirstLayout = true;
		}

		protected override void OnCloseUp()
		{
			_comboBox.HighlightedItem = null;

			foreach (XRibbonButton ri in _comboBox.ValueItems)
			{
				ri.HotChanged -= new EventHandler(item_HotChanged);
			}

			base.OnCloseUp();
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Keys reach the combo box only when the base form left them unhandled, no key tips
			// are showing and there is no text box.
			if (!e.Handled && !this.KeyTipsVisible && !this._comboBox.Editable)
				this._comboBox.ProcessKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (!e.Handled && !this.KeyTipsVisible && !this._comboBox.Editable)
				this._comboBox.ProcessKeyPress(e);
		}

		void item_HotChanged(object sender, EventArgs e)
		{
			// Only an item becoming hot moves the highlight; an item losing hot leaves it, and
			// internal hot changes are ignored.
			if (!InternalHotChange)
			{
				XRibbonButton item = (XRibbonButton)sender;

				if (item.IsHot)
				{
					_comboBox.HighlightedItem = item;
				}
			}
		}
	}
}
