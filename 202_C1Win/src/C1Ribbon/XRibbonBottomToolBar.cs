/*
 * Models a bottom toolbar strip. It reports itself to accessibility as a toolbar with its children
 * as items and cannot be dragged. It accepts dropped elements that are draggable but not toolbars.
 * Its style and height come from either a style set or a theme. When it is hidden or has no
 * children, the theme path flags it Ignored so it takes no space.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonBottomToolBar : XRibbonElement
	{
		internal XRibbonBottomToolBar(IRibbonItem ribbonItem) : base(ribbonItem)
		{}

		internal override bool IsDraggable
		{
			get { return false; }
		}

		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.ToolBar; }
		}

		protected override string AccName
		{
			get { return "Bottom Toolbar"; }
		}

		protected override ArrayList AccChildren
		{
			get
			{
				ArrayList arList = new ArrayList();
				RibbonUtil.EnumAccItems(arList, this.Children);
				return arList;
			}
		}

		internal override bool CanAcceptDrop(XRibbonElement xElement)
		{
			return xElement.IsDraggable && !(xElement is XRibbonToolBar);
		}

		public override Element HitTest(Point pt)
		{
			if (IsDesignMode())
			{
				if (!Visible) return null;

				// Children are hit-tested in this element's local coordinates, so the point is
				// shifted by the element's origin first.
				pt.Offset(-Bounds.X, -Bounds.Y);

				// Scans from last to first so the topmost child wins. In design mode, only
				// XRibbonElement children can be hit, and the strip itself returns null.
				for (int i = this.Children.Count - 1; i >= 0; i--)
				{
					Element el = (Element)this.Children[i];
					if (el is XRibbonElement)
					{
						C1.Framework.Element xeFound = el.HitTest(pt);
						if (xeFound != null) return xeFound;
					}
				}
				return null;
			}
			return base.HitTest (pt);
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			Style = xss[XRibbonStyles.BottomToolBar];
			Height = xss.RibbonStyle.ConstSet[StyleConst.QatItemHeight];
			
			base.ApplyStyleSet(xss);
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style = theme[RibbonStyles.BottomToolBar];
      // The visible-and-nonempty check from ShouldReserveSpace decides whether the strip takes
      // part in layout.
      if (ShouldReserveSpace)
      {
        SetFlags(ElementFlags.Ignored, false, false);
        // The height is 22 scaled units plus 2 scaled units; at 100% scaling that is 24 pixels.
        Height = Util.Scale(22) + Util.Scale(2);
      }
      else
        SetFlags(ElementFlags.Ignored, true, false);
      base.ApplyTheme(theme);
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// As with pressed state elsewhere, `==` binds before `^`, so this is true only when
			// the hot state changed.
			if((IsHot ^ (((int)oldFlags & (int)ElementFlags.HotCore)) == (int)ElementFlags.HotCore))
			{	
				OnHotChanged();
			}
		}

    internal bool ShouldReserveSpace
    {
      get { return this.Visible && this.Children.Count > 0; }
    }
	}
}
