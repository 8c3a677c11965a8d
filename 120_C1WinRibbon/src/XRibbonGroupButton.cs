/*
 * Implements the drop-down button that stands in for a ribbon group: it shows the group's icon,
 * its title wrapped over two lines, and an arrow, and opening it places the group itself in the
 * drop-down pane. Initialize builds the element tree, and AssignGroup must run before key tips,
 * tooltips, the accessible name or ApplyStyleSet, since they all read _group. ApplyStyleSet sizes
 * the parts from style constants and feeds the group's icon set into IconElementWithStates.
 * UpdateStyle picks brushes and colours from the enabled, dropped-down and hot flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using Override = C1.Framework.RuntimeCompatibility;

namespace C1.Win.Ribbon
{
    internal class XRibbonGroupButton : XRibbonDropDownBase
    {
		C1.Framework.ColumnPanel _iconPanel;
        IconElementWithStates _iconElement;
        C1.Framework.TextElement _textElement;
        /// <summary>
        /// Second line of the wrapped group title; it shares the bottom row with the arrow.
        /// </summary>
        protected C1.Framework.TextElement _text2Element;
		C1.Framework.ImageElement _arrowElement;
        protected C1.Framework.RowPanel _bottomCell;
        XRibbonGroup _group;

        internal XRibbonGroupButton(IRibbonItem ribbonItem) : base(ribbonItem)
        {
        }

        [Override]
        protected override void Initialize()
        {
            base.Initialize();

            // Tree: DropDownButton stacks, top to bottom, the icon panel, the first title line and
            // a bottom row holding the second title line and the arrow.
            _iconElement = new IconElementWithStates(this.RibbonItem);
            _textElement = new C1.Framework.TextElement();
            _arrowElement = new C1.Framework.ImageElement();
            _text2Element = new C1.Framework.TextElement();
            _bottomCell = new C1.Framework.RowPanel();
            		    _iconPanel = new C1.Framework.ColumnPanel();

            _iconPanel.Children.Add(_iconElement);

            DropDownButton.Orientation = System.Windows.Forms.Orientation.Vertical;
            DropDownButton.Children.Add(_iconPanel);
            DropDownButton.Children.Add(_textElement);
            DropDownButton.Children.Add(_bottomCell);
            this.Children.Add(DropDownButton);

            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);
        }

        internal void AssignGroup(XRibbonGroup group)
        {
            _group = group;

            // add group as a child of the drop down pane
            DropDownPane.Children.Add(group);

            _textElement.Text = group.Text;
            // The second line is cleared and wrapping is deferred to the next Layout or Render,
            // where a Graphics is available to measure the text.
            _text2Element.Text = String.Empty;
            NeedWrapText = true;

            UpdateToolTip();
            this.Visible = group.Visible;
        }

		internal override bool IsDraggable 
		{
			get { return false;}
		}

        internal override string GetFinalKeyTip()
        {
            string tip = String.Empty;
            // A hidden button yields an empty key tip; otherwise GroupKeyTip is used, or a tip
            // derived from the mnemonic in the group text when GroupKeyTip is empty.
            if (IsVisible)
            {
                tip = _group.GroupKeyTip;
                if (tip.Length == 0)
                    tip = RibbonUtil.GetKeyTipFromMnemonic(_group.Text);
            }

            return tip;
        }

        internal override Point GetKeyTipLocation(Size size, Rectangle rc)
        {
            // Centres the tip horizontally and lets it overlap the bottom edge by a third of its
            // height plus one pixel. For rc X=10, W=60 and a 20x15 tip, x=30 and y=rc.Bottom-6.
            int x = (rc.Width - size.Width) / 2 + rc.X;
            int y = rc.Bottom - size.Height / 3 - 1;

            return new Point(x, y);
        }

        internal override string GetItemKeyTip()
        {
            return _group.GroupKeyTip;
        }

        internal override string GetItemKeyLabel()
        {
            return _group.Text;
        }

        internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
        {
            _group.EnumerateKeyTipElements(list);
        }

        [Override]
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ButtonDropDownGrid; }
        }

        [Override]
        protected override string AccName
        {
            get { return Util.RemoveHotKeyPrefix(_group.Text); }
        }

        internal XRibbonGroup Group
        {
            get { return _group; }
        }

        internal void UpdateToolTip()
        {
            string toolTip = _group.GroupToolTip;
            // Falls back to the group text without its hot-key prefix when no tooltip is set.
            if (toolTip.Length == 0)
                toolTip = Util.RemoveHotKeyPrefix(_group.Text);
            ToolTip = toolTip;
        }

        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            return new XRibbonGroupPopupPane(this);
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new GroupPopupForm(this);
        }

        internal override C1.Framework.Element GetDropDownSpot()
        {
            return _arrowElement;
        }

        internal override void OnDroppedDown()
        {
            base.OnDroppedDown();
            // Clears the group's hover state as its popup opens.
            _group.IsHot = false;
        }

        public override void Layout(Graphics g)
        {
            // Layout and Render both run any pending wrap, so whichever comes first splits the
            // title.
            if (NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _group.Text, _textElement, _text2Element);
            }
            base.Layout(g);
        }

        public override void Render(Graphics g, Rectangle r)
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _group.Text, _textElement, _text2Element);
            }
            base.Render(g, r);
        }

        [Override]
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rStyle = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rStyle.ColorSet;

            string name = ds.Name;
            switch (name)
            {
                case XGroupStyles.GroupButtonInner:
                    // A one-unit right border draws the separator between group buttons.
                    ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(0, 0, 1, 0);
                    ds.BorderBrush = cs.GetBrush(StyleColor.GroupSeparator);

                    // When disabled, no back brush is assigned here. When enabled, pressed wins
                    // over hot, and hot wins over normal.
                    if (IsEnabled)
                    {
                        if (IsDroppedDown)
                        {
                            ds.BackBrushProvider = rStyle.BrushSet.GetBrushProvider(StyleBrush.GroupButtonPressed);
                        }
                        else if (IsHot)
                        {
                            ds.BackBrushProvider = rStyle.BrushSet.GetBrushProvider(StyleBrush.GroupButtonHot);
                        }
                        else
                        {
                            ds.BackBrushProvider = rStyle.BrushSet.GetBrushProvider(StyleBrush.GroupButton);
                        }
                    }
                    return true;

                case XGroupStyles.GroupButtonText:
                case XCommonStyles.CenteredText:
                    if (IsEnabled)
                    {
                        ds.ForeColor = IsDroppedDown ? cs[StyleColor.PressedText] :
                            (IsHot ? cs[StyleColor.HotText] : cs[StyleColor.Text]);
                    }
                    else
                    {
                        ds.ForeColor = cs[StyleColor.DisabledText];
                    }
                    return true;

                case XCommonStyles.DropDownArrow:
                    // The pressed colour is chosen even when the button is disabled; otherwise the
                    // disabled, hot or normal glyph colour applies.
                    ds.BackImage = rStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, IsDroppedDown ? cs[StyleColor.PressedGlyph] : 
                        ((IsEnabled) ? (IsHot ? cs[StyleColor.HotGlyph] : cs[StyleColor.Glyph]) : cs[StyleColor.DisabledGlyph]));
                    return true;
            }
            // Other style names are left to the caller.
            return false;
        }

        protected bool HasImage
        {
            get
            {
                return !_iconElement.IsDefaultImage;
            }
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rStyle = xss.RibbonStyle;

            // The height is the scaled content-area height minus the tab content and tab pages
            // paddings.
            int height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rStyle.ConstSet[StyleConst.ContentAreaHeight]);
            height -= xss[XRibbonStyles.TabContentArea].Padding.Height;
            height -= xss[XRibbonStyles.TabPagesArea].Padding.Height;
            this.Height = height;

			this.Style = xss[XGroupStyles.GroupButtonOuter];

			DropDownButton.Height = -1;
            DropDownButton.Style = xss[XGroupStyles.GroupButtonInner];
			
			_iconPanel.Width = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rStyle.ConstSet[StyleConst.GroupButtonBoxSize]);
            _iconPanel.Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rStyle.ConstSet[StyleConst.GroupButtonBoxSize]);
            _iconPanel.Style = xss[XGroupStyles.GroupImageBox];

            // The icon is a fixed 16 logical units square, scaled to device units.
            int imageSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(16);
            _iconElement.Style = xss[XGroupStyles.GroupImage];
            // In the quick access toolbar, icons are forced to monochrome. Elsewhere the drop-down
            // palette colour becomes the foreground only when it is not fully transparent, and
            // monochrome is left to the icon's own rules.
            if (IsHostedInQAT)
            {
                _iconElement.ShowAsMonochrome = ShowAsMonochrome.True;
            }
            else
            {
                Color dropDownForeColor = Color.Transparent;
                if (rStyle != null)
                    dropDownForeColor = rStyle.GetPaletteColor(StyleImagePalette.DropDown);
                if (dropDownForeColor.A != 0)
                    _iconElement.Style.ForeColor = dropDownForeColor;

                _iconElement.ShowAsMonochrome = ShowAsMonochrome.Undefined;
            }

            // Visibility is updated only when the group has an icon set. AllowImageScaling is set
            // before ChangeSize so the element built there uses it.
            IconSet imageset = _group.Icons;
            if (imageset != null)
            {
                _iconElement.AddVisualStateGroup(IconVisualState.Normal, imageset);
                _iconElement.Visible = HasImage;
            }
            _iconElement.AllowImageScaling = AllowImageScaling;

            _iconElement.ChangeSize(new Size(imageSize, imageSize));
            _textElement.Style = xss[XGroupStyles.GroupButtonText];
			_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

            _text2Element.Style = xss[XCommonStyles.CenteredText];
            _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);

			_arrowElement.Image = null;
            _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
            _arrowElement.Width = _arrowElement.Style.InflateWidth(
                rStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
            _arrowElement.Height = xss.TextFontHeight;

            _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
		}
    }
}
