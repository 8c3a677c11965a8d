/*
 * Builds the clickable header strip of an accordion page out of nested layout elements.
 * AccordionPageHeader is a dock panel that holds a close button on one edge and a main button
 * filling the rest. A click on either button raises HeaderClick with Expand or Close and the Owner
 * of the parent AccordionPageView. The main button nests its own DockPanel with a page-icon panel,
 * an expand/collapse-icon panel and a fill text element; their dock edges and the text direction
 * follow the header orientation and the RightToLeft flag. Theme settings flow from
 * AccordionPageHeader.ApplyStyle down to both buttons, which scale their styles to the device DPI
 * and mark themselves dirty so the next Layout recomputes sizes.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Win.Accordion.Styles;
using C1.Win.Util;

namespace C1.Win.Accordion.AccordionPage
{
    /// <summary>
    /// A button with one optional icon kept directly in Children. AccordionPageHeader uses it as
    /// the close button, and it is the base of the main button.
    /// </summary>
    internal class AccordionHeaderButton : ButtonElement
    {
        /// <summary>
        /// Each button gets its own Style instance, so ApplyStyle writes to this button only.
        /// </summary>
        public AccordionHeaderButton()
        {
            this._toolTipText = string.Empty;
            Style = new Framework.Style();
        }

        #region ** overrides

        /// <summary>
        /// Work is skipped unless the element is dirty. The icon is resized to the DPI-scaled
        /// default before base.Layout so that the base measures it at its final size.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if(Icon != null)
                    Icon.Size = ScaleToDeviceDPI(Consts.DefaultHeaderIconSize);

                base.Layout(g);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the provider's current theme is not an
        /// AccordionTheme. Only the header alignments are copied. The style is then DPI-scaled and
        /// the button is marked dirty so the next Layout uses the new values.
        /// </summary>
        internal virtual void ApplyStyle(BaseThemeProvider provider, bool themeApplied, int deviсeDPI)
        {
            var theme = (AccordionTheme)provider.CurrentTheme;
            Style.VerticalAlignment = theme.Pages.Header.VerticalAlignment;
            Style.HorizontalAlignment = theme.Pages.Header.HorizontalAlignment;
            
            DpiHelper.ScaleToDPI(Style, deviсeDPI);
            SetDirty(true);
        }
        #endregion


        #region ** public interface

        /// <summary>
        /// Holds the icon element currently shown; SetIcon replaces it.
        /// </summary>
        protected IconElement Icon { get; set; }

        /// <summary>
        /// The new icon goes in at index 0 so it comes before any other child. It takes its
        /// visibility from _showIcon, so a hidden icon stays hidden after it is replaced. With
        /// null, the old element is taken out of Children and nothing is added.
        /// </summary>
        public virtual void SetIcon(C1Icon icon)
        {
            if (Icon != null)
                Children.Remove(Icon);

            if (icon != null)
            {
                Icon = IconElement.CreateElement(icon);
                Icon.Visible = _showIcon;
                Children.Insert(0, Icon);
            }
        }
        /// <summary>
        /// Kept apart from the icon element so the setting survives SetIcon swapping icons; it
        /// defaults to shown.
        /// </summary>
        private bool _showIcon = true;
        public bool ShowIcon
        {
            get { return _showIcon; }
            set { 
                _showIcon = value;
                if (Icon != null)
                    Icon.Visible = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// The header's main button: the page icon, the expand/collapse icon and the text, laid out
    /// inside a private DockPanel whose edges depend on the orientation.
    /// </summary>
    internal class AccordionHeaderMainButton : AccordionHeaderButton
    {
        private DockPanel _dockPanel;
        private StackPanel _expandIconPanel;
        private StackPanel _pageIconPanel;
        private StackPanel _textPanel;
        private IconElement _expandIcon;
        private bool _showExpandIcon;
        /// <summary>
        /// Drives both the icon dock edges in GetIconDockStyle and the text direction in
        /// UpdateItemsDocking.
        /// </summary>
        private PageHeaderOrientation _headerOrientation;

        /// <summary>
        /// The two icon panels are docked here using the orientation's default value. No text
        /// element is created yet; GetTextElement(true) adds one with Fill the first time it is
        /// forced, for example from UpdateItemsDocking.
        /// </summary>
        public AccordionHeaderMainButton()
            : base()
        {
            Style = new Framework.Style();
            _dockPanel = new DockPanel(new Framework.Style());
            _expandIconPanel = new StackPanel(new Framework.Style());
            _pageIconPanel = new StackPanel(new Framework.Style());
            _textPanel = new StackPanel(new Framework.Style()
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            });

            _dockPanel.AddChild(_expandIconPanel, GetIconDockStyle(IconType.ExpandCollapseIcon));
            _dockPanel.AddChild(_pageIconPanel, GetIconDockStyle(IconType.HeaderIcon));

            Children.Add(_dockPanel);
        }

        #region ** public interface
        /// <summary>
        /// Only direct children of _dockPanel are searched, so the StackPanel icon holders never
        /// match. Without force the result is null until a text element exists. With force, the
        /// first call creates one and later calls return that same element.
        /// </summary>
        public override TextElement GetTextElement(bool force)
        {
            foreach (object ch in _dockPanel.Children)
            {
                TextElement te = ch as TextElement;
                if (te != null)
                    return te;
            }
            if (force)
            {
                TextElement te = new TextElement(new Framework.Style());
                _dockPanel.AddChild(te, DockStyle.Fill);
                return te;
            }

            return null;

        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Sums the icon sizes along the header axis and gives the text what is left. Example,
        /// horizontal, Width 200, both icons visible at a scaled size of 16x16: extraSize_Horz is
        /// 16 + 16 = 32, so the text element and the text panel are each 168 wide and size their
        /// height automatically.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                int extraSize_Horz = 0; //horz dimension:  icons
                int extraSize_Vert = 0; //vert dimension:  icons
                int extraSize_Horz_Padding = 0; //horz dimension:  padding
                int extraSize_Vert_Padding = 0; //vert dimension:  padding

                var orgIconSize = ScaleToDeviceDPI(Consts.DefaultHeaderIconSize);

                // The expand icon counts only when it exists and ShowExpandIcon is true, so a
                // hidden icon reserves no text space.
                if (_expandIcon != null && _showExpandIcon)
                {
                    Thickness p = ScaleToDeviceDPI(_expandIconPanel.Style.Padding);
                    _expandIcon.Size = orgIconSize;

                    // in VerticalAccordion expand/collapse icon panel is displayed with default height.
                    if (_headerOrientation == PageHeaderOrientation.Horizontal)
                    {
                        _expandIconPanel.Width = orgIconSize.Width;
                        _expandIconPanel.AutoHeight = true;
                        extraSize_Horz_Padding += p.Width;
                    }
                    else
                    {
                        _expandIconPanel.Height = orgIconSize.Height;
                        _expandIconPanel.AutoWidth = true;
                        extraSize_Vert_Padding += p.Height;
                    }

                    // Plain assignment is enough here because the expand icon is the first
                    // contributor and both totals start at 0.
                    extraSize_Horz = _expandIcon.Width;
                    extraSize_Vert = _expandIcon.Height;
                }
                else
                {
                    // Without a visible expand icon, the panel sizes itself automatically instead
                    // of reserving an icon-sized slot.
                    _expandIconPanel.AutoWidth = _expandIconPanel.AutoHeight = true;
                }

                // Mirrors the expand-icon branch for the page icon, adding to the totals rather
                // than replacing them.
                if (Icon != null && ShowIcon)
                {
                    Icon.Size = orgIconSize;
                    Thickness p = ScaleToDeviceDPI(_pageIconPanel.Style.Padding);
                    if (_headerOrientation == PageHeaderOrientation.Horizontal)
                    {
                        extraSize_Horz_Padding += p.Width;
                        _pageIconPanel.Width = orgIconSize.Width;
                        _pageIconPanel.AutoHeight = true;
                    }
                    else
                    {
                        _pageIconPanel.Height = orgIconSize.Height;
                        _pageIconPanel.AutoWidth = true;
                        extraSize_Vert_Padding += p.Height;
                    }

                    extraSize_Horz += Icon.Width;
                    extraSize_Vert += Icon.Height;
                }
                else
                {
                    _pageIconPanel.AutoWidth = _pageIconPanel.AutoHeight = true;
                }

                // Can be null when no text element has been created yet, hence the guards below.
                TextElement te = GetTextElement();
                // Vertical orientations subtract from Height instead, for text that runs along the
                // header's long side.
                if (_headerOrientation == PageHeaderOrientation.Horizontal)
                {
                    if (te != null) {
                        te.Width = Width - extraSize_Horz;
                        te.AutoHeight = true;
                    }
                    _textPanel.Width = Width - extraSize_Horz;
                    _textPanel.AutoHeight = true;
                }
                else
                {
                    if (te != null)
                    {
                        te.Height = Height - extraSize_Vert;
                        te.AutoWidth = true;
                    }
                    _textPanel.Height = Height - extraSize_Vert;
                    _textPanel.AutoWidth = true;
                }

                base.Layout(g);
            }
        }

        /// <summary>
        /// Replaces the base version without calling it and also covers the text element and the
        /// inner panels. The inner dock panel is centred whatever the theme says.
        /// </summary>
        internal override void ApplyStyle(BaseThemeProvider provider, bool themeApplied, int deviсeDPI)
        {
            var theme = (AccordionTheme)provider.CurrentTheme;
            _dockPanel.Style.VerticalAlignment = Alignment.Center;
            _dockPanel.Style.HorizontalAlignment = Alignment.Center;
            Style.Font = theme.Pages.Header.Font;
            Style.VerticalAlignment = theme.Pages.Header.VerticalAlignment;
            Style.HorizontalAlignment = theme.Pages.Header.HorizontalAlignment;
            DpiHelper.ScaleToDPI(Style, deviсeDPI);

            TextElement te = GetTextElement();
            if (te != null)
            {
                // The HeaderText template is applied first, and the header alignments are written
                // after it, so the header's alignment wins over whatever the text template sets.
                theme.Pages.Header.HeaderText.ApplyToStyle(te.Style);
                te.Style.VerticalAlignment = theme.Pages.Header.VerticalAlignment;
                te.Style.HorizontalAlignment = theme.Pages.Header.HorizontalAlignment;
                DpiHelper.ScaleToDPI(te.Style, deviсeDPI);
            }

            _expandIconPanel.Style.HorizontalAlignment = theme.Pages.Header.HorizontalAlignment;
            _expandIconPanel.Style.VerticalAlignment = theme.Pages.Header.VerticalAlignment;
            _pageIconPanel.Style.HorizontalAlignment = theme.Pages.Header.HorizontalAlignment;
            _pageIconPanel.Style.VerticalAlignment = theme.Pages.Header.VerticalAlignment;

            DpiHelper.ScaleToDPI(_expandIconPanel.Style, deviсeDPI);
            DpiHelper.ScaleToDPI(_pageIconPanel.Style, deviсeDPI);
            DpiHelper.ScaleToDPI(_textPanel.Style, deviсeDPI);
            SetDirty(true, true);
        }
        #endregion

        #region ** public interface

        /// <summary>
        /// Unlike the base version, the icon lives inside _pageIconPanel, and the whole panel is
        /// cleared before the new icon is inserted. SetDirty makes the next Layout resize the slot.
        /// </summary>
        public override void SetIcon(C1Icon icon)
        {
            if (Icon != null)
                _pageIconPanel.Children.Clear();

            if (icon != null)
            {
                Icon = IconElement.CreateElement(icon, new Framework.Style());
                Icon.Visible = this.ShowIcon;
                _pageIconPanel.Children.Insert(0, Icon);
            }

            SetDirty();
        }

        /// <summary>
        /// Same pattern as SetIcon, but for the expand/collapse panel. The new element takes the
        /// current ShowExpandIcon value.
        /// </summary>
        public void SetExpandIcon(C1Icon icon)
        {
            if (_expandIcon != null)
                _expandIconPanel.Children.Clear();

            if (icon != null)
            {
                _expandIcon = IconElement.CreateElement(icon, new Framework.Style());
                _expandIcon.Visible = ShowExpandIcon;
                _expandIconPanel.Children.Insert(0, _expandIcon);
            }
            SetDirty();
        }

        /// <summary>
        /// Backed by an uninitialized bool, so the expand icon starts hidden until this is set to
        /// true, unlike ShowIcon, which starts true.
        /// </summary>
        public bool ShowExpandIcon
        {
            get { return _showExpandIcon; }
            set
            {
                _showExpandIcon = value;
                if (_expandIcon != null)
                    _expandIcon.Visible = value;
            }
        }
        #endregion

        /// <summary>
        /// In vertical orientations the icon edges swap under RightToLeft, so the panels must be
        /// docked again.
        /// </summary>
        protected override void OnRightToLeftChanged()
        {
            UpdateItemsDocking();
        }

        #region ** private implementation

        /// <summary>
        /// Docking is redone only on a real change, which avoids repeated SetDirty calls.
        /// </summary>
        internal PageHeaderOrientation HeaderOrientation
        {
            get { return _headerOrientation; }
            set 
            {
                if (_headerOrientation != value)
                {
                    _headerOrientation = value;
                    UpdateItemsDocking();
                }
                    
            }
        }

        /// <summary>
        /// Re-docks both icon panels for the current orientation and RightToLeft state, keeps the
        /// text on Fill and sets its direction: Horizontal stays horizontal, VerticalRight becomes
        /// VerticalAscending and VerticalLeft becomes VerticalDescending.
        /// </summary>
        private void UpdateItemsDocking()
        {
            var te = GetTextElement(true);
            _dockPanel.SetDock(_expandIconPanel, GetIconDockStyle(IconType.ExpandCollapseIcon));
            _dockPanel.SetDock(_pageIconPanel, GetIconDockStyle(IconType.HeaderIcon));
            // The text element is created if missing, since its TextDirection is set below.
            _dockPanel.SetDock(te, DockStyle.Fill);

            switch (_headerOrientation)
            {
                case PageHeaderOrientation.Horizontal:
                    te.Style.TextDirection = TextDirection.Horizontal;
                    break;

                case PageHeaderOrientation.VerticalRight:
                    te.Style.TextDirection = TextDirection.VerticalAscending;
                    break;

                case PageHeaderOrientation.VerticalLeft:
                    te.Style.TextDirection = TextDirection.VerticalDescending;
                    break;
            }

            SetDirty(true);
        }

        /// <summary>
        /// Example: in VerticalLeft with RightToLeft false, the expand icon docks Bottom and the
        /// page icon Top; with RightToLeft true they swap. Horizontal ignores RightToLeft (expand
        /// Right, page icon Left). Any other icon type falls back to Right.
        /// </summary>
        private DockStyle GetIconDockStyle(IconType iconType)
        {
            if(iconType == IconType.ExpandCollapseIcon)
            {
                switch (_headerOrientation)
                {
                    case PageHeaderOrientation.Horizontal:
                        return DockStyle.Right;
                    case PageHeaderOrientation.VerticalLeft:
                        return RightToLeft ? DockStyle.Top : DockStyle.Bottom;
                    case PageHeaderOrientation.VerticalRight:
                        return RightToLeft ? DockStyle.Bottom : DockStyle.Top;
                    default:
                        return DockStyle.Right;
                } 
            } else if(iconType == IconType.HeaderIcon)
            {
                switch (_headerOrientation)
                {
                    case PageHeaderOrientation.Horizontal:
                        return DockStyle.Left;
                    case PageHeaderOrientation.VerticalLeft:
                        return RightToLeft ? DockStyle.Bottom : DockStyle.Top;
                    case PageHeaderOrientation.VerticalRight:
                        return RightToLeft ? DockStyle.Top : DockStyle.Bottom;
                    default:
                        return DockStyle.Left;
                } 
            }
            return DockStyle.Right;
        } 
        #endregion
    }

    /// <summary>
    /// Represents header of accordion page.
    /// </summary>
    internal class AccordionPageHeader : DockPanel, IToolTipElement
    {
        /// <summary>
        /// CloseButton is added before MainButton so it takes its edge and MainButton fills the
        /// rest. Both click handlers cast Parent to AccordionPageView, so a click with any other
        /// parent throws.
        /// </summary>
        public AccordionPageHeader()
        {
            MainButton = new AccordionHeaderMainButton();
            CloseButton = new AccordionHeaderButton();
            Style = new Framework.Style();
            AddChild(CloseButton, DockStyle.Right);
            AddChild(MainButton, DockStyle.Fill);

            MainButton.Click += (s, e) =>
            {
                HeaderClick?.Invoke(this, new PageHeaderClickEventArgs(((AccordionPageView)Parent).Owner, HeaderClickType.Expand));
            };

            CloseButton.Click += (s, e) =>
            {
                HeaderClick?.Invoke(this, new PageHeaderClickEventArgs(((AccordionPageView)Parent).Owner, HeaderClickType.Close));
            };
        }

        /// <summary>
        /// A copy of the main button's orientation; SetOrientation keeps the two in step.
        /// </summary>
        private PageHeaderOrientation _headerOrientation;

        public event EventHandler<PageHeaderClickEventArgs> HeaderClick;

        #region ** public interface

        /// <summary>
        /// Text and tooltip live on the main button, so the whole header shows the main button's
        /// values.
        /// </summary>
        public string HeaderText
        {
            get { return MainButton.Text; }
            set { MainButton.Text = value; }
        }


        /// <summary>
        /// Gets or sets tooltip text displayed when mouse hovers over header.
        /// </summary>
        public string ToolTipText
        {
            get { return MainButton.ToolTipText; }
            set { MainButton.ToolTipText = value; }
        }

        internal AccordionHeaderButton CloseButton { get; }

        internal AccordionHeaderMainButton MainButton { get; }

        public void SetHeaderIcon(C1Icon headerIcon)
        {
            MainButton.SetIcon(headerIcon);
        }
        public void SetExpandIcon(C1Icon headerIcon)
        {
            MainButton.SetExpandIcon(headerIcon);
        }

        public void SetCloseIcon(C1Icon closeIcon)
        {
            CloseButton.SetIcon(closeIcon);
        }

        public bool ShowIcon
        {
            get { return MainButton.ShowIcon; }
            set { MainButton.ShowIcon = value; }
        }

        public bool ShowExpandIcon
        {
            get { return MainButton.ShowExpandIcon; }
            set { MainButton.ShowExpandIcon = value; }
        }
        /// <summary>
        /// Unlike the icons, the close button is hidden as a whole element through Visible.
        /// </summary>
        public bool ShowCloseButton
        {
            get { return CloseButton.Visible; }
            set { CloseButton.Visible = value; }
        }
        #endregion

        /// <summary>
        /// The close button's edge in vertical orientations depends on RightToLeft, so it is docked
        /// again here.
        /// </summary>
        protected override void OnRightToLeftChanged()
        {
            UpdateItemsDocking();
        }

        #region ** overrides
        /// <summary>
        /// Hot and Disabled are created if missing so the DPI scaling below has objects to work on.
        /// The page header template is applied first and the active-page template second, so for an
        /// active page its values override. Both buttons are styled before this element's own
        /// styles and the shared Framework.Style.DefaultStyle are scaled.
        /// </summary>
        internal void ApplyStyle(BaseThemeProvider provider, bool themeApplied, int deviceDpi, bool applyActiveStyle=false)
        {
            var theme = (AccordionTheme) provider.CurrentTheme;
            if (Style.Hot == null)
                Style.Hot = new Framework.Style();
            if (Style.Disabled == null)
                Style.Disabled = new C1.Framework.Style();
            theme.Pages.Header.ApplyToStyle(Style);
            if(applyActiveStyle)
                theme.ActivePage.Header.ApplyToStyle(Style);
            CloseButton.ApplyStyle(provider, themeApplied, deviceDpi);
            MainButton.ApplyStyle(provider, themeApplied, deviceDpi);
            DpiHelper.ScaleToDPI(Style, deviceDpi);
            DpiHelper.ScaleToDPI(Framework.Style.DefaultStyle, deviceDpi);
            DpiHelper.ScaleToDPI(Style.Hot, deviceDpi);
            DpiHelper.ScaleToDPI(Style.Disabled, deviceDpi);
            SetDirty(true);
        }
        #endregion


        #region ** private implementation

        /// <summary>
        /// Returns early on an unchanged value. The orientation is pushed to MainButton first,
        /// which re-docks its own contents, and then the close button is docked again here.
        /// </summary>
        internal void SetOrientation(PageHeaderOrientation orientation)
        {
            if (_headerOrientation == orientation)
                return;

            _headerOrientation = orientation;
            MainButton.HeaderOrientation = orientation;

            UpdateItemsDocking();
        }

        /// <summary>
        /// Close button edge: Horizontal is Right, VerticalRight is Top (Bottom under RightToLeft)
        /// and VerticalLeft is Bottom (Top under RightToLeft). The main button always fills.
        /// Invalidate asks for a repaint after the move.
        /// </summary>
        private void UpdateItemsDocking()
        {
            switch (_headerOrientation)
            {
                case PageHeaderOrientation.Horizontal:
                    SetDock(CloseButton, DockStyle.Right);
                    SetDock(MainButton, DockStyle.Fill);
                    break;

                case PageHeaderOrientation.VerticalRight:
                    SetDock(CloseButton, RightToLeft ? DockStyle.Bottom : DockStyle.Top);
                    SetDock(MainButton, DockStyle.Fill);
                    break;

                case PageHeaderOrientation.VerticalLeft:
                    SetDock(CloseButton, RightToLeft ? DockStyle.Top : DockStyle.Bottom);
                    SetDock(MainButton, DockStyle.Fill);
                    break;
            }
            Invalidate();
        }

        #endregion
    }
}
