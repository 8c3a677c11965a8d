/*
 * Implements a ribbon label built from two children, a small image that starts hidden and a text
 * element. It sizes and styles them from the host it sits in: top bar, group or config bar, list
 * item, status bar or menu header, or from a theme. During layout the nested text element shortens
 * the shown text with an ellipsis to fit a maximum width, status-bar space or the enclosing list
 * item. When it does and no tooltip exists, the full text becomes the tooltip, and that tooltip is
 * removed again at the next layout. The full text is kept apart from the shown, possibly shortened
 * text, so later layouts can start again from the whole string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonLabel : XRibbonElement, IMnemonicElement
	{
		/// <summary>
		/// Stays hidden unless UpdateImage finds a source image and the host allows images.
		/// </summary>
		private ImageElement _imageElement;
		/// <summary>
		/// Holds both the full text and the text actually drawn.
		/// </summary>
		private InnerTextElement _textElement;

		internal XRibbonLabel(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_imageElement = new ImageElement();
			_textElement = new InnerTextElement();
			_imageElement.Visible = false;
			// The image is added first, so it comes before the text among the children.
			this.Children.Add(_imageElement);
			this.Children.Add(_textElement);
		}

		internal override void Dispose()
		{
			// The flag marks an image this label must dispose; it is cleared so a later dispose or
			// image update does not dispose it twice.
			if (DisposeSmallImage)
			{
				_imageElement.Image.Dispose();
				DisposeSmallImage = false;
			}
			base.Dispose();
		}

		internal override bool SupportsImageProperty()
		{
			return true;
		}

		/// <summary>
		/// Inside a list item the mnemonic clicks that item; otherwise it goes to the first
		/// following sibling that handles mnemonics, and that sibling's result is returned. False
		/// when there is no parent or no such sibling.
		/// </summary>
		bool IMnemonicElement.HandleMnemonic()
		{
			if (Parent != null)
			{
				XRibbonListItem item = Parent as XRibbonListItem;
				if (item != null)
				{
					item.DoClick();
					return true;
				}
				ElementList list = Parent.Children;
				if (list != null)
				{
					// If this label is not in the list, IndexOf gives -1 and the scan starts at
					// index 0.
					int startIndex = list.IndexOf(this) + 1;
					for (int i = startIndex; i < list.Count; i++)
					{
						IMnemonicElement ime = list[i] as IMnemonicElement;
						if (ime != null)
							return ime.HandleMnemonic();
					}
				}
			}
			return false;
		}

		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.StaticText; }
		}

		protected override string AccName
		{
			get { return this.Text; }
		}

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
				if (_textElement.Text != value)
				{
					_textElement.Text = value;
					// Layout is refreshed only when the text changes; the width setters below
					// refresh it even when the value is unchanged.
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
		/// Maps a dynamic style name to a brush or colour, choosing disabled or hosting variants;
		/// true means the name was handled, false leaves it to other code.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			StyleColorSet cs = (ds.Owner as XStyleSet).RibbonStyle.ColorSet;
			switch (ds.Name)
			{
				case "HeaderPanel":
					{
						if (IsHostedInAppMenuWholeForm)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButton);
						else
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.MenuHeader);
						return true;
					}
				case "HeaderText":
					{
						if (IsHostedInAppMenuWholeForm)
							ds.ForeColor = cs[StyleColor.AppButtonText];
						else
							ds.ForeColor = cs[StyleColor.MenuHeaderText];
						return true;
					}
				case "NormalText":
					{
						if(!IsEnabled)
							ds.ForeColor = cs[StyleColor.DisabledText];
						else
							ds.ForeColor = cs[StyleColor.Text];
						return true;
					}
				case "ConfigText":
					{
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.ToolBarDisabledText];
						else
							ds.ForeColor = cs[StyleColor.ToolBarText];
						return true;
					}
				case "QatText":
					{
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.FormItemDisabledText];
						else
							ds.ForeColor = cs[StyleColor.FormItemText];
						return true;
					}
				case "OuterText":
					{
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.StatusBarDisabledText];
						else
							ds.ForeColor = cs[StyleColor.StatusBarText];
						return true;
					}
				case "BoldText":
				case "LabelText":
					{
						// The hot colour needs a parent that is both hit-testable and hot, so
						// header rows in a list never show it.
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.DropDownDisabledText];
						else if (this.Parent.HitTestable && this.Parent.IsHot)
							ds.ForeColor = cs[StyleColor.DropDownHotText];
						else
							ds.ForeColor = cs[StyleColor.DropDownText];
						return true;
					}
			}
			return false;
		}

		/// <summary>
		/// In custom mode nothing changes and true is returned. Otherwise an owned old image is
		/// disposed and a new one is fetched. True is returned only when an image appeared or
		/// disappeared (the XOR) in a host that shows images. The old reference is kept after
		/// disposal only for that null check.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (CustomMode)
				return true;
			Image oldImage = _imageElement.Image;
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				oldImage.Dispose();
			}
			_imageElement.Image = GetSourceSmallImage();
			if (!IsHostedInComboBox && !IsHostedInMenu && !IsHostedInAppMenu && (oldImage != null) ^ (_imageElement.Image != null))
				return true;
			return false;
		}

		/// <summary>
		/// Visibility needs both a source image and permission. A null image hides the element even
		/// in hosts that allow images.
		/// </summary>
		private void UpdateImage(bool allowImage, RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_imageElement.Image.Dispose();
			}
			Image src = GetSourceSmallImage(rs, pal);
			_imageElement.Image = src;
			_imageElement.Visible = src != null && allowImage;
		}

		/// <summary>
		/// Branch order decides the look. The top bar is checked first, and the menu-header styling
		/// applies only to a combo box, menu or app-menu host that matched none of the earlier
		/// hosts. Each image slot is 16 logical pixels, scaled and then grown by its style's
		/// spacing.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			bool hasValidImage = !IsHostedInComboBox && !IsHostedInMenu && !IsHostedInAppMenu;
			_textElement.AeroMode = false;

			if (IsHostedInTopBar)
			{
				UpdateImage(hasValidImage, rs, StyleImagePalette.FormItem);

				Height = rs.ConstSet[StyleConst.QatItemHeight];
				Style = xss[XComboEditStyles.ComboEdit];
				_textElement.Style = xss[XQatStyles.QatText];
				// Text height is the font height grown by the text style's vertical insets.
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageSpaceRightOuter : XCommonStyles.ImageSpaceLeftOuter];
				int imgSize = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(imgSize, imgSize);
			}
			else if (IsHostedInGroup || IsHostedInToolConfigBar)
			{
				if (IsHostedInConfigBar)
				{
					UpdateImage(hasValidImage, rs, StyleImagePalette.FormItem);
					_textElement.Style = xss[XCommonStyles.ConfigText];
				}
				else
				{
					UpdateImage(hasValidImage, rs, StyleImagePalette.RibbonItem);
					_textElement.Style = xss[XCommonStyles.NormalText];
				}

				Height = rs.ConstSet[StyleConst.SmallItemHeight];
				Style = xss[XComboEditStyles.ComboEdit];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageSpaceRightConfig : XCommonStyles.ImageSpaceLeftConfig];
				int imgSize = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(imgSize, imgSize);
			}
			else if (IsHostedInListItem)
			{
				UpdateImage(hasValidImage, rs, StyleImagePalette.DropDown);

				// XRibbonListItem turns off its own hit testing when it holds a separator, before
				// it styles its children, so the label sees that here. It then shows as a bold
				// header with no image.
				if (!Parent.HitTestable)
				{
					Style = xss[XAppMenuStyles.ListItemHeaderLabel];
					_textElement.Style = xss[XMenuStyles.BoldText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
					_imageElement.Visible = false;
				}
				else
				{
					Style = xss[XAppMenuStyles.ListItemLabel];
					_textElement.Style = xss[XMenuStyles.LabelText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageSpaceRightOuter : XCommonStyles.ImageSpaceLeftOuter];
					int imgSize = Util.Scale(16);
					_imageElement.Size = _imageElement.Style.Inflate(imgSize, imgSize);
				}

				// The label itself is never hit-testable inside a list item.
				HitTestable = false;
			}
			else if (IsHostedInStatusBar)
			{
				UpdateImage(hasValidImage, rs, StyleImagePalette.StatusBar);

				Height = rs.ConstSet[StyleConst.StatusBarHeight];
				Style = xss[XStatusBarStyles.TextArea];
				_textElement.Style = xss[XCommonStyles.OuterText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageSpaceRightOuter : XCommonStyles.ImageSpaceLeftOuter];
				int imgSize = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(imgSize, imgSize);
			}
			else if (!hasValidImage)
			{
				Style = xss[XMenuStyles.HeaderPanel];
				_textElement.Style = xss[XMenuStyles.HeaderText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.MenuHeaderFontHeight);
			}
		}

		/// <summary>
		/// Theme counterpart of ApplyStyleSet. It loads the image with no ribbon style, and its
		/// branch order differs, because the menu case is tested before the list-item case.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			bool hasValidImage = !IsHostedInComboBox && !IsHostedInMenu && !IsHostedInAppMenu;
			UpdateImage(hasValidImage, null, StyleImagePalette.RibbonItem);
			_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.ImageSpaceRight : RibbonStyles.ImageSpaceLeft];

			_textElement.AeroMode = false;
			_textElement.Height = Util.Scale(20); // Default height.
			// The content style is cloned, so setting FontPadding or the list-item padding below
			// does not change the theme's shared style.
			Style style = theme[RibbonStyles.Content].Clone();
			// Suppress overlapping text.
			if (HasFontPadding)
				style.FontPadding = true;
			_textElement.Style = style;

			if (IsHostedInGroup)
			{
				Style = CustomizeInnerStyle(theme[RibbonStyles.Label]);
			}
			else if (IsHostedInStatusBar)
			{
				Height = -1;
				Style = CustomizeOuterStyle(theme[StatusBarStyles.TextArea]);
			}
			else if (!hasValidImage)
			{
				Style = CustomizeMenuBoldStyle(theme[DropDownStyles.Label]);
			}
			else if (IsHostedInListItem)
			{
				style = theme[ListItemStyles.Label];
				if (!Parent.HitTestable)
				{
					Style = CustomizeMenuBoldStyle(style);
					_imageElement.Visible = false;
				}
				else
					Style = CustomizeMenuStyle(style);
				// This pads the cloned content style given to the text element, not the list-item
				// style just read from the theme.
				_textElement.Style.Padding = Util.ThickScale(2, 0, 0, 0);
				HitTestable = false;
			}
			else if (IsHostedInToolBar)
			{
				if (IsOnNonBorderedToolBar)
				{
					style = CustomizeInnerStyle(theme[RibbonStyles.Label]);
					style.Padding = Util.ThickScale(3, 1, 4, 1);
					style.Disabled.Padding = style.Padding;
					Style = style;
				}
				else
				{
					// Both flags give the centre style, only doLeft the right style, only doRight
					// the left style, and neither the plain item style.
					bool doLeft, doRight;
					CheckItemPlace(out doLeft, out doRight);
					if (doLeft)
					{
						if (doRight)
							style = theme[ToolBarStyles.ItemCenter];
						else
							style = theme[ToolBarStyles.ItemRight];
					}
					else if (doRight)
						style = theme[ToolBarStyles.ItemLeft];
					else
						style = theme[ToolBarStyles.Item];
					Style = CustomizeInnerStyle(style);
				}
			}
			else if (IsHostedInOuterBar)
			{
				Style = CustomizeOuterStyle(theme[OuterStyles.Item]);
				if (IsOnAeroTopBar || IsOnAeroConfig)
				{
					_textElement.AeroMode = true;
					return;
				}
			}
		}

		internal override Rectangle GetTextRect(XView xView)
		{
			return xView.GetBounds(_textElement);
		}

		protected override void LayoutChildren(Graphics g)
		{
			// An automatic tooltip from an earlier truncation is removed first, so a stale one
			// neither stays once the text fits nor blocks the ToolTip.Length check below.
			if (LabelInToolTip)
			{
				ToolTip = string.Empty;
				LabelInToolTip = false;
			}
			// Assigning the text to itself resets the shown text to the full text, undoing any
			// earlier truncation.
			_textElement.Text = _textElement.Text;
			// Truncation runs only when a maximum width or status-bar space is set.
			if (_textElement.MaxTextWidth > 0 || _textElement.SbAvailableSpace > 0)
			{
				_textElement.UpdateText(g);
				if (_textElement.InnerText.Length != _textElement.Text.Length && ToolTip.Length == 0)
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
			// OnHotChanged fires only when the hot flag really flipped, e.g. old flags hot and
			// IsHot false gives false ^ true = true.
			if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
				OnHotChanged();
		}

		/// <summary>
		/// Also drops any status-bar space limit and reports true when either the base or this step
		/// changed something.
		/// </summary>
		internal override bool DisableAutoHidden()
		{
			bool update = base.DisableAutoHidden();
			if (_textElement.SbAvailableSpace > 0)
			{
				_textElement.SbAvailableSpace = 0;
				update = true;
			}
			return update;
		}

		/// <summary>
		/// Text keeps the full string, while base.Text holds what is drawn and may end in an
		/// ellipsis.
		/// </summary>
		internal class InnerTextElement : TextElement
		{
			private string _fullText = string.Empty;
			private bool _aeroMode;
			private int _minTextWidth;
			private int _maxTextWidth;
			private int _sbAvailableSpace;

			internal InnerTextElement()
				: base()
			{
			}

			/// <summary>
			/// Null becomes empty, and each set also resets the shown text to the full string.
			/// </summary>
			public new string Text
			{
				get
				{
					return _fullText;
				}
				set
				{
					if (value == null)
						value = string.Empty;
					_fullText = value;
					base.Text = value;
				}
			}

			internal string InnerText
			{
				get
				{
					return base.Text;
				}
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
				set
				{
					_maxTextWidth = value;
					// The shown text goes back to the full text so the new limit is applied from
					// scratch at the next truncation.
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
				set
				{
					if (_sbAvailableSpace != value)
					{
						int old = _sbAvailableSpace;
						_sbAvailableSpace = value;
						// The shown text is reset when there is no maximum width, or when the old
						// or new space is below the maximum or minimum. E.g. max 100, min 50, old
						// 120, new 200 makes no test true, so nothing is reset.
						if (_maxTextWidth == 0 || value < _maxTextWidth || value < _minTextWidth || old < _maxTextWidth || old < _minTextWidth)
						{
							base.Text = _fullText;
							SetDirty();
						}
					}
				}
			}

			/// <summary>
			/// The minimum width is capped by the status-bar space when both are positive, e.g. min
			/// 80 and space 60 give 60.
			/// </summary>
			internal int GetMinWidth()
			{
				int result = _minTextWidth;
				if (result > 0 && _sbAvailableSpace > 0 && result > _sbAvailableSpace)
					result = _sbAvailableSpace;
				return result;
			}

			internal bool AeroMode
			{
				get
				{
					return _aeroMode;
				}
				set
				{
					_aeroMode = value;
				}
			}

			public override void RenderContent(Graphics g, Rectangle r)
			{
				// The glowing caption is drawn only in aero mode when visual styles are supported.
				// Otherwise normal rendering is used.
				if (!_aeroMode || !System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
				{
					base.RenderContent(g, r);
					return;
				}

				string txt = Util.RemoveHotKeyPrefix(Text);
				if (txt.Length == 0)
					return;
				Style ds = base.Style;
				XRibbon ribbon = (XRibbon)GetParentOfType(typeof(XRibbon));
				// Near gives 0, Far 2, and Center, other alignments or no style give 1. RTL comes
				// from the nearest XRibbon ancestor, or false when there is none.
				int centerMode = 1;
				if (ds != null)
				{
					if (ds.HorizontalAlignment == Alignment.Center)
						centerMode = 1;
					else if (ds.HorizontalAlignment == Alignment.Near)
						centerMode = 0;
					else if (ds.HorizontalAlignment == Alignment.Far)
						centerMode = 2;
				}
				Util.DrawGlowingCaption(g, txt, GetFont(this), r, centerMode,
					GetForeColor(this, false), false, ribbon != null ? ribbon.Rtl : false);
			}

			/// <summary>
			/// Works only when dirty and clears the dirty flag even without AutoSize. With
			/// AutoWidth the width is measured unconstrained (-1), otherwise within the current
			/// content width. The result is widened to GetMinWidth and grown by the style.
			/// </summary>
			public override void Layout(Graphics g)
			{
				if (IsDirty)
				{
					if (AutoSize)
					{
						Style style = RenderStyle;
						Rectangle r = ContentBounds;
						r.Size = Measure(style, g, GetValue(), AutoWidth ? -1 : r.Width);
						int w = GetMinWidth();
						if (w > 0 && r.Width < w)
							r.Width = w;
						r = style.Inflate(r);
						SetSize(r.Size);
					}
					SetDirty(false);
				}
			}

			/// <summary>
			/// The limit is the smaller positive value of the maximum width and status-bar space;
			/// 1000000 stands for no limit. Each pass that is too wide drops one character and
			/// makes the last kept one an ellipsis, e.g. "Hello" to "Hel…" to "He…". The loop stops
			/// once the text fits or is one character long. base.Text is written only if something
			/// was cut.
			/// </summary>
			internal void UpdateText(Graphics g)
			{
				bool truncated = false;
				string txt = _fullText;
				Style style = RenderStyle;

				System.Text.StringBuilder sb = new System.Text.StringBuilder(txt);
				int count = txt.Length;
				bool ok = false;

				int availableWidth = 1000000;
				if ((_maxTextWidth > 0) && (_maxTextWidth < availableWidth))
					availableWidth = _maxTextWidth;
				if ((_sbAvailableSpace > 0) && (_sbAvailableSpace < availableWidth))
					availableWidth = _sbAvailableSpace;
				while ((count > 1) && !ok)
				{
					Rectangle rb = Rectangle.Empty;
					rb.Size = Measure(style, g, txt, -1 );
					rb = style.Inflate(rb);
					ok = true;
					if (rb.Width > availableWidth)
					{
						truncated = true;
						count--;
						// Do not cut half of the &&.
						bool hotKeyPrefix = true;
						// Counts the run of '&' just before the ellipsis; an odd run removes one
						// more character. E.g. keeping "Save&" of "Save&&Exit" would split the
						// pair, so the result is "Save…".
						int i = count - 2;
						while (i >= 0 && sb[i] == '&')
						{
							i--;
							hotKeyPrefix = !hotKeyPrefix;
						}
						if (!hotKeyPrefix)
							count--;
						sb.Length = count;
						sb[count - 1] = '…';
						txt = sb.ToString();
						ok = false;
					}
				}
				if (truncated)
					base.Text = txt;
			}

			/// <summary>
			/// Skipped when a maximum width is set. After measuring it walks up from this element.
			/// Text that is wider than the current element is shortened and measured again.
			/// Reaching the XRibbonListItem means it fits. Otherwise the visible siblings are
			/// added, and the parent's style insets grow the width before the parent is checked.
			/// </summary>
			internal void UpdateListItemText(Graphics g)
			{
				if (_maxTextWidth > 0)
					return;
				bool truncated = false;
				string txt = _fullText;
				Style style = RenderStyle;

				System.Text.StringBuilder sb = new System.Text.StringBuilder(txt);
				int count = txt.Length;
				bool ok = false;

				while ((count > 1) && !ok)
				{
					Rectangle rb = Rectangle.Empty;
					rb.Size = Measure(style, g, txt, -1);
					rb = style.Inflate(rb);
					Element pe = this;
					ok = true;
					while (true)
					{
						if (rb.Width > pe.Width)
						{
							truncated = true;
							count--;
							// Do not cut half of the &&.
							bool hotKeyPrefix = true;
							int i = count - 2;
							while (i >= 0 && sb[i] == '&')
							{
								i--;
								hotKeyPrefix = !hotKeyPrefix;
							}
							if (!hotKeyPrefix)
								count--;
							sb.Length = count;
							sb[count - 1] = '…';
							txt = sb.ToString();
							ok = false;
							break;
						}
						else if (pe is XRibbonListItem)
							break;
						else
						{
							XRibbonLabel.InnerTextElement.GetParentRect(pe, ref rb);
							pe = pe.Parent;
							rb = pe.RenderStyle.Inflate(rb);
						}
					}
				}
				if (truncated)
					base.Text = txt;
			}

			/// <summary>
			/// Adds the width of each visible sibling plus one spacing, but only when the parent
			/// has more than one child. E.g. siblings 20 and 30 wide with spacing 4 add 58.
			/// </summary>
			private static void GetParentRect(Element e, ref Rectangle rc)
			{
				Element parent = e.Parent;
				if (parent.Children.Count > 1)
				{
					Size childSpacing = parent.RenderStyle.ChildSpacing;
					foreach (Element se in parent.Children)
					{
						if (se == e)
							continue;
						if (se.Visible)
							rc.Width += se.Bounds.Width + childSpacing.Width;
					}
				}
			}
		}
	}
}
