using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// A Place for the normal tab of the ribbon.
	/// </summary>
	internal class XRibbonCommonTabPlace : RowPanel
	{
		internal XRibbonCommonTabPlace()
		{
		}
	}

	/// <summary>
	/// A Place for the contextual tab of the ribbon.
	/// </summary>
	internal class XRibbonContextualTabPlace : RowPanel
	{
		private XRibbonContextualTabGroup _tabGroup;

		internal XRibbonContextualTabPlace(XRibbonContextualTabGroup tabGroup)
		{
			_tabGroup = tabGroup;
		}

		internal XRibbonContextualTabGroup TabGroup { get { return _tabGroup; } }

		/// <summary>
		/// Fills the place with the brush for the group's TabColor over the whole tab group bounds;
		/// a colour not listed keeps StyleBrush.None.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			if (ds.Name == "ContextTabPlace")
			{
				// Bottom border for the "Contextual Tab" looks exactly same as "Form Chrome's Bottom border" looks for less DPIs.
				// Therefore "Form Chrome" and normal (common) "Tab" share one and the same border line, creating visual offset
				// as that border line belongs to "Heading" rather than "Tab" - both for "Form Chrome" and for "Contextual Tab"
				//
				ds.Border = _tabGroup.RibbonItem.LogicalToDeviceUnits(0, 0, 0, 1);
				StyleBrush sb = StyleBrush.None;
				switch (_tabGroup.TabColor)
				{
					case RibbonTabColor.Blue:
						sb = StyleBrush.TabGroup_Blue;
						break;
					case RibbonTabColor.Cyan:
						sb = StyleBrush.TabGroup_Cyan;
						break;
					case RibbonTabColor.Green:
						sb = StyleBrush.TabGroup_Green;
						break;
					case RibbonTabColor.Orange:
						sb = StyleBrush.TabGroup_Orange;
						break;
					case RibbonTabColor.Red:
						sb = StyleBrush.TabGroup_Red;
						break;
					case RibbonTabColor.Violet:
						sb = StyleBrush.TabGroup_Violet;
						break;
					case RibbonTabColor.Yellow:
						sb = StyleBrush.TabGroup_Yellow;
						break;
				}
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(sb, _tabGroup.GetTabGroupBounds(rs));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Assumes every child is an XRibbonTab; any other child makes the loop throw.
		/// </summary>
		internal void ApplyStyleSet(XStyleSet xss)
		{
			Style = xss[XRibbonStyles.ContextTabPlace];
			foreach (XRibbonTab tab in Children)
			{
				tab.ApplyStyleSet(xss, null);
			}
		}
	}
}
