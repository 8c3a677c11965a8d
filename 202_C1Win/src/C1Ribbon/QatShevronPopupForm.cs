/*
 * Sizes and places the drop-down shown from the ribbon's Qat shevron. It hides the pane's scroll
 * buttons, lays the pane out, and takes the laid-out size as the popup size. It then fits the
 * width and x position to the screen's working area, and moves the popup above the owner when
 * there is no room below.
 */
#pragma warning disable 1591

using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	internal class QatShevronPopupForm : BasePopupForm
	{
		private XRibbonQatShevronPane _pane;
		public QatShevronPopupForm(XRibbonDropDownBase ownerDropDown) : base(ownerDropDown)
		{
			_pane = ownerDropDown.DropDownPane as XRibbonQatShevronPane;
			
			Focusable = true;  // make form focusable, to support mnemonic keys
			NoPostOnEnter = true;      // prevent post changes on Enter
			if (ownerDropDown.CustomStyle)
			{
				PlainBorders = true;
			}
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			C1Ribbon ribbon = (C1Ribbon)OwnerDropDown.RibbonItem.RibbonControl;
			bool rtl = ribbon.Rtl;

			// disable scrolling in the popup
			_pane.StackPanel.ScrollPosition = Point.Empty;
			_pane.StackPanel.ButtonPrevious.Visible = false;
			_pane.StackPanel.ButtonNext.Visible = false;
			
			// measure pane size
			if (!XView.IsDisposed)
			{
				// Each size is set to -1 before Layout, and the sizes that Layout leaves are read
				// back below as the popup size.
				_pane.StackPanel.Width = -1;
				_pane.ScrollablePanel.Width = -1;
				_pane.Width = -1;
				_pane.Height = -1;
				using (Graphics gr = XView.CreateGraphics())
					_pane.Layout(gr);
			}
			width = _pane.Width;
			height = _pane.Height;
			// Custom styles add 4 to each dimension before the screen checks below.
			if (ribbon.CustomStyle)
			{
				width += 4;
				height += 4;
			}

			// check screen boundaries
			Rectangle workingArea = Screen.FromRectangle(ownerBounds).WorkingArea;
			int corr = 0;

            // correct width if needed...
            if (width > workingArea.Width)
            {
                // shrink popup
                corr = width - workingArea.Width;
                // For example, a 1300-wide pane on a 1280-wide working area gives corr 20, and the
                // stack panel becomes 20 narrower than the scrollable panel.
                width = workingArea.Width;
            }
            if (corr > 0)
            {
                _pane.StackPanel.Width = _pane.ScrollablePanel.Width - corr;
            }
          
            // correct x-position horisontally:
            if (!rtl)
            {
                x = ownerBounds.X;
                if (x + width > workingArea.Right)
                    x = workingArea.Right - width;
            }
            else
            {
                // In right-to-left mode the right edges line up, so only the left-edge clamp below
                // applies.
                x = ownerBounds.Right - width;
            }
            if (x < workingArea.Left) 
                x = workingArea.Left;

            // correct y-position vertically:
			y = ownerBounds.Bottom;
			// If the popup does not fit below the owner, it goes above it, and y is not clamped
			// afterwards.
			if (y + height > workingArea.Bottom)
				y = ownerBounds.Top - height;
		}

		internal override AccessibleRole PopupRole { get { return AccessibleRole.Pane; } }
	}
}
