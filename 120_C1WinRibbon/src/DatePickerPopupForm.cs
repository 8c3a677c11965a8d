/*
 * Opens a focusable date picker popup under or over its owner, and closes it on F4 or Alt+Up.
 * UpdatePopupLocation adds border margins to the size it is given, aligns horizontally by the
 * owner's setting, clamps to the working area, then chooses a vertical side. The nested view keeps
 * calendar day elements from holding mouse capture.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal class DatePickerPopupForm : BasePopupForm
	{
		public DatePickerPopupForm(XRibbonDatePicker ownerDatePicker)
			: base(ownerDatePicker)
		{

			AlwaysPostChanges = true;

			this.Focusable = true;
			this.NoPostOnEnter = true;
			this.NoCancelOnEscape = true;

			this.PlainBorders = true;
		}
		
		internal override XView CreateXView()
		{
			return new DatePickerPopupXView();	
		}


	protected override Image PopupBackground
	{
		get
		{
			C1Ribbon ownerRibbon = this.OwnerDropDown.RibbonItem.RibbonControl;
			return base.PopupBackground;
		}
	}

		internal override AccessibleRole PopupRole
		{
			get
			{
				return AccessibleRole.Window;
			}
		}

		// positioning
		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Four logical units are added for borders to the width and height passed in, before
			// any alignment uses them.
			int borderMargins = LogicalToDeviceUnits(4);
			width += borderMargins;
			height += borderMargins;

			Rectangle ownerRect = ownerBounds;
			Rectangle workingArea = Screen.FromRectangle(ownerRect).WorkingArea;
			bool rtl = OwnerDropDown.Rtl;


			switch (OwnerDropDown.DropDownAlign)
			{
				case DropDownAlignment.Default:

					// Default centers a popup that is at least as wide as the owner (the shift
					// halves the difference): owner X 100, width 100, popup 160 gives x = 70. A
					// narrower popup aligns right, or left under RTL.
					if (width >= ownerRect.Width)
						x = ownerRect.X - ((width - ownerRect.Width) >> 1);
					else
					x = rtl ? ownerRect.X : ownerRect.Right - width;
					
					break;
				case DropDownAlignment.Left:
					x = rtl ? ownerRect.Right - width : ownerRect.X;
					break;
				case DropDownAlignment.Center:
					x = ownerRect.X + (ownerRect.Width - width) / 2;
					break;
				case DropDownAlignment.Right:
					x = rtl ? ownerRect.X : ownerRect.Right - width;
					break;
			}


			// The left clamp runs last, so if the popup is wider than the screen its left edge
			// stays visible.
			if (x + width > workingArea.Right)
				x = workingArea.Right - width;

			if (x < workingArea.Left)
				x = workingArea.Left;

			if (IsHostedInStatusBar)
			{
				// In a status bar the popup always opens above, clamped to the top.
				y = ownerRect.Top - height;

				if (y < workingArea.Top)
					y = workingArea.Top;
			}
			else
			{
				// Below first, then above; if neither fits, the popup's bottom aligns with the
				// working area's bottom edge.
				y = ownerRect.Bottom;

				// reverse if below wa
				if (y + height > workingArea.Bottom)
				{
					y = ownerRect.Top - height;

					// reverse
					if (y < workingArea.Top)
						y = workingArea.Bottom - height;
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (!e.Handled && !KeyTipsVisible)
			{
				// F4 with no modifiers, or Alt+Up, closes the popup and marks the key handled.
				if (e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
				{
					e.Handled = true;
					ClosePopup();
				}
			}
		}

		#region DatePickerPopupXView

		class DatePickerPopupXView : PopupXView
		{
			public DatePickerPopupXView()
			{
				SmallChange = new Size(0, 0);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				// After the base handler runs, capture taken by a calendar day element is
				// released.
				if (CapturedElement is XRibbonCalendar.DayElement)
					CapturedElement = null;
			}
		}
		#endregion
	}
}
