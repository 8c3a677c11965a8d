/*
 * Builds the pane shown when a ribbon tab pops up, with its own children serving as the item list.
 * ApplyStyleSet restyles each child that is a group button or a group. ApplyTheme picks the tab
 * popup style, replacing the background with a tab page image when the tab has a colour. If the
 * tab is Normal, it takes the colour from the contextual tab group that owns it.
 */
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	using System.Windows.Forms;
	using C1.Framework;

	// tab popup

	internal class XRibbonTabPopupPane : XRibbonDropDownPane
	{
		internal XRibbonTabPopupPane(XRibbonTabPopup tabPopup)
			: base(tabPopup)
		{
		}

		#region internals - methods

		internal override C1.Framework.ElementList GetElements(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return this.Children;
			return null;
		}

		#endregion

		#region internals - ApplyStyleSet, ApplyTheme

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[XRibbonStyles.TabPopup];
			ElementList el = this.Children;

			if (el != null)
			{
				for (int i = 0; i < el.Count; i++)
				{
					// Group buttons are tried first; a child that is neither a group button nor a
					// group is left unstyled.
					XRibbonGroupButton gbutton = el[i] as XRibbonGroupButton;
					if (gbutton != null)
					{
						gbutton.ApplyStyleSet(xss);
					}
					else
					{
						XRibbonGroup g = el[i] as XRibbonGroup;
						if (g != null)
						{
							g.ApplyStyleSet(xss);
						}
					}
				}
			}
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style style = theme[DropDownStyles.TabPopup].Clone();
			IRibbonItem owner = this.OwnerDropDown.RibbonItem;

			// The owning ribbon item is cast to RibbonTab to read its colour.
			RibbonTabColor color = ((RibbonTab)owner).Color;

			// A Normal tab inside a contextual tab group takes that group's TabColor.
			if (color == RibbonTabColor.Normal)
			{
				RibbonContextualTabGroup g = owner.Owner as RibbonContextualTabGroup;
				if (g != null)
				{
					color = g.XTabGroup.TabColor;
				}
			}

			if (color != RibbonTabColor.Normal)
			{
				ThemeImages images = ThemeImages.GetInstance(theme.VisualStyle);

				style.BackImage = images.GetTabPage(color);
			}

			XView xView = this.HostControl as XView;
			if (xView != null)
			{
				style.Font = xView.Font;
			}
			this.Style = style;

			// The pane style is set before base.ApplyTheme runs.
			base.ApplyTheme(theme);
		}

		#endregion
	}
}
