/*
 * Draws a ribbon label as an icon element followed by an inner text element, and shortens the text
 * with a trailing ellipsis when it does not fit. The nested InnerTextElement keeps the full text
 * apart from the text it displays, so every layout pass can trim again from the full string. The
 * label's LayoutChildren restores the full text, trims it against MaxTextWidth or
 * SbAvailableSpace, and puts the full text in the tooltip when something was cut. XRibbonListItem
 * calls UpdateListItemText after its own layout, so the label is trimmed to fit its list-item
 * ancestors. ApplyStyleSet picks styles by host, and UpdateStyle fills in the palette colors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;

namespace C1.Win.Ribbon
{
	internal class XRibbonLabel : XRibbonMediumElement, IMnemonicElement
    {
        /// <summary>
        /// Text element with two strings: _fullText is the untrimmed text, and base.Text is what is
        /// measured and drawn. It may be the full text or an ellipsis-shortened copy of it.
        /// </summary>
        internal class InnerTextElement : TextElement
        {
            private string _fullText = string.Empty;
            private int _minTextWidth;
            private int _maxTextWidth;
            /// <summary>
            /// Width that a host has granted this text; 0 means no such limit. DisableAutoHidden
            /// resets it to 0.
            /// </summary>
            private int _sbAvailableSpace;

            internal InnerTextElement()
            {
            }

            public string Text
            {
                get
                {
                    return _fullText;
                }
                // Setting the text resets the displayed text to the full value, so any earlier
                // trimming is dropped. Null is stored as an empty string.
                set
                {
                    if(value == null)
                        value = string.Empty;
                    _fullText = value;
                    base.Text = value;
                }
            }

            /// <summary>
            /// Text as displayed, possibly trimmed. LayoutChildren compares its length with Text to
            /// see whether trimming happened.
            /// </summary>
            internal string InnerText
            {
                get { return base.Text; }
            }

            internal int MinTextWidth
            {
                get
                {
                    return _minTextWidth;
                }
                set
                {
                    _minTextWidth = value;
                    SetDirty();
                }
            }

            internal int MaxTextWidth
            {
                get
                {
                    return _maxTextWidth;
                }
                // The full text is restored so that the next UpdateText trims from the whole
                // string against the new limit, not from an already shortened one.
                set
                {
                    _maxTextWidth = value;
                    base.Text = _fullText;
                    SetDirty();
                }
            }

            internal int SbAvailableSpace
            {
                get
                {
                    return _sbAvailableSpace;
                }
                // When the limit changes, the full text is restored and a new layout is requested
                // unless the bound in force cannot differ. For example, with max 100, changing the
                // space from 150 to 200 leaves the effective limit min(100, space) at 100, so
                // nothing is reset.
                set
                {
                    if(_sbAvailableSpace != value)
                    {
                        int old = _sbAvailableSpace;
                        _sbAvailableSpace = value;
                        if(_maxTextWidth == 0 || value < _maxTextWidth || value < _minTextWidth ||
                            old < _maxTextWidth || old < _minTextWidth)
                        {
                            base.Text = _fullText;
                            SetDirty();
                        }
                    }
                }
            }

            /// <summary>
            /// Minimum width, capped by the available space when both are positive. For example,
            /// min 80 with space 50 gives 50, and min 80 with space 0 gives 80.
            /// </summary>
            internal int GetMinWidth()
            {
                int minWidth = _minTextWidth;
                if(minWidth > 0 && _sbAvailableSpace > 0 && minWidth > _sbAvailableSpace)
                    minWidth = _sbAvailableSpace;
                return minWidth;
            }

            /// <summary>
            /// Sizes the element only when dirty and AutoSize is on. The text is measured unwrapped
            /// when AutoWidth is set, or wrapped to the content width otherwise. The width is
            /// raised to GetMinWidth and then inflated by the style's padding and borders. The
            /// dirty flag is cleared even when AutoSize is off.
            /// </summary>
            public override void Layout(Graphics g)
            {
                if(IsDirty)
                {
                    if(AutoSize)
                    {
                        Style style = RenderStyle;
                        Rectangle bounds = ContentBounds;
                        bounds.Size = Measure(style, g, GetValue(), AutoWidth ? -1 : bounds.Width);

                        int min = GetMinWidth();
                        if(min > 0 && bounds.Width < min)
                            bounds.Width = min;

                        bounds = style.Inflate(bounds);
                        SetSize(bounds.Size);
                    }
                    SetDirty(false);
                }
            }

            /// <summary>
            /// Cuts the full text one character at a time, each time putting '…' in the last
            /// position, until the style-inflated unwrapped width is no more than the limit or only
            /// one character is left.
            /// </summary>
            internal void UpdateText(Graphics g)
            {
                bool modified = false;
                string text = _fullText;
                Style style = RenderStyle;

                StringBuilder sb = new StringBuilder(text);
                int length = text.Length;
                bool få = false;

                // Treated as no limit. The smaller of MaxTextWidth and SbAvailableSpace replaces
                // it, counting only whichever of them is positive.
                int max = 1000000;
                if(_maxTextWidth > 0 && _maxTextWidth < max)
                {
                    max = _maxTextWidth;
                }
                if(_sbAvailableSpace > 0 && _sbAvailableSpace < max)
                {
                    max = _sbAvailableSpace;
                }

                while(length > 1 && !få)
                {
                    Rectangle r = Rectangle.Empty;
                    r.Size = Measure(style, g, text, -1);
                    r = style.Inflate(r);

                    få = true;

                    // The measurement includes the style's padding, because r was inflated above.
                    if(r.Width > max)
                    {
                        modified = true;
                        length--;

                        // Correct the length (handling the inner escapes).
                        bool escState = true;
                        for(int ix = length - 2; ix >= 0; ix--)
                        {
                            if(sb[ix] != '&')
                                break;
                            escState = !escState;
                        }

                        if(!escState)
                            length--;

                        // The previous ellipsis is cut off or overwritten here, so the text always
                        // ends with exactly one '…'.
                        sb.Length = length;
                        sb[length - 1] = '…';
                        text = sb.ToString();
                        få = false;
                    }
                }

                // base.Text is written only when something was cut, so an untrimmed text keeps its
                // current displayed value.
                if(modified)
                    base.Text = text;
            }

            /// <summary>
            /// Trims the text to fit the list item that holds it. It is skipped when MaxTextWidth
            /// is set, because UpdateText has already trimmed against that limit.
            /// </summary>
            internal void UpdateListItemText(Graphics g)
            {
                if(_maxTextWidth > 0)
                    return;

                bool modified = false;
                string text = _fullText;
                Style style = RenderStyle;

                StringBuilder sb = new StringBuilder(text);
                int length = text.Length;
                bool få = false;

                while(length > 1 && !få)
                {
                    Rectangle r = Rectangle.Empty;
                    r.Size = Measure(style, g, text, -1);
                    r = style.Inflate(r);

                    Element parentEl = this;
                    få = true;

                    // Walks up from this element, checking the text width against each ancestor's
                    // width. At every step the width grows by the visible siblings and spacing,
                    // and by the parent's style inflation. The walk stops after the
                    // XRibbonListItem has been checked, or cuts one more character and measures
                    // again when the text does not fit at some level.
                    while(true)
                    {
                        if(r.Width > parentEl.Width)
                        {
                            modified = true;
                            length--;

                            // Correct the length (handling the inner escapes).
                            bool escState = true;
                            for(int ix = length - 2; ix >= 0; ix--)
                            {
                                if(sb[ix] != '&')
                                    break;
                                escState = !escState;
                            }

                            if(!escState)
                                length--;

                            sb.Length = length;
                            sb[length - 1] = '…';
                            text = sb.ToString();
                            få = false;
                            break;
                        }

                        // The list item is the last width compared, because this check comes after
                        // the comparison above.
                        if(parentEl is XRibbonListItem)
                            break;

                        GetParentRect(parentEl, ref r);
                        parentEl = parentEl.Parent;
                        r = parentEl.RenderStyle.Inflate(r);
                    }
                }

                if(modified)
                    base.Text = text;
            }

            /// <summary>
            /// Adds the widths of the other visible children of e's parent to rc, plus one child
            /// spacing for each of them. For example, one visible 16-pixel icon with a spacing of 4
            /// adds 20. A parent with only one child adds nothing.
            /// </summary>
            private static void GetParentRect(Element e, ref Rectangle rc)
            {
                Element parent = e.Parent;

                // Include spacing.
                if(parent.Children.Count > 1)
                {
                    Size sp = parent.RenderStyle.ChildSpacing;

                    foreach(Element pe in parent.Children)
                    {
                        if(pe != e && pe.Visible)
                            rc.Width += pe.Bounds.Width + sp.Width;
                    }
                }
            }
        }

        InnerTextElement _textElement;

        internal XRibbonLabel(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        /// <summary>
        /// The icon is added before the text, after base.Initialize has created IconElement.
        /// XRibbonListItem expects this label to be its first child when it reads the key label and
        /// trims text.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _textElement = new InnerTextElement();

			Children.Add(IconElement);
            Children.Add(_textElement);

        }

        /// <summary>
        /// Inside a list item, a mnemonic clicks that item. Otherwise it is passed to the first
        /// later sibling that handles mnemonics, and that sibling's result is returned. It returns
        /// false when the label has no parent or no such sibling follows.
        /// </summary>
        bool IMnemonicElement.HandleMnemonic()
        {
            if (Parent != null)
            {
                var listItem = Parent as XRibbonListItem;

                if (listItem != null)
                {
                    listItem.DoClick();
                    return true;
                }

                var siblings = Parent.Children;
                if (siblings != null)
                {
                    for (var i = siblings.IndexOf(this) + 1; i < siblings.Count; ++i)
                    {
                        var mnem = siblings[i] as IMnemonicElement;

                        if (mnem != null)
                            return mnem.HandleMnemonic();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the AccessibleRole and AccessibleName properties.
        /// </summary>

        protected override AccessibleRole AccRole { get { return AccessibleRole.StaticText; } }
        protected override string AccName { get { return Text; } }
		/// <summary>
        /// Gets the AccessibleState properties.
        /// </summary>
        protected override AccessibleStates AccState
        {
            get { return base.AccState | AccessibleStates.ReadOnly; }
        }

        internal InnerTextElement TextElement
        {
            get
            {
                return _textElement;
            }
        }

        internal string Text
        {
            get
            {
                return _textElement.Text;
            }
            set
            {
                // Layout is updated only when the text actually changes. MinTextWidth and
                // MaxTextWidth below update it on every set.
                if(_textElement.Text != value)
                {
                    _textElement.Text = value;
                    UpdateControlLayout();
                }
            }
        }

        internal int MinTextWidth
        {
            get
            {
                return _textElement.MinTextWidth;
            }
            set
            {
                _textElement.MinTextWidth = value;
                UpdateControlLayout();
            }
        }

        internal int MaxTextWidth
        {
            get
            {
                return _textElement.MaxTextWidth;
            }
            set
            {
                _textElement.MaxTextWidth = value;
                UpdateControlLayout();
            }
        }

        /// <summary>
        /// Sets colors and brushes for the dynamic styles this label uses and returns true for any
        /// name it handles. Image styles get a palette ForeColor directly. Text styles first raise
        /// UpdatingItemStyle with the palette color, so that event handlers can replace
        /// args.ForeColor before it is applied.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            UpdatingItemStyleEventArgs args = new UpdatingItemStyleEventArgs(RibbonItem as RibbonItem);
            args.IsEnabled = IsEnabled;

            RibbonStyle paletteStyle = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet paletteColorSet = ((XStyleSet)ds.Owner).RibbonStyle.ColorSet;

            switch(ds.Name)
            {
                case "ButtonImage":
                case "ButtonImageFlip":
                case "InnerButtonImage":
                case "InnerButtonImageFlip":
                    ds.ForeColor = paletteColorSet[StyleColor.Text];
                    return true;

                case "MenuButtonImage":
                case "MenuButtonImageFlip":
                    if(IsHostedInBackstageView)
                    {
                        ds.ForeColor = paletteColorSet[StyleColor.AppMenuItemText];
                    }
                    else
                    {
                        ds.ForeColor = paletteColorSet[StyleColor.DropDownText];
                    }
                    return true;

                case "QatButtonImage":
                case "QatButtonImageFlip":
                    if(IsHostedInTopBar)
                    {
                        ds.ForeColor = paletteColorSet[StyleColor.FormActiveTitleText];
                    }
                     else
                    {
                         ds.ForeColor = paletteColorSet[IsHostedInShevron? StyleColor.ConfigBarHotText: StyleColor.ToolBarHotText];
                    }                    
                    return true;

                case "OuterButtonImage":
                case "OuterButtonImageFlip":
                    ds.ForeColor = paletteColorSet[StyleColor.StatusBarText];
                    return true;

                // After the first child, a header whose background matches the drop-down
                // background gets a one-pixel top separator border, so that it stays visually
                // apart from the item above it.
                case "HeaderPanel":
                    ds.BackBrushProvider = paletteStyle.BrushSet.GetBrushProvider(IsHostedInBackstageView? StyleBrush.BackstageHeaderBackground: StyleBrush.DropDownHeaderBackground);
                    if(Parent != null)
                    {
                        if(Parent.Children.IndexOf(this) != 0 && paletteColorSet[StyleColor.DropDownBackground] == ds.BackBrushProvider.GetBrushColor())
                        {
                            ds.Border = new Thickness(0, 1, 0, 0);
                            ds.BorderBrush = paletteColorSet.GetBrush(StyleColor.DropDownItemSeparator);
                        }
                    }
                    return true;

                case "HeaderText":
                    args.ForeColor = paletteColorSet[IsHostedInBackstageView? StyleColor.BackstageHeaderText: StyleColor.DropDownHeaderText];
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;

                case "NormalText":
                    if(!IsEnabled)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.DisabledText];
                    }
                    else
                    {
                        args.ForeColor = paletteColorSet[StyleColor.Text];
                    }
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;

                case "ConfigText":
                    if(!IsEnabled)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.ToolBarDisabledText];
                    }
                    else
                    {
                         args.ForeColor = paletteColorSet[StyleColor.ToolBarText];
                    }
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;

                case "QatText":
                    if(IsHostedInTopBar)
                    {
                        args.ForeColor = paletteColorSet[IsEnabled ? StyleColor.FormActiveTitleText : StyleColor.FormActiveTitleDisabledText];
                    }
                    else if(!IsEnabled)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.FormItemDisabledText];
                    }
                    else
                    {
                        args.ForeColor = paletteColorSet[StyleColor.FormItemText];
                    }
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;

                case "OuterText":
                    if(!IsEnabled)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.StatusBarDisabledText];
                    }
                    else
                    {
                        args.ForeColor = paletteColorSet[StyleColor.StatusBarText];
                    }
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;

                case "BoldText":
                case "LabelText":
                    if(!IsEnabled)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.DropDownDisabledText];
                    }
                    else if(Parent.HitTestable && Parent.IsHot)
                    {
                        args.ForeColor = paletteColorSet[StyleColor.DropDownHotText];
                    }
                    else
                    {
                        args.ForeColor = paletteColorSet[StyleColor.DropDownText];
                    }
                    RibbonItem.RibbonControl.RaiseUpdatingItemStyle(args);
                    ds.ForeColor = args.ForeColor;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the heights, styles and icon size for the host the label sits in. The branches
        /// are tested in order, and the first match wins. For example, a group in simplified view
        /// is handled by the third branch before the broader group branches.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            AutoWidth = true;

            // A label that is not shown in simplified view collapses to zero width and gets no
            // styles.
            if(IsHostedInSimplifiedView && !IsShowInSimplified)
            {
                Width = 0;
                return;
            }

            if(IsHostedInMoreSimplifiedPanel)
            {
                UpdateImages(rs, StyleImagePalette.RibbonItem);
                _textElement.Style = xss[XCommonStyles.NormalText];
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SmallItemHeight]);
                Style = xss[XComboEditStyles.ComboEdit];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                IconElement.Style = xss[FlipImageRtl ? XCommonStyles.ButtonImageFlip : XCommonStyles.ButtonImage];

                SwitchToSmallImage();
            }
            else if(IsHostedInTopBottomBar)
            {
                UpdateImages(rs, StyleImagePalette.FormItem);
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);
                Style = xss[XComboEditStyles.ComboEdit];
                _textElement.Style = xss[XQatStyles.QatText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                IconElement.Style = xss[FlipImageRtl ? XQatStyles.QatButtonImageFlip : XQatStyles.QatButtonImage];

                SwitchToSmallImage();
            }
            else if((IsHostedInGroup || IsHostedInToolConfigBar) && !IsHostedInConfigBar && IsHostedInSimplifiedView)
            {
                UpdateImages(rs, StyleImagePalette.RibbonItem);
                _textElement.Style = xss[XCommonStyles.NormalText];
                Height = xss.SimplifiedInnerContentAreaHeight;
                Style = xss[XComboEditStyles.ComboEdit];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);


                IconElement.Style = xss[FlipImageRtl ? XCommonStyles.ButtonImageFlip : XCommonStyles.ButtonImage];

                SwitchToMediumImage();
            }
            else if((IsHostedInGroup || IsHostedInToolConfigBar) && IsHostedInConfigBar)
            {
                UpdateImages(rs, StyleImagePalette.FormItem);
                _textElement.Style = xss[XCommonStyles.ConfigText];
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SmallItemHeight]);
                Style = xss[XComboEditStyles.ComboEdit];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                IconElement.Style = xss[FlipImageRtl ? XCommonStyles.ButtonImageFlip : XCommonStyles.ButtonImage];

                SwitchToSmallImage();
            }
            else if((IsHostedInGroup || IsHostedInToolConfigBar) && !IsHostedInConfigBar)
            {
                UpdateImages(rs, StyleImagePalette.RibbonItem);
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SmallItemHeight]);
                Style = xss[XComboEditStyles.ComboEdit];
                _textElement.Style = xss[XCommonStyles.NormalText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                IconElement.Style = xss[FlipImageRtl ? XCommonStyles.ButtonImageFlip : XCommonStyles.ButtonImage];

                SwitchToSmallImage();
            }
            else if(IsHostedInListItem)
            {

                // A parent list item that is not hit-testable is drawn as a header row with bold
                // text and no icon. The list item clears HitTestable when it holds a separator.
                UpdateImages(rs, StyleImagePalette.DropDown);

                if(!Parent.HitTestable)
                {
                    Style = xss[XAppMenuStyles.ListItemHeaderLabel];
                    _textElement.Style = xss[XMenuStyles.BoldText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
                    
                    IconElement.Visible = false;
                }
                else
                {
                    Style = xss[XAppMenuStyles.ListItemLabel];
                    _textElement.Style = xss[XMenuStyles.LabelText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    IconElement.Style = xss[FlipImageRtl ? XMenuStyles.MenuButtonImageFlip : XMenuStyles.MenuButtonImage];

                    SwitchToSmallImage();
                }
                // The label itself takes no hits, so the list item gets the hover and the click.
                HitTestable = false;
            }
            else if(IsHostedInStatusBar)
            {
                UpdateImages(rs, StyleImagePalette.StatusBar);
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
                Style = xss[XStatusBarStyles.TextArea];
                _textElement.Style = xss[XCommonStyles.OuterText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                IconElement.Style = xss[FlipImageRtl ? XCommonStyles.OuterButtonImageFlip : XCommonStyles.OuterButtonImage];

                SwitchToSmallImage();
            }
            else if(IsHostedInComboBox || IsHostedInMenu || IsHostedInAppMenu || IsHostedInBackstageView)
            {
                Style = xss[XMenuStyles.HeaderPanel];
                _textElement.Style = xss[XMenuStyles.HeaderText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.MenuHeaderFontHeight);
            }
         }

        internal override Rectangle GetTextRect(XView xView)
        {
            return xView.GetBounds(_textElement);
        }

        /// <summary>
        /// Rebuilds the trimmed text and the tooltip on each layout before the children are laid
        /// out with base.LayoutChildren.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            // A tooltip that this method set on an earlier pass is cleared, so a label that now
            // fits does not keep it.
            if(LabelInToolTip)
            {
                ToolTip = string.Empty;
                LabelInToolTip = false;
            }

            // Assigning the text to itself puts the full text back as the displayed text, so
            // trimming does not build up across layouts.
            _textElement.Text = _textElement.Text;

            if(_textElement.MaxTextWidth > 0 || _textElement.SbAvailableSpace > 0)
            {
                _textElement.UpdateText(g);

                // The full text, without its hot-key prefix, goes into the tooltip only when
                // trimming happened and no other tooltip is set. LabelInToolTip records that this
                // method owns the tooltip.
                if(_textElement.InnerText.Length != _textElement.Text.Length && ToolTip.Length == 0)
                {
                    ToolTip = Util.RemoveHotKeyPrefix(Text);
                    LabelInToolTip = true;
                }
            }

            base.LayoutChildren(g);
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            // The == is evaluated before the ^, so this compares the current hot state with the
            // old Hot flag and is true only when that state changed.
            if(IsHot ^ (oldFlags & ElementFlags.Hot) == ElementFlags.Hot)
            {
                OnHotChanged();
            }
        }
       
        /// <summary>
        /// Besides the base behavior, this removes the available-space limit and reports a change
        /// whenever one was set.
        /// </summary>
        internal override bool DisableAutoHidden()
        {
            bool changed = base.DisableAutoHidden();

            if(_textElement.SbAvailableSpace > 0)
            {
                _textElement.SbAvailableSpace = 0;
                changed = true;
            }

            return changed;
        }

    }
}
