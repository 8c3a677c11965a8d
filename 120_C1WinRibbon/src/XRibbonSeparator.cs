/*
 * Sizes and styles a separator according to the place that hosts it, such as the more-simplified
 * panel, a ribbon group, a list item, the QAT or a top or bottom bar, a tool configuration bar,
 * the status bar, the application menu, the backstage view, an application submenu or a menu.
 * ApplyStyleSet checks these hosts in a fixed order, and the first one that matches sets the style
 * and size and returns. The hidden-mode flag, changed through SetHiddenMode, makes the separator a
 * thin hidden line in groups and gives it zero width in toolbars. The mouse handlers adjust the
 * hot state before passing events on and always forward right clicks.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Represent a RibbonSeparator in C1Ribbon.
    /// </summary>
    internal class XRibbonSeparator : XRibbonElement
    {
        /// <summary>
        /// When true, group separators use the hidden style and toolbar and status bar separators
        /// get zero width.
        /// </summary>
        private bool _hiddenMode = false;

        /// <summary>
        /// The owner ribbon item is initialized with the specified <see cref="IRibbonItem"/>.
        /// </summary>
        /// <param name="ribbonItem"></param>
        internal XRibbonSeparator(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            //Not hit testable by default
            HitTestable = false;
        }

        #region Properties
        internal override bool CanBeAddedToQat
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Accessibility

        protected override AccessibleRole AccRole
        {
            get
            {
                return AccessibleRole.Separator;
            }
        }
        #endregion

        #region Public interface
        internal void SetHiddenMode(bool value)
        {
            if (_hiddenMode != value)
            {
                // The theme is reapplied only on a real change, which reruns the size and style
                // choice with the new flag.
                _hiddenMode = value;
                ReapplyTheme();
            }
        }
        #endregion

        #region Style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            Style style;
            Size newSize = new Size();

            // This host is checked first, so it wins over any other host flag that is also set.
            if (IsHostedInMoreSimplifiedPanel)
            {
                // A separator that had been set up as a menu item loses its child elements and
                // that flag before the style is applied.
                if (IsMenuItem)
                {
                    Children.Clear();
                    IsMenuItem = false;
                }
                Style = xss[XGroupStyles.HiddenItemSeparator];
                Height = RibbonItem.LogicalToDeviceUnits(1);
                return;
            }


            if (IsHostedInGroup)
            {
                RibbonGroup group = RibbonItem.Owner as RibbonGroup;
                // The height matches the owning group's content area; if the owner is not a
                // RibbonGroup, the large item height is used instead.
                newSize.Height = (group != null) ? group.XRibbonGroup.ContentAreaHeight : RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.LargeItemHeight]);
                // Hidden mode or simplified view give a 1-pixel hidden separator; otherwise the
                // width is the separator width scaled to device units and then passed through the
                // style's InflateWidth, for example 3 logical at 200% gives 6 before inflation.
                if (!_hiddenMode && !IsHostedInSimplifiedView)
                {
                    style = xss[XGroupStyles.GroupItemSeparator];
                    newSize.Width = style.InflateWidth(RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.ItemSeparatorWidth]));
                }
                else
                {
                    style = xss[XGroupStyles.HiddenItemSeparator];
                    newSize.Width = RibbonItem.LogicalToDeviceUnits(1);
                }
                Style = style;
    
                Size = newSize;

                // The group, QAT and tool configuration bar branches turn hit testing on, which
                // the constructor turned off; the other branches leave it as it was.
                HitTestable = true;
                return;
            }
            if (IsHostedInListItem)
            {
                Style = xss[XAppMenuStyles.ListItemSeparator];
                this.Height = Style.InflateHeight(RibbonItem.LogicalToDeviceUnits(1));
                return;
            }
            if (IsHostedInQAT || IsHostedInTopBottomBar)
            {
                style = xss[XQatStyles.Separator];
                Style = style;
                // In hidden mode the width is zero, so the separator takes up no space in the
                // toolbar but still has its height.
                newSize.Width = _hiddenMode ? 0 : style.InflateWidth(RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.ItemSeparatorWidth]));
                newSize.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);
                Size = newSize;

                HitTestable = true;
                return;
            }
            if (IsHostedInToolConfigBar)
            {
                style = xss[XCommonStyles.ToolBarSeparator];
                Style = style;
                newSize.Width = _hiddenMode ? 0 : style.InflateWidth(RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.ItemSeparatorWidth]));
                newSize.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SmallItemHeight]);
                Size = newSize;

                HitTestable = true;
                return;
            }
            if (IsHostedInStatusBar)
            {
                style = xss[XStatusBarStyles.ItemSeparator];
                Style = style;
                // The status bar uses its own separator width constant, and this branch does not
                // change hit testing.
                newSize.Width = _hiddenMode ? 0 : style.InflateWidth(RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarSeparatorWidth]));
                newSize.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
                Size = newSize;

                return;
            }
            if (IsHostedInAppMenu)
            {
                Style = xss[XAppMenuStyles.AppMenuItemSeparator];
                this.Height = RibbonItem.LogicalToDeviceUnits(1);
                return;
            }
            if (IsHostedInBackstageView)
            {
                Style = xss[XBackStageViewStyles.ItemSeparator];
                this.Height = RibbonItem.LogicalToDeviceUnits(1);
                return;
            }
            if (IsHostedInAppSubMenu)
            {
                Style = xss[XMenuStyles.LargeItemSeparator];
                this.Height = RibbonItem.LogicalToDeviceUnits(3);
                return;
            }
            if (IsHostedInMenu)
            {
                if (IsMenuItem)
                {
                    Children.Clear();
                    IsMenuItem = false;
                }
                // A separator beside a color picker item uses the drop-down panel separator style
                // instead of the menu separator style.
                if (IsBesideColorPickerItem)
                { 
                    style = xss[XDropDownStyles.PanelSeparator];   //Support style for ColorPicker in spread menu.
                }
                else
                {
                    style = xss[XMenuStyles.ItemSeparator];
                }
                Style = style;
                // When no host matches, the method returns without changing the style or size.
                this.Height = RibbonItem.LogicalToDeviceUnits(3);
                return;
            }
        }
        #endregion

        #region State
        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // The == is evaluated before ^, so OnHotChanged runs only when the hot state differs
            // from the one stored in oldFlags.
            if (IsHot ^ (oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot)
            {
                OnHotChanged();
            }
        }
        #endregion


        #region Event handlers
        public override void OnMouseDown(MouseEventArgs e)
        {
            // The base handler only gets the press when the separator is enabled and hot, but a
            // right button press is still prepared either way.
            if (IsEnabled && IsHot)
                base.OnMouseDown(e);

            if (e.Button == MouseButtons.Right)
            {
                PrepareRightClick(e);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // A disabled separator passes the hot state to the element returned by
            // FindEnabledParent; if none is found, nothing becomes hot.
            if (!IsEnabled)
            {
                var parent = RibbonUtil.FindEnabledParent(this);
                if (parent != null)
                {
                    parent.IsHot = true;
                }
            }
            else if (!IsHot)
            {
                // The first release on an enabled separator that is not hot only makes it hot and
                // does not call the base handler.
                IsHot = true;
            }
            else
            {
                base.OnMouseUp(e);
            }

            // Right button releases are always performed, whatever the enabled or hot state.
            if (e.Button == MouseButtons.Right)
            {
                PerformRightClick(e);
            }
        }
        #endregion
    }
}
