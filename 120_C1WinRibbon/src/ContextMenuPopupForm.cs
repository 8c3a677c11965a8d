/*
 * Lays out a context menu to its natural size and places it either centered over a given control
 * or at the click point, kept inside the working area. The scrollable panel is measured with -1
 * sizes, and the pane is fixed to that size with 4 pixels added for borders.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal class ContextMenuPopupForm : MenuPopupForm
	{
		public ContextMenuPopupForm(XRibbonContextMenuHolder ownerDropDown)
			: base(ownerDropDown)
		{

		}

		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			XRibbonContextMenuHolder context = (XRibbonContextMenuHolder)OwnerDropDown;

			// Setting -1 before Layout lets the panel measure itself; the measured size then fixes
			// the stack panel and both pane height limits, so the menu does not resize.
			ScrollablePanel panel = _pane.ScrollablePanel;
			panel.Width = -1;
			panel.Height = -1;

			using (Graphics g = XView.CreateGraphics())
			{
				panel.Layout(g);
			}

			width = panel.Width;
			height = panel.Height;

			_pane.StackPanel.Size = new Size(width, height);

			_pane.MinHeight = height;
			_pane.MaxHeight = height;


			width += 4;
			height += 4;

			x = context.PositionOfClick.X;
			y = context.PositionOfClick.Y;

			Rectangle workingArea;

			Control control = context.CenteredRelativeTo;
			
			// Centered mode: the control's screen rectangle is clipped to the working area of the
			// monitor under its center, and the menu is centered in the clipped rectangle, then
			// clamped.
			if (control != null && control.Visible)
			{
				Rectangle ctrlBounds = control.RectangleToScreen(control.ClientRectangle);

				x = ctrlBounds.Width / 2 + ctrlBounds.X;
				y = ctrlBounds.Height / 2 + ctrlBounds.Y;

				workingArea = Screen.FromPoint(new Point(x, y)).WorkingArea;

				ctrlBounds.Intersect(workingArea);

				x = (ctrlBounds.Width - width) / 2 + ctrlBounds.X;

				if (x + width > workingArea.Right)
					x = workingArea.Right - width;

				if (x < workingArea.Left)
					x = workingArea.Left;

				y = (ctrlBounds.Height - height) / 2 + ctrlBounds.Y;

				if (y + height > workingArea.Bottom)
					y = workingArea.Bottom - height;
					
				if (y < workingArea.Top)
					y = workingArea.Top;
			}
			else
			{
				// Click mode opens right of and below the click; when that overflows it flips to
				// the other side, and if that fails too it is aligned to the far edge. Under RTL
				// it opens to the left and flips right only when the whole menu fits.
				workingArea = Screen.FromPoint(new Point(x, y)).WorkingArea;

				if (!context.RtlPosition)
				{
					if (x + width > workingArea.Right)
					{
						x = x - width;		
						
						if (x < workingArea.Left)
							x = workingArea.Right - width;
					}
				}
				else
				{
					x = x - width;

					if (x < workingArea.Left && x + width + width <= workingArea.Right)
						x = x + width;
				}

				if (x < workingArea.Left)
					x = workingArea.Left;
					
				if (y + height > workingArea.Bottom)
				{
					y = y - height;

					if (y < workingArea.Top)
						y = workingArea.Bottom - height;
				}
			}

			return true;
		}

		protected override Control GetHostControl()
		{
			return ((XRibbonContextMenuHolder)OwnerDropDown).GetHostControl();
		}
	}
}
