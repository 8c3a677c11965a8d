/*
 * Implements the visual element behind a ribbon toggle button, adding to XRibbonButton a checked
 * state, separate small and large images shown while checked, and styling that depends on that
 * state. The toggle state lives in the CheckButtonElement made by CreateButton and is read through
 * Pressed. Image loading (UpdateImages, GetSourceSmallPressedImage, GetSourceLargePressedImage),
 * image switching (SwitchToSmallImage, SwitchToLargeImage, UpdateSmallImage, UpdateLargeImage) and
 * the style code all branch on it. Pressed images may be copies made by monochrome conversion or
 * resizing, and the DisposeSmallPressedImage and DisposeLargePressedImage flags track whether this
 * element owns them, so reloads, resizes and Dispose free only owned images. ApplyStyleSet turns
 * CustomMode on and relies on UpdateStyle for per-state colors, while ApplyTheme turns it off and
 * assigns theme styles by where the item is hosted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Element for a ribbon toggle button; its checked state is the CheckState of the underlying
	/// check button element, and it keeps its own pair of pressed images next to the normal images
	/// handled by the base class.
	/// </summary>
	internal class XRibbonToggleButton : XRibbonButton
	{
		/// <summary>
		/// Image shown in small layouts while checked; owned by this element only while
		/// DisposeSmallPressedImage is true, otherwise it belongs to an ImageList or the shared
		/// item.
		/// </summary>
		private Image _smallPressedImage;
		/// <summary>
		/// Image shown in large layouts while checked; ownership follows DisposeLargePressedImage
		/// in the same way as the small image.
		/// </summary>
		private Image _largePressedImage;

		internal XRibbonToggleButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		/// <summary>
		/// Frees only the pressed images this element owns, clearing each flag before disposing so
		/// a repeated call cannot dispose the same image twice, then lets the base class release
		/// its own resources.
		/// </summary>
		internal override void Dispose()
		{
			if (DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				_smallPressedImage.Dispose();
				_smallPressedImage = null;
			}
			if (DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				_largePressedImage.Dispose();
				_largePressedImage = null;
			}
			base.Dispose();
		}

		#region Accessibility
		/// <summary>
		/// Inside a menu or the application menu the item reports itself as a menu item; everywhere
		/// else it is a push button.
		/// </summary>
		protected override AccessibleRole AccRole
		{
			get
			{
				if (IsHostedInMenu || IsHostedInAppMenu)
					return AccessibleRole.MenuItem;
				return AccessibleRole.PushButton;
			}
		}

		/// <summary>
		/// Adds the Pressed flag to the base state while the button is checked, so accessibility
		/// clients can read the toggle state.
		/// </summary>
		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates state = base.AccState;
				if (Pressed)
					state |= AccessibleStates.Pressed;
				return state;
			}
		}

		/// <summary>
		/// Menu-hosted items name the action after what a click will do next: "Check" when
		/// currently unchecked, "Uncheck" when checked; other hosts always report "Press".
		/// </summary>
		protected override string AccDefaultAction
		{
			get
			{
				if (IsHostedInMenu || IsHostedInAppMenu)
				{
					if (!Pressed)
						return "Check";
					return "Uncheck";
				}
				return "Press";
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The cast holds because CreateButton returns a RibbonToggleButtonElement, which this
		/// property treats as a CheckButtonElement.
		/// </summary>
		internal CheckButtonElement CheckButton
		{
			get
			{
				return (CheckButtonElement)_button;
			}
		}

		/// <summary>
		/// Only CheckState.Checked counts as pressed, so an indeterminate state reads as not
		/// pressed; the setter goes through Checked, which the element handles itself.
		/// </summary>
		internal bool Pressed
		{
			get
			{
				return CheckButton.CheckState == CheckState.Checked;
			}
			set
			{
				CheckButton.Checked = value;
			}
		}

		internal Image SmallPressedImage
		{
			get
			{
				return _smallPressedImage;
			}
		}

		internal Image LargePressedImage
		{
			get
			{
				return _largePressedImage;
			}
		}
		#endregion

		#region Image overrides
		/// <summary>
		/// While unchecked this defers entirely to the base. While checked it reloads the small
		/// pressed image and places it according to the host; true is returned in CustomMode or
		/// when a pressed image appears where there was none, false after the image was placed in
		/// the current layout.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (!Pressed)
				return base.UpdateSmallImage();
			// In CustomMode the style-set path owns the images, so nothing is reloaded here.
			if (CustomMode)
				return true;
			// The old reference is kept only to compare presence afterwards; if it was owned it is
			// disposed here, so it must not be drawn again.
			Image oldSmallPressedImage = _smallPressedImage;
			if (DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				oldSmallPressedImage.Dispose();
				_smallPressedImage = null;
			}
			// Passing a null style skips monochrome conversion; the result is still resized to the
			// scaled 16-pixel size.
			_smallPressedImage = GetSourceSmallPressedImage(null);
			// With no pressed image available the normal small image is used instead.
			if (_smallPressedImage == null)
				return base.UpdateSmallImage();
			// Here the new image is known to be non-null, so the test is true exactly when there
			// was no previous pressed image; for example, the first time a checked button gets a
			// pressed image this returns true.
			if ((oldSmallPressedImage != null) ^ (_smallPressedImage != null))
				return true;
			if (IsHostedInGroup)
			{
				// Medium size may use the small image only when the group sizing allows MediumToCG
				// and the item is not restricted to large images; for example LargeImageOnly
				// forces this to false even with MediumToCG set.
				bool allowMediumCG = (GroupSizing & GroupSizing.MediumToCG) != 0;
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
					allowMediumCG = false;

				// Inside a group the small pressed image replaces the current one when there is no
				// large pressed image, or when medium sizing is allowed.
				if (_largePressedImage == null || (_smallPressedImage != null && allowMediumCG))
				{
					SwitchToSmallImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				// Application menu items prefer the large image, so the small one is shown only
				// when no large pressed image exists.
				if (_largePressedImage == null)
					Image = _smallPressedImage;
			}
			else
				SwitchToSmallImage();

			return false;
		}

		/// <summary>
		/// Mirror of UpdateSmallImage for the large pressed image; while unchecked the base handles
		/// it, and the same true/false cases apply, plus a true return in a group when the large
		/// image is oversized.
		/// </summary>
		internal override bool UpdateLargeImage()
		{
			if (!Pressed)
				return base.UpdateLargeImage();
			if (CustomMode)
				return true;
			Image oldLargePressedImage = _largePressedImage;
			if (DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				oldLargePressedImage.Dispose();
				_largePressedImage = null;
			}
			// This call also resets and may set SuperLargePressedImage, which the group branch
			// below reads.
			_largePressedImage = GetSourceLargePressedImage(null);
			if (_largePressedImage == null)
				return base.UpdateLargeImage();
			if ((oldLargePressedImage != null) ^ (_largePressedImage != null))
				return true;
			if (IsHostedInGroup)
			{
				bool allowMediumCG = (GroupSizing & GroupSizing.MediumToCG) != 0;
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
					allowMediumCG = false;

				// The large image is used in a group when there is no small pressed image or
				// medium sizing is not allowed, the opposite of the condition in UpdateSmallImage.
				if (_largePressedImage != null && (_smallPressedImage == null || !allowMediumCG))
				{
					// An oversized large image, either the element's or the pressed one, is not
					// switched in place; true is returned instead.
					if (SuperImageMode || SuperLargePressedImage)
					{
						return true;
					}

					// Show large image and return false to perform re-layout.
					SwitchToLargeImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				// Application menu items show the large pressed image directly when it exists.
				if (_largePressedImage != null)
					Image = _largePressedImage;
			}
			else if (DisposeSmallPressedImage)
			{
				// Load new small image instead of _smallLargeImage to avoid the extra blowup/resize step.
				DisposeSmallPressedImage = false;
				// Reached only outside groups and menus when the small pressed image is an owned
				// copy; it is reloaded and shown as the small image.
				_smallPressedImage.Dispose();
				_smallPressedImage = null;
				_smallPressedImage = GetSourceSmallPressedImage(null);
				SwitchToSmallImage();
			}
			return false;
		}

		/// <summary>
		/// Supplies the element type whose checked state backs Pressed and the CheckButton cast.
		/// </summary>
		protected override C1.Framework.ButtonElement CreateButton()
		{
			return new RibbonToggleButtonElement();
		}
		#endregion

		#region Style overrides
		/// <summary>
		/// Sets colors, borders and brushes on a named dynamic style from the toggle state
		/// (Pressed), the element's own press state (IsPressed), hover (IsHot) and enablement.
		/// Returns true for each style name listed here, even when no property changed, and false
		/// for any other name.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle ribbonStyle = ((XStyleSet) ds.Owner).RibbonStyle;
			StyleColorSet sc = ribbonStyle.ColorSet;
			switch (ds.Name)
			{
				case "LargeButton":		// extending
				case "SmallButton":	// extending
				case "VerticalButton":
					// When checked: a press in progress shows the pressed brush, hover adds a
					// one-pixel scaled border with the hot-toggled border color, and otherwise the
					// toggled brush marks the checked state.
					if (Pressed)
					{
						if (IsPressed)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						}
						else if (IsHot)
						{
							ds.Border = Util.ThickScale(1);
							ds.BorderBrush = sc.GetBrush(StyleColor.HotToggledBorder);
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(Pressed ? StyleBrush.Hot : StyleBrush.PressedHot);
						}
						else
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.Toggled);
						}
					}
					else if (IsPressed)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(Pressed ? StyleBrush.PressedHot : StyleBrush.Hot);
					}
					return true;
				// Same state order as the ribbon buttons above, using the toolbar brushes and
				// toolbar border color.
				case "ToolBarButton":
					if (Pressed)
					{
						if (IsPressed)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.ToolBarPressed);
						}
						else if (IsHot)
						{
							ds.Border = Util.ThickScale(1);
							ds.BorderBrush = sc.GetBrush(StyleColor.ToolBarHotToggledBorder);
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(Pressed ? StyleBrush.ToolBarHot : StyleBrush.ToolBarPressedHot);
						}
						else
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.ToolBarToggled);
						}
					}
					else if (IsPressed)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(StyleBrush.ToolBarPressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(Pressed ? StyleBrush.ToolBarPressedHot : StyleBrush.ToolBarHot);
					}
					return true;
				case "ListItemButton":
					// List item buttons get state brushes only when the element has the KeepPress
					// flag; without it the style is left untouched. A checked item under the mouse
					// also gets the hot-toggled border.
					if (GetFlags(ElementFlags.KeepPress))
					{
						if (IsPressed)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.DropDownPressedItem);
						}
						else if (IsHot)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.DropDownHotItem);
							if (Pressed)
							{
								ds.Border = Util.ThickScale(1);
								ds.BorderBrush = sc.GetBrush(StyleColor.HotToggledBorder);
							}
						}
					}
					return true;
				case "MenuItem":
					// Whole-form application menu items and ordinary drop-down items use different
					// hot brushes; only hover changes the background.
					if (IsHostedInAppMenuWholeForm)
					{
						if (IsHot)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.AppMenuHotItem);
						}
					}
					else
					{
						if (IsHot)
						{
							ds.BackBrushProvider = ribbonStyle.BrushSet
								.GetBrushProvider(StyleBrush.DropDownHotItem);
						}
					}
					return true;
				case "MenuToggleImageCell":
					// The image cell shows the checked look while checked or being pressed.
					if (Pressed || IsPressed)
					{
						bool showCheckBox = true;
						// Show check box form other image if no image available
						if (_imageElement.Image == null)
						{
							ds.BackImage = ribbonStyle.GlyphSet.GetColored(StyleGlyph.MenuCheckMark, sc[StyleColor.MenuCheckMark], false);
							// Show check box no form other image if no check group is available
							// instead, the whole item is showing pressed background color.
							RibbonToggleButton toggleButton = RibbonItem as RibbonToggleButton;
							// The box border and brush are dropped when the item is not a
							// RibbonToggleButton, or has no toggle group and an empty group name;
							// only the check mark glyph remains then.
							if (toggleButton == null || (toggleButton.GetToggleGroup() == null && toggleButton.SharedToggleButton.ToggleGroupName.Length == 0))
								showCheckBox = false;
						}
						if (showCheckBox)
						{
							ds.Border = Util.ThickScale(1);
							ds.BorderBrush = sc.GetBrush(StyleColor.MenuCheckBoxBorder);
							ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.MenuCheckBox);
						}
					}
					return true;
				case "StatusButton":
					// Status bar buttons show the same pressed brush whether checked or being
					// pressed.
					if (IsPressed || Pressed)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(StyleBrush.StatusBarPressedItem);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = ribbonStyle.BrushSet
							.GetBrushProvider(StyleBrush.StatusBarHotItem);
					}
					return true;
				case "BoldText":
					// Text colors are chosen in the order disabled, hot, normal; the toggle state
					// does not affect bold menu text.
					if (!IsEnabled)
						ds.ForeColor = sc[StyleColor.DropDownDisabledText];
					else if (IsHot)
						ds.ForeColor = sc[StyleColor.DropDownHotText];
					else
						ds.ForeColor = sc[StyleColor.MenuBoldText];
					return true;
				case "MenuText":
				case "LabelText":
				case "DescriptionElement":
					// Application-menu text uses its own palette; other menus use drop-down
					// colors, with the same disabled, hot, normal order.
					if (IsHostedInAppMenuWholeForm)
					{
						if (!IsEnabled)
							ds.ForeColor = sc[StyleColor.AppMenuItemDisabledText];
						else if (IsHot)
							ds.ForeColor = sc[StyleColor.AppMenuItemHotText];
						else
							ds.ForeColor = sc[StyleColor.AppMenuItemText];
					}
					else
					{
						if (!IsEnabled)
							ds.ForeColor = sc[StyleColor.DropDownDisabledText];
						else if (IsHot)
							ds.ForeColor = sc[StyleColor.DropDownHotText];
						else
							ds.ForeColor = sc[StyleColor.DropDownText];
					}
					return true;
				case "CenteredText":
				case "NormalText":
					// Priority is disabled, then active press, then hover, then checked, then
					// normal; for example a checked button under the mouse gets the hot text
					// color, not the toggled one.
					if (!IsEnabled)
						ds.ForeColor = sc[StyleColor.DisabledText];
					else if (IsPressed)
						ds.ForeColor = sc[StyleColor.PressedText];
					else if (IsHot)
						ds.ForeColor = sc[StyleColor.HotText];
					else if (Pressed)
						ds.ForeColor = sc[StyleColor.ToggledText];
					else
						ds.ForeColor = sc[StyleColor.Text];
					return true;
				case "ConfigText":
					// Same priority as NormalText using the toolbar colors.
					if (!IsEnabled)
						ds.ForeColor = sc[StyleColor.ToolBarDisabledText];
					else if (IsPressed)
						ds.ForeColor = sc[StyleColor.ToolBarPressedText];
					else if (IsHot)
						ds.ForeColor = sc[StyleColor.ToolBarHotText];
					else if (Pressed)
						ds.ForeColor = sc[StyleColor.ToolBarToggledText];
					else
						ds.ForeColor = sc[StyleColor.ToolBarText];
					return true;
				case "QatText":
					// Disabled and normal colors depend on whether the item sits in the chevron
					// bar; the pressed, hot and toggled colors are shared with normal text.
					if (!IsEnabled)
						ds.ForeColor = sc[IsHostedInShevron ? StyleColor.ShevronBarDisabledText : StyleColor.QatToolBarDisabledText];
					else if (IsPressed)
						ds.ForeColor = sc[StyleColor.PressedText];
					else if (IsHot)
						ds.ForeColor = sc[StyleColor.HotText];
					else if (Pressed)
						ds.ForeColor = sc[StyleColor.ToggledText];
					else
						ds.ForeColor = sc[IsHostedInShevron ? StyleColor.ShevronBarText : StyleColor.QatToolBarText];
					return true;
				case "OuterText":
				case "OuterTextWithHotKey":
					// Status bar text treats checked and being pressed alike.
					if (!IsEnabled)
						ds.ForeColor = sc[StyleColor.StatusBarDisabledText];
					else if (IsPressed || Pressed)
						ds.ForeColor = sc[StyleColor.StatusBarPressedText];
					else if (IsHot)
						ds.ForeColor = sc[StyleColor.StatusBarHotText];
					else
						ds.ForeColor = sc[StyleColor.StatusBarText];
					return true;
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Styles the element from a style set for its host location. The first call switches into
		/// CustomMode and clears the button's own press flag; later calls only restyle. Each host
		/// branch reloads images with the palette it needs, then sets styles and sizes scaled from
		/// 16 or 32 pixels.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle ribbonStyle = xss.RibbonStyle;
			// The press flag is cleared only when entering CustomMode; ApplyTheme restores it from
			// Pressed when leaving.
			if (!CustomMode)
			{
				CustomMode = true;
				_button.IsPressed = false;
			}
			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			Style = xss[XCommonStyles.SpreadContents];
			SuperImageMode = false;
			
			// Group items get sizes and the choice between small and large images through
			// UpdateGroupSizing rather than directly here.
			if (IsHostedInGroup)
			{
				UpdateImages(ribbonStyle);
				_text2Element.Style = xss[XCommonStyles.CenteredText];
				_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
				UpdateGroupSizing(GroupSizing, xss);
			}
			else if (IsHostedInTopBar)
			{
				UpdateImages(ribbonStyle, StyleImagePalette.FormItem);

				Height = ribbonStyle.ConstSet[StyleConst.QatItemHeight];

				// The top bar has two looks: items in the outer bar use toolbar styling, the rest
				// use QAT text on a small button.
				if (IsHostedInOuterBar)
				{
					Button.Style = xss[XElementStyles.ToolBarButton];
					_textElement.Style = xss[XCommonStyles.ConfigText];
				}
				else
				{
					Button.Style = xss[XElementStyles.SmallButton];
					_textElement.Style = xss[XQatStyles.QatText];
				}
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				// Image size is the scaled 16 pixels plus whatever the style adds through Inflate.
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
			}
			else if (IsHostedInToolConfigBar)
			{
				if (IsHostedInConfigBar)
				{
					UpdateImages(ribbonStyle, StyleImagePalette.FormItem);
					_textElement.Style = xss[XCommonStyles.ConfigText];
					Button.Style = xss[XElementStyles.ToolBarButton];
				}
				else
				{
					UpdateImages(ribbonStyle);
					_textElement.Style = xss[XCommonStyles.NormalText];
					Button.Style = xss[XElementStyles.SmallButton];
				}
				Height = ribbonStyle.ConstSet[StyleConst.SmallItemHeight];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ToolBarImageRtl : XCommonStyles.ToolBarImage];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
			}
			else if (IsHostedInAppMenu)
			{
				// The element switches its internal layout to application-menu mode once; after
				// that only styles change.
				if (!IsAppMenuItem)
					SetupAppMenuItemMode();
				UpdateImages(ribbonStyle, StyleImagePalette.DropDown);
				_imageElement.SetFlags(ElementFlags.RenderOnUIPhase, true, false);
				_imageElement.SetFlags(ElementFlags.Stretch, true, false);
				// Application menu items show the large image when one exists, falling back to the
				// small one, both already state-aware through GetLargeImage and GetSmallImage.
				Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
				Button.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
				int size = Util.Scale(32);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(ribbonStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInAppSubMenu)
			{
				if (!IsAppSubMenuItem)
					SetupAppSubMenuItemMode();
				UpdateImages(ribbonStyle, StyleImagePalette.DropDown);
				_imageElement.SetFlags(ElementFlags.RenderOnUIPhase, true, false);
				_imageElement.SetFlags(ElementFlags.Stretch, true, false);
				Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
				// The description element is rebuilt only when the text changed since the last
				// build, which _lastDescription records.
				if (Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(Description);
					_lastDescription = Description;
				}
				Button.Style = xss[XMenuStyles.MenuItem];
				// Inside a column panel the button is stretched to the panel width.
				if (Parent is ColumnPanel)
					Button.Width = Parent.Width;
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_imagePanel.Style = xss[XMenuStyles.LargeImagePanel];
				_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
				int size = Util.Scale(32);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.LargeLabelCell];
				_textElement.Style = xss[XMenuStyles.BoldText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
				_descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
				_descriptionElement.Style = xss[XMenuStyles.DescriptionElement];
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(ribbonStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInMenu)
			{
				if (!IsMenuItem)
					SetupMenuItemMode();
				UpdateImages(ribbonStyle, StyleImagePalette.DropDown);
				SwitchToSmallImage();
				Button.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_rightPanel.Style = xss[XCommonStyles.SpreadContents];
				_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
				int size = Util.Scale(16);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_shortcutCell.Style = xss[XMenuStyles.MenuShortcutCell];
				_shortcutElement.Style = xss[XMenuStyles.MenuText];
				_shortcutElement.Height = _shortcutElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(ribbonStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInQAT)
			{
				UpdateImages(ribbonStyle, StyleImagePalette.FormItem);

				Height = ribbonStyle.ConstSet[StyleConst.QatItemHeight];

				Button.Style = xss[XElementStyles.SmallButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
				// QAT items show either the image or the text, never both; the text style is set
				// only when it will be visible.
				if (Image != null)
				{
					_textElement.Visible = false;
				}
				else
				{
					_textElement.Style = xss[XQatStyles.QatText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_textElement.Visible = true;
				}
				// The label becomes the tooltip when no tooltip was given or the label already
				// fills it, so later label changes update it; LabelInToolTip marks that state.
				if (LabelInToolTip || ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			else if (IsHostedInStatusBar)
			{
				if (!IsStatusBarItem)
					SetupStatusBarItemMode();
				UpdateImages(ribbonStyle, StyleImagePalette.StatusBar);
				Height = ribbonStyle.ConstSet[StyleConst.StatusBarHeight];
				Button.Style = xss[XStatusBarStyles.StatusButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XCommonStyles.SpreadContents];
				// A status bar in AltMode uses the outer text style that shows hot keys.
				if (RibbonItem.RibbonControl is C1StatusBar statusBar && statusBar.AltMode)
				{
					_textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
				}
				else
				{
					_textElement.Style = xss[XCommonStyles.OuterText];
				}
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				SwitchToSmallImage();
			}
			else if (IsHostedInListItem)
			{
				UpdateImages(ribbonStyle, StyleImagePalette.DropDown);
				SwitchToSmallImage();
				Button.Style = xss[XAppMenuStyles.ListItemButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
			}
		}

		/// <summary>
		/// Styles the element from a theme for its host location and leaves CustomMode. Pressed
		/// images are reloaded without monochrome conversion, text styles are cloned before being
		/// changed, and each host branch then picks button, cell and image styles, with the checked
		/// state choosing the image cell style in menus.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			// Clear image direction flags.
			UpdateImages(null);
			// Both dimensions reset to -1, so sizes set earlier by the style-set path are not
			// kept.
			_imageElement.Size = new Size(-1, -1);

			// Leaving CustomMode restores the button's press flag from the toggle state and resets
			// Height to -1.
			if (CustomMode)
			{
				CustomMode = false;
				_button.IsPressed = Pressed;
				Height = -1;
			}

			// Clones keep the FontPadding change below from altering the theme's shared styles.
			Style textStyle = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			_textElement.Style = textStyle;
			textStyle = theme[RibbonStyles.Content2].Clone();
			_text2Element.Style = textStyle;
			// Application submenu items keep their own text heights; all other hosts get a scaled
			// 20-pixel height.
			if (!IsHostedInAppSubMenu)
			{
				_textElement.Height = Util.Scale(20);
				_text2Element.Height = Util.Scale(20);

				if (HasFontPadding)
				{
					_textElement.Style.FontPadding = true;
					_text2Element.Style.FontPadding = true;
				}
			}

			// Remove Aero color for efficiency.
			_textElement.AeroMode = false;
			_textElement.Glowing = false;

			Style = theme[RibbonStyles.OuterElement];

			if (IsHostedInGroup)
			{
				UpdateGroupSizing(GroupSizing, theme);
			}
			else if (IsHostedInStatusBar)
			{
				if (!IsStatusBarItem)
					SetupStatusBarItemMode();
				SwitchToSmallImage();
				Button.Style = CustomizeOuterStyle(theme[StatusBarStyles.ButtonInner]);
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				_textCell.Style = theme[StatusBarStyles.TextCell];
			}
			else if (IsHostedInAppMenu)
			{
				if (!IsAppMenuItem)
					SetupAppMenuItemMode();
				_imageCell.SetFlags(ElementFlags.RenderOnUIPhase, true, false);
				_imageCell.SetFlags(ElementFlags.Stretch, true, false);
				// The large image is preferred when present, as in ApplyStyleSet.
				Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
				Button.Style = CustomizeMenuStyle(theme[AppMenuStyles.ButtonInner]);
				// Clearing the Pressed sub-style keeps the whole menu button from changing look on
				// press; the checked look comes from the image cell style instead.
				Button.Style.Pressed = null;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				// The local textStyle is reused here for the image cell style. The cell gets a
				// plain style only when disabled and unchecked; otherwise an image, or no image in
				// left-to-right or right-to-left, selects the toggle variant.
				if (!_imageCell.IsEnabled && !Pressed)
					textStyle = theme[AppMenuStyles.ImageCell];
				else if (Image != null)
					textStyle = theme[AppMenuStyles.ToggleButtonImageCell];
				else if (!RightToLeft)
					textStyle = theme[AppMenuStyles.ToggleButtonNoImageCell];
				else
					textStyle = theme[AppMenuStyles.ToggleButtonRtlNoImageCell];
				_imageCell.Style = textStyle;
				_textCell.Style = theme[AppMenuStyles.LabelCell];
				_imageElement.Style = theme[FlipImageRtl ? AppMenuStyles.SmallImageRtl : AppMenuStyles.SmallImage];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				// Since arrow has space padding, we need to account for it in cell size (so menu item glyph images have uniform size)
				Size arrowSize = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
				C1.Framework.Thickness arrowCellPadding = theme[AppMenuStyles.ArrowCell].Padding;
				// The arrow cell width includes the theme's horizontal padding so menu glyphs stay
				// uniform.
				arrowSize.Width = arrowSize.Width + arrowCellPadding.Width;
				_arrowCell.Size = arrowSize;
			}
			else if (IsHostedInAppSubMenu)
			{
				if (!IsAppSubMenuItem)
					SetupAppSubMenuItemMode();
				_imageCell.SetFlags(ElementFlags.RenderOnUIPhase, true, false);
				_imageCell.SetFlags(ElementFlags.Stretch, true, false);
				Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
				if (Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(Description);
					_lastDescription = Description;
				}
				// A clone is used because its Pressed sub-style is cleared on the next line.
				Button.Style = theme[AppSubMenuStyles.ButtonInner].Clone();
				Button.Style.Pressed = null;
				if (Parent is ColumnPanel)
					Button.Width = Parent.Width;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_imagePanel.Style = theme[AppSubMenuStyles.ImagePanel];
				// Same image cell choice as in the application menu, using submenu styles.
				if (!_imageCell.IsEnabled && !Pressed)
					textStyle = theme[AppSubMenuStyles.ImageCell];
				else if (Image != null)
					textStyle = theme[AppSubMenuStyles.ToggleButtonImageCell];
				else if (!RightToLeft)
					textStyle = theme[AppSubMenuStyles.ToggleButtonNoImageCell];
				else
					textStyle = theme[AppSubMenuStyles.ToggleButtonRtlNoImageCell];
				_imageCell.Style = textStyle;
				_textCell.Style = CustomizeMenuBoldStyle(theme[AppSubMenuStyles.LabelCell]);
				_descriptionCell.Style = CustomizeMenuStyle(theme[AppSubMenuStyles.DescriptionCell]);
				_descriptionElement.Style = theme[AppSubMenuStyles.DescriptionElement];
				_imageElement.Style = theme[FlipImageRtl ? AppSubMenuStyles.SmallImageRtl : AppSubMenuStyles.SmallImage];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				// Only the arrow cell width is set here, from the scaled arrow width plus the cell
				// padding.
				int arrowWidth = Util.Scale(RibbonConst.SubMenuArrow_Size.Width);
				arrowWidth += theme[AppSubMenuStyles.ArrowCell].Padding.Width;
				_arrowCell.Width = arrowWidth;
			}
			else if (IsHostedInMenu)
			{
				if (!IsMenuItem)
					SetupMenuItemMode();
				SwitchToSmallImage();
				Button.Style = CustomizeMenuStyle(theme[DropDownStyles.ButtonInner]);
				Button.Style.Pressed = null;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_rightPanel.Style = theme[RibbonStyles.OuterElement];
				// Same image cell choice for drop-down menus.
				if (!_imageCell.IsEnabled && !Pressed)
					textStyle = theme[DropDownStyles.ImageCell];
				else if (Image != null)
					textStyle = theme[DropDownStyles.ToggleButtonImageCell];
				else if (!RightToLeft)
					textStyle = theme[DropDownStyles.ToggleButtonNoImageCell];
				else
					textStyle = theme[DropDownStyles.ToggleButtonRtlNoImageCell];
				_imageCell.Size = Util.SizeScale(RibbonConst.MenuImageCell_Size);
				_imageCell.Style = textStyle;
				_textCell.Style = theme[DropDownStyles.LabelCell];
				_shortcutCell.Style = theme[DropDownStyles.ShortcutCell];
				_arrowCell.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
				_imageElement.Style = theme[FlipImageRtl ? DropDownStyles.SmallImageRtl : DropDownStyles.SmallImage];
			}
			else if (IsHostedInListItem)
			{
				SwitchToSmallImage();
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				// Without KeepPress the hot sub-style is removed so hovering does not highlight
				// the list item; UpdateStyle applies the same flag check in the style-set path.
				textStyle = CustomizeMenuStyle(theme[ListItemStyles.Button]);
				if (!GetFlags(ElementFlags.KeepPress))
					textStyle.Hot = null;
				Button.Style = textStyle;
			}
			else
			{
				SwitchToSmallImage();
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				if (IsHostedInToolBar)
				{
					if (IsOnNonBorderedToolBar)
					{
						textStyle = theme[RibbonStyles.ButtonInner];
					}
					else
					{
						// The button style comes from the item's position in a bordered toolbar:
						// first and last gives ButtonCenter, first only gives ButtonRight, last
						// only gives ButtonLeft, neither gives Button.
						CheckItemPlace(out bool first, out bool last);
						if (first)
						{
							if (last)
								textStyle = theme[ToolBarStyles.ButtonCenter];
							else
								textStyle = theme[ToolBarStyles.ButtonRight];
						}
						else
						{
							if (last)
								textStyle = theme[ToolBarStyles.ButtonLeft];
							else
								textStyle = theme[ToolBarStyles.Button];
						}
					}
					Button.Style = CustomizeInnerStyle(textStyle);
				}
				else if (IsHostedInOuterBar)
				{
					Button.Style = CustomizeOuterStyle(theme[OuterStyles.Button]);
					// In the QAT an item with an image hides its text; a text-only item on an Aero
					// QAT takes the inner button text brush and glowing Aero text.
					if (IsHostedInQAT)
					{
						if (Image != null)
						{
							_textElement.Visible = false;
						}
						else if (IsOnAeroQAT)
						{
							Button.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
							Button.Style = CustomizeInnerStyle(Button.Style);
							_textElement.AeroMode = true;
							_textElement.Glowing = true;
						}
						// Same tooltip rule as in the style-set QAT branch.
						if (LabelInToolTip || ToolTip.Length == 0)
						{
							ToolTip = Util.RemoveHotKeyPrefix(Text);
							LabelInToolTip = true;
						}
					}
					else
					{
						// Outside the QAT, Aero top bars get the inner text brush with glow, and
						// Aero config bars get Aero text without glow.
						if (IsOnAeroTopBar)
						{
							Button.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
							Button.Style = CustomizeInnerStyle(Button.Style);
							_textElement.AeroMode = true;
							_textElement.Glowing = true;
						}
						else if (IsOnAeroConfig)
						{
							_textElement.AeroMode = true;
						}
					}
				}
			}
		}
		#region Drop Down

		/// <summary>
		/// Runs the element click first, then toggles, then raises Click, so handlers already see
		/// the new state. A RibbonToggleButton item is toggled through its own Pressed, and a
		/// checked item whose CanDepress is false stays checked; any other item toggles the element
		/// directly.
		/// </summary>
		internal override void DoClick()
		{
			ClickElement();
			RibbonToggleButton first = RibbonItem as RibbonToggleButton;
			if (first == null)
				Pressed = !Pressed;
			else if (!first.Pressed || first.CanDepress)
				first.Pressed = !first.Pressed;
			RaiseClick();
		}

		/// <summary>
		/// Only repaints; callers that need new images or layout must trigger those themselves.
		/// </summary>
		internal virtual void OnCheckedChanged()
		{
			Invalidate();
		}
		#endregion
		/// <summary>
		/// Returns the small pressed image only when checked and one exists; otherwise the normal
		/// small image.
		/// </summary>
		protected override Image GetSmallImage()
		{
			if (!Pressed || SmallPressedImage == null)
				return SmallImage;
			return SmallPressedImage;
		}

		/// <summary>
		/// Returns the large pressed image only when checked and one exists; otherwise the normal
		/// large image.
		/// </summary>
		protected override Image GetLargeImage()
		{
			if (!Pressed || LargePressedImage == null)
				return LargeImage;
			return LargePressedImage;
		}

		/// <summary>
		/// After the base reloads the normal images, each owned pressed image is disposed and both
		/// are reloaded with the same style and palette. A null style, as ApplyTheme passes, loads
		/// them without monochrome conversion.
		/// </summary>
		internal override void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			base.UpdateImages(rs, pal);

			if (DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				_smallPressedImage.Dispose();
				_smallPressedImage = null;
			}
			_smallPressedImage = GetSourceSmallPressedImage(rs, pal);
			if (DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				_largePressedImage.Dispose();
				_largePressedImage = null;
			}
			_largePressedImage = GetSourceLargePressedImage(rs, pal);
		}

		/// <summary>
		/// Loads the small pressed image from the shared item: an ImageList entry chosen by key or
		/// index, else the shared item's small pressed image, else its normal small image. The
		/// result is optionally made monochrome and resized to the scaled 16 pixels, and
		/// DisposeSmallPressedImage is set to whether the returned image is an owned copy.
		/// </summary>
		private Image GetSourceSmallPressedImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			Image result = null;
			SharedToggleButton ssi = null;
			// An item that is not a RibbonToggleButton has no shared toggle data, so null is
			// returned.
			if (RibbonItem is RibbonToggleButton ribbonButton)
			ssi = (SharedToggleButton) ribbonButton.SharedItem;
			if (ssi != null)
			{
				int imageIndex = ssi.SmallPressedImageIndex;
				string imageKey = ssi.SmallPressedImageKey;
				// A key wins over an index; an index outside the list's range yields nothing and
				// falls through to the shared item's images.
				if (imageIndex >= 0 || imageKey.Length > 0)
				{
					ImageList imageList = null;
					IRibbonControl ribbonControl = RibbonItem.RibbonControl;
					if (ribbonControl != null)
						imageList = ribbonControl.SmallImageList;
					if (imageList != null)
					{
						if (imageKey.Length > 0)
							result = imageList.Images[imageKey];
						else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
							result = imageList.Images[imageIndex];
					}
				}
				// When no pressed image is configured the normal small image is used, so a checked
				// button can show its ordinary image.
				if (result == null)
					result = ssi.SmallPressedImage ?? ssi.SmallImage;
				if (result != null)
				{
					// Source dimensions are taken before the monochrome step, which may replace
					// result through the ref argument.
					int sourceHeight = result.Height;
					int sourceWidth = result.Width;
					if (rs != null)
						DisposeSmallPressedImage = rs.Monochrome(ref result, pal, sourceWidth, sourceHeight);
					int size = Util.Scale(16);
					// For example a 32x32 source is scaled down to the 16-pixel size; the resized
					// copy is always owned.
					if (sourceWidth != size || sourceHeight != size)
					{
						Image sourceImage = result;
						result = ResizeImage(result, sourceWidth, sourceHeight,
							size,
							size);
						// The intermediate image is disposed only if it was an owned monochrome
						// copy; an ImageList or shared image is left alone.
						if (DisposeSmallPressedImage)
							sourceImage.Dispose();
						DisposeSmallPressedImage = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Loads the large pressed image by the same key, index and fallback rules as the small
		/// one, using the large ImageList. It also normalizes low-DPI bitmaps and decides whether
		/// the image is oversized, recording that in SuperLargePressedImage, which is reset at the
		/// start of each call.
		/// </summary>
		private Image GetSourceLargePressedImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			Image result = null;
			SharedToggleButton ssi = null;
			if (RibbonItem is RibbonToggleButton ribbonButton)
			ssi = (SharedToggleButton) ribbonButton.SharedItem;
			SuperLargePressedImage = false;
			if (ssi != null)
			{
				int imageIndex = ssi.LargePressedImageIndex;
				string imageKey = ssi.LargePressedImageKey;
				if (imageIndex >= 0 || imageKey.Length > 0)
				{
					ImageList imageList = null;
					IRibbonControl ribbonControl = RibbonItem.RibbonControl;
					if (ribbonControl != null)
						imageList = ribbonControl.LargeImageList;
					if (imageList != null)
					{
						if (imageKey.Length > 0)
							result = imageList.Images[imageKey];
						else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
							result = imageList.Images[imageIndex];
					}
				}
				if (result == null)
					result = ssi.LargePressedImage ?? ssi.LargeImage;
				if (result != null)
				{
					int sourceHeight = result.Height;
					int sourceWidth = result.Width;
					// DPI-AWARENESS: Image DPI
					float sourceResolution = (result.HorizontalResolution + result.VerticalResolution) * 0.5f;
					// Only Bitmap instances can have their resolution changed, so other image
					// types keep their own resolution.
					if (sourceResolution < 95.99f && result is Bitmap)
					{
						// Let's boost the resolution from 72 DPI to 96 DPI
						// as it looks closer to designer's sizes as seen when
						// being added to a button in a QAT at 96 DPI:
						((Bitmap)result).SetResolution(96, 96);
						sourceResolution = 96;
					}

					if (rs != null)
						DisposeLargePressedImage = rs.Monochrome(ref result, pal, sourceWidth, sourceHeight);
					Image sourceImage = result;
					// The height in inches decides the size class. For example a 48-pixel image at
					// 96 DPI is 0.5 inch, above 0.34, so it is oversized and scaled to
					// Util.Scale(48); a 32-pixel image at 96 DPI is about 0.333 inch and goes to
					// the 32-pixel path.
					if ((sourceHeight / sourceResolution) > 0.34)
					{
						// DPI-AWARENESS: Image DPI
						SuperLargePressedImage = true;
						// Oversized images keep their physical size at 96 DPI, then Util.Scale
						// applies; a 72 DPI source was already moved to 96 above.
						int width = Util.Scale(96.0f * sourceWidth / sourceResolution);
						int height = Util.Scale(96.0f * sourceHeight / sourceResolution);
						if (sourceWidth != width || sourceHeight != height)
						{
							result = ResizeImage(result, sourceWidth, sourceHeight,
								width,
								height);
							if (DisposeLargePressedImage)
								sourceImage.Dispose();
							DisposeLargePressedImage = true;
						}
					}
					else
					{
						// Ordinary large images are forced to the scaled 32-pixel square, with the
						// same ownership handling as the small image.
						int size = Util.Scale(32);
						if (sourceWidth != size || sourceHeight != size)
						{
							result = ResizeImage(result, sourceWidth, sourceHeight,
								size,
								size);
							if (DisposeLargePressedImage)
								sourceImage.Dispose();
							DisposeLargePressedImage = true;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// While checked, shows the small pressed image, resized to the scaled 16 pixels if needed,
		/// or derived from the large pressed image when there is no small one; if neither exists,
		/// or while unchecked, the base shows the normal small image.
		/// </summary>
		internal override void SwitchToSmallImage()
		{
			if (!Pressed)
			{
				base.SwitchToSmallImage();
				return;
			}

			// adjust smallPressed image to current size.
			int size = Util.Scale(16);
			if (_smallPressedImage != null)
			{
				int imageWidth = _smallPressedImage.Width;
				int imageHeight = _smallPressedImage.Height;
				// A resized copy replaces the stored image, and the old one is disposed only if it
				// was owned.
				if (imageWidth != size || imageHeight != size)
				{
					Image sourceImage = _smallPressedImage;
					_smallPressedImage = ResizeImage(
						sourceImage, imageWidth, imageHeight, size, size);
					if (DisposeSmallPressedImage)
						sourceImage.Dispose();
					DisposeSmallPressedImage = true;
				}
			}
			else if (_largePressedImage != null)
			{
				// The large pressed image is resized into a new owned small image; if it is
				// already the small size the same instance is used for both.
				int imageWidth = _largePressedImage.Width;
				int imageHeight = _largePressedImage.Height;
				if (imageWidth != size || imageHeight != size)
				{
					_smallPressedImage = ResizeImage(
						_largePressedImage, imageWidth, imageHeight, size, size);
					DisposeSmallPressedImage = true;
				}
				else
					_smallPressedImage = _largePressedImage;
			}
			if (_smallPressedImage == null)
			{
				base.SwitchToSmallImage();
				return;
			}

			// Show smallPressed image.
			Image = _smallPressedImage;
		}

		/// <summary>
		/// While checked, shows the large pressed image resized to the scaled 32 pixels if needed;
		/// unlike the small path there is no fallback from the small image, so without a large
		/// pressed image the base shows the normal large image.
		/// </summary>
		internal override void SwitchToLargeImage()
		{
			if (!Pressed)
			{
				base.SwitchToLargeImage();
				return;
			}

			// adjust largePressed image to current size.
			int size = Util.Scale(32);
			if (_largePressedImage != null)
			{
				int imageWidth = _largePressedImage.Width;
				int imageHeight = _largePressedImage.Height;
				if (imageWidth != size || imageHeight != size)
				{
					// The replaced image is disposed only when owned, then the resized copy
					// becomes owned.
					Image sourceImage = _largePressedImage;
					_largePressedImage = ResizeImage(
						sourceImage, imageWidth, imageHeight, size, size);
					if (DisposeLargePressedImage)
						sourceImage.Dispose();
					DisposeLargePressedImage = true;
				}
			}
			if (_largePressedImage == null)
			{
				base.SwitchToLargeImage();
				return;
			}

			// Show largePressed image.
			Image = _largePressedImage;
		}
	}
}
