/*
 * Shows a submenu of an application menu item placed over the application menu's right pane
 * instead of beside its owner. The target rectangle is taken from the open application menu popup.
 * In whole-form appearance it is the middle panel minus the left pane, shifted by the current
 * scroll and by a right-to-left scrollbar. The height either matches that area or, when extended
 * submenus are allowed, grows to fit the content and is clipped at the bottom of the screen.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
	internal class AppSubMenuPopupForm : MenuPopupForm
	{
		public AppSubMenuPopupForm(XRibbonDropDownBase ownerDropDown):base(ownerDropDown)
		{
		}

		/// <summary>
		/// Returns true every time. With no host popup, the values passed in are kept. The +4 added
		/// to width and height, and the 4 taken back when clipping, keep the stack panel 4 pixels
		/// smaller than the form.
		/// </summary>
		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, System.Drawing.Rectangle ownerBounds)
		{
			this.XView.AutoSizeElement = AutoSizeElement.Width | AutoSizeElement.Height;
			BasePopupForm parent = OwnerDropDown.HostDropDownForm;

			if (parent != null)
			{
				C1Ribbon ribbon = (C1Ribbon)((IRibbonElement)OwnerDropDown).RibbonItem.RibbonControl;
				var pane = ribbon.ApplicationMenu.XRibbonAppMenu.XRibbonAppMenuPane.RightPane;
				Rectangle rect = parent.XView.GetBounds(pane);

				if (ribbon.ApplicationMenu.Appearance == AppMenuAppearance.WholeForm)
				{
					ScrollBarPanel middlePanel = ribbon.ApplicationMenu.XRibbonAppMenu.XRibbonAppMenuPane.MiddlePanel;
					Rectangle middleRect = parent.XView.GetBounds(middlePanel);
					var leftPanel = ribbon.ApplicationMenu.XRibbonAppMenu.XRibbonAppMenuPane.LeftPane;
					Rectangle leftRect = parent.XView.GetBounds(leftPanel);
					rect.Height = middleRect.Height;
					rect.Width = middleRect.Width - leftRect.Width;
					rect.Y = rect.Y - middlePanel.ScrollablePanel.ScrollPosition.Y;
					if (middlePanel.RightToLeft && middlePanel.ScrollBarVertical.Visible)
						rect.X -= middlePanel.ScrollBarVertical.Width;
				}

				rect = parent.XView.RectangleToScreen(rect);

				if (ribbon.CustomStyle)
				{
					rect.X -= 1;
					rect.Y -= 1;
					rect.Width -= 2;
					rect.Height -= 2;
				}
				else
				{
					rect.Y += 1;
					rect.Width -= 7;
					rect.Height -= 8;
				}

				ScrollablePanel scrollablePanel = _pane.ScrollablePanel;

				scrollablePanel.ScrollPosition = Point.Empty;
				_pane.ItemPanel.Width = rect.Width;
				scrollablePanel.Width = rect.Width;				
				x = rect.X;
				y = rect.Y;
				width = rect.Width + 4;

				if (!ribbon.ApplicationMenu.AllowExtendedSubmenuHeight)
				{
					_pane.StackPanel.Size = rect.Size;
					height = rect.Height + 4;
				}
				else
				{
					_pane.StackPanel.Width = rect.Width;
					if (!XView.IsDisposed)
					{
						// Measures the natural content height by laying out before and after
						// `ApplyTheme`, so the height compared below reflects the applied theme.
						scrollablePanel.Height = -1;
						using (Graphics graphics = this.XView.CreateGraphics())
						{
							scrollablePanel.Layout(graphics);	
						}
					}					

					this.ApplyTheme();

					if (!XView.IsDisposed)
					{
						using (Graphics graphics = this.XView.CreateGraphics())
						{
							scrollablePanel.Layout(graphics);	
						}
					}

					// For example, with 500 pixels of content in a 300-pixel area, the height
					// becomes 504. If `y + 504` passes the working-area bottom, the height is cut
					// to reach exactly that edge and the stack panel is made 4 pixels shorter than
					// it.
					if (scrollablePanel.Height < rect.Height)
					{
						_pane.StackPanel.Height = rect.Height;
						height = rect.Height+4;
					}
					else 
					{
						_pane.StackPanel.Height = scrollablePanel.Height;
						height = scrollablePanel.Height+4;
						Rectangle rcScreen = Screen.FromRectangle(ownerBounds).WorkingArea;
						if (y + height > rcScreen.Bottom)
						{
							height = rcScreen.Bottom - y;
							_pane.StackPanel.Height = height-4;
						}
					}
				}
			}

			return true;
		}
	}
}
