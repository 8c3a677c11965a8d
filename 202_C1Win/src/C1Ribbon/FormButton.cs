/*
 * Lays out, tracks and paints one caption button (help, minimize, maximize or close) of a
 * C1RibbonForm. UpdateBounds comes first: it places the button from the window rectangle and sets
 * _visible and _enabled from the form's box settings. UpdateState then reads those flags, together
 * with the form's hot, pressed and caption-active state, to pick a FormButtonState. Render draws
 * from that state, the flags and the draw offsets. Both update methods return true only when
 * something they track changed, and rendering uses a glyph-and-brush path for a custom style and a
 * themed-bitmap path otherwise.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1Ribbon
{
	class FormButton
	{
		private C1RibbonForm _form;
		private FormButtonStyle _style;
		private FormButtonState _state;
		/// <summary>
		/// Button rectangle in the same coordinates as the windowRect passed to UpdateBounds.
		/// </summary>
		Rectangle _bounds;
		/// <summary>
		/// Left edge of the button relative to the window rectangle's origin; FormTitle reads it to
		/// end or start the caption text.
		/// </summary>
		int _drawXOffset;
		int _drawYOffset;
		int _wholeWidth;
		/// <summary>
		/// _visible and _enabled are recomputed from scratch on every UpdateBounds call and start
		/// false, so UpdateState and Render do nothing before the first call.
		/// </summary>
		bool _visible;
		bool _enabled;

		public FormButton(C1RibbonForm form, FormButtonStyle style)
		{
			_form = form;
			_style = style;
		}

		#region Properties

		internal bool Visible
		{
			get { return _visible; }
		}

		internal bool Enabled
		{
			get { return _enabled; }
		}

		internal Rectangle Bounds
		{
			get { return _bounds; }
		}

		internal int DrawXOffset
		{
			get { return _drawXOffset; }
		}

		internal int DrawYOffset
		{
			get { return _drawYOffset; }
		}

		#endregion Properties

		#region Helpers

		/// <summary>
		/// Picks the state in priority order: disabled gives Inactive, pressed and hovered on this
		/// button gives Pressed, hovered with no button pressed gives Hot, and an inactive caption
		/// gives Inactive; otherwise the state is Active. A hidden button keeps its old state and
		/// reports no change.
		/// </summary>
		internal bool UpdateState()
		{
			if (!_visible)
				return false;

			FormButtonState OldState = _state;

			_state = FormButtonState.Active;
			if (!_enabled)
			{
				_state = FormButtonState.Inactive;
			}
			else
			{
				// Example: pressing this button and dragging off leaves PressedButton equal to
				// _style but HotButton different. Because a button is still pressed, Hot is
				// skipped too, so the state falls to Active or Inactive.
				if (_form.PressedButton == _style && _form.HotButton == _style)
					_state = FormButtonState.Pressed;
				else if (_form.PressedButton == FormButtonStyle.None && _form.HotButton == _style)
					_state = FormButtonState.Hot;
				else if (!_form.CaptionActive)
					_state = FormButtonState.Inactive;
			}
			return (_state != OldState);
		}

		/// <summary>
		/// Returns true when visibility or the enabled flag changed; a change in bounds alone
		/// reports false.
		/// </summary>
		internal bool UpdateBounds(Rectangle windowRect)
		{
			int xOffset, yOffset, width, height;
			bool oldVisible, oldEnabled;

			// Custom-style values come straight from the style's constant set. The system path
			// applies the window-state nudges first and then passes every value through
			// Util.Scale.
			if (_form.CustomStyle)
			{
				xOffset = yOffset = _form.GetCustomBorder();

				// In a maximized custom-style form the vertical style offset is left out, so the
				// button sits only the border width below the top.
				if (_form.State != FormWindowState.Maximized)
					yOffset += _form.RibbonStyle.ConstSet[StyleConst.FormButtonOffsetY];

				width = _form.RibbonStyle.ConstSet[StyleConst.FormButtonWidth];
				height = _form.RibbonStyle.ConstSet[StyleConst.FormButtonHeight];
			}
			else
			{
				xOffset = FormUtil.ButtonXOffset;
				yOffset = FormUtil.ButtonYOffset;
				width = FormUtil.FormButtonWidth;
				height = FormUtil.FormButtonHeight;

				if (_form.IsMdiChildOnGlass)
					xOffset -= 4;
				else if (_form.State == FormWindowState.Maximized && Util.IsVistaOrBetter && VisualStyleInformation.IsEnabledByUser)
				{
					xOffset += 4;
					yOffset += 4;
				}

				xOffset = Util.Scale(xOffset);
				yOffset = Util.Scale(yOffset);
				width = Util.Scale(width);
				height = Util.Scale(height);
			}

			int top = windowRect.Y + yOffset;
			_wholeWidth = windowRect.Width;

			int left;
			// Left to right, slots count back from the right edge less xOffset: close takes one
			// width, maximize and help two, minimize three. Example: X 0, Width 800, xOffset 6,
			// width 30 gives close 764, maximize and help 734, minimize 704. Help shares the
			// maximize slot because it is shown only when neither box is.
			if (!_form.Rtl)
			{
				left = windowRect.X + windowRect.Width - xOffset;
				switch (_style)
				{
					case FormButtonStyle.Help: left -= width * 2; break;
					case FormButtonStyle.Minimize: left -= width * 3; break;
					case FormButtonStyle.Maximize: left -= width * 2; break;
					case FormButtonStyle.Close: left -= width * 1; break;
				}
			}
			else
			{
				// Right to left mirrors this from the left edge: close at xOffset, maximize and
				// help one width in, minimize two widths in.
				left = windowRect.X + xOffset;
				switch (_style)
				{
					case FormButtonStyle.Help: left += width; break;
					case FormButtonStyle.Minimize: left += width * 2; break;
					case FormButtonStyle.Maximize: left += width; break;
				}
			}

			// Render draws at these origin-relative offsets rather than at _bounds.
			_drawXOffset = left - windowRect.X;
			_drawYOffset = top - windowRect.Y;

			_bounds = new Rectangle(left, top, width, height);

			oldVisible = _visible;
			oldEnabled = _enabled;

			// Both flags are reset before the switch, so a style not listed, such as None, ends up
			// hidden and disabled.
			_visible = false;
			_enabled = false;

			switch (_style)
			{
				case FormButtonStyle.Help:
					if (_form.HelpButton && !_form.MinimizeBox && !_form.MaximizeBox)
					{
						_visible = true;
						_enabled = true;
					}
					break;
				// Minimize and maximize appear as a pair: if the form allows either box, both are
				// shown, and the one not allowed is shown disabled.
				case FormButtonStyle.Minimize:
					if (_form.MinimizeBox)
					{
						_visible = true;
						_enabled = true;
					}
					else if (_form.MaximizeBox)
					{
						_visible = true;
						_enabled = false;
					}
					break;
				case FormButtonStyle.Maximize:
					if (_form.MaximizeBox)
					{
						_visible = true;
						_enabled = true;
					}
					else if (_form.MinimizeBox)
					{
						_visible = true;
						_enabled = false;
					}
					break;
				case FormButtonStyle.Close:
					_visible = true; 
					_enabled = _form.CloseButtonEnabled;
					break;
			}

			// Without a system menu every button, close included, is hidden, overriding the
			// switch.
			if (!_form.HasSystemMenu)
				_visible = false;

			return (_visible != oldVisible || _enabled != oldEnabled);
		}

		/// <summary>
		/// xOffset and yOffset are subtracted from the stored draw offsets to move into the
		/// caller's graphics coordinates. In right-to-left forms the horizontal shift is added
		/// instead, in both paths.
		/// </summary>
		internal void Render(Graphics g, int xOffset, int yOffset)
		{
			if (!_visible)
				return;

			if (_form.CustomStyle)
			{
				StyleGlyph glyph = StyleGlyph.None;

				// Restore replaces the minimize glyph on a minimized form and the maximize glyph
				// on a maximized form.
				if (_style == FormButtonStyle.Close)
					glyph = StyleGlyph.CloseButton;
				else if (_style == FormButtonStyle.Minimize && _form.State == FormWindowState.Minimized ||
					_style == FormButtonStyle.Maximize && _form.State == FormWindowState.Maximized)
					glyph = StyleGlyph.RestoreButton;
				else if (_style == FormButtonStyle.Minimize)
					glyph = StyleGlyph.MinimizeButton;
				else if (_style == FormButtonStyle.Maximize)
					glyph = StyleGlyph.MaximizeButton;
				else if (_style == FormButtonStyle.Help)
					glyph = StyleGlyph.HelpButton;

				Color fore = Color.Empty;
				C1.Framework.IBrushProvider back = null;

				RibbonStyle style = _form.RibbonStyle;
				// Only Hot and Pressed paint a background. Inactive uses the enabled glyph colour
				// when the button is enabled but the caption is inactive, and the disabled colour
				// otherwise.
				switch (_state)
				{
					case FormButtonState.Active:
						fore = style.ColorSet[StyleColor.FormActiveGlyph];
						break;
					case FormButtonState.Hot:
						fore = style.ColorSet[StyleColor.FormHotGlyph];
						back = style.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
						break;
					case FormButtonState.Inactive:
						fore = style.ColorSet[_enabled ? StyleColor.FormEnabledGlyph : StyleColor.FormDisabledGlyph];
						break;
					case FormButtonState.Pressed:
						fore = style.ColorSet[StyleColor.FormPressedGlyph];
						back = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
						break;
				}

				// Negating here turns the subtraction below into an addition for right-to-left
				// forms.
				if (_form.Rtl)
					xOffset = -xOffset;

				Image img = style.GlyphSet.GetColored(glyph, fore, _form.Rtl);
				Size size = style.GlyphSet.GetSize(glyph);

				Rectangle bounds;
				bounds = new Rectangle(_drawXOffset - xOffset, _drawYOffset - yOffset, _bounds.Width, _bounds.Height);

				if (back != null)
				{
					Brush backBrush = back.GetBrush(bounds);
					if (backBrush != null)
					{
						g.FillRectangle(backBrush, bounds);
						// The provider reports whether the brush belongs to this call; only then
						// is it disposed.
						if (back.DisposeBrushAfterUse)
							backBrush.Dispose();
					}
				}

				// The glyph is centred at its own size, with integer division rounding down.
				// Example: bounds 30 by 26 at (764, 8) and a 10 by 10 glyph draw at (774, 16).
				if (img != null)
					g.DrawImage(img,
						(bounds.Width - size.Width) / 2 + bounds.X,
						(bounds.Height - size.Height) / 2 + bounds.Y,
						size.Width, size.Height);
			}
			else
			{
				Image elem = null;
				ThemeImages themeImages = ThemeImages.GetInstance(_form.VisualStyle);

				// Each button picks a background image and a foreground image for its state. Close
				// uses its own backgrounds except when inactive, and restore images follow the
				// same rule as the glyph path.
				if (_style == FormButtonStyle.Close)
				{
					switch (_state)
					{
						case FormButtonState.Active: elem = themeImages.GetButton(FormImage.CloseButtonNormalBackground, FormImage.CloseButtonNormal); break;
						case FormButtonState.Hot: elem = themeImages.GetButton(FormImage.CloseButtonHotBackground, FormImage.CloseButtonHot); break;
						case FormButtonState.Inactive: elem = themeImages.GetButton(FormImage.ButtonInactiveBackground, _enabled ? FormImage.CloseButtonNormal : FormImage.CloseButtonInactive); break;
						case FormButtonState.Pressed: elem = themeImages.GetButton(FormImage.CloseButtonPressedBackground, FormImage.CloseButtonPressed); break;
					}
				}
				else if (_style == FormButtonStyle.Minimize && _form.State == FormWindowState.Minimized ||
					_style == FormButtonStyle.Maximize && _form.State == FormWindowState.Maximized)
				{
					switch (_state)
					{
						case FormButtonState.Active: elem = themeImages.GetButton(FormImage.ButtonNormalBackground, FormImage.RestoreButtonNormal); break;
						case FormButtonState.Hot: elem = themeImages.GetButton(FormImage.ButtonHotBackground, FormImage.RestoreButtonHot); break;
						case FormButtonState.Inactive: elem = themeImages.GetButton(FormImage.ButtonInactiveBackground, _enabled ? FormImage.RestoreButtonNormal : FormImage.RestoreButtonInactive); break;
						case FormButtonState.Pressed: elem = themeImages.GetButton(FormImage.ButtonPressedBackground, FormImage.RestoreButtonPressed); break;
					}
				}
				else if (_style == FormButtonStyle.Minimize)
				{
					switch (_state)
					{
						case FormButtonState.Active: elem = themeImages.GetButton(FormImage.ButtonNormalBackground, FormImage.MinimizeButtonNormal); break;
						case FormButtonState.Hot: elem = themeImages.GetButton(FormImage.ButtonHotBackground, FormImage.MinimizeButtonHot); break;
						case FormButtonState.Inactive: elem = themeImages.GetButton(FormImage.ButtonInactiveBackground, _enabled ? FormImage.MinimizeButtonNormal : FormImage.MinimizeButtonInactive); break;
						case FormButtonState.Pressed: elem = themeImages.GetButton(FormImage.ButtonPressedBackground, FormImage.MinimizeButtonPressed); break;
					}
				}
				else if (_style == FormButtonStyle.Maximize)
				{
					switch (_state)
					{
						case FormButtonState.Active: elem = themeImages.GetButton(FormImage.ButtonNormalBackground, FormImage.MaximizeButtonNormal); break;
						case FormButtonState.Hot: elem = themeImages.GetButton(FormImage.ButtonHotBackground, FormImage.MaximizeButtonHot); break;
						case FormButtonState.Inactive: elem = themeImages.GetButton(FormImage.ButtonInactiveBackground, _enabled ? FormImage.MaximizeButtonNormal : FormImage.MaximizeButtonInactive); break;
						case FormButtonState.Pressed: elem = themeImages.GetButton(FormImage.ButtonPressedBackground, FormImage.MaximizeButtonPressed); break;
					}
				}
				else if (_style == FormButtonStyle.Help)
				{
					switch (_state)
					{
						case FormButtonState.Active: elem = themeImages.GetButton(FormImage.ButtonNormalBackground, FormImage.HelpButtonNormal); break;
						case FormButtonState.Hot: elem = themeImages.GetButton(FormImage.ButtonHotBackground, FormImage.HelpButtonHot); break;
						case FormButtonState.Inactive: elem = themeImages.GetButton(FormImage.ButtonInactiveBackground, _enabled ? FormImage.HelpButtonNormal : FormImage.HelpButtonInactive); break;
						case FormButtonState.Pressed: elem = themeImages.GetButton(FormImage.ButtonPressedBackground, FormImage.HelpButtonPressed); break;
					}
				}

				// The image is drawn at its own size passed through Util.Scale, not at the
				// computed button bounds.
				int width = Util.Scale(elem.Width);
				int height = Util.Scale(elem.Height);
				if (!_form.Rtl)
					g.DrawImage(elem, _drawXOffset - xOffset, _drawYOffset - yOffset, width, height);
				else
				{
					// Right to left draws a horizontally flipped copy and disposes it afterwards,
					// leaving the theme image itself unflipped.
					Bitmap rotatedImage = new Bitmap(elem);
					rotatedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
					g.DrawImage(rotatedImage, _drawXOffset + xOffset, _drawYOffset - yOffset, width, height);
					rotatedImage.Dispose();
				}
			}
		}

		#endregion Helpers
	}
}
