/*
 * Pane of a ribbon group's popup whose items are its own children. ApplyStyleSet sets the group
 * popup style and forwards to the first child when it is an XRibbonGroup; ApplyTheme sets a clone
 * of the menu style carrying the host view's font, then calls the base.
 */
#pragma warning disable 1591

using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonGroupPopupPane : XRibbonDropDownPane
	{
		internal XRibbonGroupPopupPane( XRibbonDropDownBase groupPopup ) : base( groupPopup ) 
		{
		}

		internal override ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return Children;
				default:
					return null;
			}
		}

		internal override void ApplyStyleSet( XStyleSet xss )
		{
			base.Style = xss[XRibbonStyles.GroupPopup];
			
			XRibbonGroup group = Children[0] as XRibbonGroup;
			
			if ( group != null )
			{
				group.ApplyStyleSet( xss );
			}
		}

		internal override void ApplyTheme( RibbonTheme theme )
		{
			Style style = theme [ DropDownStyles.Menu ].Clone();
			
			XView view = HostControl as XView;
			if( view != null )
			{
				style.Font = view.Font;
			}

			base.Style = style;

			base.ApplyTheme(theme);
		}
	}
}
