/*
 * A stack panel that draws the header of a contextual tab group: a single text child over a
 * background and top line picked by the group's tab color. A paired tab-place element's bounds are
 * merged into the background rectangle. For accessibility it is a push button whose default action
 * is a click. A click reopens a hidden ribbon, selects the first visible clickable tab of the
 * group and raises the group's click event. The setters for color, font, fore color and text push
 * updates through the owning ribbon control. In design mode, any point inside its margins
 * hit-tests to the whole group.
 */
using System;
using System.Collections;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class XRibbonContextualTabGroup : StackPanel, IRibbonElement, IToolTipElement, IRibbonAccessibleElement
    {
        private readonly IRibbonItem _ribbonItem;
        private ElementAccessibleObject _accObject;
        private RibbonTextElement _textElement;
        private XRibbonContextualTabPlace _tabArea;
        /// <summary>
        /// The default color; UpdateStyle maps it to the background brush, line color and text
        /// color.
        /// </summary>
        private RibbonTabColor _tabColor = RibbonTabColor.Orange;
        private Font _font = null;
        /// <summary>
        /// Transparent means no custom color, so UpdateStyle falls back to the disabled text color
        /// or the tab-color text color.
        /// </summary>
        private Color _foreColor = Color.Transparent;
        public string _toolTipText = string.Empty;
        private bool _visibleComponent = true;

        /// <summary>
        /// The text element is the only child added here. The tab place gets this group as its
        /// argument but is not put in Children, so GetTabGroupBounds reads its bounds separately.
        /// </summary>
        internal XRibbonContextualTabGroup(IRibbonItem ribbonItem)
        {
            HitTestable = true;
            this._ribbonItem = ribbonItem;
            this._textElement = new RibbonTextElement(null);
            this._tabArea = new XRibbonContextualTabPlace(this);
            Children.Add(this._textElement);
        }

        Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }
        /// <summary>
        /// Created on first request and reused afterwards, so every caller gets the same accessible
        /// object.
        /// </summary>
        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }
        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.PushButton; }
        }
        /// <summary>
        /// Falls back to the display text with its hotkey prefix removed when the item has no name.
        /// </summary>
        string IRibbonAccessibleElement.Name
        {
            get
            {
                string name = _ribbonItem.Name;
                if (String.IsNullOrEmpty(name))
                    name = Util.RemoveHotKeyPrefix(Text);
                return name;
            }
        }
        string IRibbonAccessibleElement.Value
        {
            get { return String.Empty; }
            set { }
        }
        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return AccessibleStates.None; }
        }
        ArrayList IRibbonAccessibleElement.Children
        {
            get { return null; }
        }
        string IRibbonAccessibleElement.DefaultAction
        {
            get { return "Press"; }
        }
        /// <summary>
        /// The accessible default action does the same as a left mouse click.
        /// </summary>
        void IRibbonAccessibleElement.DoDefaultAction()
        {
            Click();
        }
        void IRibbonAccessibleElement.Focus()
        {
            // do nothing
        }

        internal bool VisibleComponent
        {
            get { return this._visibleComponent; }
            set { this._visibleComponent = value; }
        }
        internal TextElement TextElement
        {
            get { return _textElement; }
        }
        internal XRibbonContextualTabPlace TabArea
        {
            get { return _tabArea; }
        }
        /// <summary>
        /// Only a real change calls ReapplyTheme, which does nothing while the ribbon control is
        /// initializing.
        /// </summary>
        internal RibbonTabColor TabColor
        {
            get { return _tabColor; }
            set
            {
                if (_tabColor != value)
                {
                    _tabColor = value;
                    ReapplyTheme();
                }
            }
        }
        /// <summary>
        /// A font change can change the text size, so it requests a layout rather than only a theme
        /// refresh. A null font leaves the text style from the style set unchanged in
        /// ApplyStyleSet.
        /// </summary>
        internal Font Font
        {
            get { return _font; }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    UpdateLayoutIfNecessary();
                }
            }
        }
        internal Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    ReapplyTheme();
                }
            }
        }
        public IRibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }
        /// <summary>
        /// Null is stored as an empty string. The ribbon control is updated only when the text
        /// really changes and the group is visible.
        /// </summary>
        internal string Text
        {
            get { return _textElement.Text; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (_textElement.Text != value)
                {
                    _textElement.Text = value;

                    var ribbonControl = _ribbonItem.RibbonControl;
                    if (ribbonControl != null && Visible)
                        ribbonControl.Update(false, true);
                }
            }
        }
        public string ToolTipText
        {
            get { return this._toolTipText; }
            set
            {
                if (value == null)
                    value = string.Empty;
                this._toolTipText = value;
            }
        }

        internal bool IsDesignMode()
        {
            var basePanel = this._ribbonItem.RibbonControl;
            return basePanel != null && basePanel.DesignMode;
        }

        internal RibbonStyle RibbonStyle
        {
            get
            {
                var ribbonControl = _ribbonItem.RibbonControl;
                return ribbonControl == null ? null : ribbonControl.RibbonStyle;
            }
        }

        /// <summary>
        /// Spans from the leftmost to the rightmost edge of the header and the tab place.
        /// Vertically it runs from below the top line down through the tab place's height. Example:
        /// header (10,0,100,30), tab place (0,30,120,25) and gap 3 give left 0, right 120, top 3
        /// and height 30-3+25-1=51.
        /// </summary>
        internal Rectangle GetTabGroupBounds(RibbonStyle rs)
        {
            Rectangle bounds = GetBounds(null);
            Rectangle bounds2 = _tabArea.GetBounds(null);
            int gap = _ribbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.TabGroupTopLineHeight]);
            int left = Math.Min(bounds.Left, bounds2.Left);
            int right = Math.Max(bounds.Right, bounds2.Right);

            return new Rectangle(left, bounds.Top + gap, right - left, bounds.Height - gap + bounds2.Height - 1);
        }

        /// <summary>
        /// Handles only the ContextTabGroup and TabGroupText style names and returns true for them.
        /// Every other name returns false. The style owner is cast to XStyleSet to reach the ribbon
        /// style.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;

            switch (ds.Name)
            {
                case "ContextTabGroup":
                    // The border is a top line only, as thick as the TabGroupTopLineHeight
                    // constant.
                    ds.Border = new Thickness(0, rs.ConstSet[StyleConst.TabGroupTopLineHeight], 0, 0);

                    StyleBrush str_brush = StyleBrush.None;
                    StyleColor str_color = StyleColor.None;

                    // Each tab color maps to one background brush and one line color; a value with
                    // no case here leaves both at None.
                    switch (((XRibbonContextualTabGroup)te).TabColor)
                    {
                        case RibbonTabColor.Blue:
                            str_brush = StyleBrush.TabGroup_Blue;
                            str_color = StyleColor.TabGroupLine_Blue;
                            break;
                        case RibbonTabColor.Cyan:
                            str_brush = StyleBrush.TabGroup_Cyan;
                            str_color = StyleColor.TabGroupLine_Cyan;
                            break;
                        case RibbonTabColor.Green:
                            str_brush = StyleBrush.TabGroup_Green;
                            str_color = StyleColor.TabGroupLine_Green;
                            break;
                        case RibbonTabColor.Orange:
                            str_brush = StyleBrush.TabGroup_Orange;
                            str_color = StyleColor.TabGroupLine_Orange;
                            break;
                        case RibbonTabColor.Red:
                            str_brush = StyleBrush.TabGroup_Red;
                            str_color = StyleColor.TabGroupLine_Red;
                            break;
                        case RibbonTabColor.Violet:
                            str_brush = StyleBrush.TabGroup_Violet;
                            str_color = StyleColor.TabGroupLine_Violet;
                            break;
                        case RibbonTabColor.Yellow:
                            str_brush = StyleBrush.TabGroup_Yellow;
                            str_color = StyleColor.TabGroupLine_Yellow;
                            break;
                    }
                    // The brush is built over the merged group bounds, so the background covers
                    // both the header and the tab place.
                    ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(str_brush, GetTabGroupBounds(rs));
                    ds.BorderBrush = cs.GetBrush(str_color);
                    return true;

                case "TabGroupText":
                    // Precedence: this group's explicit ForeColor wins, then disabled text for a
                    // disabled element, then the text color for the parent group's tab color.
                    if (ForeColor != Color.Transparent)
                        ds.ForeColor = ForeColor;
                    else
                    {
                        if (!te.IsEnabled)
                            ds.ForeColor = cs[StyleColor.DisabledText];
                        else
                        {
                            switch (((XRibbonContextualTabGroup)te.Parent).TabColor)
                            {
                                case RibbonTabColor.Blue:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Blue];
                                    break;
                                case RibbonTabColor.Cyan:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Cyan];
                                    break;
                                case RibbonTabColor.Green:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Green];
                                    break;
                                case RibbonTabColor.Orange:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Orange];
                                    break;
                                case RibbonTabColor.Red:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Red];
                                    break;
                                case RibbonTabColor.Violet:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Violet];
                                    break;
                                case RibbonTabColor.Yellow:
                                    ds.ForeColor = cs[StyleColor.TabGroupText_Yellow];
                                    break;
                            }
                        }
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Height is the form title height in device units. A custom font is applied to a clone of
        /// the text style, not to the entry taken from the set.
        /// </summary>
        internal void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            this.Style = xss[XRibbonStyles.ContextTabGroup];
            this.Height = _ribbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTitleHeight]);
            Style s = xss[XRibbonStyles.TabGroupText];
            if (Font != null)
            {
                s = s.Clone();
                s.Font = Font;
            }
            _textElement.Style = s;
            _textElement.Height = -1;

            // Visibility follows ShowContextualGroupsHeaders only when the owner is a C1Ribbon;
            // otherwise it is left as it is.
            var ribbon = _ribbonItem.RibbonControl as C1Ribbon;
            if (ribbon != null)
                Visible = ribbon.ShowContextualGroupsHeaders;
        }

        /// <summary>
        /// A visible group asks for Update(true, true), a hidden one for Update(false); nothing
        /// happens without a ribbon control.
        /// </summary>
        private void UpdateLayoutIfNecessary()
        {
            IRibbonControl ribbonControl = this._ribbonItem.RibbonControl;
            if (ribbonControl != null)
            {
                if (Visible)
                    ribbonControl.Update(true, true);
                else
                    ribbonControl.Update(false);
            }
        }

        /// <summary>
        /// Skipped while the control is initializing; otherwise it updates the control and marks
        /// this element dirty so it is restyled.
        /// </summary>
        private void ReapplyTheme()
        {
            IRibbonControl ribbonControl = this._ribbonItem.RibbonControl;
            if (ribbonControl != null && !ribbonControl.Initializing)
            {
                ribbonControl.Update(false);
                SetDirty();
            }
        }

        /// <summary>
        /// Shows a hidden ribbon first, then selects the first tab in the group's order that is
        /// both visible and clickable. If no tab qualifies, the selection is left unchanged. The
        /// click event is raised even when the group has no ribbon.
        /// </summary>
        internal void Click()
        {
            var tabGrp = (RibbonContextualTabGroup)this._ribbonItem;
            C1Ribbon ribbon = tabGrp.Ribbon;
            if (ribbon != null)
            {
                XRibbon xribbon = ribbon.XRibbon;
                if (xribbon.IsHidden)
                    xribbon.ToggleRibbon();

                foreach (RibbonTab tab in tabGrp.Tabs)
                {
                    if (tab.Visible && tab.Clickable)
                    {
                        ribbon.SelectedTab = tab;
                        break;
                    }
                }
            }
            // raise click event
            tabGrp.RaiseClick();
        }

        /// <summary>
        /// Outside design mode the base hit test applies. In design mode a point in the margin area
        /// misses, where the margin area is the bounds minus the right-to-left-aware margins. Any
        /// other point inside returns the group itself, never its text child.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);

            if (!Visible || !Bounds.Contains(pt))
                return null;

            Rectangle r = RenderStyle.MarginsRtl.Deflate(Bounds);
            if (!r.Contains(pt))
                return null;

            return this; // always return this because for UI the entire group is clickable
        }

        /// <summary>
        /// Mouse enter or leave is raised only when the hot flag actually flips.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            if ((this.IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
                this.RaiseMouseEnterLeave();
        }

        /// <summary>
        /// Acts only while hot. The left button clicks the group; the right button prepares the tab
        /// area's right-click, which OnMouseUp performs.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (this.IsHot)
            {
                base.OnMouseDown(e);

                if (e.Button == MouseButtons.Left)
                    this.Click();
                else if (e.Button == MouseButtons.Right)
                {
                    var rb = _ribbonItem.RibbonControl as C1Ribbon;
                    if (rb != null)
                        rb.XRibbon.TabArea.PrepareRightClick(e);
                }
            }
        }

        /// <summary>
        /// On a release while not hot, outside design mode the element just becomes hot, and in
        /// design mode a left release clicks. A right release over a hot group performs the right
        /// click.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (!this.IsHot)
            {
                if (!IsDesignMode())
                    this.IsHot = true;
                else if (e.Button == MouseButtons.Left)
                    this.Click();
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                var rb = _ribbonItem.RibbonControl as C1Ribbon;
                if (rb != null) rb.XRibbon.TabArea.PerformRightClick(e);
            }

        }
        /// <summary>
        /// Events are raised only when the item is a RibbonTab; for any other item type nothing
        /// happens.
        /// </summary>
        internal void RaiseMouseEnterLeave()
        {
            RibbonTab tab = _ribbonItem as RibbonTab;
            if (tab != null)
            {
                if (this.IsHot)
                    tab.RaiseMouseEnter();
                else
                    tab.RaiseMouseLeave();
            }
        }

    }
}
