/*
 * Draws a ribbon group in collapsed form: one drop-down button with an image, the group caption
 * split over two text lines, and a small arrow, whose drop-down pane holds the group itself.
 * Initialize builds the element tree, and AssignGroup binds the group and flags the caption for
 * wrapping. The wrap is then done by the first Layout or Render, once a Graphics is available. Key
 * tips, tooltip and accessible name all read the bound group, so AssignGroup must run before them.
 * ApplyStyleSet sizes elements from style-set constants, while ApplyTheme chooses theme styles,
 * margins based on visible neighbors, and tab-colored backgrounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonGroupButton : XRibbonDropDownBase
	{
		internal XRibbonGroupButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_imageElement = new ImageElement();
			_textElement = new TextElement();
			_arrowElement = new ImageElement();
			_text2Element = new TextElement();
			_bottomCell = new RowPanel();

			// The button stacks the image, the first text line and a bottom row vertically; the
			// bottom row holds the second text line followed by the arrow.
			DropDownButton.Orientation = Orientation.Vertical;
			DropDownButton.Children.Add(_imageElement);
			DropDownButton.Children.Add(_textElement);
			DropDownButton.Children.Add(_bottomCell);
			Children.Add(DropDownButton);
			_bottomCell.Children.Add(_text2Element);
			_bottomCell.Children.Add(_arrowElement);
		}

		internal void AssignGroup(XRibbonGroup group)
		{
			_group = group;
			// The group element is placed in the drop-down pane, so dropping the button down shows
			// the whole group.
			DropDownPane.Children.Add(group);
			_textElement.Text = group.Text;
			_text2Element.Text = string.Empty;
			// Wrapping needs a Graphics to measure text, so it is deferred to the next Layout or
			// Render.
			NeedWrapText = true;

			UpdateToolTip();

			Visible = group.Visible;
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override string GetFinalKeyTip() 
		{
			string keyTip = string.Empty;
			// Hidden buttons get no key tip; a group without an explicit key tip derives one from
			// the mnemonic in its caption.
			if (IsVisible)
			{
				keyTip = _group.GroupKeyTip;
				if (keyTip.Length == 0)
				{
					keyTip = RibbonUtil.GetKeyTipFromMnemonic(_group.Text);
				}
			}
			return keyTip;
		}
		
		internal override Point GetKeyTipLocation(Size size, Rectangle rc) 
		{  
			// The tip is centered and hangs over the bottom edge. For example, rc = (10,0,60,90)
			// and a 20x15 tip give x = (60-20)/2+10 = 30 and y = 90-5-1 = 84.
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

		#region AccessibilityManagement
		protected override AccessibleRole AccRole
		{
			get
			{
				return AccessibleRole.ButtonDropDownGrid;
			}
		}

		protected override string AccName
		{
			get
			{
				return Util.RemoveHotKeyPrefix(_group.Text);
			}
		}
		#endregion

		internal XRibbonGroup Group
		{
			get
			{
				return _group;
			}
		}

		internal void UpdateToolTip()
		{
			string tip = _group.GroupToolTip;
			// An empty group tooltip falls back to the caption without its hot-key prefix.
			if (tip.Length == 0)
			{
				tip = Util.RemoveHotKeyPrefix(_group.Text);
			}
			ToolTip = tip;
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			return new XRibbonGroupPopupPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new GroupPopupForm(this);
		}

		internal override Element GetDropDownSpot()
		{
			return _arrowElement;
		}

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			// Once the group is shown in the popup, its hot highlight is cleared.
			_group.IsHot = false;
		}

		public override void Layout(Graphics g)
		{
			// Layout and Render both check the flag because either may run first, and clearing it
			// means the wrap happens once per AssignGroup.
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

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet csrs = rs.ColorSet;

			// Returns true only for the style names filled in here. Priority is dropped-down, then
			// hot, then normal; a disabled inner box gets no background brush from this method.
			switch (ds.Name)
			{
				case "GroupButtonInner":
					ds.Border = Util.ThickScale(0, 0, 1, 0);
					ds.BorderBrush = csrs.GetBrush(StyleColor.GroupSeparator);
					if (IsEnabled)
					{
						if (IsDroppedDown)
						{
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.GroupButtonPressed);
						}
						else
						{
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider((IsHot) ? StyleBrush.GroupButtonHot : StyleBrush.GroupButton);
						}
					}
					return true;
				case "GroupButtonText":
				case "CenteredText":
					if (IsEnabled)
					{
						if (IsDroppedDown)
						{
							ds.ForeColor = csrs[StyleColor.PressedText];
						}
						else if (IsHot)
						{
							ds.ForeColor = csrs[StyleColor.HotText];
						}
						else
						{
							ds.ForeColor = csrs[StyleColor.Text];
						}
					}
					else
					{
						ds.ForeColor = csrs[StyleColor.DisabledText];
					}
					return true;
				case "DropDownArrow":
					// Arrow glyph color: dropped-down wins even when disabled, then disabled, then
					// hot, then normal.
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, csrs[IsDroppedDown ? StyleColor.GlyphPressed : (IsEnabled ? (IsHot ? StyleColor.GlyphHot : StyleColor.Glyph) : StyleColor.GlyphDisabled)], false);
					return true;
				default:
					return false;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			// Height is the content-area constant minus the vertical padding of the tab content
			// area and the tab pages area.
			int h = rs.ConstSet[StyleConst.ContentAreaHeight];
			h -= xss[XRibbonStyles.TabContentArea].Padding.Height;
			h -= xss[XRibbonStyles.TabPagesArea].Padding.Height;
			Height = h;
			Style = xss[XGroupStyles.GroupButtonOuter];

			DropDownButton.Height = -1;
			DropDownButton.Style = xss[XGroupStyles.GroupButtonInner];

			_imageElement.Image = _group.Image;
			_imageElement.Width = rs.ConstSet[StyleConst.GroupButtonBoxSize];
			_imageElement.Height = rs.ConstSet[StyleConst.GroupButtonBoxSize];
			_imageElement.Style = xss[XGroupStyles.GroupImageBox];

			_textElement.Style = xss[XGroupStyles.GroupButtonText];
			_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

			_text2Element.Style = xss[XCommonStyles.CenteredText];
			_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);

			// The arrow image is cleared because UpdateStyle paints the glyph as the DropDownArrow
			// style's back image.
			_arrowElement.Image = null;
			_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
			_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
			_arrowElement.Height = xss.TextFontHeight;

			_bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Height = -1;

			// Steps left past hidden siblings; index ends at 0 when every earlier sibling is
			// hidden, and the button is then styled as the first in its parent.
			int index = Parent.Children.IndexOf(this);
			for (; index > 0 && !(Parent.Children[index - 1]).Visible; index--)
				;

			Style outerStyle;
			if (index == 0)
			{
				// The theme style is cloned so the margin changes below leave the shared theme
				// style untouched.
				outerStyle = theme[GroupStyles.FirstButtonOuter].Clone();
				if (theme.VisualStyle == VisualStyle.Windows7)
				{
					outerStyle.Margins = Util.ThickScale(2, 2, 1, 2);
				}
                else if(theme.IsOffice2010Style)
                {
                    outerStyle.Margins = Util.ThickScale(1, 2, 0, 2);
                }
			}
			else
			{
				outerStyle = theme[GroupStyles.NextButtonOuter].Clone();
				if (theme.VisualStyle == VisualStyle.Windows7)
				{
					outerStyle.Margins = Util.ThickScale(1, 2, 1, 2);
				}
                else if (theme.IsOffice2010Style)
                {
                    outerStyle.Margins = Util.ThickScale(0, 2, 0, 2);
                }
            }
			Style = outerStyle;
			
			DropDownButton.Height = Util.Scale(98);
			Style innerStyle = CustomizeInnerStyle(theme[GroupStyles.ButtonInner]);
			DropDownButton.Style = innerStyle;
			// Outside the Windows 7 style, a tab color replaces the inner backgrounds with colored
			// collapsed-group images. The color comes from the tab, or from its contextual tab
			// group when the tab's color is Default. The cast requires this button's item to be a
			// RibbonTab.
			if (theme.VisualStyle != VisualStyle.Windows7)
			{
				RibbonTabColor color = ((RibbonTab)RibbonItem).Color;
				if (color == RibbonTabColor.Default)
				{
					RibbonContextualTabGroup tg = RibbonItem.Owner as RibbonContextualTabGroup;
					if (tg != null)
					{
						color = tg.XTabGroup.TabColor;
					}
				}
				if (color != RibbonTabColor.Default)
				{
					ThemeImages ti = ThemeImages.GetInstance(theme.VisualStyle);
					innerStyle.Hot.BackImage = ti.GetCollapsedGroup(color, CollapsedGroupState.Hot);
					innerStyle.Pressed.BackImage = ti.GetCollapsedGroup(color, CollapsedGroupState.Pressed);
					innerStyle.BackImage = ti.GetCollapsedGroup(color, CollapsedGroupState.Normal);
				}
			}

			// Groups without an image use the theme's default group-button image.
			_imageElement.Image = (_group.Image != null) ? _group.Image : theme.GroupButtonDefaultImage;
			bool needPadding = HasFontPadding;

			_textElement.Height = Util.Scale(20);
			Style textStyle = theme[RibbonStyles.Content].Clone();
			if (needPadding) textStyle.FontPadding = true;
			_textElement.Style = textStyle;

			_text2Element.Height = Util.Scale(20);
			Style text2Style = theme[RibbonStyles.Content2].Clone();
			if (needPadding) text2Style.FontPadding = true;
			_text2Element.Style = text2Style;

			Style imgStyle = theme[GroupStyles.ButtonImage];
			_imageElement.Style = imgStyle;
			// The image box is the scaled back image plus the style's margins.
			Size imgSize = Util.SizeScale(imgStyle.BackImage.Size);
			imgSize.Width += imgStyle.Margins.Width;
			imgSize.Height += imgStyle.Margins.Height;
			_imageElement.Size = imgSize;

			// Arrow
            _arrowElement.Image = theme.DropDownArrow;
			_arrowElement.Style = theme[RibbonStyles.DropDown];
			_arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);

			// Bottom cell
			_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
		}

		// internal fields
		private ImageElement		_imageElement;
		private TextElement			_textElement;
		protected TextElement		_text2Element;
        private ImageElement        _arrowElement;
		protected RowPanel			_bottomCell;
		private XRibbonGroup		_group;
	}	// class XRibbonGroupButton
}
