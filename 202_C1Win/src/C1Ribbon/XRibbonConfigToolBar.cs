/*
 * A toolbar element for the ribbon's configuration area. It cannot be dragged, and it accepts
 * drops of draggable elements that are not toolbars. Accessibility tools see it as a toolbar whose
 * children come from its child elements. Outside design mode, hit testing goes to the base class;
 * in design mode only its children can be hit. Styling sets its own height and style first, then
 * passes the style set or theme to the base class for the children.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonConfigToolBar : XRibbonElement
	{
		// ** constructor
		internal XRibbonConfigToolBar(IRibbonItem ribbonItem) : base (ribbonItem)
		{
		}
		// ** IXElement interface
		internal override bool IsDraggable
		{
			get {return false;}
		}

		// ** Accessibility
		protected override AccessibleRole AccRole
		{
			get {return AccessibleRole.ToolBar;}
		}
		protected override string AccName
		{
			get {return "Configuration Toolbar";}
		}
		protected override ArrayList AccChildren
		{
			get 
			{
				ArrayList list = new ArrayList();
				// A new list is built on every read, so callers get a snapshot of the current
				// children.
				RibbonUtil.EnumAccItems(list, this.Children);
				return list;
			}
		}

		// ** internal methods
		internal override bool CanAcceptDrop(XRibbonElement xElement)
		{
			// Excluding XRibbonToolBar keeps a toolbar from being dropped inside this toolbar.
			return xElement.IsDraggable && !(xElement is XRibbonToolBar);
		}
		/// <summary>
		/// In design mode the toolbar never returns itself, only a hit child. Children are tested
		/// from last to first, so the one drawn on top wins. For example, with Bounds at (10,5),
		/// the point (30,20) is passed to the children as (20,15).
		/// </summary>
		public override Framework.Element HitTest(Point pt)
		{
			// remove HT when design mode
			if (!this.IsDesignMode()) return base.HitTest(pt);
			// not visible
			if (!this.Visible) return null;
			// calculate relative pt
			pt.Offset(-this.Bounds.X, -this.Bounds.Y);
			// find hit test in reverse z-order
			for (int i=this.Children.Count-1; i>=0; i--)
			{
				// cast as XRibbonElement
				Framework.Element fe = this.Children[i];
				XRibbonElement xe = fe as XRibbonElement;
				// ignore others
				if (xe == null) continue;
				// check if hit
				Framework.Element ret = xe.HitTest(pt);
				if (ret != null) return ret;
			}
			return null;
		}
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// set height
			this.Height = xss.RibbonStyle.ConstSet[StyleConst.TabAreaHeight];
			// set style
			this.Style = xss[XRibbonStyles.ConfigToolBar];
			// apply to children
			base.ApplyStyleSet (xss);
		}
		internal override void ApplyTheme(RibbonTheme theme)
		{
			// set items
			this.Height = -1;

			Framework.Style ss = theme[RibbonStyles.ConfigToolBar];
			if (theme.IsOffice2007Style)
			{
				// Clone so the Office 2007 margin change goes to a separate style object, not the
				// one the theme indexer returned.
				ss = ss.Clone();
				ss.Margins = Util.ThickScale(0, 1, 0, 2);
			}

			this.Style = ss;

			// The base call comes after this element's style is set, so the children are themed
			// with the toolbar's style already in place.
			base.ApplyTheme (theme);
		}
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// OnHotChanged fires only when IsHot differs from the Hot bit in the old flags,
			// meaning the hot state really flipped.
			base.OnStateChanged (oldFlags);
			// check hot changed
			if (this.IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)) OnHotChanged();
		}
	}
}
