/*
 * Implements the Quick Access Toolbar element, which can sit either above the ribbon in the
 * caption area, flanked by left and right cells owned by XRibbon, or below the ribbon.
 * SetBelowRibbon switches between the two positions, repositioning the toolbar and raising a
 * position event only once initialization is over. Two styling paths size the toolbar and its
 * cells: ApplyStyleSet uses style-set constants, and ApplyTheme either restyles the cells through
 * ApplyThemeToCells or applies a bottom-bar style. In design mode, hit testing reaches only ribbon
 * element children.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonQat : XRibbonElement
    {
        #region ctor

        internal XRibbonQat(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            // Starts hidden.
            this.Visible = false;
        }

        #endregion

        #region properties

        /// <summary>
        /// Neither draggable nor a drop target (see CanAcceptDrop), so the toolbar itself cannot be
        /// moved or filled by drag and drop.
        /// </summary>
        internal override bool IsDraggable
        {
            get { return false; }
        }
        #endregion

        #region methods
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ToolBar; }
        }

        protected override string AccName
        {
            get { return "Quick Access Toolbar"; }
        }

        protected override ArrayList AccChildren
        {
            get
            {
                // A new list is built on every read from the current Children, so it reflects
                // items added or removed since the last call.
                var accChildren = new ArrayList();
                RibbonUtil.EnumAccItems(accChildren, Children);
                return accChildren;
            }
        }
        /// <summary>
        /// Does nothing when the value is unchanged. While initializing it only stores the flag;
        /// otherwise it hides the chevron, stores the flag, repositions the toolbar if it is
        /// visible and then raises the position event.
        /// </summary>
        internal void SetBelowRibbon(bool value)
        {
            if (this.BelowRibbon != value)
            {
                if (RibbonItem.Initializing) // IsHandleCreated == false
                {
                    this.BelowRibbon = value;
                }
                else
                {
                    XRibbon xRibbon = this.XRibbon;
                    xRibbon.HideShevron(); // B160950 // B160955 do it before changing position 
                    this.BelowRibbon = value;

                    // Repositioning is skipped when the toolbar is not visible, but the position
                    // event is still raised.
                    if (xRibbon.QatVisible)
                        xRibbon.QatPositionChanged(false, false); // B160734 

                    RaisePositionChanged();
                }
            }
        }

        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return false;
        }

        /// <summary>
        /// When in design mode, hit-tests only the ribbon elements among the children,
        /// otherwise calls base method.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);

            if (!Visible)
                return null;

            // The point is shifted into this element's coordinates before the children are tested;
            // for example, with Bounds at (100, 5) a point at (130, 12) becomes (30, 7).
            pt.Offset(-Bounds.X, -Bounds.Y);
            // Children are tested from last to first, so the last-added child wins where children
            // overlap; children that are not ribbon elements are skipped.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Element child = Children[i];
                if (child is XRibbonElement)
                {
                    Element hit = child.HitTest(pt);
                    if (hit != null)
                        return hit;
                }
            }
            return null;
        }
        #endregion

        #region methods - theme/style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            XRibbon xRibbon = this.XRibbon;

            // The height comes from QatItemHeight in both positions.
            Height = rs.ConstSet[StyleConst.QatItemHeight];

            if (!this.BelowRibbon)
            {
                Style = xss[XQatStyles.QatOuter];
                Style cellStyle = xss[XQatStyles.QatLeftRightCell];
                // Both caption cells start QatIndent wide; the height of -1 is passed through
                // unchanged.
                Size cellSize = new Size(rs.ConstSet[StyleConst.QatIndent], -1);

                RowPanel cell = xRibbon.RightQatCell;
                cell.Size = cellSize;
                cell.Style = cellStyle;

                cell = xRibbon.LeftQatCell;
                // Size is a value type, so halving the width here does not affect the right cell,
                // which already received the full width. For example, with QatIndent 10 the right
                // cell is 10 wide and the left cell 5 in top app menu mode.
                if (xRibbon.TopAppMenuMode)
                    cellSize.Width /= 2;

                // The left cell is hidden unless the ribbon is in top app menu mode or the form
                // icon area is visible.
                if (!xRibbon.TopAppMenuMode && !xRibbon.FormIconArea.Visible)
                {
                    cell.Visible = false;
                }
                else
                {
                    cell.Size = cellSize;
                    cell.Visible = true;
                    cell.Style = cellStyle;
                }
            }
            else
                Style = xss[XQatStyles.BottomQat];
            
            base.ApplyStyleSet(xss);
        }

        internal override void ApplyTheme(RibbonTheme theme)
        {
            if (!this.BelowRibbon)
                this.ApplyThemeToCells(theme);
            else
            {
                // The bottom position uses a clone of the theme's toolbar style; its padding is
                // also copied to the Disabled state so both states lay out the same.
                Style = theme[RibbonStyles.QuickAccessToolbar].Clone();
                Style.Padding = Util.ThickScale(1, 0, 4, 2); // B142430
                Style.Disabled.Padding = Style.Padding;
                // Each part is scaled separately and the results added; at 100% scaling this gives
                // 22 + 2 = 24.
                Height = Util.Scale(22) + Util.Scale(2);
            }

            base.ApplyTheme(theme);
        }

        /// <summary>
        /// Styles the toolbar and the two caption cells for the current theme. 2007-style themes
        /// use QAT images whose sizes drive the height and cell widths. When the QAT has zero width
        /// or DPI mode is high resolution, those images are dropped and narrow fixed widths are
        /// used instead. Other themes use title-bar separator images and fixed sizes.
        /// </summary>
        internal void ApplyThemeToCells(RibbonTheme theme)
        {
            XRibbon xRibbon = this.XRibbon;
            VisualStyle vs = theme.VisualStyle;
            bool zeroWidth = ((RibbonQat)this.RibbonItem).ZeroQatWidth;
            bool hiRes = Util.DpiMode == DpiMode.HighRes;

            if (RibbonUtil.Is2007Style(vs))
            {
                QatStyle qatStyle = xRibbon.TopQatStyle;
                Style ourStyle = theme[RibbonStyles.QuickAccessToolbar].Clone();
                ourStyle.BackImage = ThemeImages.GetOldStyleQat(qatStyle, QatItem.QatBackground, xRibbon.CaptionActive);

                Size ourSize;
                // The height is read from the background image before the image may be cleared
                // below, so it stays image-based even when no image is drawn.
                ourSize = ourStyle.BackImage.Size;
                Height = Util.Scale(ourSize.Height);
                if (zeroWidth || hiRes)
                    ourStyle.BackImage = null;
                Style = ourStyle;

                RowPanel cell;
                cell = xRibbon.LeftQatCell;
                ourStyle = theme[RibbonStyles.QatLeftRightCell].Clone();
                bool leftVisible = true;

                // With the Win7 look the left cell gets its own image only in top app menu mode or
                // with a visible form icon; otherwise it is hidden. Without that look it always
                // gets the plain left image.
                if (this.ActualWin7Look)
                {
                    if (xRibbon.TopAppMenuMode || xRibbon.FormIconArea.Visible)
                        ourStyle.BackImage = ThemeImages.GetOldStyleQat(qatStyle, QatItem.QatLeftWin7, xRibbon.CaptionActive);
                    else
                        leftVisible = false;
                }
                else
                    ourStyle.BackImage = ThemeImages.GetOldStyleQat(qatStyle, QatItem.QatLeft, xRibbon.CaptionActive);

                if (leftVisible)
                {
                    // The width is again taken from the image before clearing it. Zero QAT width
                    // gives Scale(2); otherwise high resolution gives Scale(4) with the Win7 look
                    // and Scale(1) without.
                    ourSize = ourStyle.BackImage.Size;
                    if (zeroWidth || hiRes)
                    {
                        ourStyle.BackImage = null;
                        if (zeroWidth)
                            ourSize.Width = Util.Scale(2);
                        else if (this.ActualWin7Look)
                            ourSize.Width = Util.Scale(4);
                        else
                            ourSize.Width = Util.Scale(1);
                    }
                    cell.Size = Util.SizeScale(ourSize);
                }
                cell.Visible = leftVisible;
                cell.Style = ourStyle;

                cell = xRibbon.RightQatCell;
                ourStyle = theme[RibbonStyles.QatLeftRightCell].Clone();
                ourStyle.BackImage = ThemeImages.GetOldStyleQat(qatStyle, QatItem.QatRight, xRibbon.CaptionActive);
                ourSize = ourStyle.BackImage.Size;
                // The right cell always has an image here; without it, the width becomes Scale(2)
                // at high resolution or Scale(1) for zero QAT width.
                if (zeroWidth || hiRes)
                {
                    ourStyle.BackImage = null;
                    ourSize.Width = Util.Scale(hiRes ? 2 : 1);
                }
                cell.Size = Util.SizeScale(ourSize);
                cell.Style = ourStyle;
            }
            else
            {
                Style = theme[RibbonStyles.QatOuter2010];
                ThemeImages imgs = ThemeImages.GetInstance(vs);
                // Non-2007 themes use a fixed scaled height of 22, whatever the DPI mode or QAT
                // width.
                Height = Util.Scale(22); // 22 pixels, regardless of where the QAT is.

                RowPanel cell = xRibbon.LeftQatCell;
                Style cellStyle = theme[RibbonStyles.QatLeftRightCell2010].Clone();
                bool leftVisible = true;

                // The left cell shows the icon-box separator only in top app menu mode or with a
                // visible form icon; otherwise it is hidden and keeps its previous size.
                if (xRibbon.TopAppMenuMode || xRibbon.FormIconArea.Visible)
                    cellStyle.BackImage = imgs.GetIconBoxSeparator();
                else
                    leftVisible = false;

                if (leftVisible)
                    cell.Size = Util.SizeScale(RibbonConst.TitleBarSeparator_Size);
                cell.Visible = leftVisible;
                cell.Style = cellStyle;

                cell = xRibbon.RightQatCell;
                cellStyle = theme[RibbonStyles.QatLeftRightCell2010].Clone();
                // The right cell always gets the title-bar separator at the fixed separator size.
                cellStyle.BackImage = imgs.GetTitleBarSeparator();
                cell.Size = Util.SizeScale(RibbonConst.TitleBarSeparator_Size);
                cell.Style = cellStyle;
            }
        }
        #endregion

        #region state
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            // Hot-change handling runs only when the current hot state differs from the old Hot
            // bit.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                OnHotChanged();
        }
        #endregion

        internal void RaisePositionChanged()
        {
            // Forwards to the RibbonQat item; if the item is another type, nothing is raised.
            RibbonQat xq = this.RibbonItem as RibbonQat;
            if (xq != null)
                xq.RaisePositionChanged();
        }
    }
}
