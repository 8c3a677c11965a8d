/*
 * Sizes and styles a separator element according to where it is hosted, such as a group, list
 * item, QAT or top bar, tool bar, status bar, app menu or drop-down menu. Two paths do this:
 * ApplyStyleSet uses style-set constants, and ApplyTheme uses theme images whose widths plus
 * margins give the size. Hidden mode collapses the separator's width, and SetHiddenMode reapplies
 * the theme when that mode changes. In an ordinary drop-down menu the theme path builds a dock
 * panel with an image cell and a line cell, which the style-set path and the color-picker case
 * remove again. The mouse overrides let a disabled separator pass hotness to an enabled parent and
 * still handle right clicks.
 */
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonSeparator : XRibbonElement
    {
        // Used in MenuItems.
        private DockPanel _dockPanel;
        /// <summary>
        /// Left-docked cell whose width is set from the theme's menu image-cell image; null until
        /// SetupMenuItemMode runs.
        /// </summary>
        private ValueElement _imageCell;
        /// <summary>
        /// Fills the rest of the dock panel and carries the menu separator line style; null until
        /// SetupMenuItemMode runs.
        /// </summary>
        private ValueElement _lineCell;

        #region ctor
        internal XRibbonSeparator(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            // The group, QAT, top bar, tool config bar, tool bar and outer bar branches switch hit
            // testing on; no shown code switches it back off.
            HitTestable = false;
        }
        #endregion

        #region properties
        internal override bool CanBeAddedToQat
        {
            get { return true; }
        }
        internal override bool SupportsFontProperty()
        {
            return false;
        }
        #endregion

        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.Separator;}
        }
        #region methods
        /// <summary>
        /// The theme is reapplied only when the mode actually changes, so repeated calls with the
        /// same value cost nothing.
        /// </summary>
        internal void SetHiddenMode(bool value)
        {
            if (this.HiddenMode != value)
            {
                this.HiddenMode = value;
                this.ReapplyTheme();
            }
        }
        #endregion

        #region methods - theme/style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            Style ourStyle;
            Size ourSize = new Size();

            if (IsHostedInGroup)
            {
                RibbonGroup g = this.RibbonItem.Owner as RibbonGroup;
                // The height follows the owning group's content area when the owner is a
                // RibbonGroup; otherwise it falls back to LargeItemHeight.
                ourSize.Height = g != null ? g.XRibbonGroup.ContentAreaHeight : rs.ConstSet[StyleConst.LargeItemHeight];
                if (!HiddenMode)
                {
                    ourStyle = xss[XGroupStyles.GroupItemSeparator];
                    // The width is the ItemSeparatorWidth constant widened by the style through
                    // InflateWidth; in hidden mode a 1-pixel width is used instead of 0.
                    ourSize.Width = ourStyle.InflateWidth(rs.ConstSet[StyleConst.ItemSeparatorWidth]);
                }
                else
                {
                    ourStyle = xss[XGroupStyles.HiddenItemSeparator];
                    ourSize.Width = 1;
                }
                Style = ourStyle;
                this.Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInListItem)
            {
                Style = xss[XAppMenuStyles.ListItemSeparator];
                // The height is a single pixel line widened by the style through InflateHeight.
                Height = Style.InflateHeight(1);
            }
            else if (IsHostedInQAT || IsHostedInTopBar)
            {
                ourStyle = xss[XQatStyles.Separator];
                Style = ourStyle;
                // Hidden mode collapses the width to 0, while the height still follows
                // QatItemHeight.
                ourSize.Width = HiddenMode ? 0 : ourStyle.InflateWidth(rs.ConstSet[StyleConst.ItemSeparatorWidth]);
                ourSize.Height = rs.ConstSet[StyleConst.QatItemHeight];
                Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInToolConfigBar)
            {
                ourStyle = xss[XCommonStyles.ToolBarSeparator];
                Style = ourStyle;
                ourSize.Width = HiddenMode ? 0 : ourStyle.InflateWidth(rs.ConstSet[StyleConst.ItemSeparatorWidth]);
                ourSize.Height = rs.ConstSet[StyleConst.SmallItemHeight];
                Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInStatusBar)
            {
                ourStyle = xss[XStatusBarStyles.ItemSeparator];
                Style = ourStyle;
                ourSize.Width = HiddenMode ? 0 : ourStyle.InflateWidth(rs.ConstSet[StyleConst.StatusBarSeparatorWidth]);
                ourSize.Height = rs.ConstSet[StyleConst.StatusBarHeight];
                Size = ourSize;
            }
            else if (IsHostedInAppMenu)
            {
                Style = xss[XAppMenuStyles.AppMenuItemSeparator];
                Height = 1;
            }
            else if (IsHostedInAppSubMenu)
            {
                Style = xss[XMenuStyles.LargeItemSeparator];
                Height = 3; // B164399
            }
            else if (IsHostedInMenu)
            {
                // The style-set path draws the line through the style alone, so any menu-item
                // children built by the theme path are removed. IsMenuItem is cleared so that a
                // later ApplyTheme rebuilds them.
                if (IsMenuItem)
                {
                    // In previous versions we used to setup a child DockPanel to layout a _lineCell
                    // Now doesn't need that, but can't easily get rid of the container.
                    this.Children.Clear();
                    this.IsMenuItem = false;
                }

                // A separator next to a color picker item uses the drop-down panel separator style
                // instead of the menu item separator.
                Style = IsBesideColorPickerItem ? xss[XDropDownStyles.PanelSeparator] : xss[XMenuStyles.ItemSeparator]; // B177531
                Height = 3;
            }
        }

        internal override void ApplyTheme(RibbonTheme theme)
        {
            Style ourStyle;
            Size ourSize = new Size();

            if (IsHostedInGroup)
            {
                ourStyle = theme[RibbonStyles.GroupItemSeparator];
                Style = ourStyle;
                // The width is the separator image width plus horizontal margins, or 0 in hidden
                // mode; for example, a 2-pixel image with 2-pixel margins on each side gives 6.
                // The height is a fixed scaled 79, whatever the group's content height.
                ourSize.Width = HiddenMode ? 0 : ourStyle.BackImage.Width + ourStyle.Margins.Width;
                ourSize.Height = Util.Scale(79);
                Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInListItem)
            {
                ourStyle = theme[ListItemStyles.Separator];
                Style = ourStyle;
                // List item, app menu and app submenu separators take their height from the theme
                // image and keep the width the layout gives them.
                Height = ourStyle.BackImage.Height;
            }
            else if (IsHostedInAppMenu)
            {
                ourStyle = theme[AppMenuStyles.Separator];
                Height = ourStyle.BackImage.Height;
                Style = ourStyle;
            }
            else if (IsHostedInAppSubMenu)
            {
                ourStyle = theme[AppSubMenuStyles.Separator];
                Height = ourStyle.BackImage.Height;
                Style = ourStyle;
            }
            else if (IsHostedInMenu)
            {
                // Next to a color picker, the separator is drawn by the panel separator image
                // alone, so any image and line cells are removed first.
                if (IsBesideColorPickerItem)
                {
                    if (IsMenuItem)
                    {
                        this.Children.Clear();
                        this.IsMenuItem = false;
                    }
                    ourStyle = theme[DropDownStyles.PopupPanelSeparator];
                    Style = ourStyle;
                    Height = ourStyle.BackImage.Height;                    
                }
                else
                {
                    // Menu-item children are built only once; the IsMenuItem flag set by
                    // SetupMenuItemMode prevents a second dock panel on later theme changes.
                    if (!IsMenuItem)
                        this.SetupMenuItemMode();

                    Style = theme[RibbonStyles.OuterElement];
                    Height = 2;
                    ourStyle = theme[DropDownStyles.ImageCell];
                    // The image cell width is the scaled width of the theme's image-cell image,
                    // while the outer element itself is only 2 high.
                    _imageCell.Width = Util.Scale(ourStyle.BackImage.Width); // B172652
                    _imageCell.Style = ourStyle;
                    _lineCell.Style = theme[DropDownStyles.Separator];
                }
            }
            else if (IsHostedInToolBar)
            {
                ourStyle = theme[ToolBarStyles.Separator];
                ourSize = ourStyle.BackImage.Size;
                // On a non-bordered tool bar, the separator borrows the group separator image on a
                // cloned style, with scaled margins of 1 on each side. For example, a 2-pixel
                // image gives a width of 2 + 2 = 4 at 100% scaling.
                if (IsOnNonBorderedToolBar)
                {
                    ourStyle = ourStyle.Clone();
                    ourStyle.BackImage = theme[RibbonStyles.GroupItemSeparator].BackImage;
                    ourStyle.Margins = Util.ThickScale(1, 0, 1, 0); // a bit wider than the BackImage.
                    ourSize.Width = ourStyle.BackImage.Width;
                }
                // Margins are added after the width is chosen, so both tool bar cases include
                // them; hidden mode collapses the width to 0.
                ourSize.Width = HiddenMode ? 0 : ourSize.Width + ourStyle.Margins.Width;
                Style = ourStyle;
                this.Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInOuterBar)
            {
                Style = theme[OuterStyles.Separator];
                ourSize = Style.BackImage.Size;
                // The width is read from Style after it is assigned, so it uses the outer-bar
                // separator's image and margins.
                ourSize.Width = HiddenMode ? 0 : ourSize.Width + Style.Margins.Width;
                this.Size = ourSize;
                HitTestable = true;
            }
            else if (IsHostedInStatusBar)
            {
                // Status bar separators are sized like outer-bar ones, but this branch does not
                // switch hit testing on.
                Style = theme[StatusBarStyles.ItemSeparator];
                ourSize = Style.BackImage.Size;
                ourSize.Width = HiddenMode ? 0 : ourSize.Width + Style.Margins.Width;
                this.Size = ourSize;
            }
        }

        /// <summary>
        /// call this method when separator is in menu.
        /// </summary>
        private void SetupMenuItemMode()
        {
            // Each call creates new elements, so it must run only while IsMenuItem is false, as
            // ApplyTheme checks; the flag is set last, once the children are in place.
            _dockPanel = new DockPanel();
            _imageCell = new ValueElement();
            _lineCell = new ValueElement();
            //add the dockPanel to the children container.
            this.Children.Add(_dockPanel);

            //add an imageCell and lineCell to the dockPanel.
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_lineCell, DockStyle.Fill);

            IsMenuItem = true;
        }
        #endregion

        #region state
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            // Hot-change handling runs only when the current hot state differs from the old Hot
            // bit.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)) // B120563
                OnHotChanged();
        }
        #endregion
        #region overrides to let disabled elements work a bit (related to bugs 51686, 50166)

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Normal press handling runs only for an enabled, hot separator, but a right button
            // press is prepared in every state so the following mouse-up can perform the right
            // click.
            if (IsEnabled && IsHot)
                base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
                this.PrepareRightClick(e);
        }

        /// <summary>
        /// A disabled separator marks its nearest enabled parent hot, if there is one. An enabled
        /// but not hot separator only becomes hot on this first release and skips the base
        /// handling. Only an enabled, already hot separator runs the base mouse-up. The right click
        /// is performed in all three cases.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                // a disabled separator in a menu may need to propagate hotness to its parent elements to get the tooltip to show
                Element p = RibbonUtil.FindEnabledParent(this);
                if (p != null)
                    p.IsHot = true;
            }
            else if (!IsHot)
            {
                IsHot = true;
            }
            else
                base.OnMouseUp(e);

            if (e.Button == MouseButtons.Right)
                PerformRightClick(e);
        }
        #endregion
    }
}
