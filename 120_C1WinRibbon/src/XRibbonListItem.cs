/*
 * Models one row of a drop-down or application-menu list that holds child elements, with the first
 * of them treated as the row's label. It acts as a key-tip owner and clicks itself when its key
 * tip is used. It styles its children, and after layout it has the label trim its text to fit. A
 * separator among its children makes the row a non-hit-testable header. XRibbonLabel reads that
 * when choosing header or item styles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;

namespace C1.Win.Ribbon
{
	internal class XRibbonListItem : XRibbonElement, IKeyTipOwner
    {
        string _keyTip = string.Empty;

        internal XRibbonListItem(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        #region IKeyTipOwner

        string IKeyTipOwner.GetKeyTip()
        {
            return GetFinalKeyTip();
        }

        /// <summary>
        /// Places the key tip 9 pixels inside the leading edge and a third of the row height above
        /// its top. For example, rc (100, 50, 200, 30) with a 20×15 tip gives (109, 40), or x = 300
        /// − 20 − 9 = 271 in right-to-left layout.
        /// </summary>
        Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
        {
            int x = Rtl ? (rc.Right - size.Width - 9) : (rc.X + 9);
            int y = rc.Y - (rc.Height / 3);
            return new Point(x, y);
        }

        /// <summary>
        /// Returning null means no further key tips follow the click.
        /// </summary>
        IKeyTipGenerator IKeyTipOwner.PerformAction()
        {
            DoClick();
            return null;
        }

        #endregion

        internal string KeyTip
        {
            get { return _keyTip; }
            set { _keyTip = value; }
        }

        internal override string GetItemKeyTip()
        {
            return _keyTip;
        }

        /// <summary>
        /// The key label is the text of the first child, and it is used only when that child is an
        /// XRibbonLabel. Otherwise it is empty.
        /// </summary>
        internal override string GetItemKeyLabel()
        {
            string label = string.Empty;
            if(HasChildren)
            {
                XRibbonLabel el = Children[0] as XRibbonLabel;
                if(el != null)
                    label = el.Text;
            }
            return label;
        }

        /// <summary>
        /// Collects only the visible child buttons flagged as hosted in simplified view.
        /// </summary>
        internal void EnumerateButtons(List<IKeyTipOwner> list)
        {
            foreach(Element e in Children)
            {
                XRibbonButton be = e as XRibbonButton;

                if(be != null && be.Visible && be.GetFlags(Element.ElementFlags.HostedInSimplifiedView))
                    list.Add(be);
            }
        }

        /// Gets the AccessibleRole and AccessibleName properties.

        protected override AccessibleRole AccRole { get { return AccessibleRole.Grouping; } }
        /// <summary>
        /// Example: the third child of its parent gets the name "List Item 2". A list item with no
        /// parent, or one not found among its parent's children, gets no number.
        /// </summary>
        protected override string AccName
        {
            get
            {
                string s = "List Item ";
                Element e = Parent;
                if(e != null)
                {
                    int pos = e.Children.IndexOf(this);
                    if(pos >= 0)
                        s += pos.ToString();
                }
                return s;
            }
        }
        protected override ArrayList AccChildren
        {
            get
            {
                ArrayList accChildren = new ArrayList();
                RibbonUtil.EnumAccItems(accChildren, Children);
                return accChildren;
            }
        }

        internal override void DoClick()
        {
            ClickElement();
            RaiseClick();
        }

        public override void OnClick(EventArgs e)
        {
            IsHot = false;    // The item will be recreated after the click.

            DoClick();

            // Hot is restored only if the pointer is still over the element after the click.
            if(RibbonUtil.IsElementHot(this))
                IsHot = true;
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;

            StyleColorSet paletteColorSet = ((XStyleSet)ds.Owner).RibbonStyle.ColorSet;

            switch(ds.Name)
            {
                case "ListItem":
                    if(HitTestable && IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
                        ds.Border = RibbonItem.LogicalToDeviceThickness(new Thickness(1, 0));
                    }
                    return true;
            }

            return false;
        }

        /// <summary>
        /// HitTestable is cleared before the children are styled, because
        /// XRibbonLabel.ApplyStyleSet reads the parent's HitTestable to choose between header and
        /// item styles.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            Style = xss[XAppMenuStyles.ListItem];

            if(!HasChildren)
                return;

            foreach(Element e in Children)
            {
                if(e is XRibbonSeparator)
                {
                    HitTestable = false;
                    break;
                }
            }

            foreach(Element e in Children)
            {
                XRibbonElement re = e as XRibbonElement;
                if(re != null)
                    re.ApplyStyleSet(xss);
            }
        }

        /// <summary>
        /// Trimming runs after the base layout, so that the widths of this row and of its children,
        /// which UpdateListItemText compares against, are already set.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);

            if(HasChildren)
            {
                XRibbonLabel el = Children[0] as XRibbonLabel;
                if(el != null)
                {
                    el.TextElement.UpdateListItemText(g);
                }
            }
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            if(IsHot ^ (oldFlags & ElementFlags.Hot) == ElementFlags.Hot)
            {
                OnHotChanged();
            }
        }

        private void RaiseClick()
        {
            RibbonListItem li = RibbonItem as RibbonListItem;

            if(li != null)
                li.RaiseClick();
        }
    }
}
