/*
 * Represents the ribbon's application button as a drop-down element whose button holds an image, a
 * text and an arrow child, with its menu items held by the pane that CreateDropDownPane builds.
 * Two looks are supported: SwitchToWin7 shows the small image with text and arrow, while
 * SwitchToOffice2007 prefers the large image and hides text and arrow. _actualWin7Look records the
 * active look and steers key tip placement, image choice and theming. ApplyStyleSet and ApplyTheme
 * reload the cached small and large images, disposing those the DisposeSmallImage and
 * DisposeLargeImage flags mark as owned, and then restyle the children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.C1Ribbon
{

	// the XRibbon representation of applicationmenu
	// responsible for figuring out the correct Image given the current theme and drawing the elements for its representation

	internal class XRibbonAppMenu : XRibbonDropDownBase
	{
		/// <summary>
		/// Assigned only in CreateDropDownPane; EnumerateKeyTipElements, HasTabs and IsFullSize
		/// dereference it without a null check, so the pane must exist before they run.
		/// </summary>
		private XRibbonAppMenuPane _appMenuPane;

		private ImageElement _imageElement;
		private AeroTextElement _textElement;
		private ImageElement _arrowElement;
		/// <summary>
		/// Cached images from the style source; the Image property shows one of them, chosen by the
		/// current look and by whether a large image exists.
		/// </summary>
		private Image _smallImage, _largeImage;

		private ColoredButton _coloredButton = ColoredButton.Default;
		/// <summary>
		/// Set only by SwitchToWin7 and SwitchToOffice2007, whereas _win7Look is just stored and
		/// returned by Win7Look in this class.
		/// </summary>
		private bool _actualWin7Look;
		private bool _win7Look;

		private AppMenuAppearance _appearance;

		internal XRibbonAppMenu(IRibbonItem ribbonItem) : base(ribbonItem)
		{
		}

		/// <summary>
		/// The three children start hidden and become visible only once an image or text is set or
		/// a look is chosen; DropDownButton joins Children after its own children are added.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_imageElement = new ImageElement();
			DropDownButton.Children.Add(_imageElement);
			_imageElement.Visible = false;
			_textElement = new AeroTextElement(null);
			DropDownButton.Children.Add(_textElement);
			_textElement.Visible = false;
			_arrowElement = new ImageElement();
			DropDownButton.Children.Add(_arrowElement);
			_arrowElement.Visible = false;
			Children.Add(DropDownButton);
		}

		/// <summary>
		/// Only images whose flags mark them as owned are disposed; each flag is cleared before
		/// disposing, so a second call skips the image.
		/// </summary>
		internal override void Dispose()
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}

			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			base.Dispose();
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsImageProperty()
		{
			return true;
		}

		internal override bool SupportsLargeImage()
		{
			return true;
		}

		/// <summary>
		/// x centres the key tip horizontally. For rc (0,0,60,24) and size 10x12: x = 25; the Win7
		/// look gives y = 24*3/4+1 = 19, or 16 minus Util.Scale(1) in top app menu mode; otherwise
		/// y = (24-12)/2 = 6.
		/// </summary>
		internal override Point GetKeyTipLocation(Size size, Rectangle rc)
		{
			var x = (rc.Width - size.Width) / 2 + rc.X;
			int y;
			if(_actualWin7Look)
			{
				var xr = XRibbon;
				if (xr == null || !xr.TopAppMenuMode)
				{
					y = rc.Height * 3 / 4 + rc.Y + 1;
				}
				else
				{
					y = rc.Height * 2 / 3 + rc.Y - Util.Scale(1);
				}
			}
			else
			{
				y = (rc.Height - size.Height) / 2 + rc.Y;
			}

			return new Point(x, y);
		}

		/// <summary>
		/// Key tips are listed in order: left pane items, then visible, hit-testable list items of
		/// the right pane together with their buttons, then extra items.
		/// </summary>
		internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
		{
			RibbonUtil.EnumKeyTipElements(list, _appMenuPane.GetElements(ItemListType.Items));

			foreach (var e in _appMenuPane.GetElements(ItemListType.RightPaneItems))
			{
				var el = e as XRibbonListItem;
				if (el != null && el.Visible && el.HitTestable)
				{
					list.Add(el);
					el.EnumerateButtons(list);
				}
			}

			RibbonUtil.EnumKeyTipElements(list, _appMenuPane.GetElements(ItemListType.ExtraItems));
		}

		protected override System.Windows.Forms.AccessibleRole AccRole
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
				// An empty Text falls back to a fixed accessible name; otherwise the hotkey prefix
				// is stripped.
				return Text.Length > 0 ? Util.RemoveHotKeyPrefix(Text) : "Application Button";
			}
		}

		protected override string AccDefaultAction
		{
			get
			{
				return "Press";
			}
		}

		internal XRibbonAppMenuPane XRibbonAppMenuPane
		{
			get
			{
				return _appMenuPane;
			}
		}

		internal bool Win7Look
		{
			get
			{
				return _win7Look;
			}
			set
			{
				_win7Look = value;
			}
		}

		internal override bool ActualWin7Look
		{
			get
			{
				return _actualWin7Look;
			}
		}

		internal void SwitchToWin7()
		{
			Image = _smallImage;
			// Text shows only when there is some to show.
			_textElement.Visible = _textElement.Text.Length > 0;
			_arrowElement.Visible = true;
			_actualWin7Look = true;
		}

		internal void SwitchToOffice2007()
		{
			// The Office 2007 look uses the large image and falls back to the small one.
			if (_largeImage != null)
			{
				Image = _largeImage;
			}
			else
			{
				Image = _smallImage;
			}
			_textElement.Visible = false;
			_arrowElement.Visible = false;
			_actualWin7Look = false;
		}

		internal ColoredButton ColoredButton
		{
			get
			{
				return _coloredButton;
			}
			set
			{
				_coloredButton = value;
			}
		}

		internal Image Image
		{
			get
			{
				return _imageElement.Image;
			}
			set
			{
				// Visibility follows the image, so setting null hides the image element.
				if (Image != value)
				{
					_imageElement.Image = value;
					_imageElement.Visible = value != null;
				}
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
				// Null becomes empty so the Length checks below never fail; text is shown only in
				// the Win7 look.
				if (value == null)
				{
					value = string.Empty;
				}
				if (Text != value)
				{
					_textElement.Text = value;
					_textElement.Visible = _actualWin7Look && value.Length > 0;
				}
			}
		}

		internal void TestForDoubleClick()
		{
			// DropDownTick is compared in ticks: with a 500 ms double-click time the limit is 500
			// * 10,000 = 5,000,000 ticks since the drop-down.
			if ((DateTime.UtcNow.Ticks - DropDownTick) < (SystemInformation.DoubleClickTime * TimeSpan.TicksPerMillisecond))
			{
				DoubleClickElement();
			}
		}

		internal AppMenuAppearance Appearance
		{
			get
			{
				return _appearance;
			}
			set
			{
				// Closes the drop-down before switching appearance, so an open popup never shows
				// under the new appearance.
				if (_appearance != value)
				{
				    IsDroppedDown = false;
                    _appearance = value;
				}
			}
		}

		internal override string GetItemKeyLabel()
		{
			return Text;
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			return _appMenuPane = new XRibbonAppMenuPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new AppMenuPopupForm(this);
		}

		internal override void DoubleClickElement()
		{
			base.DoubleClickElement();
			RaiseDoubleClick();
		}

		/// <summary>
		/// Both styles use the same priority: disabled, then pressed (dropped down), then hot, then
		/// normal. Any other style name returns false.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			switch (ds.Name)
			{
				case "AppButton":
					if (!IsEnabled)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonDisabled);
					}
					else if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonPressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonHot);
					}
					else
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButton);
					}
					break;

				case "AppButtonText":
					if (!IsEnabled)
					{
						ds.ForeColor = rs.ColorSet[StyleColor.AppButtonDisabledText];
					}
					else if (IsDroppedDown)
					{
						ds.ForeColor = rs.ColorSet[StyleColor.AppButtonPressedText];
					}
					else if (IsHot)
					{
						ds.ForeColor = rs.ColorSet[StyleColor.AppButtonHotText];
					}
					else
					{
						ds.ForeColor = rs.ColorSet[StyleColor.AppButtonText];
					}
					break;

				default:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true when the small image went from present to absent or back, without assigning
		/// Image in that case; oldI is used afterwards only for that null test.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			var oldI = _smallImage;
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				oldI.Dispose();
				_smallImage = null;
			}

			_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

			// The small image is displayed only with a custom style, in the Win7 look, or when no
			// large image exists.
			if (CustomStyle || _actualWin7Look || _largeImage == null)
			{
				if ((oldI != null) ^ (_smallImage != null))
				{
					return true;
				}
				Image = _smallImage;
			}

			return false;
		}

		/// <summary>
		/// hadImage holds whether Image was null beforehand; the final XOR is true when Image
		/// changes between null and non-null.
		/// </summary>
		internal override bool UpdateLargeImage()
		{
			var oldI = _largeImage;
			var hadImage = Image == null;
			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				oldI.Dispose();
				_largeImage = null;
			}

			_largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem, true);

			// Outside custom style and the Win7 look the large image is shown, falling back to the
			// small one.
			if (!CustomStyle && !_actualWin7Look)
			{
				Image = _largeImage != null ? _largeImage : _smallImage;
			}

			return hadImage ^ (Image == null);
		}

		/// <summary>
		/// Style sets always show the small image and take the button height from the constant set,
		/// choosing a separate constant when the tab header row is hidden.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			var rs = xss.RibbonStyle;

			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
			Image = _smallImage;

			C1Ribbon xr = (C1Ribbon)RibbonItem.RibbonControl;

			Height = rs.ConstSet[xr.HideTabHeaderRow ? StyleConst.AppMenuButtonHeightHideTabHeaderRow : StyleConst.AppMenuButtonHeight];
			Style = xss[XCommonStyles.SpreadContents];

			_imageElement.Style = xss[XAppMenuStyles.AppButtonImage];
			_imageElement.Height = -1;
			_imageElement.Width = -1;

			_textElement.AeroMode = false;
			_textElement.Height = -1;
			_textElement.Style = xss[XAppMenuStyles.AppButtonText];
			_arrowElement.Visible = false;

			DropDownButton.Style = xss[XAppMenuStyles.AppButton];
		    DropDownButton.Height = -1;
            DropDownButton.Width = -1;


			// An open popup gets an opaque copy of the new drop-down background colour.
			if (IsDroppedDown)
			{
				PopupForm.BackColor = Util.MakeOpaque(rs.ColorSet[StyleColor.DropDownBackground]);
			}
		}

		internal bool IsOnAero
		{
			get
			{
				// Aero applies only with glass effect on and either top app menu mode or a 2010
				// visual style.
				C1Ribbon rc = RibbonItem.RibbonControl as C1Ribbon;
				if (rc != null && rc.HasGlassEffect)
				{
					if(rc.XRibbon.TopAppMenuMode || RibbonUtil.Is2010Style(rc.VisualStyle))
					{
						return true;
					}
				}

				return false;
			}
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			_largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem, true);

			// Mirrors SwitchToWin7 and SwitchToOffice2007: small image in Win7 look or without a
			// large image, otherwise the large one.
			Image = _actualWin7Look || _largeImage == null ? _smallImage : _largeImage;
			Height = -1;

			Style = null;

			if (_actualWin7Look)
			{
				_textElement.AeroMode = false;
				// The theme style is cloned so setting FontPadding does not alter the shared theme
				// entry.
				Style textStyle = theme[RibbonStyles.Content].Clone();
				if(HasFontPadding)
				{
					textStyle.FontPadding = true;
				}
				_textElement.Style = textStyle;
				_textElement.Height = Util.Scale(20);

				if(IsOnAero)
				{
					_textElement.AeroMode = true;
				}

				Style dropDownStyle = theme[RibbonStyles.App7MenuButton];
				dropDownStyle = RibbonUtil.CustomizeStyle(dropDownStyle, RibbonItem, true, false, false);
				// The disabled state reuses the normal coloured button image; the hot state gets
				// its own.
				dropDownStyle.BackImage = ThemeImages.GetColoredAppButton(_coloredButton, AppButtonState.Normal);
				dropDownStyle.Disabled.BackImage = dropDownStyle.BackImage;
				dropDownStyle.Hot.BackImage = ThemeImages.GetColoredAppButton(_coloredButton, AppButtonState.Hot);
				DropDownButton.Style = dropDownStyle;
				DropDownButton.Height = Util.Scale(23);
				DropDownButton.Width = -1;

				_imageElement.Style = null;

				_arrowElement.Image = theme.App7DropDownArrow;
				_arrowElement.Visible = true;

				_imageElement.Height = -1;
				_imageElement.Width = -1;
			}
			else
			{
				DropDownButton.Style = theme[RibbonStyles.AppMenu];
				_imageElement.Style = theme[RibbonStyles.AppMenuImage];
				// The round button takes a fixed scaled size; a visible image is sized to that
				// size deflated by the button style.
				var defSize = Util.SizeScale(RibbonConst.AppMenuRoundButton_Size);
				DropDownButton.Size = defSize;

		        _arrowElement.Visible = false;

				if (_imageElement.Visible)
				{
					_imageElement.Size = DropDownButton.Style.Deflate(defSize);
				}
				else
				{
					_imageElement.Height = -1;
					_imageElement.Width = -1;
				}
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);
			// XOR compares the current Pressed flag with the old one, so the ribbon control is
			// updated only when pressing starts or ends.
			if (RibbonItem != null && (GetFlags(ElementFlags.Pressed) ^ ((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed)))
			{
				var rc = RibbonItem.RibbonControl;
				if(rc != null)
				{
					rc.Update(true, true);
				}
			}
		}
		internal virtual void RaiseDoubleClick()
		{
			// Forwards the event only when the item is a RibbonApplicationMenu.
			RibbonApplicationMenu xam = RibbonItem as RibbonApplicationMenu;
			if (xam != null)
			{
				xam.RaiseDoubleClick();
			}
		}

		internal bool HasTabs()
		{
			// True as soon as any left pane child is an XRibbonAppMenuTab.
			foreach (var e in _appMenuPane.LeftPane.Children)
			{
				if (e is XRibbonAppMenuTab)
				{
					return true;
				}
			}
			return false;
		}

		internal bool IsFullSize
		{
			get
			{
				return _appMenuPane.IsFullSize;
			}
		}

		internal void RefreshBounds()
		{
			// Popup bounds are refreshed only while dropped down with the WholeForm appearance and
			// a custom style; PopupForm may still be null.
			if (IsDroppedDown && Appearance == AppMenuAppearance.WholeForm && CustomStyle)
			{
				PopupForm?.RefreshBounds();
			}
		}
	}
}
