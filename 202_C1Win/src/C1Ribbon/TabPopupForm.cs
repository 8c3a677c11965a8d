/*
 * Places the popup that shows a tab's content under the ribbon's header area, and moves its
 * tooltips. The width starts at the ribbon's width and is narrowed by TabPopupWidth when that
 * value is positive and smaller. The height comes from a style constant, or is scaled 102.
 * Tooltips are moved to the popup's bottom edge, at the leading edge of the ribbon element under
 * the pointer.
 */
#pragma warning disable 1591

using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class TabPopupForm : BasePopupForm
	{
		public TabPopupForm(XRibbonTabPopup ownerDropDown) : base(ownerDropDown)
		{
			Focusable = true;  // make form focusable, to support mnemonic keys
			NoPostOnEnter = true;      // prevent post changes on Enter
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			XView.AutoSizeElement = AutoSizeElement.Width;
			C1Ribbon ribbon = (C1Ribbon)OwnerDropDown.RibbonItem.RibbonControl;
			
			width = ribbon.Width;
			if (ribbon.CustomStyle)
			{
				height = ribbon.RibbonStyle.ConstSet[StyleConst.ContentAreaHeight];
			}
			else
			{
				height = Util.Scale(102);
			}

			Rectangle screen = Screen.FromControl(ribbon).WorkingArea;
			Rectangle bounds = ribbon.GetBounds(ribbon.XRibbon.RibbonHeaderArea);
			bounds = ribbon.RectangleToScreen(bounds);

			if (ribbon.Parent != null)
			{
				// When the ribbon has a parent, the horizontal span comes from the ribbon's own
				// screen bounds instead of the header area's.
				Rectangle parentBounds = ribbon.Parent.RectangleToScreen(ribbon.Bounds);

				bounds.X = parentBounds.X;
				bounds.Width = parentBounds.Width;
			}

			if (!OwnerDropDown.Rtl)
			{
				x = bounds.X;
				if (ribbon.TabPopupWidth > 0 && ribbon.TabPopupWidth < width)
					width = ribbon.TabPopupWidth;
			}
			else
			{
				x = bounds.Right - width;
				if (ribbon.TabPopupWidth > 0 && ribbon.TabPopupWidth < width)
				{
					// For example, with width 800 and TabPopupWidth 500, x becomes Right-800+300 =
					// Right-500, so the right edge stays aligned.
					x += width - ribbon.TabPopupWidth;
					width = ribbon.TabPopupWidth;
				}
			}
			
			y = bounds.Bottom;
			if (y + height > screen.Bottom)
			{
				// If the popup would run past the screen bottom, it is moved up above the tab
				// area, and it is not clamped to the top.
				y = bounds.Bottom - ribbon.XRibbon.TabArea.Height - height;
			}
		}

		internal override AccessibleRole PopupRole { get { return AccessibleRole.Pane; } }

		protected override void HandleToolTipPopup(C1.Win.SuperTooltip.PopupEventArgs e)
		{
			// Balloon tooltips keep their own location.
			if (XView.EffectiveTooltip.IsBalloon)
				return;

			Point pointInControl = XView.PointToClient(e.Location);
			Element hitTestElement = XView.HitTest(pointInControl);
			// Get first IRibbonElement
			while (hitTestElement != null && !(hitTestElement is IRibbonElement))
			{
				// Climbs from the hit element to its nearest IRibbonElement ancestor; if there is
				// none, the tooltip is left unchanged.
				hitTestElement = hitTestElement.Parent;
			}
			if (hitTestElement == null)
				return;

            bool rtl = OwnerDropDown.Rtl;
			Rectangle bounds;
			if (hitTestElement is XRibbonGroup)
			{
				bounds = XView.GetBounds(((XRibbonGroup)hitTestElement).LabelElement);
				// Move tooltip to left border
				pointInControl.X = (!rtl) ? bounds.X : bounds.Right;
			}
			else if (hitTestElement is XRibbonGroupButton)
			{
				bounds = XView.GetBounds(hitTestElement);
				pointInControl.X = (!rtl) ? bounds.X + 1 : bounds.Right - 1;
			}
			else
			{
				IRibbonItem item = ((IRibbonElement)hitTestElement).RibbonItem;
				RibbonItem ribbonItem = item as RibbonItem;
				if (ribbonItem != null)
				{
					bounds = XView.GetBounds(ribbonItem.XRibbonElement);
					pointInControl.X = (!rtl) ? bounds.X : bounds.Right;
				}
				else
				{
					RibbonGroup group = item as RibbonGroup;
					if (group != null && group.HasLauncherButton)
					{
						bounds = XView.GetBounds(group.XRibbonGroup.Launcher);
						// For a group's launcher, the tooltip is placed 2 pixels outside the
						// launcher's leading edge.
						pointInControl.X = (!rtl) ? bounds.X - 2 : bounds.Right + 2;
					}
					else
					{
						return;
					}
				}
			}
			// Move tooltip to popup bottom
			pointInControl.Y = XView.Bottom;
			if (OwnerDropDown.CustomStyle)
			{
				// Custom styles add 1 so the tooltip starts below the popup's border.
				pointInControl.Y += 1 /*border*/;
			}
			e.Location = XView.PointToScreen(pointInControl);
		}
	}
}
