/*
 * Builds a ribbon check box on top of the toggle button, showing a check glyph with a small image
 * and label. It has two styling paths. ApplyStyleSet uses an XStyleSet, turns on CustomMode, and
 * relies on UpdateStyle to paint the glyph for each state. ApplyTheme uses a RibbonTheme, turns
 * CustomMode off, and picks the glyph style from where the item is hosted. Check changes are
 * copied to the RibbonCheckBox item, and the small image is disposed only while DisposeSmallImage
 * marks it as owned here.
 */
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonCheckBox : XRibbonToggleButton
	{
		internal XRibbonCheckBox(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			CheckButton.CheckBoxIndex = 1;
		}

		/// <summary>
		/// The image is disposed only if this element owns it; the flag is cleared so no later
		/// update disposes it again.
		/// </summary>
		internal override void Dispose()
		{
			if (DisposeSmallImage)
			{
				Image.Dispose();
				DisposeSmallImage = false;
			}

			base.Dispose();
		}

		/// <summary>
		/// A check box only ever takes a small image.
		/// </summary>
		internal override bool SupportsLargeImage()
		{
			return false;
		}

		
		protected override System.Windows.Forms.AccessibleRole AccRole
		{
			get { return System.Windows.Forms.AccessibleRole.CheckButton; }
		}

		protected override System.Windows.Forms.AccessibleStates AccState
		{
			get
			{
				System.Windows.Forms.AccessibleStates s = base.AccState;
				// Pressed is removed because the check state is reported as Checked or Mixed
				// instead; an unchecked box adds neither.
				s &= ~System.Windows.Forms.AccessibleStates.Pressed;

				System.Windows.Forms.CheckState cs = CheckButton.CheckState;

				if (cs == System.Windows.Forms.CheckState.Checked)
					s |= System.Windows.Forms.AccessibleStates.Checked;
				else if (cs == System.Windows.Forms.CheckState.Indeterminate)
					s |= System.Windows.Forms.AccessibleStates.Mixed;

				return s;
			}
		}

		protected override string AccDefaultAction
		{
			get
			{
				switch (CheckButton.CheckState)
				{
					case System.Windows.Forms.CheckState.Unchecked:
						return "Check";
					case System.Windows.Forms.CheckState.Checked:
						return "Uncheck";
					// Reached only for CheckState.Indeterminate.
					default:
						return "Determinate";
				}
			}
		}

		internal override void OnCheckedChanged()
		{
			base.OnCheckedChanged();
			// If the item is not a RibbonCheckBox, nothing is copied.
			RibbonCheckBox parentCheckBox = RibbonItem as RibbonCheckBox;
			if (parentCheckBox != null)
				parentCheckBox.Checked = CheckButton.Checked;
		}

		/// <summary>
		/// When the group shrinks with SmallToCG, a small image exists and any sizing is supported,
		/// the label is hidden and moved into the tooltip unless a tooltip was already set;
		/// otherwise the label is shown. Always returns true.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			// Drops a tooltip made earlier from the label, so the choice is made again from the
			// current sizing.
			if (LabelInToolTip)
			{
				ToolTip = string.Empty;
				LabelInToolTip = false;
			}

			if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null &&
				SupportedGroupSizing == SupportedGroupSizing.Any)
			{
				_textElement.Visible = false;

				if (ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			else
				_textElement.Visible = true;

			return true;
		}

		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet pal = rs.ColorSet;

			switch (ds.Name)
			{
				// The glyph style is chosen by disabled first, then mouse-pressed, then hot, then
				// normal; the check mark image is added only when Pressed is true, colored for
				// that state.
				case "CheckBoxImage":
					// draw border always;
					ds.Border = Util.ThickScale(1);

					if (!IsEnabled)
					{
						ds.BorderBrush = pal.GetBrush(StyleColor.CheckBoxDisabledBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CheckBoxDisabled);
						if (Pressed)
							ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, pal[StyleColor.CheckMarkDisabled]);

						return true;
					}

					if (IsPressed)
					{
						// While the mouse is pressed the glyph has no border and uses the pressed
						// brush.
						ds.Border = Thickness.Empty;
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						if (Pressed)
							ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, pal[StyleColor.CheckMarkPressed]);
					}
					else if (IsHot)
					{
						ds.BorderBrush = pal.GetBrush(StyleColor.CheckBoxHotBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
						if (Pressed)
							ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, pal[StyleColor.CheckMarkHot]);
					}
					else
					{
						ds.BorderBrush = pal.GetBrush(StyleColor.CheckBoxBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CheckBox);
						if (Pressed)
							ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, pal[StyleColor.CheckMark]);
					}
					break;
				case "SmallButton":
					// Handled, so true is returned, but the style is left unchanged.
					return true;
				case "NormalText":
					if (IsEnabled)
						ds.ForeColor = pal[StyleColor.Text];
					else
						ds.ForeColor = pal[StyleColor.DisabledText];
					break;
				case "ConfigText":
					ds.ForeColor = pal[IsEnabled ? StyleColor.ConfigText : StyleColor.DisabledTab];
					break;
				case "QatText":
					if (IsHostedInShevron)
						ds.ForeColor = pal[IsEnabled ? StyleColor.OuterBarMenuText : StyleColor.OuterBarMenuDisabled];
					else
						ds.ForeColor = pal[IsEnabled ? StyleColor.OuterBarMainText : StyleColor.OuterBarMainDisabled];
					break;
				default:
					// False tells the caller this class does not style the named element.
					return false;
			}

			return true;
		}

		/// <summary>
		/// In CustomMode the image is left as is. Otherwise an owned image is disposed and
		/// reloaded, and true is returned only if the image appeared or vanished: null to an image
		/// gives true, one image to another gives false.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (CustomMode)
				return true;

			// The old reference is kept only to compare null-ness after reloading.
			System.Drawing.Image img = Image;
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				img.Dispose();
			}

			Image = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

			return (img != null) != (Image != null);
		}

		/// <summary>
		/// Same owned-image disposal as UpdateSmallImage, but with a chosen style and palette and
		/// no change result.
		/// </summary>
		private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				Image.Dispose();
			}

			Image = GetSourceSmallImage(rs, pal);
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			Style = xss[XCommonStyles.SpreadContents];
			_textElement.AeroMode = false;
			_textElement.Glowing = false;

			if (!CustomMode)
			{
				CustomMode = true;
				// Entering custom mode clears the inner button's pressed look; ApplyTheme restores
				// it from Pressed when leaving.
				_button.IsPressed = false;
			}

			Element checkbox = CheckButton.CheckboxImageElement;
			checkbox.Style = xss[XElementStyles.CheckBoxImage];
			// The glyph element is the style-set constant plus the style margins, so the drawn box
			// keeps the constant size.
			checkbox.Width = rs.ConstSet[StyleConst.CheckBoxSize] + checkbox.Style.Margins.Width;
			checkbox.Height = rs.ConstSet[StyleConst.CheckBoxSize] + checkbox.Style.Margins.Height;

			if (IsHostedInTopBar)
			{
				// Top-bar items use the form-item palette, a 16 px DPI-scaled image inflated by
				// its style, QAT text and the QAT item height.
				UpdateImage(rs, StyleImagePalette.FormItem);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.LrgImgRtlReverse : XCommonStyles.LrgImgLtr];
				int lsz = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(lsz, lsz);
				_textElement.Style = xss[XQatStyles.QatText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				Height = rs.ConstSet[StyleConst.QatItemHeight];
				Button.Style = xss[XElementStyles.SmallButton];
			}
			else if (IsHostedInGroup || IsHostedInToolConfigBar)
			{
				if (IsHostedInConfigBar)
				{
					UpdateImage(rs, StyleImagePalette.FormItem);
					_textElement.Style = xss[XCommonStyles.ConfigText];
				}
				else
				{
					UpdateImage(rs, StyleImagePalette.RibbonItem);
					_textElement.Style = xss[XCommonStyles.NormalText];
				}

				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmlImgRtl : XCommonStyles.SmlImgLtr];
				int lsz = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(lsz, lsz);
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				Height = rs.ConstSet[StyleConst.SmallItemHeight];
				Button.Style = xss[XElementStyles.SmallButton];
			}
			else if (IsHostedInQAT)
			{
				// In the QAT this path shows text only.
				_imageElement.Visible = false;
				_textElement.Style = xss[XQatStyles.QatText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				Height = rs.ConstSet[StyleConst.QatItemHeight];
				Button.Style = xss[XElementStyles.SmallButton];
			}
		}

		/// <summary>
		/// Same tooltip and label logic as the XStyleSet overload, for the theme path.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			if (LabelInToolTip)
			{
				ToolTip = string.Empty;
				LabelInToolTip = false;
			}

			if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null &&
				SupportedGroupSizing == SupportedGroupSizing.Any)
			{
				_textElement.Visible = false;

				if (ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			else
				_textElement.Visible = true;

			return true;
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			UpdateImage(null, StyleImagePalette.RibbonItem);

			_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];

			if (CustomMode)
			{
				CustomMode = false;
				_button.IsPressed = Pressed;
				// Leaving custom mode replaces the fixed height set by ApplyStyleSet with -1.
				Height = -1;
			}

			Element checkbox = CheckButton.CheckboxImageElement;
			checkbox.Style = theme[RibbonStyles.CheckBoxImage];
			// On the theme path the glyph is 13 px, scaled for DPI.
			checkbox.Width = Util.Scale(13);
			checkbox.Height = Util.Scale(13);

			Style = theme[RibbonStyles.OuterElement];
			_textElement.AeroMode = false;
			_textElement.Glowing = false;

			_textElement.Height = Util.Scale(20);
			// The content style is cloned so setting FontPadding does not change the shared style.
			_textElement.Style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			if (HasFontPadding)
				_textElement.Style.FontPadding = true;

			_text2Element.Height = Util.Scale(20);

			if (IsHostedInGroup)
			{
				CheckButton.Style = CustomizeInnerStyle(theme[RibbonStyles.CheckBox]);
			}
			else if (IsHostedInListItem)
			{
				CheckButton.Style = CustomizeMenuStyle(theme[RibbonStyles.CheckBox]);
			}
			else if (IsHostedInToolBar)
			{
				Style style;
				
				if (IsOnNonBorderedToolBar)
					style = theme[RibbonStyles.CheckBox];
				else
				{
					bool first, last;
					// Alone on the bar maps to ItemCenter, first to ItemRight, last to ItemLeft,
					// and others to Item.
					CheckItemPlace(out first, out last);
					if (first)
					{
						if (last)
							style = theme[ToolBarStyles.ItemCenter];
						else
							style = theme[ToolBarStyles.ItemRight];
					}
					else if (last)
						style = theme[ToolBarStyles.ItemLeft];
					else
						style = theme[ToolBarStyles.Item];
				}
				CheckButton.Style = CustomizeInnerStyle(style);
			}
			else if (IsHostedInOuterBar)
			{
				CheckButton.Style = CustomizeOuterStyle(theme[OuterStyles.Item]);
				if (IsHostedInQAT)
				{
					// A QAT item with an image hides its label; without an image on an Aero QAT
					// the text glows using the inner button's fore brush.
					if (SmallImage != null)
					{
						_textElement.Visible = false;
					}
					else if (IsOnAeroQAT)
					{
						CheckButton.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
						CheckButton.Style = CustomizeInnerStyle(CheckButton.Style);
						_textElement.AeroMode = true;
						_textElement.Glowing = true;
					}

					// In the QAT the label becomes the tooltip unless a separate tooltip already
					// exists.
					if (LabelInToolTip || ToolTip.Length == 0)
					{
						ToolTip = Util.RemoveHotKeyPrefix(Text);
						LabelInToolTip = true;
					}
				}
				else if (IsOnAeroTopBar)
				{
					CheckButton.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
					CheckButton.Style = CustomizeInnerStyle(CheckButton.Style);
					_textElement.AeroMode = true;
					_textElement.Glowing = true;
				}
				else if (IsOnAeroConfig)
					_textElement.AeroMode = true;
			}

		}
	}
}
