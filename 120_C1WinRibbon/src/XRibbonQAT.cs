/*
 * Lays out and styles the quick access toolbar and moves it between its place above the ribbon and
 * below it. SetBelowRibbon changes the position flag and, once initialization is over, tells the
 * owning XRibbon to hide its chevron and reposition a visible toolbar, then raises the item's
 * position-changed event. ApplyStyleSet reads that flag to choose either the top style, which also
 * sizes the left and right cells held by the ribbon, or the bottom style. The toolbar starts
 * hidden, cannot be dragged and accepts no drops. In design mode, hit testing only reaches its
 * child ribbon elements.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Represent the quick access toolbar (QAT) in C1Ribbon.
    /// </summary>
    internal class XRibbonQat : XRibbonElement
    {
        /// <summary>
        /// The owner ribbon item is initialized with the specified <see cref="IRibbonItem"/>.
        /// </summary>
        /// <param name="ribbonItem"></param>
        internal XRibbonQat(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            Visible = false;
        }

        #region Drag and drop
        /// <summary>
        /// Gets whether this element can be dragged.
        /// </summary>
        internal override bool IsDraggable
        {
            get
            {
                return false;
            }
        }
        #endregion Drag and drop

        #region Accessibility
        protected override AccessibleRole AccRole
        {
            get
            {
                return AccessibleRole.ToolBar;
            }
        }

        protected override string AccName
        {
            get
            {
                return "Quick Access Toolbar";
            }
        }


        /// <summary>
        /// A new list is built from the current children on every read, so it reflects items added
        /// to or removed from the toolbar.
        /// </summary>
        protected override ArrayList AccChildren
        {
            get
            {
                ArrayList ar = new System.Collections.ArrayList();
                RibbonUtil.EnumAccItems(ar, Children);
                return ar;
            }
        }
        #endregion


        internal bool BelowRibbon
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing when the value is unchanged. During initialization it only stores the flag,
        /// with no relayout and no event.
        /// </summary>
        internal void SetBelowRibbon(bool value)
        {
            if (BelowRibbon != value)
            {
                if (RibbonItem.Initializing)
                {
                    BelowRibbon = value;
                }
                else
                {
                    XRibbon xr = XRibbon;
                    // The chevron is hidden before the flag changes, and the toolbar is
                    // repositioned only while it is visible.
                    xr.HideShevron();
                    BelowRibbon = value;
                    if (xr.QatVisible) xr.QatPositionChanged(false, false);
                    RaisePositionChanged();
                }
            }
        }

        /// <summary>
        /// Switch buttons in QAT to the small icon.
        /// </summary>
        internal void SwitchToSmallIcons()
        {
            // Only runs while the toolbar is visible; children that are not ribbon elements are
            // skipped.
            if (Visible)
            {
                foreach (Element fe in Children)
                {
                    XRibbonElement xr = fe as XRibbonElement;
                    if (xr != null)
                    {
                        xr.SwitchToSmallImage();
                    }
                }
            }
        }

        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return false;
        }

        /// <summary>
        /// Outside design mode the normal hit test is used. In design mode only XRibbonElement
        /// children can be hit, and the toolbar itself is never returned, so a point that misses
        /// every child gives null.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
            {
                return base.HitTest(pt);
            }

            if (!Visible)
            {
                return null;
            }

            // Moves the point into the toolbar's own coordinates before it is passed to the
            // children.
            pt.Offset(-Bounds.X, -Bounds.Y);

            // Goes from last to first so the child drawn on top wins where children overlap.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Element el = Children[i];
                if (el is XRibbonElement)
                {
                    Element hit = el.HitTest(pt);
                    if (hit != null)
                    {
                        return hit;
                    }
                }
            }

            return null;
        }

        #region Style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            XRibbon xr = XRibbon;
            Height = xr.Ribbon.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);

            if (!BelowRibbon)
            {
                Style = xss[XQatStyles.QatOuter];
                Style rightCellStyle = xss[XQatStyles.QatLeftRightCell];
                // The width is the QAT indent converted to device units; a height of -1 is passed
                // in the Size.
                Size cellSize = new Size(RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatIndent]), -1);
                RowPanel cell = xr.RightQatCell;
                cell.Size = cellSize;
                cell.Style = rightCellStyle;
                cell = xr.LeftQatCell;
                if (xr.TopAppMenuMode)
                {
                    // In top app menu mode the left cell gets half the indent width, with integer
                    // division; for example 15 pixels becomes 7.
                    cellSize.Width /= 2;
                }
                // Without top app menu mode and with no visible form icon area, the left cell is
                // hidden rather than sized.
                if (!xr.TopAppMenuMode && !xr.FormIconArea.Visible)
                {
                    cell.Visible = false;
                }
                else
                {
                    cell.Size = cellSize;
                    cell.Visible = true;
                    cell.Style = rightCellStyle;
                }
            }
            else
            {
                Style = xss[XQatStyles.BottomQat];
            }

            // The base call runs after this element's height and style have been chosen.
            base.ApplyStyleSet(xss);

        }
        #endregion

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            if (IsHot ^ (oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot)
            {
                OnHotChanged();
            }
        }

        /// <summary>
        /// Does nothing unless the ribbon item is a RibbonQat.
        /// </summary>
        internal void RaisePositionChanged()
        {
            RibbonQat q = RibbonItem as RibbonQat;
            if (q != null)
            {
                q.RaisePositionChanged();
            }
        }
    }
}
