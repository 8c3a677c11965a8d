using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	#region DatePickerPopupForm

	internal class DatePickerPopupForm : BasePopupForm
	{
		public DatePickerPopupForm(XInputDatePicker ownerDatePicker)
			: base(ownerDatePicker)
		{
			Focusable = true;
			NoPostOnEnter = true;
			NoCancelOnEscape = true;
			PlainBorders = true;
		}

		internal override XView CreateXView()
		{
			return new DatePickerPopupXView();
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// add borders
			width += 4;
			height += 4;

			Rectangle screenRect = Screen.FromControl(GetHostControl()).Bounds;

			// Wider popups are centered on the owner; narrower ones line up with its right edge.
			// For example, owner width 100 and popup width 140 gives x = owner.X - 20.
			if (width >= ownerBounds.Width)
			{
				// popup is larger than owner. align center.
				x = ownerBounds.X - ((width - ownerBounds.Width) >> 1);
			}
			else
			{
				// popup is smaller than ownder. align right.
				x = ownerBounds.Right - width;
			}

			if (x + width > screenRect.Right)
			{
				x = screenRect.Right - width;
			}

			if (x < screenRect.Left)
			{
				x = screenRect.Left;
			}

			y = ownerBounds.Bottom;

			if (y + height > screenRect.Bottom)
			{
				// try to fit above owner
				y = ownerBounds.Top - height;
				// If it fits neither below nor above, it is pinned to the screen bottom and may
				// cover the owner.
				if (y < screenRect.Top)
				{
					// too small, align bottom
					y = screenRect.Bottom - height;
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (!e.Handled)
			{
				// F4 or Alt+Up closes the calendar, like the keys that open it.
				if (e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
				{
					e.Handled = true;
					ClosePopup();
				}
			}
		}

		private class DatePickerPopupXView : XView
		{
			public DatePickerPopupXView()
			{
				// disable default smallchange value
				SmallChange = new Size(0, 0);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (IsDisposed) return;

				base.OnMouseDown(e);
				// Releasing the capture on a day cell lets the calendar keep tracking hover while
				// the button is held and pick the day on mouse up.
				if (CapturedElement is XInputCalendar.DayElement)
				{
					// hittest of calendar will be performed on mouse up
					// if mouse is captured, capture will be cancelled
					// and calendar will not respond to hover change
					CapturedElement = null;
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed) return;

				base.OnMouseUp(e);
			}
		}
	}

	#endregion
}
