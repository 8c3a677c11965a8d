/*
 * A ribbon element that acts as an accessible toolbar with a fixed name. It accepts drops of
 * draggable elements other than toolbars. In design mode it hit-tests its own children, last child
 * first, in local coordinates. Its height is the style set's tab-area height converted to device
 * units.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Ribbon
{
    internal class XRibbonConfigToolBar : XRibbonElement
    {
        internal XRibbonConfigToolBar(IRibbonItem ribbonItem) : base(ribbonItem)
        {
        }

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
            get { return "Configuration Toolbar"; }
        }
        protected override ArrayList AccChildren
        {
            get
            {
                var list = new ArrayList();
                RibbonUtil.EnumAccItems(list, Children);
                return list;
            }
        }

        /// <summary>
        /// Toolbars are rejected even when they are draggable, so a toolbar cannot be dropped into
        /// this bar.
        /// </summary>
        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return (xElement.IsDraggable && !(xElement is XRibbonToolBar));
        }

        public override C1.Framework.Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);

            if (!Visible)
                return null;

            // Child bounds are relative to this bar, so the point is moved into local coordinates
            // first; a bar at (100,20) turns pt (130,25) into (30,5).
            pt.Offset(-Bounds.Location.X, -Bounds.Location.Y);
            // Children are tested from last to first, so when children overlap the one added later
            // wins.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                C1.Framework.Element controls = Children[i];
                if (controls is XRibbonElement)
                {
                    C1.Framework.Element e = controls.HitTest(pt);
                    if (e != null)
                        return e;
                }
            }
            return null;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(xss.RibbonStyle.ConstSet[StyleConst.TabAreaHeight]);
            Style = xss[XRibbonStyles.ConfigToolBar];
            base.ApplyStyleSet(xss);
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // The XOR is true only when the hot flag actually flipped, so OnHotChanged runs once
            // per enter or leave and not on other state changes.
            if ((this.IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
                this.OnHotChanged();
        }
    }
}
