/*
 * Supplies a built-in set of StyleTemplate values (control, header, content, highlight, clickable
 * and label) through one shared instance. The instance and each template are built on first access
 * and then cached, so every later caller gets the same StyleTemplate object. Content and Clickable
 * carry nested templates for the hot, pressed and hot-pressed states, and Content also has one for
 * disabled; the other templates have none. Header and Label pass a null background, which
 * StyleTemplate.ApplyBackground turns into a transparent back color.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.Themes
{
	class BaseThemeProperties
	{
		StyleTemplate _control;
		StyleTemplate _header;
		StyleTemplate _content;
		StyleTemplate _highlight;
		StyleTemplate _clickable;
		StyleTemplate _text;
		/// <summary>
		/// Created lazily by Instance and null until the first read.
		/// </summary>
		static BaseThemeProperties _instance;
		/// <summary>
		/// Protected, so outside code gets an instance only through Instance or by deriving from
		/// the class.
		/// </summary>
		protected BaseThemeProperties() { }

		public static BaseThemeProperties Instance
		{
			get
			{
				// By using a property we can delay creation until after SystemColors has been
				// updated (see BaseTheme constructor).
				return _instance ?? (_instance = new BaseThemeProperties());
			}
		}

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
						0
						);
				}
				return _control;
			}
		}

		public StyleTemplate Header
		{
			get
			{
				if (_header == null)
				{
					// Header is the only template here with nonzero padding, 3.
					_header = new StyleTemplate(
						null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						3,
						0
						);
				}
				return _header;
			}
		}
		public StyleTemplate Content
		{
			get
			{
				if (_content == null)
				{
					StyleTemplate hot = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(23, 23, 23),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);

					StyleTemplate pressed = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);

					StyleTemplate hotpressed = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);

					StyleTemplate disabled = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(240, 240, 240)),
						Color.FromArgb(0, 0, 0),
						Color.FromArgb(244, 247, 252),
						0,
						0
						);

					_content = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(255, 255, 255)),
						Color.FromArgb(122, 122, 122),
						Color.FromArgb(0, 0, 0),
						0,
						0,
						hot,
						pressed,
						hotpressed,
						disabled
						);
				}
				return _content;
			}
		}

		public StyleTemplate Highlight
		{
			get
			{
				if (_highlight == null)
				{
					// This is the only template here that reads SystemColors, so its colors are
					// taken from the system palette as it is at first access. Because the result
					// is cached, later palette changes are not picked up.
					_highlight = new StyleTemplate(
						GetSolidBackground(SystemColors.Highlight),
						SystemColors.WindowFrame,
						SystemColors.HighlightText,
						0,
						0
						);
				}
				return _highlight;
			}
		}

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
						0
						);

					StyleTemplate pressed = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(225, 225, 225)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);

					StyleTemplate hotpressed = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(204, 228, 247)),
						Color.FromArgb(0, 84, 153),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);

					_clickable = new StyleTemplate(
						GetSolidBackground(Color.FromArgb(225, 225, 225)),
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0,
						0,
						hot,
						pressed,
						hotpressed
						);
				}
				return _clickable;
			}
		}

		public StyleTemplate Label
		{
			get
			{
				// Label caches its template in the _text field.
				if (_text == null)
				{
					_text = new StyleTemplate(
						null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0,
						0
						);
				}
				return _text;
			}
		}

		/// <summary>
		/// Wraps a color in a new BackgroundBrushProvider with only BackColor set, so each template
		/// gets its own provider.
		/// </summary>
		static BackgroundBrushProvider GetSolidBackground(Color c)
		{
			return new BackgroundBrushProvider() { BackColor = c };
		}
	}
}
