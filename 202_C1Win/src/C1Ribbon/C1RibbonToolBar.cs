/*
 * Two ribbon container elements: a toolbar and the top toolbar. The toolbar takes its style from
 * the style set or theme and then overwrites the top and bottom margins from MarginTop and
 * MarginBottom, scaled, so setting those properties later rewrites the margins and relays out the
 * control. Both containers accept any draggable element except a toolbar and, in design mode,
 * hit-test their children in reverse order. The top toolbar cannot be dragged, lists its children
 * for accessibility, and takes height from the theme only when it is visible and has children,
 * otherwise it is flagged hidden.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

using C1.Util.Localization;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonToolBar : XRibbonElement
    {
        internal XRibbonToolBar(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            HasBorders = true;	// includes: top and bottom line, no left and right borders
        }
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ToolBar; }
        }

        /// <summary>
        /// Unscaled value; Util.Scale is applied each time it is written into the style margins.
        /// </summary>
        int _marginTop = 5;
        internal int MarginTop
        {
            get { return _marginTop; }
            set
            {
                // Stored even when Style is null, so ApplyStyleSet or ApplyTheme pick it up later;
                // when a style exists both top and bottom are rebuilt and left and right are kept.
                _marginTop = value;
                if (Style != null)
                {
                    Thickness th = Style.Margins;
                    Style.Margins = new Thickness(th.Left, Util.Scale(_marginTop), th.Right, Util.Scale(_marginBottom));
                    UpdateControlLayout();
                }
            }
        }

        int _marginBottom = 3;
        internal int MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                _marginBottom = value;
                if (Style != null)
                {
                    Thickness th = Style.Margins;
                    Style.Margins = new Thickness(th.Left, Util.Scale(_marginTop), th.Right, Util.Scale(_marginBottom));
                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// Toolbars cannot nest: any draggable element is accepted except another toolbar.
        /// </summary>
        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return xElement.IsDraggable && !(xElement is XRibbonToolBar);
        }
        /// <summary>
        /// In design mode children are tested last to first in local coordinates, so the topmost
        /// child wins and the toolbar itself is never returned.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);
            if (!Visible)
                return null;
            pt.Offset(-Bounds.X, -Bounds.Y);
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                Element e = this.Children[i];
                if (e is XRibbonElement)
                {
                    Element hitElement = e.HitTest(pt);
                    if (hitElement != null)
                        return hitElement;
                }
            }
            return null;
        }
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            Style = xss[XCommonStyles.ToolBar].Clone();
            // Left and right margins are zero; the margins are set before the base call runs.
            Style.Margins = new Thickness(0, Util.Scale(_marginTop), 0, Util.Scale(_marginBottom));

            base.ApplyStyleSet(xss);
        }
        internal override void ApplyTheme(RibbonTheme theme)
        {
            Style = theme[RibbonStyles.ToolBar].Clone();
            Style.Margins = new Thickness(0, Util.Scale(_marginTop), 0, Util.Scale(_marginBottom));
            base.ApplyTheme(theme);
        }
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            if ((IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))))
                OnHotChanged();
        }
    }

    internal class XRibbonTopToolBar : XRibbonElement
    {
        internal XRibbonTopToolBar(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        /// <summary>
        /// The top toolbar itself can never be dragged.
        /// </summary>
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
            get { return "Top Toolbar"; }
        }
        protected override ArrayList AccChildren
        {
            get
            {
                // A new list is built on each access from the current children.
                ArrayList childItems = new ArrayList();
                RibbonUtil.EnumAccItems(childItems, Children);
                return childItems;
            }
        }
        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return xElement.IsDraggable && !(xElement is XRibbonToolBar);
        }
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);
            if (!Visible)
                return null;
            pt.Offset(-Bounds.X, -Bounds.Y);
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                Element e = this.Children[i];
                if (e is XRibbonElement)
                {
                    Element hitElement = e.HitTest(pt);
                    if (hitElement != null)
                        return hitElement;
                }
            }
            return null;
        }
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            Style = xss[XRibbonStyles.TopToolBar];
            // Height comes from the style set's quick access toolbar item height constant.
            Height = xss.RibbonStyle.ConstSet[StyleConst.QatItemHeight];

            base.ApplyStyleSet(xss);
        }
        internal override void ApplyTheme(RibbonTheme theme)
        {
            XRibbon ribbon = XRibbon;
            Style style = theme[RibbonStyles.TopToolBar].Clone();
            // The 2007 styles get a bottom margin of 3 and the others 2, with right margin 1, all
            // scaled.
            if (RibbonUtil.Is2007Style(theme.VisualStyle))
                style.Margins = Util.ThickScale(0, 0, 1, 3);
            else
                style.Margins = Util.ThickScale(0, 0, 1, 2);
            Style = style;
            // With space reserved, height is 22 scaled plus the margins' height; otherwise the
            // Hidden flag is set and no height is assigned.
            if (ShouldReserveSpace)
                Height = Util.Scale(22) + style.Margins.Height;
            else
                SetFlags(ElementFlags.Hidden, true, false);
            base.ApplyTheme(theme);
        }
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            if ((IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))))
                OnHotChanged();
        }

        /// <summary>
        /// False when the toolbar is invisible or has no children, so an empty top toolbar takes no
        /// height.
        /// </summary>
        internal bool ShouldReserveSpace
        {
            get { return (Visible && Children.Count > 0); }
        }
    }
}
