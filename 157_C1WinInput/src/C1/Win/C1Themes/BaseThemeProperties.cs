using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Default style templates of the base theme
	/// </summary>
	internal class BaseThemeProperties
	{
		/// <summary>
		/// Each template is built on first access of its property and reused afterwards. _text
		/// backs the Label property.
		/// </summary>
		private StyleTemplate _control;
		private StyleTemplate _header;
		private StyleTemplate _content;
		private StyleTemplate _highlight;
		private StyleTemplate _clickable;
		private StyleTemplate _text;

		/// <summary>
		/// The shared instance is created on first access of Instance. The constructor is
		/// protected, so other code outside subclasses must use Instance.
		/// </summary>
		private static BaseThemeProperties _instance;

		/// <summary>
		/// Constructor
		/// </summary>
		protected BaseThemeProperties()
		{
		}

		/// <summary>
		/// Get instance
		/// </summary>
		public static BaseThemeProperties Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BaseThemeProperties();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Get the control template
		/// </summary>
		public StyleTemplate Control
		{
			get
			{
				if (_control == null)
				{
					_control = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(240, 240, 240)),
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0,
						0);
				}
				return _control;
			}
		}

		/// <summary>
		/// Get the header template
		/// </summary>
		public StyleTemplate Header
		{
			get
			{
				if (_header == null)
				{
					// A null background makes ApplyBackground set the style's BackColor to
					// Transparent. This template adds 3 pixels of padding.
					_header = new StyleTemplate(
						null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						3,
						0);
				}
				return _header;
			}
		}

		/// <summary>
		/// Get the content template
		/// </summary>
		public StyleTemplate Content
		{
			get
			{
				if (_content == null)
				{
					StyleTemplate disabled = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(240, 240, 240)),
						Color.FromArgb(0, 0, 0),
						Color.FromArgb(244, 247, 252),
						0,
						0);
					StyleTemplate highlight = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					StyleTemplate focusedhighlight = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					StyleTemplate focus = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(23, 23, 23),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					// The state templates bind by position as hot, pressed, hotPressed, disabled.
					// So focus fills Hot, highlight fills Pressed, focusedhighlight fills
					// HotPressed, and disabled fills Disabled.
					_content = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(122, 122, 122),
						Color.FromArgb(0, 0, 0),
						0,
						0,
						focus, highlight, focusedhighlight, disabled);
				}
				return _content;
			}
		}

		/// <summary>
		/// Get the highlight template
		/// </summary>
		public StyleTemplate Highlight
		{
			get
			{
				if (_highlight == null)
				{
					_highlight = new StyleTemplate(
						GetSolidBackground(SystemColors.Highlight),
						SystemColors.WindowFrame,
						SystemColors.HighlightText,
						0,
						0);
				}
				return _highlight;
			}
		}

		/// <summary>
		/// Get the clickable template
		/// </summary>
		public StyleTemplate Clickable
		{
			get
			{
				if (_clickable == null)
				{
					StyleTemplate hot = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(229, 241, 251)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					StyleTemplate disabled = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(225, 225, 225)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					StyleTemplate pressed = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(204, 228, 247)),
						Color.FromArgb(0, 84, 153),
						Color.FromArgb(0, 0, 0),
						0,
						0);
					_clickable = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(225, 225, 225)),
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0,
						0,
						hot, disabled, pressed, null);
				}
				return _clickable;
			}
		}

		/// <summary>
		/// Get the label template
		/// </summary>
		public StyleTemplate Label
		{
			get
			{
				if (_text == null)
				{
					_text = new StyleTemplate(
						null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0,
						0);
				}
				return _text;
			}
		}

		/// <summary>
		/// Every call returns a new provider, so no two templates share a provider instance.
		/// </summary>
		private static BackgroundBrushProvider GetSolidBackground(Color c) { return new BackgroundBrushProvider() { BackColor = c }; }
	}

	/// <summary>
	/// Style template
	/// </summary>
	internal class StyleTemplate
	{
		BackgroundBrushProvider _background;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="bbp">BackgroundBrushProvider</param>
		/// <param name="borderColor">border Color</param>
		/// <param name="foreColor">foreground color</param>
		/// <param name="padding">padding in pixels</param>
		/// <param name="margins">margins in pixels</param>
		/// <param name="hot">hover template</param>
		/// <param name="pressed">pressed template</param>
		/// <param name="hotPressed">hot pressed template</param>
		/// <param name="disabled">disabled template</param>
		public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, int padding, int margins, 
			StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
		{
			// The optional state templates bind by position in the order hot, pressed, hotPressed,
			// disabled. Any left out stay null.
			Background = bbp;
			BorderColor = borderColor;
			ForeColor = foreColor;
			Padding = padding;
			Margins = margins;
			Hot = hot;
			Pressed = pressed;
			HotPressed = hotPressed;
			Disabled = disabled;
		}

		/// <summary>
		/// Gets or sets BackgroundBrushProvider
		/// </summary>
		public BackgroundBrushProvider Background
		{
			get
			{
				// A clone is returned on each read, so callers may change the result without
				// altering the template. Each read allocates.
				return _background != null ? _background.Clone() : null;
			}
			set
			{
				_background = value;
			}
		}

		/// <summary>
		/// Returns background color in case of BackgroundColorProvider, transparent otherwise
		/// </summary>
		public Color BackColor
		{
			get
			{
				// A template with no background reports Transparent, which matches what
				// ApplyBackground sets.
				return Background != null ? Background.BackColor : Color.Transparent;
			}
		}

		/// <summary>
		/// Gets or sets BorderColor
		/// </summary>
		public Color BorderColor { get; private set; }

		/// <summary>
		/// Gets or sets ForeColor
		/// </summary>
		public Color ForeColor { get; private set; }

		/// <summary>
		/// Gets or sets Padding
		/// </summary>
		public int Padding { get; private set; }
		/// <summary>
		/// Gets or sets Margins
		/// </summary>
		public int Margins { get; private set; }

		/// <summary>
		/// Gets or sets Hot StyleTemplate
		/// </summary>
		public StyleTemplate Hot { get; private set; }

		/// <summary>
		/// Gets or sets Pressed StyleTemplate
		/// </summary>
		public StyleTemplate Pressed { get; private set; }

		/// <summary>
		/// Gets or sets HotPressed StyleTemplate
		/// </summary>
		public StyleTemplate HotPressed { get; private set; }

		/// <summary>
		/// Gets or sets Disabled StyleTemplate
		/// </summary>
		public StyleTemplate Disabled { get; private set; }

		/// <summary>
		/// Apply current template to the given style.
		/// </summary>
		/// <param name="style">style to apply</param>
		/// <param name="applyHot">whether to apply hot template</param>
		/// <param name="applyPressed">whether to apply pressed template</param>
		/// <param name="applyHotPressed">whether to apply hotPressed template</param>
		/// <param name="applyDisabled">whether to apply disabled template</param>
		public void ApplyToStyle(Style style, bool applyHot = false, bool applyPressed = false, bool applyHotPressed = false, bool applyDisabled = false)
		{
			// The base properties are always overwritten. A state sub-style is touched only if its
			// flag is set and this template has that state. Sub-templates are applied with all
			// flags false, so state nesting goes only one level deep.
			ApplyBackground(style, Background);
			style.BorderColor = BorderColor;
			style.ForeColor = ForeColor;
			style.Padding = Padding;
			style.Margins = Margins;
			if (applyHot && Hot != null)
			{
				if ((style.Hot == null))
				{
					style.Hot = new Style();
				}
				Hot.ApplyToStyle(style.Hot);
			}
			if (applyPressed && Pressed != null)
			{
				if (style.Pressed == null)
				{
					style.Pressed = new Style();
				}
				Pressed.ApplyToStyle(style.Pressed);
			}
			if (applyHotPressed && HotPressed != null)
			{
				if (style.HotPressed == null)
				{
					style.HotPressed = new Style();
				}
				HotPressed.ApplyToStyle(style.HotPressed);
			}
			if (applyDisabled && Disabled != null)
			{
				if ((style.Disabled == null))
				{
					style.Disabled = new Style();
				}
				Disabled.ApplyToStyle(style.Disabled);
			}
		}

		/// <summary>
		/// Apply background to the given style.
		/// </summary>
		public static void ApplyBackground(Style style, BackgroundBrushProvider bbp)
		{
			// A null style is ignored.
			if (style != null)
			{
				if (bbp != null)
				{
					style.BackColor = bbp.BackColor;
					style.GradientBlend = bbp.Blend;
					style.BackBrush = bbp.Brush;
					style.GradientCenter = bbp.Center;
					style.GammaCorrection = bbp.GammaCorrection;
					style.BackColor2 = bbp.GradientColor;
					style.GradientMode = bbp.GradientMode;
					style.GradientInterpolationColors = bbp.InterpolationColors;
				}
				else
				{
					// Without a provider only BackColor is reset. Gradient, brush and blend
					// settings already on the style are kept.
					style.BackColor = Color.Transparent;
				}
			}
		}

	}
}
