/*
 * Abstract base for ribbon drop-down panes: a stack panel bound to an owner drop-down whose ribbon
 * control decides the style mode. Subclasses expose their element lists through GetElements, and
 * the default accessibility and styling walk those lists. ReapplyTheme chooses the custom
 * XStyleSet or the RibbonTheme while holding the shared ribbon lock.
 */
using System.Windows.Forms;
using System.Collections;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal abstract class XRibbonDropDownPane : StackPanel
	{
		private XRibbonDropDownBase _ownerDropDown;
		
		internal XRibbonDropDownPane(XRibbonDropDownBase ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;
		}

		internal virtual ArrayList GetAccChildren()
		{
			ArrayList accChildren = new ArrayList();
			RibbonUtil.EnumAccItems(accChildren, GetElements(ItemListType.Items));
			return accChildren;
		}

		/// <summary>
		/// May return null for list types that a pane does not have; both style helpers skip a null
		/// list.
		/// </summary>
		internal abstract ElementList GetElements(ItemListType listType);
	
		internal XRibbonDropDownBase OwnerDropDown
		{
			get{return _ownerDropDown;}
		}

		internal RibbonStyle RibbonStyle
		{
			get{return _ownerDropDown.RibbonItem.RibbonControl.RibbonStyle;}
		}

		internal bool CustomStyle
		{
			get{return _ownerDropDown.RibbonItem.RibbonControl.CustomStyle;}
		}

		public override bool IsEnabled
		{
			// The pane counts as enabled only when it and its owner drop-down are both enabled.
			get{return this.Enabled && _ownerDropDown.IsEnabled;}
		}

		internal void ReapplyTheme()
		{
			RibbonUtil.DebugLockRequest(6);
			// Styling runs under the shared ribbon lock, so it does not overlap other work that
			// takes the same lock.
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.DebugLockAcquired(6);
				IRibbonControl ctrl = _ownerDropDown.RibbonItem.RibbonControl;
				if (ctrl.CustomStyle)
					ApplyStyleSet(ctrl.XStyleSet);
				else
					ApplyTheme(ctrl.Theme);
			}
			RibbonUtil.DebugLockReleased(6);
        }

		internal virtual void ApplyStyleSet(XStyleSet xss)
		{
			ApplyStyleSetToElements(xss, GetElements(ItemListType.Items));
			ApplyStyleSetToElements(xss, GetElements(ItemListType.RightPaneItems));
			ApplyStyleSetToElements(xss, GetElements(ItemListType.ExtraItems));
		}

		internal virtual void ApplyTheme(RibbonTheme theme)
		{
			ApplyThemeToElements(theme, GetElements(ItemListType.Items));
			ApplyThemeToElements(theme, GetElements(ItemListType.RightPaneItems));
			ApplyThemeToElements(theme, GetElements(ItemListType.ExtraItems));
		}

		private static void ApplyStyleSetToElements(XStyleSet xss, ElementList el)
		{
			if (el != null)
			{
				for(int i = 0; i < el.Count; i++)
				{
					XRibbonElement X = el[i] as XRibbonElement;
					if (X != null)
						X.ApplyStyleSet(xss);
				}
			}
		}
		
		private static void ApplyThemeToElements(RibbonTheme theme, ElementList el)
		{
			if (el != null)
			{
				for(int i = 0; i < el.Count; i++)
				{
					XRibbonElement X = el[i] as XRibbonElement;
					// The theme path also restyles XRibbonGroup entries, while the style-set path
					// reaches only XRibbonElement entries.
					if (X != null)
						X.ApplyTheme(theme);
					else
					{
						XRibbonGroup g = el[i] as XRibbonGroup;
						if (g != null)
							g.ApplyTheme(theme);
					}
				}
			}
		}
	}
}
