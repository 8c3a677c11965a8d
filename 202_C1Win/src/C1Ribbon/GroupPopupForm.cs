/*
 * Shows a collapsed ribbon group's contents in a popup below its group button or its Quick Access
 * Toolbar group button. PreparePopupLocation lays the group out at Collapsed sizing and, while the
 * result is wider than the screen and RestrictedGroupSizing is off, retries with Medium, Small and
 * then CollapsedGalleries. It then places the popup against the owner and clamps it to the screen.
 * Custom styles lay out the popup pane at a style-defined height, while themes lay out the group
 * itself. HandleToolTipPopup moves tooltips below the popup, lined up with the hovered element.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class GroupPopupForm : BasePopupForm
	{
		public GroupPopupForm(XRibbonDropDownBase ownerDropDown)
			: base(ownerDropDown)
		{
			Focusable = true;
			NoPostOnEnter = true;
		}

		/// <summary>
		/// The owner must be one of the two group button types, because group is used without a
		/// null check. Each retry marks the layout dirty, applies the sizing to every item and to
		/// the group, lays out again with width −1, and reads the new size. For example, on a
		/// 1280-pixel screen, a 1500-wide Collapsed layout is retried at Medium, and at 1100 the
		/// retries stop.
		/// </summary>
		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			XRibbonGroup group = null;
			XRibbonDropDownBase dd = OwnerDropDown;
			XRibbonGroupPopupPane pane = (XRibbonGroupPopupPane)dd.DropDownPane;
			if (dd is XRibbonGroupButton)
				group = ((XRibbonGroupButton)dd).Group;
			else if (dd is XRibbonQatGroupButton)
				group = ((XRibbonQatGroupButton)dd).Group;
			var ctrl = group.RibbonItem.RibbonControl;
			ElementList items = group.RibbonItem.GetElements(ItemListType.Items);

			Rectangle screen = Screen.FromRectangle(ownerBounds).WorkingArea;

			//popup opened below button
			y = ownerBounds.Bottom; 

			if (dd.CustomStyle)
			{
				XStyleSet xSet = ctrl.XStyleSet;
				pane.Height = dd.RibbonStyle.ConstSet[StyleConst.ContentAreaHeight];
				pane.SetDirty(true, false);
				foreach (XRibbonElement item in items)
				{
					item.UpdateGroupSizing(GroupSizing.Collapsed, xSet);
				}
				group.SetSizingDirect(GroupSizing.Collapsed);
				if (!XView.IsDisposed)
				{
					pane.Width = -1;
					using (var g = XView.CreateGraphics())
						pane.Layout(g);
				}
				width = pane.Width;
				height = pane.Height;

				if (width > screen.Width && !((C1Ribbon)ctrl).RestrictedGroupSizing) //try again medium size
				{
					pane.SetDirty(true, false);
					foreach (XRibbonElement item in items)
					{
						item.UpdateGroupSizing(GroupSizing.Medium, xSet);
					}
					group.SetSizingDirect(GroupSizing.Medium);
					pane.Width = -1;
					using (var g = XView.CreateGraphics())
						pane.Layout(g);
					width = pane.Width;
					height = pane.Height;

					if (width > screen.Width) //try again small size
					{
						pane.SetDirty(true, false);
						foreach (XRibbonElement item in items)
						{
							item.UpdateGroupSizing(GroupSizing.Small, xSet);
						}
						group.SetSizingDirect(GroupSizing.Small);
						if (!XView.IsDisposed)
						{
							pane.Width = -1;
							using (var g = XView.CreateGraphics())
								pane.Layout(g);
						}
						width = pane.Width;
						height = pane.Height;

						if (width > screen.Width) //try again collapsed galleries size
						{
							pane.SetDirty(true, false);
							foreach (XRibbonElement item in items)
							{
								item.UpdateGroupSizing(GroupSizing.CollapsedGalleries, xSet);
							}
							group.SetSizingDirect(GroupSizing.CollapsedGalleries);
							if (!XView.IsDisposed)
							{
								pane.Width = -1;
								using (var g = XView.CreateGraphics())
									pane.Layout(g);
							}
							width = pane.Width;
							height = pane.Height;
						}
					}
				}
				// A custom-style group button popup starts 2 pixels above the owner's bottom.
				if (dd is XRibbonGroupButton)
					y = y - 2;
			}
			else
			{
				// The theme path sizes the group itself instead of the pane.
				RibbonTheme theme = ctrl.Theme;
				pane.Height = -1;
				group.SetDirty(true, false);
				foreach (XRibbonElement item in items)
				{
					item.UpdateGroupSizing(GroupSizing.Collapsed, theme);
				}
				group.SetSizingDirect(GroupSizing.Collapsed);
				if (!XView.IsDisposed)
				{
					group.Width = -1;
					group.Height = -1;
					using (var g = XView.CreateGraphics())
						group.Layout(g);
				}
				width = group.Width;
				height = group.Height;

				if (width > screen.Width && !((C1Ribbon)ctrl).RestrictedGroupSizing) //try again medium size
				{
					group.SetDirty(true, false);
					foreach (XRibbonElement item in items)
					{
						item.UpdateGroupSizing(GroupSizing.Medium, theme);
					}
					group.SetSizingDirect(GroupSizing.Medium);
					if (!XView.IsDisposed)
					{
						group.Width = -1;
						group.Height = -1;
						using (var g = XView.CreateGraphics())
							group.Layout(g);
					}
					width = group.Width;
					height = group.Height;

					if (width > screen.Width) //try again small size
					{
						group.SetDirty(true, false);
						foreach (XRibbonElement item in items)
						{
							item.UpdateGroupSizing(GroupSizing.Small, theme);
						}
						group.SetSizingDirect(GroupSizing.Small);
						if (!XView.IsDisposed)
						{
							group.Width = -1;
							group.Height = -1;
							using (var g = XView.CreateGraphics())
								group.Layout(g);
						}
						width = group.Width;
						height = group.Height;

						if (width > screen.Width) //try again collapsed galleries size
						{
							group.SetDirty(true, false);
							foreach (XRibbonElement item in items)
							{
								item.UpdateGroupSizing(GroupSizing.CollapsedGalleries, theme);
							}
							group.SetSizingDirect(GroupSizing.CollapsedGalleries);
							if (!XView.IsDisposed)
							{
								group.Width = -1;
								group.Height = -1;
								using (var g = XView.CreateGraphics())
									group.Layout(g);
							}
							width = group.Width;
							height = group.Height;
						}
					}
				}
			}

			// The leading edges line up, with right edges in right-to-left mode. The popup is then
			// clamped to the right edge and moved above the owner if it overflows the bottom. The
			// final left clamp wins for popups wider than the screen.
			x = dd.Rtl ? ownerBounds.Right - width : ownerBounds.X;
			if (x + width > screen.Right)
				x = screen.Right - width;
			if (y + height > screen.Bottom)
				y = ownerBounds.Top - height;
			if (x < screen.Left)
				x = screen.Left;

			return true;
		}

		internal override AccessibleRole PopupRole
		{
			get { return AccessibleRole.Pane; }
		}

		/// <summary>
		/// Balloon tooltips are left as they are. Otherwise, the code walks up from the hit element
		/// to the nearest ribbon element and takes x from the group label, the item's element, or
		/// the launcher minus 2. Any other case keeps the location. y is the popup's bottom edge,
		/// one pixel lower in custom style.
		/// </summary>
		protected override void HandleToolTipPopup(C1.Win.SuperTooltip.PopupEventArgs e)
		{
			if (XView.EffectiveTooltip.IsBalloon)
				return;

			Point pt = XView.PointToClient(e.Location);
			Element el = XView.HitTest(pt);
			while (el != null && !(el is IRibbonElement))
				el = el.Parent;
			if (el == null)
				return;
			if (el is XRibbonGroup) //popped from QAT button over group label
				pt.X = XView.GetBounds(((XRibbonGroup)el).LabelElement).X;
			else
			{
				IRibbonItem ri = ((IRibbonElement)el).RibbonItem;
				RibbonItem item = ri as RibbonItem;
				if (item != null)
					pt.X = XView.GetBounds(item.XRibbonElement).X;
				else
				{
					RibbonGroup group = ri as RibbonGroup;
					if (group != null && group.HasLauncherButton)
						pt.X = XView.GetBounds(group.XRibbonGroup.Launcher).X - 2;
					else
						return;
				}
			}
			pt.Y = XView.Bottom;
			if (OwnerDropDown.CustomStyle)
				pt.Y = pt.Y + 1;
			e.Location = XView.PointToScreen(pt);
		}
	}
}
